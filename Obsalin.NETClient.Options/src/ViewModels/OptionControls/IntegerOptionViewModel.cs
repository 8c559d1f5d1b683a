/*
 * Adds range validation to an integer option through IDataErrorInfo. Error and the indexer for the
 * "Value" column both return a formatted message when Value lies outside Minimum to Maximum, and
 * an empty string otherwise. Only the constructor checks the two bounds against each other.
 */
using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    public class IntegerOptionViewModel : GenericOptionViewModel<int>, System.ComponentModel.IDataErrorInfo
    {
        #region private fields

        private int _maximum;
        private int _minimum;
        #endregion

        #region ctor

        public IntegerOptionViewModel(ObsalinOptions optionIdentifier, string label, int maximum = int.MaxValue, int minimum = 0, int defaultValue = 0, DialogIconType messageIcon = DialogIconType.None, string message = null, string helpMessage = null)
            : base(optionIdentifier, label, defaultValue, messageIcon, message, helpMessage)
        {
            // Equal bounds are allowed, leaving a single valid value. The defaults allow 0 up to
            // int.MaxValue.
            if (maximum < minimum)
                throw new ArgumentException("maximum must be greater than minimum.");
            _maximum = maximum;
            _minimum = minimum;
        }
        #endregion

        #region public properties

        public string Error
        {
            get
            {
                return VerifyValue() ?? "";
            }
        }
        /// <summary>
        /// Only the "Value" column is validated; every other column reports no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Value")
                    return VerifyValue() ?? "";
                return "";
            }
        }

        public int Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                if (_maximum == value)
                    return;
                _maximum = value;
                OnPropertyChanged("Maximum");
            }
        }

        public int Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                if (_minimum == value)
                    return;
                _minimum = value;
                OnPropertyChanged("Minimum");
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Both bounds are inclusive. For example, with Minimum 1 and Maximum 10, a value of 0 gets
        /// the greater-than message, 10 passes, and 11 gets the smaller-than message. Null means
        /// valid, and callers turn it into an empty string.
        /// </summary>
        private string VerifyValue()
        {
            if (Value < Minimum)
            {
                return string.Format(Messages.ValueMustBeGreaterThan, Minimum);
            }
            if (Value > Maximum)
            {
                return string.Format(Messages.ValueMustBeSmallerThan, Maximum);
            }
            return null;
        }
        #endregion
    }
}
