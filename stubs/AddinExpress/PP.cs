// Stand-in for Add-in Express AddinExpress.PP: PowerPoint task-pane manager, pane items and panes (plain WinForms forms, no PowerPoint behind them).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace AddinExpress.PP
{
    public enum ADXRegionState { Normal, adxrsMinimized, adxrsMaximized }
    [Flags] public enum ADXPowerPointAllowedDropPositions { Left = 1, Right = 2 }
    public enum ADXPowerPointTaskPanePosition { Right, Left }
    public enum ADXPowerPointSplitter { None }

    /// <summary>
    /// Items are only stored, and no pane is created from them, unlike Add-in Express, which
    /// creates each item's pane for every PowerPoint window and sets its WindowObj.
    /// </summary>
    public class ADXPowerPointTaskPanesManager : Component
    {
        public ADXPowerPointTaskPanesManager(IContainer container) { container?.Add(this); }
        public List<ADXPowerPointTaskPanesCollectionItem> Items { get; } = new List<ADXPowerPointTaskPanesCollectionItem>();
        public void SetOwner(ADXAddinModule owner) => owner.GetContainer().Add(this);
    }

    public class ADXPowerPointTaskPanesCollectionItem : Component
    {
        private bool alwaysShowHeader = true;
        public ADXPowerPointTaskPanesCollectionItem(IContainer container) { container?.Add(this); }
        public string TaskPaneClassName { get; set; }
        public ADXPowerPointSplitter Splitter { get; set; }
        public ADXPowerPointAllowedDropPositions AllowedDropPositions { get; set; }
        public bool IsHiddenStateAllowed { get; set; }
        public ADXRegionState DefaultRegionState { get; set; }
        public ADXPowerPointTaskPanePosition Position { get; set; }
        public bool UseOfficeThemeForBackground { get; set; }
        public bool IsMinimizedStateAllowed { get; set; }
        public bool RestoreFromMinimizedState { get; set; }
    }

    public class ADXAfterTaskPaneShowEventArgs : EventArgs { }
    public delegate void ADXAfterTaskPaneShowEventHandler(object sender, ADXAfterTaskPaneShowEventArgs e);

    public class ADXPowerPointTaskPane : Form
    {
        public ADXRegionState RegionState { get; set; }
        public object WindowObj { get; set; }
        public event ADXAfterTaskPaneShowEventHandler ADXAfterTaskPaneShow;

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            ADXAfterTaskPaneShow?.Invoke(this, new ADXAfterTaskPaneShowEventArgs());
        }
    }
}
