using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;

namespace Obsalin.NETClient.Common.Interfaces.Options
{
    /// <summary>
    ///     Describes some general options like startup selection defaults
    /// </summary>
    public interface IOptionsMetaDataBase
    {
        /// <summary>
        ///     Gets the disposed property
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        ///     Gets the current dms Desktop client
        /// </summary>
        DmsDesktopClient CurrentDmsDesktopClient { get; }

        /// <summary>
        ///     Gets a { Option } option settings from metadata
        /// </summary>
        IReadOnlyList<Option> GetOptionsFromMetaData();

        /// <summary>
        ///     Gets a metadata for option with specified option key
        /// </summary>
        IPredefinedOptionDescriptor GetMetaDataOfOption(ObsalinOptions optionKey);

        /// <summary>
        ///     Gets a option keys which can be exported
        /// </summary>
        /// <returns>List of exportable option keys</returns>
        HashSet<ObsalinOptions> GetExportableOptions();
    }
}
