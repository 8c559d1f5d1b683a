/*
 * Theme pairing the Outlook accent with the white base design, registered under OutlookWhite.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2013Theme.Themes
{
    public class Office2013WhiteOutlookTheme : AbstractOffice2013Theme
    {
        public Office2013WhiteOutlookTheme()
            : base(OfficeColorScheme.OutlookWhite, OfficeBaseDesign.White, OfficeColorAccent.Outlook)
        { }
    }
}
