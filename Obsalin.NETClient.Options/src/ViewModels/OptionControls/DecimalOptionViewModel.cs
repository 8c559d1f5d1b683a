using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common;
using Messages = Obsalin.NETClient.StaticData.Messages;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    /// <summary>
    /// A generic decimal option viewmodel
    /// </summary>
    public class DecimalOptionViewModel : GenericOptionViewModel<decimal>
    {
        /// <summary>
        /// Backing field
        /// </summary>
        private decimal _maximum;

        /// <summary>
        /// Backing field
        /// </summary>
        private decimal _minimum;

        public DecimalOptionViewModel(ObsalinOptions optionIdentifier, string label, decimal maximum = decimal.MaxValue,
            decimal minimum = 0m, decimal defaultValue = 0m, DialogIconType messageIcon = DialogIconType.None,
            string message = null, string helpMessage = null)
            : base(optionIdentifier, label, defaultValue, messageIcon, message, helpMessage)
        {
            if (maximum < minimum)
                throw new ArgumentException("maximum must be greater than minimum.");
            _maximum = maximum;
            _minimum = minimum;
        }

        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        public string Error => VerifyValue() ?? "";

        /// <summary>
        /// Gets the error message for the property with the given name.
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

        /// <summary>
        /// Gets or sets the maximum value of the option.
        /// </summary>
        /// <value>The maximum.</value>
        public decimal Maximum
        {
            get => _maximum;
            set
            {
                if (_maximum == value)
                    return;
                _maximum = value;
                OnPropertyChanged(nameof(Maximum));
            }
        }

        /// <summary>
        /// Gets or sets the minimum value of the option.
        /// </summary>
        /// <value>The minimum.</value>
        public decimal Minimum
        {
            get => _minimum;
            set
            {
                if (_minimum == value)
                    return;
                _minimum = value;
                OnPropertyChanged(nameof(Minimum));
            }
        }
        /// <summary>
        /// Checks if the value is valid indeed.
        /// </summary>
        /// <returns></returns>
        private string VerifyValue()
        {
            if (Value < Minimum)
                return string.Format(Messages.ValueMustBeGreaterThan, Minimum);
            if (Value > Maximum)
                return string.Format(Messages.ValueMustBeSmallerThan, Maximum);
            return null;
        }
    }
}
