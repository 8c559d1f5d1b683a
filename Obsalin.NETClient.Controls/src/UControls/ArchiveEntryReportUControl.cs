using System;
using System.Windows.Controls;
using Obsalin.NETClient.Controls.Common.Filter;
using Obsalin.NETClient.Controls.CustomListView;
using Obsalin.NETClient.Controls.CustomListView.Helpers;
using Obsalin.NETClient.Controls.CustomListView.View;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.UControls
{
    /// <summary>
    /// Shows the report entries of an archive entry in a sortable, filterable list.
    /// </summary>
    public class ArchiveEntryReportUControl : UserControl, IDisposable
    {
        private readonly SfgListView _reportListView;
        private ArchiveEntryReportViewModel _archiveEntryReportViewModel;

        public ArchiveEntryReportUControl()
        {
            var gridView = new GridView();
            gridView.Columns.Add(NewColumn(Messages.Date, "actTimeISO", ColumnViewType.Text));
            gridView.Columns.Add(NewColumn(Messages.User, "userName", ColumnViewType.Text));
            gridView.Columns.Add(NewColumn(Messages.Action, "action", ColumnViewType.Text));
            gridView.Columns.Add(NewColumn(Messages.Comment, "comment", ColumnViewType.Text));
            _reportListView = new SfgListView { View = gridView, CustomFilter = new ReportInfoEntriesFilter() };
            Content = _reportListView;
        }

        public ArchiveEntryReportViewModel ArchiveEntryReportViewModel
        {
            get { return _archiveEntryReportViewModel; }
            set
            {
                _archiveEntryReportViewModel = value;
                DataContext = value;
                _reportListView.BusinessLayer = value?.BusinessLayer;
                _reportListView.ItemsSource = value?.ReportEntries;
            }
        }

        public void Dispose()
        {
            _reportListView.ItemsSource = null;
            _archiveEntryReportViewModel = null;
        }

        private static SfgColumn NewColumn(string name, string propertyName, ColumnViewType viewType)
        {
            return new SfgColumn
            {
                ColumnName = name,
                Content = name,
                ObjectPropertyName = propertyName,
                DisplayMemberBinding = new System.Windows.Data.Binding(propertyName),
                IsSortable = true,
                IsFilterable = true,
                IsGroupable = true,
                ViewType = viewType
            };
        }
    }
}
