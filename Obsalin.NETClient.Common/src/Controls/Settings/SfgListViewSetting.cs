/*
 * Keeps a list view's column settings in two lists, visible columns and hidden columns, both
 * created empty and owned by this setting. Equality, cloning and disposal each walk both lists.
 * Equality compares them pairwise by position, Clone copies each column through its own Clone, and
 * Dispose disposes every column.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Obsalin.NETClient.Common.Interfaces.Settings;

namespace Obsalin.NETClient.Common.Controls.Settings
{
    /// <summary>
    /// Setting of a list view: its visible columns in their order and its hidden columns.
    /// </summary>
    public class SfgListViewSetting : ISetting
    {
        public SfgListViewSetting(string id, string name, string description)
        {
            ID = id;
            Name = name;
            Description = description;
            GridViewColumnSettings = new List<GridViewColumnSetting>();
            HiddenColumnsSettings = new List<GridViewColumnSetting>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsDisposed { get; private set; }

        public string ID { get; }

        public string Name { get; }

        public string Description { get; }

        /// <summary>
        /// The reference is fixed, but the list itself can be filled and reordered in place. Its
        /// order is the column order.
        /// </summary>
        public IList<GridViewColumnSetting> GridViewColumnSettings { get; }

        public IList<GridViewColumnSetting> HiddenColumnsSettings { get; }

        public bool HasSameSettingValueAs(ISetting setting)
        {
            var other = setting as SfgListViewSetting;
            return other != null
                && SameColumns(GridViewColumnSettings, other.GridViewColumnSettings)
                && SameColumns(HiddenColumnsSettings, other.HiddenColumnsSettings);
        }

        public ISetting Clone()
        {
            // ID, name and description are reused. Each column is cloned, so the clone's lists
            // share no column setting instances with this one.
            var clone = new SfgListViewSetting(ID, Name, Description);
            foreach (var column in GridViewColumnSettings)
                clone.GridViewColumnSettings.Add((GridViewColumnSetting)column.Clone());
            foreach (var column in HiddenColumnsSettings)
                clone.HiddenColumnsSettings.Add((GridViewColumnSetting)column.Clone());
            return clone;
        }

        public void Dispose()
        {
            foreach (var column in GridViewColumnSettings.Concat(HiddenColumnsSettings))
                column.Dispose();
            IsDisposed = true;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static bool SameColumns(IList<GridViewColumnSetting> a, IList<GridViewColumnSetting> b)
        {
            // Columns match by position: same count and each pair equal. Two lists with the same
            // columns in another order therefore differ. Zip stops at the shorter list, so the
            // count check is what catches extra columns.
            return a.Count == b.Count && a.Zip(b, (x, y) => x.HasSameSettingValueAs(y)).All(same => same);
        }
    }
}
