/*
 * Theme pairing the Outlook accent with the light gray base design, registered under
 * OutlookLightGray.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2013Theme.Themes
{
    public class Office2013LightGrayOutlookTheme : AbstractOffice2013Theme
    {
        public Office2013LightGrayOutlookTheme()
            : base(OfficeColorScheme.OutlookLightGray, OfficeBaseDesign.LightGray, OfficeColorAccent.Outlook)
        { }
    }
}
