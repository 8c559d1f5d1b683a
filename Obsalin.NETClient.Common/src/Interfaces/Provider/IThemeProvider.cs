using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Common.Interfaces.Provider
{
    /// <summary>
    /// Interface IThemeProvider
    /// </summary>
    public interface IThemeProvider
    {
        /// <summary>
        /// Determines whether this instance can provide the specified theme.
        /// </summary>
        bool CanProvide(OfficeColorScheme scheme);

        /// <summary>
        /// Creates the specified color scheme.
        /// </summary>
        ITheme Create(OfficeColorScheme scheme);
    }
}
