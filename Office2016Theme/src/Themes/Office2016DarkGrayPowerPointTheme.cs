/*
 * Pairs the DarkGray base design with the PowerPoint accent, so its styles come from
 * Styles/Themes/PowerPoint/DarkGray.xaml.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2016Theme.Themes
{
    public class Office2016DarkGrayPowerPointTheme : AbstractOffice2016Theme
    {
        public Office2016DarkGrayPowerPointTheme()
            : base(OfficeColorScheme.DarkGray_PowerPoint, OfficeBaseDesign.DarkGray, OfficeColorAccent.PowerPoint)
        {
        }
    }
}
