/*
 * Pairs the White base design with the PowerPoint accent, so its styles come from
 * Styles/Themes/PowerPoint/White.xaml.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2016Theme.Themes
{
    public class Office2016WhitePowerPointTheme : AbstractOffice2016Theme
    {
        public Office2016WhitePowerPointTheme()
            : base(OfficeColorScheme.White_PowerPoint, OfficeBaseDesign.White, OfficeColorAccent.PowerPoint)
        {
        }
    }
}
