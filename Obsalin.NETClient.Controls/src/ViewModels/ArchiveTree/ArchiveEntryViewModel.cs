using System.Collections.Generic;
using System.ComponentModel;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Controls.Common.Interfaces;

namespace Obsalin.NETClient.Controls.ViewModels.ArchiveTree
{
    /// <summary>
    /// One entry (folder or document) of the archive tree. Wraps the archive entry (Core) and
    /// knows its parent folder and the tree (Owner) it belongs to.
    /// </summary>
    public abstract class ArchiveEntryViewModel : INotifyPropertyChanged
    {
        #region Fields

        private bool _isExpanded;
        private bool _isSelected;

        #endregion

        #region Constructors

        protected ArchiveEntryViewModel(FWSord core, ArchiveEntryFolderViewModel parent, IArchiveEntriesCommonBase owner)
        {
            Core = core;
            Parent = parent;
            Owner = owner;
            owner?.Register(this);
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public FWSord Core { get; protected set; }

        public ArchiveEntryFolderViewModel Parent { get; }

        public IArchiveEntriesCommonBase Owner { get; }

        public string Name => Core != null ? Core.Name : string.Empty;

        /// <summary>
        /// Position of the entry among the sub entries of its parent folder.
        /// </summary>
        public int Index => Parent != null ? Parent.SubEntries.IndexOf(this) : 0;

        public abstract bool IsDocument { get; }

        public bool IsLocked => Core != null && Core.LockId != -1;

        /// <summary>
        /// True if the entry is shown in a folder that is not its own parent (a reference).
        /// </summary>
        public bool IsReference => Core != null && Parent != null && Parent.Core != null && Core.ParentId != Parent.Core.Id;

        /// <summary>
        /// Path of the entry with the ids of the entries from the root down, separated by ¶.
        /// </summary>
        public string Path => (Parent != null ? Parent.Path : string.Empty) + "¶" + (Core != null ? Core.Id : 0);

        public virtual bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value)
                {
                    return;
                }
                _isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
                Owner?.NotifyExpandedChanged(this);
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Ids of the entries from this entry up to the root; the root lies on top.
        /// </summary>
        public Stack<int> GetPathToEntryWithSectionIds()
        {
            var path = new Stack<int>();
            for (ArchiveEntryViewModel entry = this; entry != null; entry = entry.Parent)
            {
                path.Push(entry.Core.Id);
            }
            return path;
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region Protected methods

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
