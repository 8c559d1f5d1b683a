/*
 * Maps the stored text of the archive entry copy permissions option to a PermissionCopyMode value
 * for a WPF binding, and maps it back. Convert parses the text by enum name and ConvertBack writes
 * the enum name, so text written by ConvertBack parses again in Convert. In both directions, input
 * of the wrong type or input that cannot be converted returns null, and problems are logged
 * instead of thrown.
 */
namespace Obsalin.NETClient.Options.Common.Converter
{
    #region Usings

    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.Common.Helpers;

    #endregion

    /// <summary>
    /// Converts archive copy permissions option property values into <see cref="PermissionCopyMode"/> instance vice versa. 
    /// </summary>
    [ValueConversion(typeof(string), typeof(PermissionCopyMode))]
    public class ArchiveEntryCopyPermissionsOptionConverter : IValueConverter
    {
        #region Public methods and operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a string can be parsed, so null or any other type leaves the result null.
            bool isValueValid = value is string;
            object convertedValue = null;

            try
            {
                this.LogDebug("Converting data of option \"archive entry copy permissions settings\"...");
                this.LogDebug("Is data for converting available: " + isValueValid);

                if (isValueValid)
                {
                    string valueToConvert = value as string;

                    this.LogDebug("Converting option value: " + valueToConvert);

                    // TryParse overwrites this starting value whether it succeeds or fails, so it
                    // never reaches the caller; a failed parse returns null, not
                    // CopyAllPermissions.
                    PermissionCopyMode convertedOptionValue = PermissionCopyMode.CopyAllPermissions;
                    // This overload matches enum names case-sensitively and also accepts numeric
                    // text, so "CopyAllPermissions" parses while "copyallpermissions" returns
                    // null.
                    if (Enum.TryParse(valueToConvert, out convertedOptionValue))
                    {
                        this.LogDebug("Converting data of option \"archive entry copy permissions settings\" done successfully...");
                        convertedValue = convertedOptionValue;
                    }
                    else
                    {
                        this.LogDebug("Converting data of option \"archive entry copy permissions settings\" failed...");
                    }
                }
                else
                {
                    this.LogDebug("Converting data of option \"archive entry copy permissions settings\" could not be done. Data for converting was not available.");
                }

                this.LogDebug("Converting data of option \"archive entry copy permissions settings\" done...");

            }
            catch (Exception e)
            {
                this.LogError("While converting value of option \"archive entry copy permissions settings\" an error has occured.", e);
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed PermissionCopyMode is converted; anything else, including null, returns
            // null.
            bool isValueValid = value is PermissionCopyMode;
            object convertedValue = null;

            try
            {
                this.LogDebug("Converting data of option \"archive entry copy permissions settings\"...");
                this.LogDebug("Is data for converting available: " + isValueValid);

                if (isValueValid)
                {
                    PermissionCopyMode valueToConvert = (PermissionCopyMode)value;
                    // GetName returns the member name, so CopyAllPermissions becomes
                    // "CopyAllPermissions"; a numeric value with no named member gives null.
                    convertedValue = Enum.GetName(typeof(PermissionCopyMode), valueToConvert);
                }
                else
                {
                    this.LogDebug("Converting data of option \"archive entry copy permissions settings\" could not be done. Data for converting was not available.");
                }

                this.LogDebug("Converting data of option \"archive entry copy permissions settings\" done...");
            }
            catch (Exception e)
            {
                this.LogError("While converting value of option \"archive entry copy permissions settings\" an error has occured.", e);
            }

            return convertedValue;
        }

        #endregion
    }
}
