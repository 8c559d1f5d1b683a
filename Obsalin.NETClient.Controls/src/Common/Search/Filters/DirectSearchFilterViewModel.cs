using System.ComponentModel;
using System.Runtime.CompilerServices;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Controls.Common.Search.Filters
{
    /// <summary>
    /// One filter of a direct search: the text the user entered or chose (FilterString), the value it stands for (FilterValue)
    /// and, for filters that need one (index fields), the parameter that tells what is filtered.
    /// </summary>
    public class DirectSearchFilterViewModel : INotifyPropertyChanged
    {
        private string _filterString;
        private object _filterValue;
        private string _parameter;
        private string _filterName;
        private string _filterToolTip;

        public event PropertyChangedEventHandler PropertyChanged;

        public DirectSearchFilterType FilterType { get; set; }

        /// <summary>
        /// Gets or sets whether the filter may be removed from the filter bar (else it is only reset).
        /// </summary>
        public bool IsUIFilterRemovable { get; set; }

        public string FilterString
        {
            get { return _filterString; }
            set { SetField(ref _filterString, value); }
        }

        public object FilterValue
        {
            get { return _filterValue; }
            set { SetField(ref _filterValue, value); }
        }

        public string Parameter
        {
            get { return _parameter; }
            set { SetField(ref _parameter, value); }
        }

        public string FilterName
        {
            get { return _filterName; }
            set { SetField(ref _filterName, value); }
        }

        public string FilterToolTip
        {
            get { return _filterToolTip; }
            set { SetField(ref _filterToolTip, value); }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(field, value))
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
        }
    }
}
