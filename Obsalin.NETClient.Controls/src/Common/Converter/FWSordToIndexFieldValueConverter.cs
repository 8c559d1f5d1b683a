/*
 * Reads one index-field value from an FWSord, or from an archive entry that wraps one. The field
 * is chosen by the converter parameter: a non-empty string selects it by name, and an int selects
 * it by position through GetObjKeyContent. Any other input, a missing field, or an exception gives
 * an empty string.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Windows.Data;
using Obsalin.NETClient.Common.Interfaces.Archive.Entries;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    [ValueConversion(typeof(FWSord), typeof(string))]
    public class FWSordToIndexFieldValueConverter : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string returnValue = string.Empty;
            try
            {
                FWSord sord;
                if (value is FWSord)
                    sord = value as FWSord;
                else if (value is IArchiveEntry<FWSord>)
                    sord = (value as IArchiveEntry<FWSord>).Core;
                else
                    return returnValue;

                // A parameter of any other type, or an empty string, leaves the result empty.
                bool paramIsIndexFieldName = (parameter is string && ((string)parameter).Length > 0);
                if (paramIsIndexFieldName)
                {
                    // Every leading '#' is stripped, so "#NAME" and "##NAME" both search for
                    // "NAME".
                    var indexFielName = ((string)parameter).TrimStart('#');
                    var hasIndexFields = (sord.ObjKeys != null && sord.ObjKeys.Items != null);
                    if (hasIndexFields)
                    {
                        foreach (var indexField in sord.ObjKeys.Items)
                        {
                            // The name is compared case-sensitively, and the first field with that
                            // name wins. Null entries in the list are skipped.
                            if ((indexField != null) &&
                                    indexFielName.Equals(indexField.name))
                            {
                                returnValue = indexField.GetObjKeyDataValue();
                                break;
                            }
                        }
                    }
                }
                else if (parameter is int)
                {
                    var indexFieldIndex = (int)parameter;
                    returnValue = sord.GetObjKeyContent(indexFieldIndex);
                }
            }
            catch
            {
                returnValue = string.Empty;
            }
            return returnValue;
        }

        [Obsolete]
        public virtual object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
