namespace Obsalin.NETClient.Controls.Common.Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Converter that converts a ValueConversion of type Double to a
    /// ValueConversion of type GridLength.
    /// </summary>
    [ValueConversion(typeof(double), typeof(GridLength))]
    public class DoubleToGridLengthConverter : IValueConverter
    {
        #region Methods

        /// <summary>
        /// Convert Methode that returns a GridLengthConversion
        /// </summary>
        /// <param name="value">Original Value in Double value type</param>
        /// <param name="targetType">to be converted to the targetType - only type of GridLength supported here</param>
        /// <param name="parameter">only literal expressions allowed: 0(auto), 1(pixel), 2(star)</param>
        /// <param name="culture">culture represents the cultural properties of the current usersession</param>
        /// <returns>GridLengthConversion if executed successfully - else a default GridLength</returns>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            GridLength fmlResult;
            fmlResult = default(GridLength);

            bool parameterIsValid = value is double;

            GridUnitType gridUnitType = GridUnitType.Auto;

            if (parameterIsValid)
            {
                double currentDouble = (double)value;

                if (double.IsNaN(currentDouble))
                {
                    currentDouble = 0;
                }
                else if (double.IsPositiveInfinity(currentDouble))
                {
                    currentDouble = double.MaxValue;
                }
                else if (double.IsNegativeInfinity(currentDouble))
                {
                    currentDouble = double.MinValue;
                }

                if (parameter != null && Enum.TryParse(parameter.ToString(), out gridUnitType))
                {
                    if ((int)gridUnitType < 0 || (int)gridUnitType > 2)
                    {
                        gridUnitType = GridUnitType.Auto;
                    }

                    fmlResult = new GridLength(currentDouble, gridUnitType);
                }
                else
                {
                    // No valid parameter passed, just convert the double value into a gridlength.
                    fmlResult = new GridLength(currentDouble);
                }
            }

            return fmlResult;
        }

        /// <summary>
        /// ConvertBack Method that returns the value of a GridLength value.
        /// </summary>
        /// <param name="value">original value that should be a GridLength value</param>
        /// <param name="targetType">targettype to be converted to</param>
        /// <param name="parameter">additional parameters</param>
        /// <param name="culture">culture specific information about the current user session</param>
        /// <returns>Value of the GridLengthInformation</returns>
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            double doubleValue = 0;

            if (value is GridLength)
            {
                doubleValue = ((GridLength)value).Value;
            }

            return doubleValue;
        }

        #endregion
    }
}
