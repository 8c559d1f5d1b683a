using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Common.Interfaces.Options
{
    /// <summary>
    ///     Common interface for an option
    /// </summary>
    public interface IOption : INotifyPropertyChanged
    {
        /// <summary>
        ///     Gets a value indicating whether access to this instance is synchronized (thread safe).
        /// </summary>
        /// <value>
        ///     <see langword="true" /> if this instance is syncronized; otherwise, <see langword="false" />.
        /// </value>
        bool IsSynchronized { get; }

        /// <summary>
        ///     Gets an object that can be used to synchronize access to this instance.
        /// </summary>
        object SyncRoot { get; }

        /// <summary>
        ///     Gets the name
        /// </summary>
        string Name { get; }

        /// <summary>
        ///     Gets the display label for the option
        /// </summary>
        string Label { get; }

        /// <summary>
        ///     Gets the title for the option
        /// </summary>
        string Title { get; }

        /// <summary>
        ///     Gets the key for the option
        /// </summary>
        string Key { get; }

        /// <summary>
        ///     Gets the description for the option
        /// </summary>
        string Description { get; }

        /// <summary>
        ///     Gets the value of the option
        /// </summary>
        string Value { get; }

        /// <summary>
        ///     Gets the { OBSALINOption } of the option
        /// </summary>
        ObsalinOptions OBSALINOption { get; }

        /// <summary>
        ///     Gets the { StorageDestinationOfOptionValue } of the optionder files
        /// </summary>
        OptionValueStorageDestination StorageDestination { get; }
    }
}
