/*
 * Pairs the Colorful base design with the Word accent, so its styles come from
 * Styles/Themes/Word/Colorful.xaml.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2016Theme.Themes
{
    public class Office2016ColorfulWordTheme : AbstractOffice2016Theme
    {
        public Office2016ColorfulWordTheme()
            : base(OfficeColorScheme.Colorful_Word, OfficeBaseDesign.Colorful, OfficeColorAccent.Word)
        {
        }
    }
}
