using System.Collections.ObjectModel;
using System.Linq;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Controls.Common.Interfaces;

namespace Obsalin.NETClient.Controls.ViewModels.ArchiveTree
{
    /// <summary>
    /// A folder of the archive tree. Its sub entries are loaded from the archive when the folder
    /// is expanded or selected, as the loading mode of the tree says.
    /// </summary>
    public class ArchiveEntryFolderViewModel : ArchiveEntryViewModel
    {
        #region Fields

        private bool _areSubEntriesLoaded;

        #endregion

        #region Constructors

        public ArchiveEntryFolderViewModel(FWSord core, ArchiveEntryFolderViewModel parent, IArchiveEntriesCommonBase owner)
            : base(core, parent, owner)
        {
            SubEntries = new ObservableCollection<ArchiveEntryViewModel>();
        }

        #endregion

        #region Properties

        public new FWFolder Core => base.Core as FWFolder;

        public override bool IsDocument => false;

        public ObservableCollection<ArchiveEntryViewModel> SubEntries { get; }

        public bool AreSubEntriesLoaded => _areSubEntriesLoaded;

        public override bool IsExpanded
        {
            get { return base.IsExpanded; }
            set
            {
                if (value)
                {
                    LoadSubEntries();
                }
                base.IsExpanded = value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gives the sub entry with the id, loading the sub entries first if needed.
        /// </summary>
        public ArchiveEntryViewModel GetSubEntry(int archiveEntryId)
        {
            LoadSubEntries();
            return SubEntries.FirstOrDefault(e => e.Core != null && e.Core.Id == archiveEntryId);
        }

        /// <summary>
        /// Loads the sub entries once; documents only when the tree shows them.
        /// </summary>
        public void LoadSubEntries()
        {
            if (_areSubEntriesLoaded || Core == null)
            {
                return;
            }
            _areSubEntriesLoaded = true;

            bool loadDocuments = Owner == null
                || ((Owner.ShowDocuments || Owner.IndependentOfDocumentShowSettingLoadDocuments)
                    && (Owner.ArchiveEntriesLoadingMode & ArchiveFolderEntriesLoadingModes.OnlyFolders) == 0);
            var children = Core.Children;
            for (int i = 0; i < children.Count; i++)
            {
                FWSord child = children[i];
                if (child.Core.deleted && Owner != null && !Owner.ShowDeletedArchiveEntries)
                {
                    continue;
                }
                ArchiveEntryViewModel entry;
                if (child.IsDocument())
                {
                    if (!loadDocuments)
                    {
                        continue;
                    }
                    entry = new ArchiveEntryDocumentViewModel(child, this, Owner);
                }
                else
                {
                    entry = new ArchiveEntryFolderViewModel(child, this, Owner);
                }
                if (Owner != null && Owner.ArchiveEntryViewModelFilter != null && !Owner.IgnoreFilteredFoldersAndDocs
                    && !Owner.ArchiveEntryViewModelFilter.IsMatching(entry))
                {
                    Owner.UnRegister(entry);
                    continue;
                }
                SubEntries.Add(entry);
            }
        }

        /// <summary>
        /// Drops the loaded sub entries; they are read again from the archive on next use.
        /// </summary>
        public void Refresh()
        {
            foreach (var entry in SubEntries)
            {
                Owner?.UnRegister(entry);
            }
            SubEntries.Clear();
            _areSubEntriesLoaded = false;
            Core?.ResetChildren();
            if (IsExpanded)
            {
                LoadSubEntries();
            }
        }

        #endregion
    }
}
