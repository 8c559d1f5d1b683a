/*
 * Theme pairing the Excel accent with the light gray base design, registered under ExcelLightGray.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2013Theme.Themes
{
    public class Office2013LightGrayExcelTheme : AbstractOffice2013Theme
    {
         public Office2013LightGrayExcelTheme()
            : base(OfficeColorScheme.ExcelLightGray, OfficeBaseDesign.LightGray, OfficeColorAccent.Excel)
        { }
    }
}
