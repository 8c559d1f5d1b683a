/*
 * Pairs the DarkGray base design with the Obsalin accent, so its styles come from
 * Styles/Themes/Obsalin/DarkGray.xaml.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2016Theme.Themes
{
    public class Office2016DarkGrayObsalinTheme : AbstractOffice2016Theme
    {
        public Office2016DarkGrayObsalinTheme() 
            : base(OfficeColorScheme.DarkGray_Obsalin, OfficeBaseDesign.DarkGray, OfficeColorAccent.Obsalin)
        {
        }
    }
}
