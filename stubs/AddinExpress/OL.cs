// Stand-in for Add-in Express AddinExpress.OL: Outlook forms manager, form items and forms (plain WinForms forms over the Outlook stand-in's explorers).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AddinExpress.MSO;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace AddinExpress.OL
{
    public enum ADXOlKeyFilterAction { NotPropOnControlHelpEsc = 1 }
    public enum ADXOlCachingStrategy { OnlyHiddenForm }
    public enum ADXOlExplorerLayout { xolFolderList, xolMsgFolders }
    [Flags] public enum ADXOlExplorerItemTypes { olMailItem = 1, olPostItem = 2 }
    public enum ADXOlSplitterBehavior { xolSplitterShowAlways }

    public class ADXOlFormsManager : Component
    {
        private ADXAddinModule _owner;
        private readonly Dictionary<Tuple<Outlook.Explorer, ADXOlFormsCollectionItem>, ADXOlForm> _forms = new Dictionary<Tuple<Outlook.Explorer, ADXOlFormsCollectionItem>, ADXOlForm>();

        public ADXOlFormsManager(IContainer container) { container?.Add(this); }
        public List<ADXOlFormsCollectionItem> Items { get; } = new List<ADXOlFormsCollectionItem>();

        // Once the add-in is initialized, the manager follows the folders that the host's explorers show.
        public void SetOwner(ADXAddinModule owner)
        {
            _owner = owner;
            owner.GetContainer().Add(this);
            owner.AddinInitialize += (sender, e) => Connect(owner.HostApplication as Outlook._Application);
        }

        private void Connect(Outlook._Application application)
        {
            if (application == null) return;
            foreach (Outlook.Explorer explorer in application.Explorers) Follow(explorer);
            application.Explorers.NewExplorer += Follow;
        }

        private void Follow(Outlook.Explorer explorer)
        {
            explorer.FolderSwitch += () => ShowFormsFor(explorer);
            if (explorer.CurrentFolder != null) ShowFormsFor(explorer);
        }

        // Shows in the explorer the form of each item that applies to its folder and hides the others; a form is
        // created once per explorer and item, by its class name, from the add-in's assembly.
        private void ShowFormsFor(Outlook.Explorer explorer)
        {
            var folder = explorer.CurrentFolder;
            foreach (var item in Items.ToList())
            {
                var key = Tuple.Create(explorer, item);
                _forms.TryGetValue(key, out var form);
                if (folder == null || !item.AppliesTo(folder))
                {
                    form?.Hide();
                    continue;
                }

                try
                {
                    if (form == null || form.IsDisposed)
                    {
                        var type = _owner.GetType().Assembly.GetType(item.FormClassName, true);
                        form = (ADXOlForm)Activator.CreateInstance(type);
                        form.ExplorerObj = explorer;
                        _forms[key] = form;
                    }
                    form.Show();
                }
                catch (Exception ex)
                {
                    var error = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                    if (!_owner.RaiseError(error)) throw;
                }
            }
        }
    }

    public class ADXOlFormsCollectionItem
    {
        public string FormClassName { get; set; }
        public string FolderName { get; set; }
        /// <summary>
        /// Cached, ExplorerLayout, Splitter, IsHiddenStateAllowed, UseOfficeThemeForBackground and
        /// AlwaysShowHeader are only stored and nothing here reads them, whereas Add-in Express
        /// uses them to cache the form and place it in the explorer.
        /// </summary>
        public ADXOlCachingStrategy Cached { get; set; }
        public ADXOlExplorerLayout ExplorerLayout { get; set; }
        public ADXOlExplorerItemTypes ExplorerItemTypes { get; set; }
        public ADXOlSplitterBehavior Splitter { get; set; }
        public bool IsHiddenStateAllowed { get; set; }
        public bool UseOfficeThemeForBackground { get; set; }
        public bool AlwaysShowHeader { get; set; } = true;

        // An item with a folder name ("<store>\<folder>") applies to that folder, else to the folders of its item types.
        internal bool AppliesTo(Outlook.MAPIFolder folder)
        {
            if (!string.IsNullOrEmpty(FolderName))
                return string.Equals(folder.FullFolderPath, "\\\\" + FolderName, StringComparison.OrdinalIgnoreCase);
            var itemType = folder.DefaultItemType == Outlook.OlItemType.olMailItem ? ADXOlExplorerItemTypes.olMailItem
                : folder.DefaultItemType == Outlook.OlItemType.olPostItem ? ADXOlExplorerItemTypes.olPostItem : 0;
            return (ExplorerItemTypes & itemType) != 0;
        }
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
            // The Action that the handlers set is never read in this stub, so the key always goes
            // on to the form's own ProcessCmdKey, unlike Add-in Express, where the action decides
            // where the key goes.
            ADXKeyFilter?.Invoke(this, new ADXOlKeyFilterEventArgs(keyData & Keys.KeyCode));
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }

    // The module that shows the add-in's folder in Outlook's navigation pane.
    public class ADXOLSolutionModule : Component
    {
        public ADXOLSolutionModule() { }
        public ADXOLSolutionModule(IContainer container) { container?.Add(this); }
        /// <summary>
        /// FolderName is only stored in this stub, and no folder is created or shown in the
        /// navigation pane.
        /// </summary>
        public string FolderName { get; set; }
    }
}
