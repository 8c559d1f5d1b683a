using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Interfaces.Settings;

namespace Obsalin.NETClient.Common.Interfaces.Manager
{
    /// <summary>
    ///     UI Settings manage provides UserInterface settings
    /// </summary>
    public interface IUISettingsManager : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Is fired when loading a setting from the startup configuration
        /// </summary>
        event EventHandler<PreviewSettingsReadingEventArgs> PreviewSettingsReading;

        /// <summary>
        /// Is fired when a setting has been changed
        /// </summary>
        event EventHandler<SettingChangedEventArgs> SettingChanged;

        /// <summary>
        /// Gets if the manager is intalized
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Gets the Disposed property
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        /// Gets setting
        /// </summary>
        ReadOnlyObservableCollection<ISetting> Settings { get; }

        /// <summary>
        /// Initializes manager
        /// </summary>
        /// <param name="settings">UI settings</param>
        void Initialize(IEnumerable<ISetting> settings);

        /// <summary>
        ///     Indicates if setting exists
        /// </summary>
        /// <param name="settingID">The setting ID</param>
        /// <returns><c>True</c> if settings with specified source and setting ID exists</returns>
        bool ContainsSetting(string settingID);

        /// <summary>
        /// Gets the setting of the source for the setting id.
        /// </summary>
        /// <param name="settingID">The setting ID.</param>
        ISetting GetSettingFor(string settingID);

        /// <summary>
        ///     Sets a setting
        /// </summary>
        /// <param name="controlSetting">The setting</param>
        /// <param name="overWrite">Indicates if theed setting value sholud be overwriten</param>
        void SetSetting(ISetting controlSetting, bool overWrite = true);

        /// <summary>
        /// Removes a setting.
        /// </summary>
        void RemoveSetting(ISetting setting);

        /// <summary>
        /// Gets the setting ids of type { T }.
        /// </summary>
        /// <typeparam name="T">A type of { ISetting }</typeparam>
        ReadOnlyCollection<string> GetSettingIDsOfType<T>() where T : ISetting;

        /// <summary>
        ///     Applies the control values from UI to setting data
        /// </summary>
        void Update();

        /// <summary>
        /// Clears the manager of settings
        /// </summary>
        void Clear();

        /// <summary>
        /// Applies settings
        /// </summary>
        void ApplySettings();
    }
}
