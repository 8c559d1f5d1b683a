// Stand-in for Add-in Express AddinExpress.XL: Excel task-pane manager, pane items and panes (plain WinForms forms, no Excel behind them).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace AddinExpress.XL
{
    public enum ADXRegionState { Normal, Minimized, Maximized }
    [Flags] public enum ADXExcelAllowedDropPositions { Left = 1, Right = 2, Top = 4, Bottom = 8 }
    public enum ADXExcelTaskPanePosition { Right, Bottom }
    public enum ADXExcelSplitter { None }
    public enum ADXRegionBorderStyle { None }

    /// <summary>
    /// Items are only stored, and no pane is created from them, unlike Add-in Express, which
    /// creates each item's pane for every Excel window and sets its WindowObj.
    /// </summary>
    public class ADXExcelTaskPanesManager : Component
    {
        public ADXExcelTaskPanesManager(IContainer container) { container?.Add(this); }
        public List<ADXExcelTaskPanesCollectionItem> Items { get; } = new List<ADXExcelTaskPanesCollectionItem>();
        public void SetOwner(ADXAddinModule owner) => owner.GetContainer().Add(this);
    }

    public class ADXExcelTaskPanesCollectionItem : Component
    {
        private bool alwaysShowHeader = true;
        public ADXExcelTaskPanesCollectionItem(IContainer container) { container?.Add(this); }
        public string TaskPaneClassName { get; set; }
        public ADXExcelSplitter Splitter { get; set; }
        public ADXExcelAllowedDropPositions AllowedDropPositions { get; set; }
        public bool IsHiddenStateAllowed { get; set; }
        public ADXRegionState DefaultRegionState { get; set; }
        public ADXExcelTaskPanePosition Position { get; set; }
        public bool UseOfficeThemeForBackground { get; set; }
        public ADXRegionBorderStyle RegionBorder { get; set; }
        public bool IsMinimizedStateAllowed { get; set; }
        public bool RestoreFromMinimizedState { get; set; }
    }

    public class ADXAfterTaskPaneShowEventArgs : EventArgs { }

    public class ADXExcelTaskPane : Form
    {
        public ADXRegionState RegionState { get; set; }
        public object WindowObj { get; set; }
        public event EventHandler<ADXAfterTaskPaneShowEventArgs> ADXAfterTaskPaneShow;

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            ADXAfterTaskPaneShow?.Invoke(this, new ADXAfterTaskPaneShowEventArgs());
        }
    }
}
