/*
 * Formats DateTime values for display and converts between dates and culture-specific short-date
 * strings. DateTimeToStringConverter chooses a format from the binding parameter, or from whether
 * the time part is midnight. DateTimeTypeConverter parses and prints strings in the given
 * culture's ShortDatePattern.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    [ValueConversion(typeof(DateTime), typeof(string))]
    public class DateTimeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Non-DateTime input returns null. A date in year 1, as with default(DateTime), returns an
        /// empty string unless the parameter is LongDatePattern.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = null;
            if (value != null && value is DateTime)
            {
                DateTime dt = (DateTime) value;
                string format = String.Empty;
                if (parameter is String)
                {
                    format = (string)parameter;
                }

                // The LongDatePattern keyword, matched case-insensitively, produces the
                // abbreviated weekday plus the short date, e.g. Thu, 01/01/2013, rather than the
                // culture's long date pattern. These ToString calls format with the current thread
                // culture.
                if (!string.IsNullOrEmpty(format) && String.Compare("LongDatePattern", format, true) == 0)
                {
                    result = string.Format("{0}, {1}", dt.ToString("ddd"), dt.ToString("d"));
                }
                else if (!dt.Year.Equals(1))
                {
                    // Any other non-empty parameter is passed through as a standard or custom
                    // DateTime format string.
                    if (!string.IsNullOrEmpty(format))
                    {
                        result = dt.ToString(format);
                    }
                    else
                        if (dt.TimeOfDay.Equals(new TimeSpan(0, 0, 0)))
                        {
                            //e.g. Thu, 01/01/2013
                            result = string.Format("{0}, {1}", dt.ToString("ddd"), dt.ToString("d"));
                        }
                        else
                        {
                            //e.g. Thu, 01/01/2013 09:00
                            result = string.Format("{0}, {1} {2}", dt.ToString("ddd"), dt.ToString("d"), dt.ToString("t"));
                        }
                }
                else
                {
                    result = string.Empty;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null, so nothing is written back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    public class DateTimeTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>
        /// The string must match the culture's short date pattern exactly, e.g. 1/31/2013 for
        /// en-US; otherwise DateTime.ParseExact throws FormatException.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (culture == null)
                throw new ArgumentNullException("culture");
            if (value == null)
                throw new ArgumentNullException("value");

            var format = (DateTimeFormatInfo)culture.GetFormat(typeof(DateTimeFormatInfo));
            return DateTime.ParseExact(value.ToString(),
               format.ShortDatePattern, culture);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");
            if (culture == null)
                throw new ArgumentNullException("culture");

            // Anything that is not a boxed DateTime, including null, throws NotSupportedException,
            // as does any target type other than string.
            DateTime? dateTime = value as DateTime?;
            if (!dateTime.HasValue || destinationType != typeof(string))
                throw new NotSupportedException();

            var format = (DateTimeFormatInfo)culture.GetFormat(typeof(DateTimeFormatInfo));
            return dateTime.Value.ToString(format.ShortDatePattern, culture);
        }
    }
}
