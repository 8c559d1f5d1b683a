/*
 * An Outlook folder as a node of the stores browser: the Outlook folder itself (Core), its name
 * and the sub folders that hold mails, read when the tree first expands the node.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Obsalin.NETClient.OutlookStoresManagement.Controls
{
    public class MAPIFolder
    {
        private ReadOnlyCollection<MAPIFolder> _folders;

        public MAPIFolder(Outlook.MAPIFolder core)
        {
            if (core == null)
            {
                throw new ArgumentNullException(nameof(core));
            }

            Core = core;
        }

        public Outlook.MAPIFolder Core { get; private set; }

        public string Name
        {
            get { return Core.Name; }
        }

        public ReadOnlyCollection<MAPIFolder> Folders
        {
            get
            {
                if (_folders == null)
                {
                    var folders = new List<MAPIFolder>();
                    foreach (Outlook.MAPIFolder folder in Core.Folders)
                    {
                        if (folder != null && folder.DefaultItemType == Outlook.OlItemType.olMailItem)
                        {
                            folders.Add(new MAPIFolder(folder));
                        }
                    }
                    _folders = new ReadOnlyCollection<MAPIFolder>(folders);
                }
                return _folders;
            }
        }
    }
}
