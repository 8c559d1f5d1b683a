/*
 * Registers a theme factory for each of fifteen OfficeColorScheme values, covering five accents
 * across three base designs, through ThemeProviderBase.
 */
using Obsalin.NETClient.Common.Interfaces;
using Obsalin.NETClient.Common.Provider;
using Office2013Theme.Themes;

namespace Office2013Theme
{
    public class Office2013ThemeProvider : ThemeProviderBase
    {
        /// <summary>
        /// Each lambda builds a new theme object when invoked, so every call yields a separate
        /// instance with its own GUID.
        /// </summary>
        public Office2013ThemeProvider()
        {
            // The plain DarkGray, LightGray and White schemes map to the Obsalin accent. The
            // prefixed schemes map to their named application accent.
            base.Register(Obsalin.NETClient.Common.Helpers.OfficeColorScheme.DarkGray, () => new Office2013DarkGrayObsalinTheme());
            base.Register(Obsalin.NETClient.Common.Helpers.OfficeColorScheme.LightGray, () => new Office2013LightGrayObsalinTheme());
            base.Register(Obsalin.NETClient.Common.Helpers.OfficeColorScheme.White, () => new Office2013WhiteObsalinTheme());

            // Each subclass constructor passes the same scheme it is registered under here, so a
            // theme's OfficeColorTheme always matches its key.
            base.Register(Obsalin.NETClient.Common.Helpers.OfficeColorScheme.WordDarkGray, () => new Office2013DarkGrayWordTheme());
            base.Register(Obsalin.NETClient.Common.Helpers.OfficeColorScheme.WordLightGray, () => new Office2013LightGrayWordTheme());
            base.Register(Obsalin.NETClient.Common.Helpers.OfficeColorScheme.WordWhite, () => new Office2013WhiteWordTheme());

            base.Register(Obsalin.NETClient.Common.Helpers.OfficeColorScheme.ExcelDarkGray, () => new Office2013DarkGrayExcelTheme());
            base.Register(Obsalin.NETClient.Common.Helpers.OfficeColorScheme.ExcelLightGray, () => new Office2013LightGrayExcelTheme());
            base.Register(Obsalin.NETClient.Common.Helpers.OfficeColorScheme.ExcelWhite, () => new Office2013WhiteExcelTheme());

            base.Register(Obsalin.NETClient.Common.Helpers.OfficeColorScheme.PowerPointDarkGray, () => new Office2013DarkGrayPowerPointTheme());
            base.Register(Obsalin.NETClient.Common.Helpers.OfficeColorScheme.PowerPointLightGray, () => new Office2013LightGrayPowerPointTheme());
            base.Register(Obsalin.NETClient.Common.Helpers.OfficeColorScheme.PowerPointWhite, () => new Office2013WhitePowerPointTheme());

            base.Register(Obsalin.NETClient.Common.Helpers.OfficeColorScheme.OutlookDarkGray, () => new Office2013DarkGrayOutlookTheme());
            base.Register(Obsalin.NETClient.Common.Helpers.OfficeColorScheme.OutlookLightGray, () => new Office2013LightGrayOutlookTheme());
            base.Register(Obsalin.NETClient.Common.Helpers.OfficeColorScheme.OutlookWhite, () => new Office2013WhiteOutlookTheme());
        }
    }
}
