/*
 * Converts a boxed double into an int for one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    [ValueConversion(typeof(double), typeof(int))]
    public class DoubleToIntConverter : IValueConverter
    {
        /// <summary>
        /// The cast truncates toward zero, so 3.9 becomes 3 and -3.9 becomes -3. A null or
        /// non-double value gives 0.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int result = 0;

            if (value != null && value is double)
            {
                try
                {
                    double doubleValue = (double)value;
                    result = (int)doubleValue;
                }
                catch (Exception)
                {
                    result = 0;
                }
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
