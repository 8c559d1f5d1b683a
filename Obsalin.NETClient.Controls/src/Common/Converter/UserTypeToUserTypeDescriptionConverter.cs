using System;
using System.Globalization;
using System.Windows.Data;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    /// <summary>
    ///     Converter class for getting text from OBSALIN UserType
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class UserTypeToUserTypeDescriptionConverter : IValueConverter
    {
        /// <summary>
        ///     Converts the user type into its localized description.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !(value is int))
            {
                return string.Empty;
            }

            int usetType = (int) value;

            switch (usetType)
            {
                case 0:
                    return Messages.Group;
                case 1:
                    return Messages.User;
            }

            return string.Empty;
        }

        /// <summary>
        ///     This converter is only supposed to work in one mode
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
