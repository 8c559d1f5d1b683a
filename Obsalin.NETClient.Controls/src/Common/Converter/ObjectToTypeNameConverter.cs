namespace Obsalin.NETClient.Controls.Common.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Converter that returns the name of the object type assigned to an object.
    /// </summary>
    [ValueConversion(typeof(object), typeof(string))]
    public class ObjectToTypeNameConverter : IValueConverter
    {
        #region Methods ---------------------------

        /// <summary>
        /// Convert method to return the typename of an object.
        /// </summary>
        /// <param name="value">Object to work with</param>
        /// <param name="targetType">Source object type</param>
        /// <param name="parameter">Unused parameter</param>
        /// <param name="culture">Used culture builder</param>
        /// <returns>TypeName of the object - or string &lt;null&gt;</returns>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            if (value == null)
            {
                return "<null>";
            }

            return value.GetType().Name;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value">Object to work with</param>
        /// <param name="targetType">Source object type</param>
        /// <param name="parameter">Unused parameter</param>
        /// <param name="culture">Used culture builder</param>
        /// <returns>none</returns>
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion -------------------------------
    }
}
