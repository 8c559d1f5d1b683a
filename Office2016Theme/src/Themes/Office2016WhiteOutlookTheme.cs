/*
 * Pairs the White base design with the Outlook accent, so its styles come from
 * Styles/Themes/Outlook/White.xaml.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2016Theme.Themes
{
    public class Office2016WhiteOutlookTheme : AbstractOffice2016Theme
    {
        public Office2016WhiteOutlookTheme()
            : base(OfficeColorScheme.White_Outlook, OfficeBaseDesign.White, OfficeColorAccent.Outlook)
        {
        }
    }
}
