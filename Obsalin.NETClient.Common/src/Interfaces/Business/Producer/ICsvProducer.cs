/*
 * CreateCsvFile turns items into text using column definitions and the settable column and row
 * separators, and returns the result as a string.
 */
using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.MasterData;

namespace Obsalin.NETClient.Common.Interfaces.Business.Producer
{
    public interface ICsvProducer
    {
        string ColumnSeparator { get; set; }

        string RowSeparator { get; set; }

        string CreateCsvFile(IEnumerable<CsvColumnDefinition> propertyColumnMapping, IEnumerable<object> items);
    }
}
