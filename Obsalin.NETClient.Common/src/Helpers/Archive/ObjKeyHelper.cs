/*
 * Converts index line values between the server's string arrays and a single string joined with
 * '¶', and finds an index line by name. When reading input, it turns dates typed in the current
 * culture into the server's ISO form through the connection. Joining and splitting reverse each
 * other only while no value itself contains '¶'.
 */
using System;
using System.Globalization;
using System.Linq;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW;

namespace Obsalin.NETClient.Common.Helpers.Archive
{
    /// <summary>
    /// Converts index line data (ObjKey.data, several values separated by '¶') from and to strings.
    /// </summary>
    public static class ObjKeyHelper
    {
        public const char VALUE_SEPARATOR = '¶';

        public static ObjKey TryGetObjKeyDataFor(ObjKey[] objKeys, string key)
        {
            // The name match ignores case. A null array, null entries or no match all give null.
            return objKeys?.FirstOrDefault(k => k != null && string.Equals(k.name, key, StringComparison.OrdinalIgnoreCase));
        }

        public static string DataToString(ObjKey objKey)
        {
            return DataToString(objKey?.data);
        }

        public static string DataToString(string[] data)
        {
            // A null array gives an empty string, never null.
            return data == null ? string.Empty : string.Join(VALUE_SEPARATOR.ToString(), data);
        }

        public static string[] StringToData(FWConnection conn, DocMaskLine line, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return new string[0];
            }

            var values = value.Split(VALUE_SEPARATOR);
            bool isDateLine = line != null && (line.type == (int)DataDefType.DD_DATE || line.type == (int)DataDefType.DD_DATETIME);
            // Conversion runs only for DD_DATE or DD_DATETIME lines when a connection is given;
            // otherwise the split values come back unchanged.
            for (int i = 0; isDateLine && conn != null && i < values.Length; i++)
            {
                DateTime date;
                // A value that parses in the current culture is replaced by conn.DateToIso of it,
                // while one that does not, such as "x", is kept as typed.
                if (DateTime.TryParse(values[i], CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out date))
                {
                    values[i] = conn.DateToIso(date);
                }
            }
            return values;
        }

        public static bool IsEqualData(string[] data1, string[] data2)
        {
            // This compares the joined strings, so null and an empty array count as equal, and so
            // do {"a¶b"} and {"a","b"}.
            return DataToString(data1) == DataToString(data2);
        }
    }
}
