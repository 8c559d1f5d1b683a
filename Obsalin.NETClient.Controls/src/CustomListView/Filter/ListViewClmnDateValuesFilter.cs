/*
 * Filters a date column either by one date with the inherited condition or by a period from/until;
 * IsFilteringTimePeriodSelected picks the mode. The user-facing setters go through the base
 * OnInputChanged, which recomputes IsFilterEnabled from HasInput and raises FilterInputChanged.
 * GetFilterData and SetFilterData move the state into and out of DateFilterData, the stored form.
 * SetFilterData writes the fields directly and so raises no FilterInputChanged.
 */
using System;
using System.Runtime.Serialization;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.CustomListView.Helpers;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;

namespace Obsalin.NETClient.Controls.CustomListView.Filter
{
    /// <summary>
    /// Date filter of a list view column: a condition with a date, or a period from/until.
    /// </summary>
    public class ListViewClmnDateValuesFilter : ListViewClmnValuesFilterBase, IListViewClmnDateValuesFilter
    {
        private bool _isFilteringTimePeriodSelected;
        private DateTime? _value;
        private DateTime? _from;
        private DateTime? _until;

        public ListViewClmnDateValuesFilter()
        {
            // Starts in condition mode with EqualTo and no dates, so the filter is disabled.
            SetFilterData(null);
        }

        /// <summary>
        /// Both properties read and write the single flag. Setting either one notifies both names:
        /// one explicitly in the setter below, the other through OnInputChanged.
        /// </summary>
        public bool IsFilteringByConditionsSelected
        {
            get { return !_isFilteringTimePeriodSelected; }
            set { IsFilteringTimePeriodSelected = !value; }
        }

        public bool IsFilteringTimePeriodSelected
        {
            get { return _isFilteringTimePeriodSelected; }
            set
            {
                if (_isFilteringTimePeriodSelected == value)
                {
                    return;
                }
                _isFilteringTimePeriodSelected = value;
                OnPropertyChanged(nameof(IsFilteringByConditionsSelected));
                OnInputChanged(nameof(IsFilteringTimePeriodSelected));
            }
        }

        public DateTime? Value
        {
            get { return _value; }
            // Unlike the mode setter, the date setters notify even when the value is unchanged.
            set { this._value = value; OnInputChanged(nameof(Value)); }
        }

        public DateTime? From
        {
            get { return _from; }
            set { _from = value; OnInputChanged(nameof(From)); }
        }

        public DateTime? Until
        {
            get { return _until; }
            set { _until = value; OnInputChanged(nameof(Until)); }
        }

        public override object GetFilterData()
        {
            // A disabled filter gives null, which SfgData.SetFilterData treats as removing the
            // column's filter.
            return IsFilterEnabled
                ? new DateFilterData { Condition = Condition, IsTimePeriod = _isFilteringTimePeriodSelected, Value = _value, From = _from, Until = _until }
                : null;
        }

        public override bool SetFilterData(object o)
        {
            // Data of any other type, including TextFilterData, is treated like null and resets
            // the filter.
            var data = o as DateFilterData ?? new DateFilterData { Condition = FilterConditions.EqualTo };
            // The comparison runs before the fields are overwritten, because it reports whether
            // the stored data differs from the current state.
            bool changed = data.Condition != Condition || data.IsTimePeriod != _isFilteringTimePeriodSelected
                || data.Value != _value || data.From != _from || data.Until != _until;
            _isFilteringTimePeriodSelected = data.IsTimePeriod;
            _value = data.Value;
            _from = data.From;
            _until = data.Until;
            SetStoredState(data.Condition);
            return changed;
        }

        protected override bool HasInput()
        {
            // In period mode one bound is enough, so a filter with only From set is enabled. In
            // condition mode only Value counts, whatever the condition is.
            return _isFilteringTimePeriodSelected ? (_from.HasValue || _until.HasValue) : _value.HasValue;
        }
    }

    /// <summary>
    /// Stored state of a date filter.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = SfgData.DataContractNamespace)]
    public class DateFilterData
    {
        [DataMember]
        public FilterConditions Condition { get; set; }

        [DataMember]
        public bool IsTimePeriod { get; set; }

        [DataMember]
        public DateTime? Value { get; set; }

        [DataMember]
        public DateTime? From { get; set; }

        [DataMember]
        public DateTime? Until { get; set; }
    }
}
