/*
 * Theme pairing the PowerPoint accent with the light gray base design, registered under
 * PowerPointLightGray.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2013Theme.Themes
{
    public class Office2013LightGrayPowerPointTheme : AbstractOffice2013Theme
    {
        public Office2013LightGrayPowerPointTheme()
            : base(OfficeColorScheme.PowerPointLightGray, OfficeBaseDesign.LightGray, OfficeColorAccent.PowerPoint)
        { }
    }
}
