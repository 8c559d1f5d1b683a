/*
 * Converts a CultureInfo into either a flag image or a localised language name, chosen by the
 * converter parameter. The parameter "img" returns a flag, which exists only for German and
 * English. The parameter "name" returns a string from Messages for the listed languages, or an
 * empty string for any other language. A value that is not a CultureInfo, a parameter that is not
 * a string, an unknown parameter, or an exception gives null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    [ValueConversion(typeof(System.Globalization.CultureInfo), typeof(BitmapImage))]
    [ValueConversion(typeof(System.Globalization.CultureInfo), typeof(String))]
    public class CultureInfoToCultureImageCultureNameConverter : IValueConverter
    {
        /// <summary>
        /// These codes are compared with the whole CultureInfo.Name. A culture with a region, such
        /// as "de-DE", therefore matches none of them; only the neutral cultures do.
        /// </summary>
        protected const String DE = "de";
        protected const String EN = "en";
        protected const String PL = "pl";
        
        /// <summary>
        /// French
        /// </summary>
        protected const String FR = "fr";
        /// <summary>
        /// Romanian
        /// </summary>
        protected const String RO = "ro";
        /// <summary>
        /// Spanish
        /// </summary>
        protected const String ES = "es";
        /// <summary>
        /// Hungarian
        /// </summary>
        protected const String HU = "hu";
        /// <summary>
        /// Italian
        /// </summary>
        protected const String IT = "it";
        /// <summary>
        /// Dutch
        /// </summary>
        protected const String NL = "nl";
        /// <summary>
        /// Czech
        /// </summary>
        protected const String CS = "cs";
        /// <summary>
        /// Danish
        /// </summary>
        protected const String DA = "da";

        /// <summary>
        /// The parameter selects the result type: "img" gives an ImageSource and "name" gives a
        /// String.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var hasCurrentCulture = (value != null && value is System.Globalization.CultureInfo);
            var hasReturnType = (parameter != null && parameter is string);
            ImageSource imageSource = null;
            string nativeCultureName = string.Empty;
            try
            {
                if (hasCurrentCulture && hasReturnType)
                {
                    System.Globalization.CultureInfo currentCultureInfo = (value as System.Globalization.CultureInfo);
                    string returnType = (parameter as string);

                    // An empty parameter string passes the check above but is rejected here.
                    if (String.IsNullOrEmpty(returnType))
                        return null;

                    // This is an ordinal, case-sensitive comparison, both for the parameter and
                    // for the culture name in the branch below. So "IMG" or a culture named "DE"
                    // gives null.
                    if (returnType.Equals("img"))
                    {
                        if (currentCultureInfo.Name.Equals(DE))
                        {
                            imageSource = StaticData.Images.De16;
                        }
                        else if (currentCultureInfo.Name.Equals(EN))
                        {
                            imageSource = StaticData.Images.En16;
                        }

                        return imageSource;
                    }
                    else if (returnType.Equals("name"))
                    {
                        // The name comparisons ignore case, using the invariant culture except for
                        // Danish, which uses the current culture.
                        if (currentCultureInfo.Name.Equals(DE, StringComparison.InvariantCultureIgnoreCase))
                            nativeCultureName = Messages.German;
                        else if(currentCultureInfo.Name.Equals(EN, StringComparison.InvariantCultureIgnoreCase))
                            nativeCultureName = Messages.English;
                        else if(currentCultureInfo.Name.Equals(PL, StringComparison.InvariantCultureIgnoreCase))
                            nativeCultureName = Messages.Polish;
                        else if (currentCultureInfo.Name.Equals(FR, StringComparison.InvariantCultureIgnoreCase))
                            nativeCultureName = Messages.french;
                        else if (currentCultureInfo.Name.Equals(RO, StringComparison.InvariantCultureIgnoreCase))
                            nativeCultureName = Messages.Romanian;
                        else if (currentCultureInfo.Name.Equals(ES, StringComparison.InvariantCultureIgnoreCase))
                            nativeCultureName = Messages.Spanish;
                        else if (currentCultureInfo.Name.Equals(HU, StringComparison.InvariantCultureIgnoreCase))
                            nativeCultureName = Messages.Hungarian;
                        else if (currentCultureInfo.Name.Equals(IT, StringComparison.InvariantCultureIgnoreCase))
                            nativeCultureName = Messages.Italian_Italy;
                        else if (currentCultureInfo.Name.Equals(NL, StringComparison.InvariantCultureIgnoreCase))
                            nativeCultureName = Messages.Dutch_The_Netherlands;
                        else if(currentCultureInfo.Name.Equals(CS, StringComparison.InvariantCultureIgnoreCase))
                            nativeCultureName = Messages.Czech;
                        else if (currentCultureInfo.Name.Equals(DA, StringComparison.CurrentCultureIgnoreCase))
                            nativeCultureName = Messages.Danish;
                        
                        // For a language not in the list, this returns an empty string, not null.
                        return nativeCultureName;
                    }
                }
            }
            catch
            {
            }

            // Reached when the value is not a CultureInfo, the parameter is not a string or is
            // neither "img" nor "name", or an exception occurred.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way conversion is supported.
            throw new NotSupportedException();
        }
    }
}
