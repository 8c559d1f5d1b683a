/*
 * Tests GenericCsvProducer.CreateCsvFile, which writes a header row followed by one row per
 * object. Every field ends with a semicolon and every row with RowSeparator. A column reads the
 * named property, optionally passed through ConverterCallback. With IsStaticValue set, the column
 * writes PropertyName itself as the value. A property the object lacks produces an error text in
 * place of a value.
 */
using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Producer;
using Xunit;

namespace Obsalin.Tests.Common
{
    public class GenericCsvProducerTests
    {
        class Row
        {
            public string Name { get; set; }
            public int Size { get; set; }
        }

        [Fact]
        public void WritesHeaderPropertiesConvertedStaticAndInvalidColumns()
        {
            // Overrides RowSeparator with "\n" so the expected strings do not depend on a platform
            // line ending.
            var producer = new GenericCsvProducer { RowSeparator = "\n" };
            var columns = new[]
            {
                new CsvColumnDefinition { ColumnHeader = "Name", PropertyName = "Name" },
                new CsvColumnDefinition { ColumnHeader = "KB", PropertyName = "Size", ConverterCallback = v => (int)v / 1024 },
                new CsvColumnDefinition { ColumnHeader = "Kind", PropertyName = "file", IsStaticValue = true },
                new CsvColumnDefinition { ColumnHeader = "X", PropertyName = "Missing" },
            };

            string csv = producer.CreateCsvFile(columns, new object[] { new Row { Name = "a.txt", Size = 2048 } });

            Assert.Equal("Name;KB;Kind;X;\na.txt;2;file;ERROR: Invalid Property Definition;\n", csv);
        }

        [Fact]
        public void QuotesValuesHoldingSeparatorsLineBreaksOrQuotes()
        {
            var producer = new GenericCsvProducer { RowSeparator = "\n" };
            var columns = new[] { new CsvColumnDefinition { ColumnHeader = "Name;Title", PropertyName = "Name" } };

            // Fields that hold the separator, a line break or a quote are wrapped in quotes, with
            // inner quotes doubled. This applies to headers too.
            string csv = producer.CreateCsvFile(columns, new object[] { new Row { Name = "Smith; \"Jr.\"" }, new Row { Name = "two\nlines" } });

            Assert.Equal("\"Name;Title\";\n\"Smith; \"\"Jr.\"\"\";\n\"two\nlines\";\n", csv);
        }
    }
}
