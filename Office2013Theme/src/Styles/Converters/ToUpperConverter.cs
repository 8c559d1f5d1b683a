/*
 * Upper-cases bound strings, and for a Panel it upper-cases the text of its direct TextBlock
 * children in place.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Office2013Theme.Styles.Converters
{
    public class ToUpperConverter : IValueConverter
    {
        #region Converter Methods

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string stringValue = value as string;

            // Only direct children are changed; a TextBlock nested inside another panel is left
            // alone. The panel object itself is returned below.
            if (stringValue == null && value is Panel)
            {
                foreach (var child in (value as Panel).Children)
                {
                    if (child is TextBlock)
                    {
                        (child as TextBlock).Text = (child as TextBlock).Text.ToUpper();
                    }
                }
            }

            // if no string is given - return the value unchanged
            if (stringValue == null)
            {
                return value;
            }

            // Uses the current culture, not the culture argument; for example, "file" becomes
            // "FILE".
            return stringValue.ToUpper();
        }

        [Obsolete]
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion Converter Methods
    }
}
