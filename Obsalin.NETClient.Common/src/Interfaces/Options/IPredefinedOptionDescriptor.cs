using System.Windows.Data;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;

namespace Obsalin.NETClient.Common.Interfaces.Options
{
    /// <summary>
    /// Interface IPredefinedOptionDescriptor
    /// </summary>
    public interface IPredefinedOptionDescriptor
    {
        /// <summary>
        ///     Gets indication if the option qlready is initialized
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        ///     Gets the option key of the { Option }
        /// </summary>
        string OptionKey { get; }

        /// <summary>
        ///     Gets the option name of the { Option }
        /// </summary>
        string OptionName { get; }

        /// <summary>
        ///     Gets the option description for the { Option }
        /// </summary>
        string OptionDescription { get; }

        /// <summary>
        ///     Gets the option title for the { Option }
        /// </summary>
        string OptionTitle { get; }

        /// <summary>
        ///     Gets the option label for the { Option }
        /// </summary>
        string OptionLabel { get; }

        /// <summary>
        ///     Gets the default value of the option
        /// </summary>
        string DefaultValue { get; }

        /// <summary>
        ///     Gets the driver of the { Option }
        /// </summary>
        OptionValueStorageDestination StorageDestinationOfOptionValue { get; }

        /// <summary>
        ///     Gets the { OBSALINOption } of the option
        /// </summary>
        ObsalinOptions ObsalinOption { get; }

        /// <summary>
        ///     Indicates if the { Option } can be exported during export operation in pdf or any impot/export providers
        /// </summary>
        bool CanBeExported { get; }

        /// <summary>
        /// Gets the converter for the suboption value
        /// </summary>
        IValueConverter OptionValuesConverter { get; }

        /// <summary>
        ///     Clones a { Option } with its metadata
        /// </summary>
        Option GetOption();
    }
}
