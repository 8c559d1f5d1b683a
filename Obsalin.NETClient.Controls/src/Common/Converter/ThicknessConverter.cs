/*
 * Builds a Thickness from up to four bound values, given as strings or doubles. It follows
 * shorthand rules: one value sets all sides, two values set left/right and top/bottom, and
 * otherwise the values are taken as left, top, right, bottom.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    public class ThicknessConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double[] sides = new double[] { 0.0, 0.0, 0.0, 0.0 };
            if (values != null)
            {
                // Values after the fourth are ignored. Strings are parsed with the current
                // culture. A string that fails to parse, or any other type, leaves that side at 0.
                for (int i = 0; i < 4 && i < values.Length; i++)
                {
                    try
                    {
                        if (values[i] is string)
                        {
                            sides[i] = double.Parse(values[i] as string);
                        }
                        else if (values[i] is double)
                        {
                            sides[i] = (double)values[i];
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // For example, ["5", "10"] gives left 5, top 10, right 5, bottom 10. Three values
            // leave the bottom at 0, and a null array gives all zeros.
            if (values != null && values.Length == 1)
            {
                return new Thickness(sides[0], sides[0], sides[0], sides[0]);
            }
            else if (values != null && values.Length == 2)
            {
                return new Thickness(sides[0], sides[1], sides[0], sides[1]);
            }
            else
            {
                return new Thickness(sides[0], sides[1], sides[2], sides[3]);
            }
        }

        [Obsolete]
        public object[] ConvertBack(object values, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
