using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace Obsalin.NETClient.Controls.Common.GroupDescriptions
{
    public static class GroupDescriptionExtension
    {
        /// <summary>
        /// Gives a group description that groups like the given one but reads the grouped property
        /// of each item type once through a cached descriptor, and matches group names with the
        /// given comparison. Descriptions other than property group descriptions stay as they are.
        /// </summary>
        public static GroupDescription Optimize(this GroupDescription groupDescription, StringComparison stringComparison)
        {
            var propertyGroupDescription = groupDescription as PropertyGroupDescription;
            if (propertyGroupDescription == null || string.IsNullOrEmpty(propertyGroupDescription.PropertyName)
                || propertyGroupDescription.PropertyName.Contains("."))
            {
                return groupDescription;
            }

            return new CachedPropertyGroupDescription(propertyGroupDescription.PropertyName, propertyGroupDescription.Converter, stringComparison);
        }

        private sealed class CachedPropertyGroupDescription : PropertyGroupDescription
        {
            private readonly ConcurrentDictionary<Type, PropertyDescriptor> _descriptors = new ConcurrentDictionary<Type, PropertyDescriptor>();

            public CachedPropertyGroupDescription(string propertyName, IValueConverter converter, StringComparison stringComparison)
                : base(propertyName, converter, stringComparison)
            {
            }

            public override object GroupNameFromItem(object item, int level, CultureInfo culture)
            {
                if (item == null)
                {
                    return base.GroupNameFromItem(item, level, culture);
                }

                var descriptor = _descriptors.GetOrAdd(item.GetType(), t => TypeDescriptor.GetProperties(t)[PropertyName]);
                if (descriptor == null)
                {
                    return base.GroupNameFromItem(item, level, culture);
                }

                object value = descriptor.GetValue(item);
                return Converter != null ? Converter.Convert(value, typeof(object), level, culture) : value;
            }
        }
    }
}
