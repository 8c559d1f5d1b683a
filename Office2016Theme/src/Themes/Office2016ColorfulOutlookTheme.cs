/*
 * Pairs the Colorful base design with the Outlook accent, so its styles come from
 * Styles/Themes/Outlook/Colorful.xaml.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2016Theme.Themes
{
    public class Office2016ColorfulOutlookTheme : AbstractOffice2016Theme
    {
        public Office2016ColorfulOutlookTheme()
            : base(OfficeColorScheme.Colorful_Outlook, OfficeBaseDesign.Colorful, OfficeColorAccent.Outlook)
        {
        }
    }
}
