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

        private FilterConditions condition;
        private bool isFilterEnabled;
        private bool isPopupOpen;

        #endregion

        #region Events

        public event EventHandler<FilterRoutedEventArgs> FilterInputChanged;

        public event EventHandler<FilterRoutedEventArgs> FilterPopupOpening;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public bool IsFilterEnabled
        {
            get { return isFilterEnabled; }
            set
            {
                if (isFilterEnabled == value)
                {
                    return;
                }
                isFilterEnabled = value;
                OnInputChanged(nameof(IsFilterEnabled));
            }
        }

        public FilterConditions Condition
        {
            get { return condition; }
            set
            {
                if (condition == value)
                {
                    return;
                }
                condition = value;
                OnInputChanged(nameof(Condition));
            }
        }

        public string ObjectPropertyToApplyFilterOn { get; set; }

        /// <summary>
        /// True while the filter popup is open; opening it raises FilterPopupOpening.
        /// </summary>
        public bool IsPopupOpen
        {
            get { return isPopupOpen; }
            set
            {
                if (isPopupOpen == value)
                {
                    return;
                }
                isPopupOpen = value;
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
                isFilterEnabled = HasInput();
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
            condition = storedCondition;
            isFilterEnabled = HasInput();
            OnPropertyChanged(null);
        }

        #endregion
    }
}
