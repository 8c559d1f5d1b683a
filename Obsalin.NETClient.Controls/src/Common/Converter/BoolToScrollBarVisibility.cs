namespace Obsalin.NETClient.Controls.Common.Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// Converter that converts a boolean value to an exact Enumeration member
    /// of system ScrollBarVisibility.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BoolToScrollBarVisibility : IValueConverter
    {
        #region Constants -------------------------------

        /// <summary>
        /// String to identify Visible-scrollbar behaviour
        /// in ConvertParameter (through user programming)
        /// </summary>
        public static readonly string VISIBILITY_VISIBLE = "Visible";

        /// <summary>
        /// String to identify Visibility-hide behaviour
        /// in ConvertParameter (through user programming)
        /// </summary>
        public static readonly string VISIBILITY_HIDE = "Hidden";

        #endregion -------------------------------
        /*#############################**METHODS**--------------------------------*/
        #region Methods -------------------------------

        /// <summary>
        /// Standard IValueConverter Method
        /// </summary>
        /// <param name="value">any state or numerical value</param>
        /// <param name="targetType">Type of conversion Target</param>
        /// <param name="parameter">If Value is a booleanValue, you can use defined parameterValues to adapt Behaviour</param>
        /// <param name="culture">Languagecontext of the Application</param>
        /// <returns>scrollbarVisibility accordingly - else Auto</returns>
        public virtual object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            object behaviour = ScrollBarVisibility.Auto;

            bool valueIsBoolean = value is bool;

            try
            {
                if (valueIsBoolean)
                {
                    bool currentValue = (bool)value;
                    var conString = parameter as string;

                    if (currentValue == false)
                    {
                        behaviour =
                            ScrollBarVisibility.Disabled;

                        if (!string.IsNullOrEmpty(conString) && conString.ToLowerInvariant().Contains(VISIBILITY_HIDE.ToLowerInvariant()))
                        {
                            behaviour =
                                ScrollBarVisibility.Hidden;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(conString) && conString.ToLowerInvariant().Contains(VISIBILITY_VISIBLE.ToLowerInvariant()))
                        {
                            behaviour = ScrollBarVisibility.Visible;
                        }
                    }
                }
            }

            catch
            {
                behaviour = Visibility.Visible;
            }

            return behaviour;
        }

        /// <summary>
        /// Standard IValueConverter Method
        /// </summary>
        /// <param name="value">any state or numerical value</param>
        /// <param name="targetType">Type of conversion Target</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">Languagecontext of the Application</param>
        /// <returns>no convertion back - if method is executed - null is returned</returns>
        [Obsolete]
        public virtual object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            return null;
        }

        #endregion -------------------------------
    }
}
