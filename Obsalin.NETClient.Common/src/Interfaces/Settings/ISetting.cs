using System;
using System.ComponentModel;

namespace Obsalin.NETClient.Common.Interfaces.Settings
{
    /// <summary>
    ///     Common interface for settings
    /// </summary>
    public interface ISetting : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Gets the Disposed property
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        ///     Gets the id of the setting
        /// </summary>
        string ID { get; }

        /// <summary>
        ///     Gets the name of the setting
        /// </summary>
        string Name { get; }

        /// <summary>
        ///     Gets the description of the setting
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Determines whether the setting has same value as specified setting.
        /// </summary>
        /// <param name="setting">The setting.</param>
        bool HasSameSettingValueAs(ISetting setting);

        /// <summary>
        /// Clones the setting.
        /// </summary>
        ISetting Clone();
    }
}
