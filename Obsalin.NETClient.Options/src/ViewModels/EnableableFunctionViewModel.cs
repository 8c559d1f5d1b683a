/*
 * Wraps a Function as one row of a list where the user enables or disables functions. The display
 * properties read straight through to the wrapped Function, while IsEnabled and IsDisableable are
 * state of their own. A change of IsEnabled raises PropertyChanged and then IsEnabledChanged, and
 * setting the same value again raises neither.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using Obsalin.NETClient.Controls.Common.Functions;

namespace Obsalin.NETClient.Options.ViewModels
{
    /// <summary>
    /// A function of the application in the option that enables or disables functions.
    /// </summary>
    public class EnableableFunctionViewModel : INotifyPropertyChanged
    {
        #region Fields

        private bool _isEnabled;
        /// <summary>
        /// Starts as true, so every function counts as disableable until it is set otherwise.
        /// </summary>
        private bool _isDisableable = true;

        #endregion

        #region Constructors

        public EnableableFunctionViewModel(Function function, bool isEnabled)
        {
            // Every read-through property dereferences Function, so it must not be null.
            if (function == null) throw new ArgumentNullException(nameof(function));
            Function = function;
            _isEnabled = isEnabled;
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when the function was enabled or disabled.
        /// </summary>
        public event EventHandler IsEnabledChanged;

        #endregion

        #region Properties

        public Function Function { get; private set; }

        public Obsalin.NETClient.Common.Helpers.Functions ObsalinFunction
        {
            get { return Function.ObsalinFunction; }
        }

        public string Name
        {
            get { return Function.Name; }
        }

        public string ToolTip
        {
            get { return Function.ToolTip; }
        }

        public ImageSource Icon
        {
            get { return Function.Icon; }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // Setting the current value again raises no events.
                if (_isEnabled == value)
                {
                    return;
                }
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
                // Raised after PropertyChanged, so IsEnabledChanged handlers already see the new
                // value.
                IsEnabledChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets whether the function may be disabled.
        /// </summary>
        public bool IsDisableable
        {
            get { return _isDisableable; }
            set
            {
                if (_isDisableable == value)
                {
                    return;
                }
                // This is only a flag: the IsEnabled setter does not check it.
                _isDisableable = value;
                OnPropertyChanged("IsDisableable");
            }
        }

        #endregion

        #region Methods

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
