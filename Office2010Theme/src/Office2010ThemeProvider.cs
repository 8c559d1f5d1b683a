/*
 * Maps each of the three color schemes to a lambda that constructs the matching theme subclass,
 * handing these factories to the base provider's Register.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces;
using Obsalin.NETClient.Common.Provider;

using Office2010Theme.Themes;

namespace Office2010Theme
{
    public class Office2010ThemeProvider : ThemeProviderBase
    {
        public Office2010ThemeProvider()
        {
            Register(OfficeColorScheme.Black, () => new Office2010BlackTheme());
            Register(OfficeColorScheme.Blue, () => new Office2010BlueTheme());
            Register(OfficeColorScheme.Silver, () => new Office2010SilverTheme());
        }
    }
}
