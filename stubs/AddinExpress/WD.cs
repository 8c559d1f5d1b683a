// Stand-in for Add-in Express AddinExpress.WD: Word task-pane manager, pane items and panes (plain WinForms forms, no Word behind them).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace AddinExpress.WD
{
    public enum ADXRegionState { rsRegionDockedNormal, rsRegionDockedMinimized, Active, Stack }
    [Flags] public enum ADXWordAllowedDropPositions { Left = 1, Right = 2, Top = 4, Bottom = 8 }
    public enum ADXWordTaskPanePosition { Right, Bottom }
    public enum ADXWordSplitter { None }

    /// <summary>
    /// Items are only stored, and no pane is created from them, unlike Add-in Express, which
    /// creates each item's pane for every Word window and sets its WindowObj.
    /// </summary>
    public class ADXWordTaskPanesManager : Component
    {
        public ADXWordTaskPanesManager(IContainer container) { container?.Add(this); }
        public List<ADXWordTaskPanesCollectionItem> Items { get; } = new List<ADXWordTaskPanesCollectionItem>();
        public void SetOwner(ADXAddinModule owner) => owner.GetContainer().Add(this);
    }

    public class ADXWordTaskPanesCollectionItem : Component
    {
        public ADXWordTaskPanesCollectionItem(IContainer container) { container?.Add(this); }
        public string TaskPaneClassName { get; set; }
        public ADXWordSplitter Splitter { get; set; }
        public ADXWordAllowedDropPositions AllowedDropPositions { get; set; }
        public bool IsHiddenStateAllowed { get; set; }
        public ADXRegionState DefaultRegionState { get; set; }
        public ADXWordTaskPanePosition Position { get; set; }
        public bool UseOfficeThemeForBackground { get; set; }
        public bool IsMinimizedStateAllowed { get; set; }
        public bool AlwaysShowHeader { get; set; } = true;
        public bool RestoreFromMinimizedState { get; set; }
    }

    public class ADXAfterTaskPaneShowEventArgs : EventArgs { }

    public class ADXWordTaskPane : Form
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
