/*
 * Turns a bool, or the AND of several bound values, into a Visibility. A false result becomes
 * Collapsed, or Hidden when the converter parameter is the string "Hidden". Both Convert methods
 * share ConvertValue, and any value that is not a bool, or any exception, yields Visible.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BoolToVisibilityTypeConverter : IValueConverter, IMultiValueConverter
    {
        /// <summary>
        /// Compared case-insensitively, so "hidden" and "HIDDEN" also select Visibility.Hidden.
        /// </summary>
        public const string VISIBILITY_HIDE = "Hidden";

        /// <summary>
        /// A value that is not a bool, including null, leaves the result Visible.
        /// </summary>
        public virtual object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility returnValue = Visibility.Visible;
            var valueIsBool = (value is bool);
            try
            {
                if (valueIsBool)
                {
                    bool isVisible = (bool)value;
                    returnValue = ConvertValue(isVisible, parameter);
                }
            }
            catch
            {
                returnValue = Visibility.Visible;
            }
            return returnValue;
        }

        [Obsolete]
        public virtual object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Every value must be a bool set to true; anything else counts as false. An empty array
        /// keeps the result true, so it gives Visible. A null array throws in the loop and also
        /// falls back to Visible.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility returnValue = Visibility.Visible;
            try
            {
                bool isVisible = true;
                foreach (var val in values)
                {
                    isVisible = isVisible && ((val is bool) && (bool)val);
                }

                returnValue = ConvertValue(isVisible, parameter);
            }
            catch
            {
                returnValue = Visibility.Visible;
            }
            return returnValue;
        }

        [Obsolete]
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Virtual so that subclasses can change how the combined bool maps to Visibility. True
        /// always gives Visible here.
        /// </summary>
        protected virtual Visibility ConvertValue(bool isVisible, object parameter)
        {
            Visibility returnValue = Visibility.Visible;
            if (!isVisible)
            {
                var visibilityProperty = parameter as string;
                returnValue = Visibility.Collapsed;
                if (!String.IsNullOrEmpty(visibilityProperty) && string.Equals(visibilityProperty, VISIBILITY_HIDE, StringComparison.InvariantCultureIgnoreCase))
                    returnValue = Visibility.Hidden;
            }

            return returnValue;
        }
    }
}
