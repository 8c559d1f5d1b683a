/*
 * Keeps the sort, group and filter state of list view columns in three lists keyed by column name.
 * The lists are read-only from outside and change only through the Set and Clear methods, each of
 * which notifies its list's property only when something changed. DeferPropertyChanged opens
 * nestable scopes: notifications collect in a set and go out once when the outermost scope is
 * disposed. The private lists are the data members. The KnownType attributes name the two filter
 * data types that the object-typed FilterData holds.
 */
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
        private List<SortInfo> _sortDirections = new List<SortInfo>();

        [DataMember(Name = "GroupInfos")]
        private List<GroupInfo> _groupInfos = new List<GroupInfo>();

        [DataMember(Name = "FilterInfos")]
        private List<FilterInfo> _filterInfos = new List<FilterInfo>();

        /// <summary>
        /// Counts the open deferral scopes. The set holds pending property names and is null when
        /// nothing is pending.
        /// </summary>
        private int _deferLevel;
        private HashSet<string> _deferredProperties;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public IReadOnlyList<SortInfo> SortDirections => _sortDirections;

        public IReadOnlyList<GroupInfo> GroupInfos => _groupInfos;

        public IReadOnlyList<FilterInfo> FilterInfos => _filterInfos;

        #endregion

        #region Public methods

        /// <summary>
        /// Holds back the change notifications until the returned object is disposed; then
        /// each changed property is notified once.
        /// </summary>
        public IDisposable DeferPropertyChanged()
        {
            // Each call adds one level, and disposing its object removes one, so scopes must be
            // disposed to release notifications.
            _deferLevel++;
            return new DeferredNotification(this);
        }

        public void ClearSortDirections()
        {
            if (_sortDirections.Count == 0)
            {
                return;
            }
            _sortDirections.Clear();
            OnPropertyChanged(nameof(SortDirections));
        }

        /// <summary>
        /// Sets the sort direction of the column; <see cref="SortDirection.None"/> removes it.
        /// </summary>
        public void SetSortDirection(string columnName, SortDirection sortDirection)
        {
            // Order follows the first setting. A new column is appended, and changing a direction
            // keeps the column's position: sorting A then B, then flipping A, still has A first.
            int index = _sortDirections.FindIndex(s => s.ColumnName == columnName);
            if (sortDirection == SortDirection.None)
            {
                if (index < 0)
                {
                    return;
                }
                _sortDirections.RemoveAt(index);
            }
            else if (index >= 0)
            {
                if (_sortDirections[index].SortDirection == sortDirection)
                {
                    return;
                }
                // SortInfo has private setters, so a changed direction replaces the entry with a
                // new instance.
                _sortDirections[index] = new SortInfo(columnName, sortDirection);
            }
            else
            {
                _sortDirections.Add(new SortInfo(columnName, sortDirection));
            }
            OnPropertyChanged(nameof(SortDirections));
        }

        public void ClearGrouping()
        {
            if (_groupInfos.Count == 0)
            {
                return;
            }
            _groupInfos.Clear();
            OnPropertyChanged(nameof(GroupInfos));
        }

        /// <summary>
        /// Groups by the column or stops grouping by it.
        /// </summary>
        public void SetGrouping(string columnName, bool isGrouped)
        {
            int index = _groupInfos.FindIndex(g => g.ColumnName == columnName);
            // Nothing happens when the request matches the current state, for example grouping by
            // a column that is already grouped.
            if (isGrouped == (index >= 0))
            {
                return;
            }
            if (isGrouped)
            {
                _groupInfos.Add(new GroupInfo(columnName));
            }
            else
            {
                _groupInfos.RemoveAt(index);
            }
            OnPropertyChanged(nameof(GroupInfos));
        }

        /// <summary>
        /// Sets the filter data of the column; null removes its filter.
        /// </summary>
        public void SetFilterData(string columnName, object filterData)
        {
            // A replacement keeps the column's position. Non-null data always notifies, because it
            // is not compared with the old data.
            int index = _filterInfos.FindIndex(f => f.ColumnName == columnName);
            if (filterData == null)
            {
                if (index < 0)
                {
                    return;
                }
                _filterInfos.RemoveAt(index);
            }
            else if (index >= 0)
            {
                _filterInfos[index] = new FilterInfo(columnName, filterData);
            }
            else
            {
                _filterInfos.Add(new FilterInfo(columnName, filterData));
            }
            OnPropertyChanged(nameof(FilterInfos));
        }

        #endregion

        #region Protected methods

        protected void OnPropertyChanged(string propertyName)
        {
            // While deferred, the set drops repeats. Three sort changes inside one scope produce a
            // single SortDirections notification.
            if (_deferLevel > 0)
            {
                (_deferredProperties ?? (_deferredProperties = new HashSet<string>())).Add(propertyName);
                return;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Private methods

        private void EndDefer()
        {
            // Disposing an inner scope only lowers the level; the outermost one sends. The set is
            // copied and cleared first. At level 0 each OnPropertyChanged call below raises
            // directly, and a handler that opens a new deferral gets a fresh set.
            if (--_deferLevel > 0 || _deferredProperties == null)
            {
                return;
            }
            var properties = _deferredProperties.ToList();
            _deferredProperties = null;
            foreach (var property in properties)
            {
                OnPropertyChanged(property);
            }
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // The data contract serializer runs neither constructors nor field initializers.
            // Stored data that lacks a list would otherwise leave that list null.
            _sortDirections = _sortDirections ?? new List<SortInfo>();
            _groupInfos = _groupInfos ?? new List<GroupInfo>();
            _filterInfos = _filterInfos ?? new List<FilterInfo>();
        }

        #endregion

        #region Nested types

        private sealed class DeferredNotification : IDisposable
        {
            private SfgData _data;

            public DeferredNotification(SfgData data)
            {
                this._data = data;
            }

            public void Dispose()
            {
                // Clearing _data makes a second Dispose a no-op, so one scope cannot lower the
                // level twice.
                _data?.EndDefer();
                _data = null;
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
