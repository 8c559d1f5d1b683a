namespace Obsalin.NETClient.Options.Common.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Binds a radio button to an enumeration property: checked when the property holds the value of the literal
    /// named by the parameter; checking it sets that literal.
    /// </summary>
    public class EnumValueToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Enum && parameter != null && value.Equals(Enum.Parse(value.GetType(), parameter.ToString()));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value && parameter != null ? Enum.Parse(targetType, parameter.ToString()) : Binding.DoNothing;
        }
    }
}
