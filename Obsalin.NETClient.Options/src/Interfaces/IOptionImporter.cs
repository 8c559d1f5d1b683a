using System.Collections.Generic;
using System.IO;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Options.Common;

namespace Obsalin.NETClient.Options.Interfaces
{
    /// <summary>
    /// Reads option values from a stream in the format of the importer.
    /// </summary>
    public interface IOptionImporter
    {
        /// <summary>
        /// Gets the display name of the format.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the file extensions of the format.
        /// </summary>
        IList<string> FileExtensions { get; }

        /// <summary>
        /// Reads the values of the importable options from the stream.
        /// </summary>
        OptionImportResult ImportOptions(Stream stream, ISet<ObsalinOptions> importableOptions);
    }
}
