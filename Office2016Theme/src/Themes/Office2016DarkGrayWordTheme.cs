/*
 * Pairs the DarkGray base design with the Word accent, so its styles come from
 * Styles/Themes/Word/DarkGray.xaml.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2016Theme.Themes
{
    public class Office2016DarkGrayWordTheme : AbstractOffice2016Theme
    {
        public Office2016DarkGrayWordTheme()
            : base(OfficeColorScheme.DarkGray_Word, OfficeBaseDesign.DarkGray, OfficeColorAccent.Word)
        {
        }
    }
}
