using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Archive.Entries;
using Obsalin.NETClient.Controls.Common.Extensions;

namespace Obsalin.NETClient.Controls.Common.GroupDescriptions
{
    /// <summary>
    /// Groups archive entries by an index field ("#" and the id or name of the field) or by a
    /// priority field ("!" and the index of the field).
    /// </summary>
    public class SpecialPropertyGroupDescription : GroupDescription
    {
        private readonly bool _isPriorityField;

        public SpecialPropertyGroupDescription(string propertyName, IValueConverter converter)
        {
            if (string.IsNullOrEmpty(propertyName) || (propertyName[0] != '#' && propertyName[0] != '!'))
            {
                throw new ArgumentException("The property name must start with # or !.", nameof(propertyName));
            }

            _isPriorityField = propertyName[0] == '!';
            FieldName = propertyName.Substring(1);
            Converter = converter;
        }

        /// <summary>
        /// Id or name of the index field, or index of the priority field.
        /// </summary>
        public string FieldName { get; }

        public IValueConverter Converter { get; }

        public override object GroupNameFromItem(object item, int level, CultureInfo culture)
        {
            var sord = item as FWSord ?? (item as IArchiveEntry<FWSord>)?.Core;
            string value = sord != null ? GetFieldValue(sord) : null;

            return Converter != null ? Converter.Convert(value, typeof(object), level, culture) : value;
        }

        private string GetFieldValue(FWSord sord)
        {
            int number;
            bool isNumber = int.TryParse(FieldName, out number);
            if (_isPriorityField)
            {
                return isNumber ? sord.GetPriorityFieldContent(number) : null;
            }
            return isNumber ? sord.GetObjKeyContent(number) : sord.GetObjKeyContent(FieldName);
        }
    }
}
