using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Obsalin.NETClient.Controls.Common.Converter {

    /// <summary>
    /// WPF converter, that converts a null Object to Visibility.Collapsed.
    /// Can be used to show or hide an UIElement depending on if a variable has been set.
    /// 
    /// source: http://msdn.microsoft.com/en-us/library/system.windows.data.ivalueconverter.aspx
    /// </summary>
	[ValueConversion(typeof(Object), typeof(System.Windows.Visibility))]
    public class NullObjectToVisibilityConverter : IValueConverter {

        /// <summary>
        /// If passed, the VISIBLE_WHEN_NULL Parameter will swap the visibility behaviour.
        /// This means a null value will return Visible and non-null values will return Collapsed.
        /// </summary>
        public const string VISIBLE_WHEN_NULL = "VISIBLE_WHEN_NULL";

	    /// <summary>
	    /// Returns Visibility.Collapsed if value is null; otherwise Visibility.Visible.
	    /// 
	    /// If passed, the VISIBLE_WHEN_NULL Parameter will swap the visibility behaviour.
	    /// This means a null value will return Visible and non-null values will return Collapsed.
	    /// </summary>
	    /// <param name="value">either an Object, or null</param>
	    /// <param name="targetType">is ignored</param>
	    /// <param name="parameter">
	    /// <list type="bullet">
	    /// <item>leave it empty for using default behaviour: Null or Non-Null</item>
	    /// <item>pass "VISIBLE_WHEN_NULL" to reverse the behaviour: Null or Non-Null</item>
	    /// </list>
	    /// </param>
	    /// <param name="culture">culture</param>
	    /// <returns>Visibility enum (Visible/Collapsed)</returns>
	    public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) {

		    if (parameter is String && (string) parameter == VISIBLE_WHEN_NULL) {
			    return value == null ? Visibility.Visible : Visibility.Collapsed;
		    }

		    return value == null ? Visibility.Collapsed : Visibility.Visible;
	    }

        /// <summary>
        /// This converter does not support ConvertBack operations
        /// </summary>
        [Obsolete]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }
}
