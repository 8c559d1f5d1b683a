/*
 * Pairs the White base design with the Excel accent, so its styles come from
 * Styles/Themes/Excel/White.xaml.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2016Theme.Themes
{
    public class Office2016WhiteExcelTheme : AbstractOffice2016Theme
    {
        public Office2016WhiteExcelTheme()
            : base(OfficeColorScheme.White_Excel, OfficeBaseDesign.White, OfficeColorAccent.Excel)
        {
        }
    }
}
