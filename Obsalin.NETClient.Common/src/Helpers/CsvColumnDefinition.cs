using System;

namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Describes one column of a csv file: the header and either a property of the items or a static value.
    /// </summary>
    public class CsvColumnDefinition
    {
        public string PropertyName { get; set; }
        public string ColumnHeader { get; set; }
        public bool IsStaticValue { get; set; }
        public Func<object, object> ConverterCallback { get; set; }
    }
}
