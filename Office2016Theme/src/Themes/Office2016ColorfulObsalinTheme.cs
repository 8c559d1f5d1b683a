/*
 * Pairs the Colorful base design with the Obsalin accent, so its styles load from
 * Styles/Themes/Obsalin/Colorful.xaml.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2016Theme.Themes
{
    public class Office2016ColorfulObsalinTheme : AbstractOffice2016Theme
    {
        public Office2016ColorfulObsalinTheme()
            : base(OfficeColorScheme.Colorful_Obsalin, OfficeBaseDesign.Colorful, OfficeColorAccent.Obsalin)
        {
        }
    }
}
