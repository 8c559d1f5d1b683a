/*
 * Theme pairing the Outlook accent with the dark gray base design, registered under
 * OutlookDarkGray.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2013Theme.Themes
{
    public class Office2013DarkGrayOutlookTheme : AbstractOffice2013Theme
    {
        public Office2013DarkGrayOutlookTheme()
            : base(OfficeColorScheme.OutlookDarkGray, OfficeBaseDesign.DarkGray, OfficeColorAccent.Outlook)
        { }
    }
}
