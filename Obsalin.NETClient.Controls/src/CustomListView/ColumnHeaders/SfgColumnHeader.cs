using System.ComponentModel;
using System.Windows.Controls;
using Obsalin.NETClient.Controls.CustomListView.Interfaces;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;
using Obsalin.NETClient.Controls.CustomListView.View;

namespace Obsalin.NETClient.Controls.CustomListView.ColumnHeaders
{
    /// <summary>
    /// Header of a <see cref="SfgColumn"/>; carries the column filter the header template shows.
    /// </summary>
    public class SfgColumnHeader : GridViewColumnHeader, ISfgColumnHeader
    {
        public SfgColumnHeader(SfgColumn column)
        {
            SfgColumn = column;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public SfgColumn SfgColumn { get; }

        public string ColumnName
        {
            get { return SfgColumn.ColumnName; }
            set { SfgColumn.ColumnName = value; }
        }

        /// <summary>
        /// The filter of the column, if the column can be filtered.
        /// </summary>
        public IListViewClmnValuesFilter Filter => SfgColumn.IsFilterable ? SfgColumn.ColumnFilter : null;
    }
}
