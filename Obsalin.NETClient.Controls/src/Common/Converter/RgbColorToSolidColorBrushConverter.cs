/*
 * Turns a System.Drawing.Color into a frozen, opaque WPF SolidColorBrush for bindings, with black
 * for anything else.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Obsalin.NETClient.Controls.Common.Converter {
    public class RgbColorToSolidColorBrushConverter : IValueConverter {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (value is System.Drawing.Color) {
                System.Drawing.Color color = (System.Drawing.Color)value;
                // Alpha is forced to 255, so a transparent color such as A=0, R=255 still gives
                // opaque red.
                var brush = new SolidColorBrush(new System.Windows.Media.Color { A = 255, B = color.B, G = color.G, R = color.R });
                // Freezing makes the brush immutable, so it can be shared across threads.
                brush.Freeze();
                return brush;
            }
            // Null and non-Color values, including WPF Color, get the shared black brush.
            return Brushes.Black;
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
