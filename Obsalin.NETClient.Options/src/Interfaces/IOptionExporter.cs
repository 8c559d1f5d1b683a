using System.Collections.Generic;
using System.IO;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;

namespace Obsalin.NETClient.Options.Interfaces
{
    /// <summary>
    /// Writes option values into a stream in the format of the exporter.
    /// </summary>
    public interface IOptionExporter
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
        /// Writes the values of the given options, found in the table or the tables above it.
        /// </summary>
        void ExportOptions(Stream stream, ISet<ObsalinOptions> optionsToExport, IOptionValuesTable table, IBusinessLayer businessLayer);
    }
}
