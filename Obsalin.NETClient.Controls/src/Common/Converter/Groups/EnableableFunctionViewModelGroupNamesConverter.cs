using System;
using System.Globalization;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Interfaces;

namespace Obsalin.NETClient.Controls.Common.Converter.Groups
{
    /// <summary>
    /// Group names of the list of functions that can be enabled or disabled (options window):
    /// a name is grouped by its first letter, any other value by its text.
    /// </summary>
    public class EnableableFunctionViewModelGroupNamesConverter : IGroupNameConverter
    {
        public IBusinessLayer BusinessLayer { private get; set; }

        public string GroupingForColumn { private get; set; }

        public string GroupingByProperty { private get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (text != null)
            {
                return text.Length == 0 ? text : text.Substring(0, 1).ToUpper(culture ?? CultureInfo.CurrentCulture);
            }
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
