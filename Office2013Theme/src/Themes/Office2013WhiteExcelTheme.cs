/*
 * Theme pairing the Excel accent with the white base design, registered under ExcelWhite.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2013Theme.Themes
{
    public class Office2013WhiteExcelTheme : AbstractOffice2013Theme
    {
        public Office2013WhiteExcelTheme()
            : base(OfficeColorScheme.ExcelWhite, OfficeBaseDesign.White, OfficeColorAccent.Excel)
        { }
    }
}
