/*
 * Describes one selectable theme with an identifier, a name, a colour scheme and the style
 * dictionary that goes with it, as listed by IThemeManager.
 */
using System.Windows;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Common.Interfaces;

public interface ITheme
{
    //Specifies a unique GUID for the theme
    string GUID { get; }

    //Specifies the themes name.
    string Name { get; }

    //The color scheme of the theme
    OfficeColorScheme OfficeColorTheme { get; }

    //Specifies the resource dictionary containing the resources for the styling theme
    ResourceDictionary Styles { get; }
}
