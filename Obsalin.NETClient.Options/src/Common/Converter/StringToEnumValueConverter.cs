/*
 * Turns an enum literal name into a value of the enum type fixed at construction, and turns a
 * value of exactly that type back into its name.
 */
namespace Obsalin.NETClient.Options.Common.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Obsalin.NETClient.Common.Extensions;

    /// <summary>
    /// Converts the name of an enumeration literal into the literal and back.
    /// </summary>
    public class StringToEnumValueConverter : IValueConverter
    {
        public StringToEnumValueConverter(Type enumType)
        {
            // Failing here at construction lets Convert and ConvertBack rely on EnumType being an
            // enum.
            if (enumType == null || !enumType.IsEnum)
            {
                throw new ArgumentException("The type must be an enumeration.", nameof(enumType));
            }
            EnumType = enumType;
        }

        public Type EnumType { get; private set; }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var name = value as string;
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            try
            {
                // Names match ignoring case, so "red" matches a literal Red; an unknown name
                // throws ArgumentException, which is logged and turned into null.
                return Enum.Parse(EnumType, name, true);
            }
            catch (ArgumentException ex)
            {
                this.LogError($"Converting string value {name} to {EnumType.Name} failed.", ex);
                return null;
            }
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a value whose runtime type is EnumType itself is converted, so other enum types
            // or boxed integers give null.
            return value != null && value.GetType() == EnumType ? Enum.GetName(EnumType, value) : null;
        }
    }
}
