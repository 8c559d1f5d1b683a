/*
 * Pairs the DarkGray base design with the Outlook accent, so its styles come from
 * Styles/Themes/Outlook/DarkGray.xaml.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2016Theme.Themes
{
    public class Office2016DarkGrayOutlookTheme : AbstractOffice2016Theme
    {
        public Office2016DarkGrayOutlookTheme()
            : base(OfficeColorScheme.DarkGray_Outlook, OfficeBaseDesign.DarkGray, OfficeColorAccent.Outlook)
        {
        }
    }
}
