/*
 * The languages of the user interface: the neutral language and every culture for which a
 * satellite resource folder stands beside the application, and the one selected, which becomes
 * the UI culture of the current thread.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Services;

namespace Obsalin.NETClient.Business.Services
{
    /// <summary>
    /// Builds the list of selectable UI cultures and holds the selected one. Refresh reads the
    /// directory and neutral culture that Initialize stores, so Initialize must run first for the
    /// list to be filled from the right folder.
    /// </summary>
    public class LanguageServices : ILanguageServices
    {
        /// <summary>
        /// Backing field of SelectedLanguage; Initialize does not set it, so it stays null until a
        /// caller assigns a culture.
        /// </summary>
        private CultureInfo _selectedLanguage;

        public IBusinessLayer BusinessLayer { get; set; }
        public bool IsDisposed { get; private set; }
        public bool IsInitialized { get; private set; }
        public ObservableCollection<CultureInfo> SupportedLanguages { get; } = new ObservableCollection<CultureInfo>();
        public string ApplicationExeuctionDirectory { get; private set; }
        public CultureInfo ApplicationNeutralLanguage { get; private set; }

        public CultureInfo SelectedLanguage
        {
            get => _selectedLanguage;
            set
            {
                // CultureInfo.Equals compares cultures by value, so assigning an equal culture
                // again raises none of the three events.
                if (Equals(_selectedLanguage, value))
                {
                    return;
                }
                // LanguageChanging fires while the field still holds the old culture, so its
                // handlers read the previous SelectedLanguage; PropertyChanged and LanguageChanged
                // fire after the switch.
                LanguageChanging?.Invoke(this, new LanguageEventArgs());
                _selectedLanguage = value;
                // Assigning null clears the selection but leaves the thread's UI culture
                // unchanged. Only the calling thread gets the new UI culture; other threads keep
                // theirs.
                if (value != null)
                {
                    Thread.CurrentThread.CurrentUICulture = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedLanguage)));
                LanguageChanged?.Invoke(this, new LanguageEventArgs());
            }
        }

        public event LanguageEventHandler LanguageChanged;
        public event LanguageEventHandler LanguageChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        public void Initialize(string applicationExecutionDirectory, CultureInfo neutralCulture)
        {
            ApplicationExeuctionDirectory = applicationExecutionDirectory;
            // A null neutral culture becomes the invariant culture, so Refresh always has a first
            // entry to add.
            ApplicationNeutralLanguage = neutralCulture ?? CultureInfo.InvariantCulture;
            Refresh();
            IsInitialized = true;
        }

        public void Refresh()
        {
            // Rebuilds the list from scratch on each call, with the neutral culture always first.
            SupportedLanguages.Clear();
            SupportedLanguages.Add(ApplicationNeutralLanguage);
            // A missing or null directory leaves only the neutral culture in the list.
            if (Directory.Exists(ApplicationExeuctionDirectory))
            {
                foreach (var dir in Directory.GetDirectories(ApplicationExeuctionDirectory))
                {
                    // A folder counts only if its name equals a culture name, ignoring case. For
                    // example, "de-DE" or "DE-de" matches German (Germany), while "bin" matches
                    // nothing. The length check keeps the invariant culture, whose name is empty,
                    // from being matched.
                    var culture = CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(c => c.Name.Length > 0 && string.Equals(c.Name, Path.GetFileName(dir), StringComparison.OrdinalIgnoreCase));
                    // Contains keeps a culture out when it is already listed, for example a folder
                    // named after the neutral culture itself.
                    if (culture != null && !SupportedLanguages.Contains(culture))
                    {
                        SupportedLanguages.Add(culture);
                    }
                }
            }
        }

        public void Dispose()
        {
            // Dispose only empties the list and sets the flag; no other member of this class
            // checks IsDisposed.
            SupportedLanguages.Clear();
            IsDisposed = true;
        }
    }
}
