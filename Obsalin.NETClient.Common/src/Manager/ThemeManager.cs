/*
 * Applies an Office colour scheme to the registered style dictionaries: the theme providers of the
 * theme assemblies (Office2010Theme, Office2013Theme, Office2016Theme) are loaded by name, the first
 * one that can provide the scheme creates its theme, and the theme's style dictionary is merged into
 * every registered dictionary in place of the one applied before.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Interfaces;
using Obsalin.NETClient.Common.Interfaces.Business.Provider;
using Obsalin.NETClient.Common.Interfaces.Provider;

namespace Obsalin.NETClient.Common.Manager
{
    public class ThemeManager : IThemeManager
    {
        #region Fields

        /// <summary>
        /// These assemblies are loaded by name at construction; a name that fails to load is logged
        /// and skipped, so the manager can start with fewer providers or none.
        /// </summary>
        private static readonly string[] ThemeAssemblyNames = { "Office2010Theme", "Office2013Theme", "Office2016Theme" };

        /// <summary>
        /// Providers are kept in the order found: by the assembly order above, then by type order
        /// within each assembly. ApplyTheme asks them in this order and uses the first whose
        /// CanProvide returns true.
        /// </summary>
        private readonly List<IThemeProvider> _providers = new List<IThemeProvider>();
        /// <summary>
        /// Holds the themes created so far, one per scheme; a scheme's theme is created once and
        /// reused on later ApplyTheme calls.
        /// </summary>
        private readonly Dictionary<OfficeColorScheme, ITheme> _themes = new Dictionary<OfficeColorScheme, ITheme>();
        /// <summary>
        /// The dictionaries registered for styles; while a theme is applied, each one holds that
        /// theme's Styles among its MergedDictionaries.
        /// </summary>
        private readonly ObservableCollection<ResourceDictionary> _styleDestinationResources = new ObservableCollection<ResourceDictionary>();
        /// <summary>
        /// Null until the first successful ApplyTheme; its Styles is the dictionary that is removed
        /// from each registered dictionary before the next theme is merged in.
        /// </summary>
        private ITheme _appliedTheme;

        #endregion

        #region Constructor

        public ThemeManager()
        {
            foreach (var assemblyName in ThemeAssemblyNames)
            {
                try
                {
                    // Only concrete types that implement IThemeProvider and have a public
                    // parameterless constructor are instantiated. An exception from loading the
                    // assembly, listing its types or constructing a provider ends that assembly's
                    // search and is logged; the remaining assemblies are still tried.
                    _providers.AddRange(Assembly.Load(assemblyName).GetTypes()
                        .Where(t => typeof(IThemeProvider).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                        .Select(t => (IThemeProvider)Activator.CreateInstance(t)));
                }
                catch (Exception ex)
                {
                    this.LogError("The theme assembly " + assemblyName + " could not be loaded.", ex);
                }
            }

            // Callers see the registered dictionaries read-only, but they still receive the
            // collection's change notifications.
            StyleDestinationResources = new ReadOnlyObservableCollection<ResourceDictionary>(_styleDestinationResources);
            IsInitialized = true;
        }

        #endregion

        #region Events

        public event EventHandler<ThemeEventArgs> ApplyingTheme;
        public event EventHandler<ThemeEventArgs> ThemeApplied;
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public bool IsDisposed { get; private set; }

        public bool IsInitialized { get; private set; }

        public OfficeColorScheme ActuallyApliedTheme { get; private set; }

        public IReadOnlyCollection<ITheme> Themes => _themes.Values.ToList();

        public ReadOnlyObservableCollection<ResourceDictionary> StyleDestinationResources { get; }

        #endregion

        #region Methods

        public void RegisterResourceDictionaryForStyles(ResourceDictionary resource)
        {
            if (resource == null)
            {
                throw new ArgumentNullException(nameof(resource));
            }

            // A dictionary registered twice is kept once. If a theme is already applied, the new
            // dictionary gets its styles at once, so registering after ApplyTheme needs no further
            // call.
            if (!_styleDestinationResources.Contains(resource))
            {
                _styleDestinationResources.Add(resource);
                if (_appliedTheme != null)
                {
                    resource.MergedDictionaries.Add(_appliedTheme.Styles);
                }
            }
        }

        public void UnRegisterResourceDictionaryForStyles(ResourceDictionary resource)
        {
            // Styles are removed only when the dictionary really was registered; a null or unknown
            // dictionary is ignored.
            if (resource != null && _styleDestinationResources.Remove(resource) && _appliedTheme != null)
            {
                resource.MergedDictionaries.Remove(_appliedTheme.Styles);
            }
        }

        /// <summary>
        /// A scheme that no provider knows leaves the applied theme as it is.
        /// </summary>
        public void ApplyTheme(OfficeColorScheme officeColorScheme)
        {
            // Example: the first ApplyTheme for a scheme asks the providers and stores the theme
            // that is created; applying the same scheme again later takes it from _themes without
            // calling any provider.
            if (!_themes.TryGetValue(officeColorScheme, out var theme))
            {
                var provider = _providers.FirstOrDefault(p => p.CanProvide(officeColorScheme));
                if (provider == null)
                {
                    this.LogError("No theme provider can provide the colour scheme " + officeColorScheme + ".");
                    return;
                }

                theme = _themes[officeColorScheme] = provider.Create(officeColorScheme);
            }

            // ApplyingTheme is raised only once a theme is at hand, so a scheme that no provider
            // knows raises no event at all.
            ApplyingTheme?.Invoke(this, new ThemeEventArgs());

            foreach (var resource in _styleDestinationResources)
            {
                // The previous styles are removed before the new ones are added, which keeps one
                // theme dictionary in each registered dictionary; applying the same scheme twice
                // removes and re-adds the same Styles.
                if (_appliedTheme != null)
                {
                    resource.MergedDictionaries.Remove(_appliedTheme.Styles);
                }
                resource.MergedDictionaries.Add(theme.Styles);
            }

            // The applied theme, ActuallyApliedTheme and its notification change only after every
            // dictionary has been updated, and ThemeApplied is raised last.
            _appliedTheme = theme;
            ActuallyApliedTheme = officeColorScheme;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActuallyApliedTheme)));

            ThemeApplied?.Invoke(this, new ThemeEventArgs());
        }

        public void Dispose()
        {
            if (!IsDisposed)
            {
                // The list is copied because UnRegisterResourceDictionaryForStyles removes each
                // entry from _styleDestinationResources; looping over the live collection would
                // throw once it changed. Each dictionary loses the applied theme's styles.
                foreach (var resource in _styleDestinationResources.ToList())
                {
                    UnRegisterResourceDictionaryForStyles(resource);
                }
                _themes.Clear();
                _providers.Clear();
                IsDisposed = true;
            }
        }

        #endregion
    }
}
