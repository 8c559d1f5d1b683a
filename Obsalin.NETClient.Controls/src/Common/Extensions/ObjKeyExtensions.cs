/*
 * Turns the string values of an index field (ObjKey.data) into one display string in three ways:
 * joined with spaces, joined with the ¶ separator for comparison, or formatted by data type with
 * dates rendered in a culture. FormatValue reuses one static StringBuilder under a lock, so calls
 * from several threads run one after another.
 */
using System;
using System.Globalization;
using System.Text;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Controls.Common.Extensions
{
    public static class ObjKeyExtensions
    {
        /// <summary>
        /// Type value at which FormatValue parses entries as ISO dates; for any other type the
        /// values are appended unchanged.
        /// </summary>
        private const int DateDataType = 3004;

        /// <summary>
        /// Shared by all FormatValue calls and only touched while holding a lock on it.
        /// </summary>
        private static readonly StringBuilder _builder = new StringBuilder();

        /// <summary>
        /// Joins all values with single spaces and trims the ends, e.g. ["a", "b"] gives "a b"; a
        /// null key or a null value list gives an empty string.
        /// </summary>
        public static string GetObjKeyDataValue(this ObjKey objKey)
        {
            string valueString = string.Empty;
            if (objKey != null && objKey.data != null)
            {
                foreach (string objKeyValue in objKey.data)
                {
                    valueString = valueString + objKeyValue + " ";
                }
                if (!string.IsNullOrEmpty(valueString))
                {
                    valueString = valueString.Trim();
                }
            }
            return valueString;
        }

        /// <summary>
        /// With several values, returns "¶" followed by each non-null value prefixed with "¶", so
        /// ["a", "b"] gives "¶¶a¶b". A single value is returned as is, and no values or a null key
        /// give an empty string.
        /// </summary>
        public static string GetValueAsString(this ObjKey objKey)
        {
            // ReSharper disable RedundantAssignment
            string retValue = string.Empty;
            // ReSharper restore RedundantAssignment
            bool objKeyDataNotNull = objKey != null && objKey.data != null;
            if (objKeyDataNotNull)
            {
                if (objKey.data.Length > 1)
                {
                    var stringBuilder = new StringBuilder();
                    stringBuilder.Append("¶");
                    for (var i = 0; i < objKey.data.Length; i++)
                    {
                        if (objKey.data[i] != null)
                        {
                            stringBuilder.AppendFormat("{0}{1}", "¶", objKey.data[i]);
                        }
                    }
                    retValue = stringBuilder.ToString();
                }
                else if (objKey.data.Length == 1)
                {
                    retValue = objKey.data[0];
                }
            }
            return retValue;
        }

        /// <summary>
        /// Joins all values with '¶' between them, with none leading or trailing; objKey and its
        /// data must not be null. The culture defaults to the current UI culture.
        /// </summary>
        public static string FormatValue(this ObjKey objKey, int type, CultureInfo culture = null)
        {
            if (culture == null)
            {
                culture = CultureInfo.CurrentUICulture;
            }

            lock (_builder)
            {
                _builder.Clear();
                for (int n = 0; n < objKey.data.Length; n++)
                {
                    bool hasMoreValues = n + 1 < objKey.data.Length;
                    string valueToFormat = objKey.data[n];

                    // Date values are parsed from ISO form and written in the culture's short date
                    // and time ("g") pattern; a value that fails to parse is kept unchanged.
                    if (type == DateDataType)
                    {
                       if (string.IsNullOrEmpty(valueToFormat))
                        {
                            _builder.Append("");
                        }
                        try
                        {
                            DateTime dateTime = IXConnection.StaticIsoToDate(valueToFormat, false);
                            _builder.Append(dateTime.ToString("g", culture));
                        }
                        catch (Exception)
                        {
                            _builder.Append(valueToFormat);
                        }

                        if (hasMoreValues)
                        {
                            _builder.Append('¶');
                        }
                    }
                    else
                    {
                        _builder.Append(valueToFormat);
                        if (hasMoreValues)
                        {
                            _builder.Append('¶');
                        }
                    }
                }

                // The string is built before the lock is released, so another caller's Clear
                // cannot affect this result.
                return _builder.ToString();
            }
        }
    }
}
