using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces;
using Obsalin.NETClient.Common.Interfaces.Provider;
using System;
using System.Collections.Generic;

namespace Obsalin.NETClient.Common.Provider
{
  /// <summary>
  /// Base class for theme providers.
  /// </summary>
  public abstract class ThemeProviderBase : IThemeProvider
  {
    /// <summary>
    /// All registered constructors.
    /// </summary>
    private readonly IDictionary<OfficeColorScheme, Func<ITheme>> _constructors =
      new Dictionary<OfficeColorScheme, Func<ITheme>>();
    


    /// <summary>
    /// Determines whether the provider can create a suitable version of a theme based on the specified
    /// <paramref name="scheme"/>.
    /// </summary>
    /// <param name="scheme">The scheme of the theme.</param>
    /// <returns>
    /// True if the provider can create a suitable version of the theme based on the specified
    /// <paramref name="scheme"/> otherwise false.
    /// </returns>
    public bool CanProvide(OfficeColorScheme scheme)
    {
      return this._constructors.ContainsKey(scheme);
    }



    /// <summary>
    /// Creates a suitable instance of <see cref="ITheme"/> based on the provided information.
    /// </summary>
    /// <param name="scheme">The scheme that the created theme needs to support.</param>
    /// <returns>A suitable instance of <see cref="ITheme"/>.</returns>
    public ITheme Create(OfficeColorScheme scheme)
    {
      var constructor = this._constructors[scheme];
      return constructor();
    }



    /// <summary>
    /// Registers a constructor that can create theme based on specific scheme.
    /// </summary>
    /// <param name="scheme">The scheme the particular theme supports.</param>
    /// <param name="constructor">A constructor to create the theme.</param>
    protected void Register(OfficeColorScheme scheme, Func<ITheme> constructor)
    {
      if (constructor == null)
        throw new ArgumentNullException("constructor");
      
      this._constructors[scheme] = constructor;
    }
  }
}
