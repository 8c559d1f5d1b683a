/*
 * Theme pairing the Word accent with the light gray base design, registered under WordLightGray.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2013Theme.Themes
{
    public class Office2013LightGrayWordTheme : AbstractOffice2013Theme
    {
        public Office2013LightGrayWordTheme()
            : base(OfficeColorScheme.WordLightGray, OfficeBaseDesign.LightGray, OfficeColorAccent.Word)
        { }
    }
}
