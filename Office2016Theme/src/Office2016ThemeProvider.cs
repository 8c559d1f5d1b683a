/*
 * Registers one factory for each of the fifteen pairings of base design (DarkGray, Colorful,
 * White) and accent (Obsalin, Word, Excel, PowerPoint, Outlook). Each factory is keyed by the
 * matching OfficeColorScheme value. The lambdas build nothing at registration time; a theme
 * object, and the XAML load in its base constructor, only happens when a factory is invoked.
 */
using Obsalin.NETClient.Common.Provider;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces;
using Office2016Theme.Themes;

namespace Office2016Theme
{
    public class Office2016ThemeProvider : ThemeProviderBase
    {
        /// <summary>
        /// Every key matches the scheme its class passes to the base constructor, so adding a
        /// pairing needs both a new subclass and a new line here.
        /// </summary>
        public Office2016ThemeProvider()
        {
            // Each call of a factory creates a fresh instance with its own GUID and freshly loaded
            // dictionary.
            this.Register(OfficeColorScheme.DarkGray_Obsalin, () => new Office2016DarkGrayObsalinTheme());
            this.Register(OfficeColorScheme.Colorful_Obsalin, () => new Office2016ColorfulObsalinTheme());
            this.Register(OfficeColorScheme.White_Obsalin, () => new Office2016WhiteObsalinTheme());
            this.Register(OfficeColorScheme.DarkGray_Word, () => new Office2016DarkGrayWordTheme());
            this.Register(OfficeColorScheme.Colorful_Word, () => new Office2016ColorfulWordTheme());
            this.Register(OfficeColorScheme.White_Word, () => new Office2016WhiteWordTheme());
            this.Register(OfficeColorScheme.DarkGray_Excel, () => new Office2016DarkGrayExcelTheme());
            this.Register(OfficeColorScheme.Colorful_Excel, () => new Office2016ColorfulExcelTheme());
            this.Register(OfficeColorScheme.White_Excel, () => new Office2016WhiteExcelTheme());
            this.Register(OfficeColorScheme.DarkGray_PowerPoint, () => new Office2016DarkGrayPowerPointTheme());
            this.Register(OfficeColorScheme.Colorful_PowerPoint, () => new Office2016ColorfulPowerPointTheme());
            this.Register(OfficeColorScheme.White_PowerPoint, () => new Office2016WhitePowerPointTheme());
            this.Register(OfficeColorScheme.DarkGray_Outlook, () => new Office2016DarkGrayOutlookTheme());
            this.Register(OfficeColorScheme.Colorful_Outlook, () => new Office2016ColorfulOutlookTheme());
            this.Register(OfficeColorScheme.White_Outlook, () => new Office2016WhiteOutlookTheme());
        }
    }
}
