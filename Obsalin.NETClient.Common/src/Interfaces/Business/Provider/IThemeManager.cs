/*
 * Applies an Office colour scheme to the style resource dictionaries registered with it, with one
 * event raised before the change and one after it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;

namespace Obsalin.NETClient.Common.Interfaces.Business.Provider;

/// <summary>
/// ApplyTheme takes an OfficeColorScheme, not an ITheme, while each ITheme in Themes pairs a scheme
/// with its own style dictionary. Register dictionaries before applying a theme so that they take
/// part in it.
/// </summary>
public interface IThemeManager : INotifyPropertyChanged, IDisposable
{
    //Occurs when a theme will be applied
    event EventHandler<ThemeEventArgs> ApplyingTheme;

    //Occurs when a theme was applied
    event EventHandler<ThemeEventArgs> ThemeApplied;

    //Whether this instance is disposed or not
    bool IsDisposed { get; }

    //Whether this instance is initialized or not
    bool IsInitialized { get; }

    //Specifies the actually applied theme
    OfficeColorScheme ActuallyApliedTheme { get; }

    //Registered themes
    IReadOnlyCollection<ITheme> Themes { get; }

    //Registered resource dictionarys that contains application styles
    ReadOnlyObservableCollection<ResourceDictionary> StyleDestinationResources { get; }


    //Registers the style resource to be style themeable with the color theme.
    void RegisterResourceDictionaryForStyles(ResourceDictionary resource);


    //Unregisters the specified resource.
    void UnRegisterResourceDictionaryForStyles(ResourceDictionary resource);

    //Applies the theme to all registered resource dictonarys
    void ApplyTheme(OfficeColorScheme officeColorScheme);
}
