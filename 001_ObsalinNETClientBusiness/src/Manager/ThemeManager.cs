/*
 * Applies an Office colour scheme: the styles of the theme registered for the scheme are merged
 * into every resource dictionary registered for styles, in place of the styles of the theme
 * applied before.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Interfaces;
using Obsalin.NETClient.Common.Interfaces.Business.Provider;

namespace Obsalin.NETClient.Business.Manager
{
    public class ThemeManager : IThemeManager
    {
        private readonly List<ITheme> themes = new List<ITheme>();
        private readonly ObservableCollection<ResourceDictionary> styleDestinations = new ObservableCollection<ResourceDictionary>();
        private ITheme appliedTheme;

        public ThemeManager()
        {
            StyleDestinationResources = new ReadOnlyObservableCollection<ResourceDictionary>(styleDestinations);
            IsInitialized = true;
        }

        public event EventHandler<ThemeEventArgs> ApplyingTheme;
        public event EventHandler<ThemeEventArgs> ThemeApplied;
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsDisposed { get; private set; }
        public bool IsInitialized { get; private set; }
        public OfficeColorScheme ActuallyApliedTheme { get; private set; }
        public IReadOnlyCollection<ITheme> Themes => themes.AsReadOnly();
        public ReadOnlyObservableCollection<ResourceDictionary> StyleDestinationResources { get; }

        public void RegisterTheme(ITheme theme)
        {
            if (theme != null && !themes.Contains(theme))
                themes.Add(theme);
        }

        public void RegisterResourceDictionaryForStyles(ResourceDictionary resource)
        {
            if (resource == null || styleDestinations.Contains(resource))
                return;
            styleDestinations.Add(resource);
            if (appliedTheme?.Styles != null)
                resource.MergedDictionaries.Add(appliedTheme.Styles);
        }

        public void UnRegisterResourceDictionaryForStyles(ResourceDictionary resource)
        {
            if (resource == null || !styleDestinations.Remove(resource))
                return;
            if (appliedTheme?.Styles != null)
                resource.MergedDictionaries.Remove(appliedTheme.Styles);
        }

        public void ApplyTheme(OfficeColorScheme officeColorScheme)
        {
            var theme = themes.FirstOrDefault(t => t.OfficeColorTheme == officeColorScheme);
            if (theme == null)
                throw new ArgumentException($"No theme is registered for the colour scheme {officeColorScheme}.", nameof(officeColorScheme));

            ApplyingTheme?.Invoke(this, new ThemeEventArgs());
            foreach (var destination in styleDestinations)
            {
                if (appliedTheme?.Styles != null)
                    destination.MergedDictionaries.Remove(appliedTheme.Styles);
                if (theme.Styles != null)
                    destination.MergedDictionaries.Add(theme.Styles);
            }
            appliedTheme = theme;
            ActuallyApliedTheme = officeColorScheme;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActuallyApliedTheme)));
            ThemeApplied?.Invoke(this, new ThemeEventArgs());
        }

        public void Dispose()
        {
            styleDestinations.Clear();
            themes.Clear();
            IsDisposed = true;
        }
    }
}
