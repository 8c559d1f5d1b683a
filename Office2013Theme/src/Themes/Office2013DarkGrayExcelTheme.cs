/*
 * Theme pairing the Excel accent with the dark gray base design, registered under ExcelDarkGray.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2013Theme.Themes
{
    public class Office2013DarkGrayExcelTheme : AbstractOffice2013Theme
    {
         public Office2013DarkGrayExcelTheme()
            : base(OfficeColorScheme.ExcelDarkGray, OfficeBaseDesign.DarkGray, OfficeColorAccent.Excel)
        { }
    }
}
