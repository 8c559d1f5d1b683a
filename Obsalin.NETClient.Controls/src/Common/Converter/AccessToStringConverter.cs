namespace Obsalin.NETClient.Controls.Common.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Converts an integer value, representing a specific access rights combination (default=0)
    /// to a string representing the corresponding rights.
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class AccessToStringConverter : IValueConverter
    {
        #region Methods

        /// <summary>
        /// Converts an integer value to a string.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The type of the target.</param>
        /// <param name="parameter">to determine whether value of Type Integer refers to a Folder or a Document</param>
        /// <param name="culture">The culture.</param>
        /// <returns>
        /// Parameter-Document: Character combination out of {R,W,D,E}, the flag 16 is shown as a blank - 
        /// Parameter-Folder: Character combination out of {R,W,D,E,L}, where L = 16 or null if flag is not set.
        /// </returns>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            char[] aAccessString = (new string(' ', 5)).ToCharArray();
            bool inputValueValid = value != null && value is int;
            string elementTypeParameter = parameter as string;

            if (inputValueValid)
            {
                int nAccessValue = (int)value;

                if ((nAccessValue & 1) > 0)
                {
                    aAccessString[0] = 'R';
                }

                if ((nAccessValue & 2) > 0)
                {
                    aAccessString[1] = 'W';
                }

                if ((nAccessValue & 4) > 0)
                {
                    aAccessString[2] = 'D';
                }

                if ((nAccessValue & 8) > 0)
                {
                    aAccessString[3] = 'E';
                }

                if (string.IsNullOrEmpty(elementTypeParameter) || elementTypeParameter.Equals("Document"))
                {
                    if ((nAccessValue & 16) > 0)
                    {
                        aAccessString[4] = ' ';
                    }
                }
                else if (elementTypeParameter.Equals("Folder"))
                {
                    if ((nAccessValue & 16) > 0)
                    {
                        aAccessString[4] = 'L';
                    }
                }
            }

            return new string(aAccessString);
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <exception cref="NotImplementedException">Is always thrown.</exception>
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
