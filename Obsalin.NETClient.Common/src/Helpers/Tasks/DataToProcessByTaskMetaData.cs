using Obsalin.NETClient.Common.Helpers.Generic;

namespace Obsalin.NETClient.Common.Helpers.Tasks
{
    /// <summary>
    /// Data a task works on (file path, mail entry id, ...), keyed by property names.
    /// </summary>
    public class DataToProcessByTaskMetaData
    {
        public Properties<object> Properties { get; } = new Properties<object>();
    }
}
