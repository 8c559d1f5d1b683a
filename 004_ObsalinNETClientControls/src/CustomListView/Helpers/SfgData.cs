using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.CustomListView.Filter;

namespace Obsalin.NETClient.Controls.CustomListView.Helpers
{
    /// <summary>
    /// State of a <see cref="SfgListView"/> that outlives the view: sorting, grouping and filters
    /// of its columns, each keyed by the property name of the column. Can be stored with a
    /// data contract serializer.
    /// </summary>
    [DataContract(Namespace = SfgData.DataContractNamespace)]
    [KnownType(typeof(TextFilterData))]
    [KnownType(typeof(DateFilterData))]
    public class SfgData : INotifyPropertyChanged
    {
        /// <summary>
        /// Namespace of the stored list view state, the same for every version of the assembly.
        /// </summary>
        public const string DataContractNamespace = "urn:obsalin:controls:listview";

        #region Fields

        [DataMember(Name = "SortDirections")]
        private List<SortInfo> sortDirections = new List<SortInfo>();

        [DataMember(Name = "GroupInfos")]
        private List<GroupInfo> groupInfos = new List<GroupInfo>();

        [DataMember(Name = "FilterInfos")]
        private List<FilterInfo> filterInfos = new List<FilterInfo>();

        private int deferLevel;
        private HashSet<string> deferredProperties;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public IReadOnlyList<SortInfo> SortDirections => sortDirections;

        public IReadOnlyList<GroupInfo> GroupInfos => groupInfos;

        public IReadOnlyList<FilterInfo> FilterInfos => filterInfos;

        #endregion

        #region Public methods

        /// <summary>
        /// Holds back the change notifications until the returned object is disposed; then
        /// each changed property is notified once.
        /// </summary>
        public IDisposable DeferPropertyChanged()
        {
            deferLevel++;
            return new DeferredNotification(this);
        }

        public void ClearSortDirections()
        {
            if (sortDirections.Count == 0)
            {
                return;
            }
            sortDirections.Clear();
            OnPropertyChanged(nameof(SortDirections));
        }

        /// <summary>
        /// Sets the sort direction of the column; <see cref="SortDirection.None"/> removes it.
        /// </summary>
        public void SetSortDirection(string columnName, SortDirection sortDirection)
        {
            int index = sortDirections.FindIndex(s => s.ColumnName == columnName);
            if (sortDirection == SortDirection.None)
            {
                if (index < 0)
                {
                    return;
                }
                sortDirections.RemoveAt(index);
            }
            else if (index >= 0)
            {
                if (sortDirections[index].SortDirection == sortDirection)
                {
                    return;
                }
                sortDirections[index] = new SortInfo(columnName, sortDirection);
            }
            else
            {
                sortDirections.Add(new SortInfo(columnName, sortDirection));
            }
            OnPropertyChanged(nameof(SortDirections));
        }

        public void ClearGrouping()
        {
            if (groupInfos.Count == 0)
            {
                return;
            }
            groupInfos.Clear();
            OnPropertyChanged(nameof(GroupInfos));
        }

        /// <summary>
        /// Groups by the column or stops grouping by it.
        /// </summary>
        public void SetGrouping(string columnName, bool isGrouped)
        {
            int index = groupInfos.FindIndex(g => g.ColumnName == columnName);
            if (isGrouped == (index >= 0))
            {
                return;
            }
            if (isGrouped)
            {
                groupInfos.Add(new GroupInfo(columnName));
            }
            else
            {
                groupInfos.RemoveAt(index);
            }
            OnPropertyChanged(nameof(GroupInfos));
        }

        /// <summary>
        /// Sets the filter data of the column; null removes its filter.
        /// </summary>
        public void SetFilterData(string columnName, object filterData)
        {
            int index = filterInfos.FindIndex(f => f.ColumnName == columnName);
            if (filterData == null)
            {
                if (index < 0)
                {
                    return;
                }
                filterInfos.RemoveAt(index);
            }
            else if (index >= 0)
            {
                filterInfos[index] = new FilterInfo(columnName, filterData);
            }
            else
            {
                filterInfos.Add(new FilterInfo(columnName, filterData));
            }
            OnPropertyChanged(nameof(FilterInfos));
        }

        #endregion

        #region Protected methods

        protected void OnPropertyChanged(string propertyName)
        {
            if (deferLevel > 0)
            {
                (deferredProperties ?? (deferredProperties = new HashSet<string>())).Add(propertyName);
                return;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Private methods

        private void EndDefer()
        {
            if (--deferLevel > 0 || deferredProperties == null)
            {
                return;
            }
            var properties = deferredProperties.ToList();
            deferredProperties = null;
            foreach (var property in properties)
            {
                OnPropertyChanged(property);
            }
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            sortDirections = sortDirections ?? new List<SortInfo>();
            groupInfos = groupInfos ?? new List<GroupInfo>();
            filterInfos = filterInfos ?? new List<FilterInfo>();
        }

        #endregion

        #region Nested types

        private sealed class DeferredNotification : IDisposable
        {
            private SfgData data;

            public DeferredNotification(SfgData data)
            {
                this.data = data;
            }

            public void Dispose()
            {
                data?.EndDefer();
                data = null;
            }
        }

        [DataContract(Namespace = SfgData.DataContractNamespace)]
        public class SortInfo
        {
            public SortInfo(string columnName, SortDirection sortDirection)
            {
                ColumnName = columnName;
                SortDirection = sortDirection;
            }

            [DataMember]
            public string ColumnName { get; private set; }

            [DataMember]
            public SortDirection SortDirection { get; private set; }
        }

        [DataContract(Namespace = SfgData.DataContractNamespace)]
        public class GroupInfo
        {
            public GroupInfo(string columnName)
            {
                ColumnName = columnName;
            }

            [DataMember]
            public string ColumnName { get; private set; }
        }

        [DataContract(Namespace = SfgData.DataContractNamespace)]
        public class FilterInfo
        {
            public FilterInfo(string columnName, object filterData)
            {
                ColumnName = columnName;
                FilterData = filterData;
            }

            [DataMember]
            public string ColumnName { get; private set; }

            [DataMember]
            public object FilterData { get; private set; }
        }

        #endregion
    }
}
