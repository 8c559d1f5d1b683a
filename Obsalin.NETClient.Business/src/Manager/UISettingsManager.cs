/*
 * The settings of the user interface (column layouts, sizes ...) by their ID: set, read, removed,
 * and reported through SettingChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Interfaces.Manager;
using Obsalin.NETClient.Common.Interfaces.Settings;

namespace Obsalin.NETClient.Business.Manager
{
    public class UISettingsManager : IUISettingsManager
    {
        /// <summary>
        /// Holds at most one setting per ID, because entries are only added through SetSetting,
        /// which replaces by ID; outside code sees it only through the read-only Settings wrapper.
        /// </summary>
        private readonly ObservableCollection<ISetting> _settings = new ObservableCollection<ISetting>();

        public UISettingsManager()
        {
            // The wrapper reflects _settings live and forwards its collection change
            // notifications, so views bound to Settings follow every add, replace and remove.
            Settings = new ReadOnlyObservableCollection<ISetting>(_settings);
        }

        public event EventHandler<PreviewSettingsReadingEventArgs> PreviewSettingsReading;
        public event EventHandler<SettingChangedEventArgs> SettingChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsInitialized { get; private set; }
        public bool IsDisposed { get; private set; }
        public ReadOnlyObservableCollection<ISetting> Settings { get; }

        public void Initialize(IEnumerable<ISetting> initialSettings)
        {
            _settings.Clear();
            // A null argument counts as empty; each setting passes through SetSetting, so
            // SettingChanged fires per stored setting and a later duplicate ID with another value
            // replaces the earlier one.
            foreach (var setting in initialSettings ?? Enumerable.Empty<ISetting>())
            {
                SetSetting(setting);
            }
            IsInitialized = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsInitialized)));
        }

        public bool ContainsSetting(string settingID) => _settings.Any(s => s.ID == settingID);

        public ISetting GetSettingFor(string settingID)
        {
            // Raised before every lookup, even one that finds nothing; handlers run first, so a
            // setting they store is already found by this call.
            PreviewSettingsReading?.Invoke(this, new PreviewSettingsReadingEventArgs());
            return _settings.FirstOrDefault(s => s.ID == settingID);
        }

        public void SetSetting(ISetting controlSetting, bool overWrite = true)
        {
            if (controlSetting == null)
            {
                throw new ArgumentNullException(nameof(controlSetting));
            }

            var existing = _settings.FirstOrDefault(s => s.ID == controlSetting.ID);
            if (existing != null)
            {
                // An equal value, or overWrite false, leaves the stored setting in place and
                // raises no event.
                if (!overWrite || existing.HasSameSettingValueAs(controlSetting))
                {
                    return;
                }
                // Replaces in place, so the setting keeps its position in Settings.
                _settings[_settings.IndexOf(existing)] = controlSetting;
            }
            else
            {
                _settings.Add(controlSetting);
            }
            SettingChanged?.Invoke(this, new SettingChangedEventArgs(controlSetting));
        }

        public void RemoveSetting(ISetting setting)
        {
            // Matched by ID, so any instance carrying the stored ID removes the stored one.
            var existing = setting == null ? null : _settings.FirstOrDefault(s => s.ID == setting.ID);
            if (existing != null && _settings.Remove(existing))
            {
                // A removal is reported with a null setting.
                SettingChanged?.Invoke(this, new SettingChangedEventArgs(null));
            }
        }

        public ReadOnlyCollection<string> GetSettingIDsOfType<T>() where T : ISetting
        {
            return _settings.OfType<T>().Select(s => s.ID).ToList().AsReadOnly();
        }

        public void Update()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Settings)));
        }

        public void Clear()
        {
            // Raises no SettingChanged, only the collection's own reset notification.
            _settings.Clear();
        }

        public void ApplySettings()
        {
            // Iterates a copy because handlers may change the collection, which would break a
            // foreach over _settings.
            foreach (var setting in _settings.ToList())
            {
                SettingChanged?.Invoke(this, new SettingChangedEventArgs(setting));
            }
        }

        public void Dispose()
        {
            _settings.Clear();
            IsDisposed = true;
        }
    }
}
