// Stand-in for Add-in Express AddinExpress.OL: Outlook forms manager, form items and forms (plain WinForms forms, no Outlook behind them).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace AddinExpress.OL
{
    public enum ADXOlKeyFilterAction { NotPropOnControlHelpEsc = 1 }
    public enum ADXOlCachingStrategy { OnlyHiddenForm }
    public enum ADXOlExplorerLayout { xolFolderList, xolMsgFolders }
    [Flags] public enum ADXOlExplorerItemTypes { olMailItem = 1, olPostItem = 2 }
    public enum ADXOlSplitterBehavior { xolSplitterShowAlways }

    public class ADXOlFormsManager : Component
    {
        public ADXOlFormsManager(IContainer container) { container?.Add(this); }
        public List<ADXOlFormsCollectionItem> Items { get; } = new List<ADXOlFormsCollectionItem>();
        public void SetOwner(ADXAddinModule owner) => owner.GetContainer().Add(this);
    }

    public class ADXOlFormsCollectionItem
    {
        public string FormClassName { get; set; }
        public string FolderName { get; set; }
        public ADXOlCachingStrategy Cached { get; set; }
        public ADXOlExplorerLayout ExplorerLayout { get; set; }
        public ADXOlExplorerItemTypes ExplorerItemTypes { get; set; }
        public ADXOlSplitterBehavior Splitter { get; set; }
        public bool IsHiddenStateAllowed { get; set; }
        public bool UseOfficeThemeForBackground { get; set; }
        public bool AlwaysShowHeader { get; set; } = true;
    }

    public class ADXOlKeyFilterEventArgs : EventArgs
    {
        public ADXOlKeyFilterEventArgs(Keys keyCode) { KeyCode = keyCode; }
        public Keys KeyCode { get; }
        public ADXOlKeyFilterAction Action { get; set; }
    }

    public class ADXOlForm : Form
    {
        public object ExplorerObj { get; set; }
        public event Action ADXAfterFormShow;
        public event EventHandler<ADXOlKeyFilterEventArgs> ADXKeyFilter;

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            ADXAfterFormShow?.Invoke();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            ADXKeyFilter?.Invoke(this, new ADXOlKeyFilterEventArgs(keyData & Keys.KeyCode));
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }

    public class ADXOLSolutionModule : Component { }
}
