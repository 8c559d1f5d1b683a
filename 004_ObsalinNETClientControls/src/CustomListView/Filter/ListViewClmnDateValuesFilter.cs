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
        private bool isFilteringTimePeriodSelected;
        private DateTime? value;
        private DateTime? from;
        private DateTime? until;

        public ListViewClmnDateValuesFilter()
        {
            SetFilterData(null);
        }

        public bool IsFilteringByConditionsSelected
        {
            get { return !isFilteringTimePeriodSelected; }
            set { IsFilteringTimePeriodSelected = !value; }
        }

        public bool IsFilteringTimePeriodSelected
        {
            get { return isFilteringTimePeriodSelected; }
            set
            {
                if (isFilteringTimePeriodSelected == value)
                {
                    return;
                }
                isFilteringTimePeriodSelected = value;
                OnPropertyChanged(nameof(IsFilteringByConditionsSelected));
                OnInputChanged(nameof(IsFilteringTimePeriodSelected));
            }
        }

        public DateTime? Value
        {
            get { return value; }
            set { this.value = value; OnInputChanged(nameof(Value)); }
        }

        public DateTime? From
        {
            get { return from; }
            set { from = value; OnInputChanged(nameof(From)); }
        }

        public DateTime? Until
        {
            get { return until; }
            set { until = value; OnInputChanged(nameof(Until)); }
        }

        public override object GetFilterData()
        {
            return IsFilterEnabled
                ? new DateFilterData { Condition = Condition, IsTimePeriod = isFilteringTimePeriodSelected, Value = value, From = from, Until = until }
                : null;
        }

        public override bool SetFilterData(object o)
        {
            var data = o as DateFilterData ?? new DateFilterData { Condition = FilterConditions.EqualTo };
            bool changed = data.Condition != Condition || data.IsTimePeriod != isFilteringTimePeriodSelected
                || data.Value != value || data.From != from || data.Until != until;
            isFilteringTimePeriodSelected = data.IsTimePeriod;
            value = data.Value;
            from = data.From;
            until = data.Until;
            SetStoredState(data.Condition);
            return changed;
        }

        protected override bool HasInput()
        {
            return isFilteringTimePeriodSelected ? (from.HasValue || until.HasValue) : value.HasValue;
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
