using System.Collections.Generic;
using Obsalin.NETClient.Common.Interfaces.Options;

namespace Obsalin.NETClient.Options.Service
{
    /// <summary>
    /// Place where the option values of a storage destination are kept, per option values table.
    /// </summary>
    internal interface IOptionValuesStore
    {
        /// <summary>
        /// Reads the stored values of the given option keys of a table; keys without a value are left out.
        /// </summary>
        IDictionary<string, string> Read(IOptionValuesTable table, IEnumerable<string> optionKeys);

        /// <summary>
        /// Writes values of a table; a null value removes the stored value.
        /// </summary>
        void Write(IOptionValuesTable table, IDictionary<string, string> values);
    }
}
