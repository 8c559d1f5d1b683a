/*
 * Turns a sequence of objects into one CSV string built in memory. Column definitions drive the
 * header row and every data row: a column either reads a public property by name through
 * reflection, optionally passing the value through a converter callback, or writes fixed text.
 * Headers and property values are quoted by EscapeCsvValue when the current separators require it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Obsalin.NETClient.Common.Interfaces.Business.Producer;

namespace Obsalin.NETClient.Common.Helpers.Producer
{
  public class GenericCsvProducer : ICsvProducer
  {

    #region Construction

    /// <summary>
    /// Defaults are a semicolon between fields and the platform newline between rows; both are
    /// publicly settable before CreateCsvFile is called.
    /// </summary>
    public GenericCsvProducer ()
    {
      this.ColumnSeparator = ";";
      this.RowSeparator = Environment.NewLine;
    }
    #endregion



    #region ICsvProducer Members

    public string ColumnSeparator { get; set; }
    public string RowSeparator { get; set; }

    /// <summary>
    /// The column definitions are enumerated once for the header and again for every item, so they
    /// must yield the same columns in the same order each time. Every field, the last included, is
    /// followed by ColumnSeparator: two columns give a;b; and then RowSeparator. With no items only
    /// the header row is produced.
    /// </summary>
    public string CreateCsvFile (IEnumerable<CsvColumnDefinition> propertyColumnMapping, IEnumerable<object> items)
    {
      StringBuilder csvSb = new StringBuilder ();
      
      // column headers
      foreach (CsvColumnDefinition columnMap in propertyColumnMapping)
      {
        csvSb.Append (this.EscapeCsvValue (columnMap.ColumnHeader));
        csvSb.Append (this.ColumnSeparator);
      }

      csvSb.Append (this.RowSeparator);

      // data rows
      foreach (object item in items)
      {
        foreach (CsvColumnDefinition columnMap in propertyColumnMapping)
        {
          // A static column writes its PropertyName as the literal cell text, without passing it
          // through EscapeCsvValue.
          if (!columnMap.IsStaticValue)
          {
            try
            {
              if (columnMap.ConverterCallback != null)
              {
                csvSb.Append (this.EscapeCsvValue (columnMap.ConverterCallback (item.GetType ().GetProperty (columnMap.PropertyName).GetValue (item, null))));
              }

              else
              {
                csvSb.Append (this.EscapeCsvValue (item.GetType ().GetProperty (columnMap.PropertyName).GetValue (item, null)));
              }
            }
            catch (Exception)
            {
              // Reached when the property is missing (GetProperty returns null) or the getter or
              // callback throws; the cell gets this text and the row continues.
              csvSb.Append ("ERROR: Invalid Property Definition");
            }
          }

          else
          {
            csvSb.Append (columnMap.PropertyName);
          }

          csvSb.Append (this.ColumnSeparator);
        }

        csvSb.Append (this.RowSeparator);
      }

      return csvSb.ToString ();
    }

    #endregion

    /// <summary>
    /// Null becomes an empty field. Text containing a separator, a quote, CR or LF is wrapped in
    /// quotes with inner quotes doubled, so say "hi" becomes "say ""hi""".
    /// </summary>
    private string EscapeCsvValue (object value)
    {
      string text = value == null ? string.Empty : value.ToString ();
      if ((!string.IsNullOrEmpty (this.ColumnSeparator) && text.Contains (this.ColumnSeparator))
          || (!string.IsNullOrEmpty (this.RowSeparator) && text.Contains (this.RowSeparator))
          || text.IndexOfAny (new[] { '"', '\r', '\n' }) >= 0)
      {
        return "\"" + text.Replace ("\"", "\"\"") + "\"";
      }
      return text;
    }
  }
}
