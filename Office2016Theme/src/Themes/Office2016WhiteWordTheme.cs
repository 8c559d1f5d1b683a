/*
 * Pairs the White base design with the Word accent, so its styles come from
 * Styles/Themes/Word/White.xaml.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2016Theme.Themes
{
    public class Office2016WhiteWordTheme : AbstractOffice2016Theme
    {
        public Office2016WhiteWordTheme()
            : base(OfficeColorScheme.White_Word, OfficeBaseDesign.White, OfficeColorAccent.Word)
        {
        }
    }
}
