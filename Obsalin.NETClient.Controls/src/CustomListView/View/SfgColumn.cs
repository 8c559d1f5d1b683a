using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.CustomListView.ColumnHeaders;
using Obsalin.NETClient.Controls.CustomListView.Filter;
using Obsalin.NETClient.Controls.CustomListView.Helpers;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Controls.CustomListView.View
{
    /// <summary>
    /// Column of the <see cref="SfgListView"/>: sortable, filterable and groupable by the property
    /// of the items it shows. Its header is a <see cref="SfgColumnHeader"/>; its filter is made for
    /// the view type of the column.
    /// </summary>
    public class SfgColumn : GridViewColumn
    {
        #region Fields

        private object _content;
        private IListViewClmnValuesFilter _columnFilter;
        private ColumnViewType _viewType;

        #endregion

        #region Constructors

        public SfgColumn()
        {
            Header = new SfgColumnHeader(this);
        }

        #endregion

        #region Events

        public event EventHandler<FilterRoutedEventArgs> FilterInputChanged;

        public event EventHandler<FilterRoutedEventArgs> FilterPopupOpening;

        #endregion

        #region Properties

        /// <summary>
        /// Name of the column, shown in the column selection and used as key of the column.
        /// </summary>
        public string ColumnName { get; set; }

        public object ColumnToolTip
        {
            get { return (Header as FrameworkElement)?.ToolTip; }
            set
            {
                if (Header is FrameworkElement header)
                {
                    header.ToolTip = value;
                }
            }
        }

        /// <summary>
        /// Content shown in the header of the column.
        /// </summary>
        public object Content
        {
            get { return _content; }
            set
            {
                _content = value;
                if (Header is ContentControl header)
                {
                    header.Content = value;
                }
            }
        }

        /// <summary>
        /// Name of the property of the items the column is sorted, filtered and grouped by.
        /// </summary>
        public string ObjectPropertyName { get; set; }

        public bool IsSortable { get; set; }

        public bool IsGroupable { get; set; }

        public bool IsFilterable { get; set; }

        public bool AlwaysVisible { get; set; }

        public SortDirection SortDirection { get; set; }

        public ColumnViewType ViewType
        {
            get { return _viewType; }
            set
            {
                if (_viewType == value)
                {
                    return;
                }
                _viewType = value;
                ColumnFilter = null;
            }
        }

        /// <summary>
        /// Filter of the column: a date filter for date columns, else a text filter.
        /// </summary>
        public IListViewClmnValuesFilter ColumnFilter
        {
            get
            {
                if (_columnFilter == null)
                {
                    ListViewClmnValuesFilterBase filter;
                    if (ViewType == ColumnViewType.Date)
                    {
                        filter = new ListViewClmnDateValuesFilter();
                    }
                    else
                    {
                        filter = new ListViewClmnTextValuesFilter();
                    }
                    filter.ObjectPropertyToApplyFilterOn = ObjectPropertyName;
                    ColumnFilter = filter;
                }
                return _columnFilter;
            }
            set
            {
                if (_columnFilter != null)
                {
                    _columnFilter.FilterInputChanged -= Filter_FilterInputChanged;
                    _columnFilter.FilterPopupOpening -= Filter_FilterPopupOpening;
                }
                _columnFilter = value;
                if (_columnFilter != null)
                {
                    _columnFilter.FilterInputChanged += Filter_FilterInputChanged;
                    _columnFilter.FilterPopupOpening += Filter_FilterPopupOpening;
                }
            }
        }

        #endregion

        #region Callbacks

        private void Filter_FilterInputChanged(object sender, FilterRoutedEventArgs e)
        {
            FilterInputChanged?.Invoke(this, e);
        }

        private void Filter_FilterPopupOpening(object sender, FilterRoutedEventArgs e)
        {
            FilterPopupOpening?.Invoke(this, e);
        }

        #endregion
    }
}
