/*
 * Pairs the Colorful base design with the PowerPoint accent, so its styles come from
 * Styles/Themes/PowerPoint/Colorful.xaml.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2016Theme.Themes
{
    public class Office2016ColorfulPowerPointTheme : AbstractOffice2016Theme
    {
        public Office2016ColorfulPowerPointTheme()
            : base(OfficeColorScheme.Colorful_PowerPoint, OfficeBaseDesign.Colorful, OfficeColorAccent.PowerPoint)
        {
        }
    }
}
