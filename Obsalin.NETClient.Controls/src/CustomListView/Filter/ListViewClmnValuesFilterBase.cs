using System;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;

namespace Obsalin.NETClient.Controls.CustomListView.Filter
{
    /// <summary>
    /// Filter of one list view column, edited in the filter popup of the column header.
    /// Each change of its input raises FilterInputChanged.
    /// </summary>
    public abstract class ListViewClmnValuesFilterBase : IListViewClmnValuesFilter, INotifyPropertyChanged
    {
        #region Fields

        private FilterConditions _condition;
        private bool _isFilterEnabled;
        private bool _isPopupOpen;

        #endregion

        #region Events

        public event EventHandler<FilterRoutedEventArgs> FilterInputChanged;

        public event EventHandler<FilterRoutedEventArgs> FilterPopupOpening;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public bool IsFilterEnabled
        {
            get { return _isFilterEnabled; }
            set
            {
                if (_isFilterEnabled == value)
                {
                    return;
                }
                _isFilterEnabled = value;
                OnInputChanged(nameof(IsFilterEnabled));
            }
        }

        public FilterConditions Condition
        {
            get { return _condition; }
            set
            {
                if (_condition == value)
                {
                    return;
                }
                _condition = value;
                OnInputChanged(nameof(Condition));
            }
        }

        public string ObjectPropertyToApplyFilterOn { get; set; }

        /// <summary>
        /// True while the filter popup is open; opening it raises FilterPopupOpening.
        /// </summary>
        public bool IsPopupOpen
        {
            get { return _isPopupOpen; }
            set
            {
                if (_isPopupOpen == value)
                {
                    return;
                }
                _isPopupOpen = value;
                if (value)
                {
                    FilterPopupOpening?.Invoke(this, new FilterRoutedEventArgs(this));
                }
                OnPropertyChanged(nameof(IsPopupOpen));
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Clears the filter; a filter that held input tells so by FilterInputChanged.
        /// </summary>
        public void Reset()
        {
            bool hadInput = IsFilterEnabled;
            SetFilterData(null);
            if (hadInput)
            {
                FilterInputChanged?.Invoke(this, new FilterRoutedEventArgs(this));
            }
        }

        public abstract object GetFilterData();

        /// <summary>
        /// Takes over stored filter data (null clears the filter) without raising FilterInputChanged;
        /// gives true if the filter changed.
        /// </summary>
        public abstract bool SetFilterData(object o);

        #endregion

        #region Protected methods

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Notifies the change of an input; the filter is enabled as soon as it holds input.
        /// </summary>
        protected void OnInputChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
            if (propertyName != nameof(IsFilterEnabled))
            {
                _isFilterEnabled = HasInput();
                OnPropertyChanged(nameof(IsFilterEnabled));
            }
            FilterInputChanged?.Invoke(this, new FilterRoutedEventArgs(this));
        }

        protected abstract bool HasInput();

        /// <summary>
        /// Sets the condition taken from stored data and notifies every property.
        /// </summary>
        protected void SetStoredState(FilterConditions storedCondition)
        {
            _condition = storedCondition;
            _isFilterEnabled = HasInput();
            OnPropertyChanged(null);
        }

        #endregion
    }
}
