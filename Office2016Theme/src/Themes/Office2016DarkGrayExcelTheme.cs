/*
 * Pairs the DarkGray base design with the Excel accent, so its styles come from
 * Styles/Themes/Excel/DarkGray.xaml.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2016Theme.Themes
{
    public class Office2016DarkGrayExcelTheme : AbstractOffice2016Theme
    {
        public Office2016DarkGrayExcelTheme()
            : base(OfficeColorScheme.DarkGray_Excel, OfficeBaseDesign.DarkGray, OfficeColorAccent.Excel)
        {
        }
    }
}
