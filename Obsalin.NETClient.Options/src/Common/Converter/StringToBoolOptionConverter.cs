namespace Obsalin.NETClient.Options.Common.Converter
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Converts an option value into a bool and back; it reads "1"/"0" as well as "True"/"False"
    /// and writes "1"/"0" when <see cref="SaveBoolAsNumber"/> is set, else "True"/"False".
    /// </summary>
    public class StringToBoolOptionConverter : StringToBoolOptionValueConverter
    {
        public bool SaveBoolAsNumber { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool flag;
            if (value is string && bool.TryParse((string)value, out flag))
            {
                return flag;
            }
            return base.Convert(value, targetType, parameter, culture);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (SaveBoolAsNumber || !(value is bool))
            {
                return base.ConvertBack(value, targetType, parameter, culture);
            }
            return ((bool)value).ToString();
        }
    }
}
