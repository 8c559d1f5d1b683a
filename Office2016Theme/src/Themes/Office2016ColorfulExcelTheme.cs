/*
 * Pairs the Colorful base design with the Excel accent, so its styles come from
 * Styles/Themes/Excel/Colorful.xaml.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2016Theme.Themes
{
    public class Office2016ColorfulExcelTheme : AbstractOffice2016Theme
    {
        public Office2016ColorfulExcelTheme()
            : base(OfficeColorScheme.Colorful_Excel, OfficeBaseDesign.Colorful, OfficeColorAccent.Excel)
        {
        }
    }
}
