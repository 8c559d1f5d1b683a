/*
 * An Outlook mail store as a node of the stores browser: its name and the entry id of its root
 * folder, which is read from the Outlook session when the tree first asks for it.
 */
using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Obsalin.NETClient.OutlookStoresManagement.Controls
{
    public class Store
    {
        private readonly Outlook.Application _outlookApplication;
        private MAPIFolder _rootFolder;

        public Store(string name, string entryId, Outlook.Application outlookApplication)
        {
            if (outlookApplication == null)
            {
                throw new ArgumentNullException(nameof(outlookApplication));
            }

            Name = name;
            EntryId = entryId;
            _outlookApplication = outlookApplication;
        }

        public string Name { get; private set; }

        public string EntryId { get; private set; }

        public MAPIFolder RootFolder
        {
            get
            {
                if (_rootFolder == null)
                {
                    _rootFolder = new MAPIFolder(_outlookApplication.Session.GetFolderFromID(EntryId, Type.Missing));
                }
                return _rootFolder;
            }
        }
    }
}
