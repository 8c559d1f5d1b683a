/*
 * Filters a text column by a condition and a text. Setters report input through the base
 * OnInputChanged, which enables the filter when HasInput is true and raises FilterInputChanged.
 * TextFilterData is the stored form, read and written by GetFilterData and SetFilterData without
 * raising FilterInputChanged.
 */
using System;
using System.Runtime.Serialization;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.CustomListView.Helpers;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;

namespace Obsalin.NETClient.Controls.CustomListView.Filter
{
    /// <summary>
    /// Text filter of a list view column: a condition and a text.
    /// </summary>
    public class ListViewClmnTextValuesFilter : ListViewClmnValuesFilterBase, IListViewClmnTextValuesFilter
    {
        private string _filterText;

        public ListViewClmnTextValuesFilter()
        {
            // Starts with the Contains condition and no text, so the filter is disabled.
            SetFilterData(null);
        }

        public string FilterText
        {
            get { return _filterText; }
            set
            {
                // The same text again raises nothing, not even FilterInputChanged.
                if (_filterText == value)
                {
                    return;
                }
                _filterText = value;
                OnInputChanged(nameof(FilterText));
            }
        }

        public override object GetFilterData()
        {
            return IsFilterEnabled ? new TextFilterData { Condition = Condition, Text = FilterText } : null;
        }

        public override bool SetFilterData(object o)
        {
            var data = o as TextFilterData ?? new TextFilterData { Condition = FilterConditions.Contains };
            // The comparison runs before the overwrite. Data that is not TextFilterData resets the
            // filter to Contains with no text.
            bool changed = data.Condition != Condition || data.Text != _filterText;
            _filterText = data.Text;
            SetStoredState(data.Condition);
            return changed;
        }

        protected override bool HasInput()
        {
            // IsEmpty needs no text, so choosing it enables the filter. Every other condition
            // needs a non-empty text, so "Contains" with "" stays disabled.
            return !string.IsNullOrEmpty(FilterText) || Condition == FilterConditions.IsEmpty;
        }
    }

    /// <summary>
    /// Stored state of a text filter.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = SfgData.DataContractNamespace)]
    public class TextFilterData
    {
        [DataMember]
        public FilterConditions Condition { get; set; }

        [DataMember]
        public string Text { get; set; }
    }
}
