/*
 * Holds an editable ACL of one archive entry for a permissions view, with a line view model that
 * shows each right as a bool backed by one bit of the line's access value. Initialize must run
 * first: it keeps the entry's lines as OriginalAclItems and fills AclItems with separately built
 * AclItem objects, so setting a right changes only those objects. Add and Remove do nothing while
 * IsReadonly is true. GetAclItems builds a fresh array from the current lines, so later edits in
 * the view do not reach an array already handed out.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// The permissions (ACL) of an archive entry: one line per user or group with its rights.
    /// The lines are copies; the entry itself changes only when the caller writes GetAclItems back.
    /// </summary>
    public class PermissionsManagementViewModel : INotifyPropertyChanged
    {
        private bool _isReadonly;
        private AclItemViewModel _selectedAclItem;

        public event PropertyChangedEventHandler PropertyChanged;

        public IBusinessLayer BusinessLayer { get; private set; }

        public FWSord ArchiveEntry { get; private set; }

        /// <summary>
        /// The permissions as they were when the view model was initialized.
        /// </summary>
        public AclItem[] OriginalAclItems { get; private set; }

        public ObservableCollection<AclItemViewModel> AclItems { get; } = new ObservableCollection<AclItemViewModel>();

        public AclItemViewModel SelectedAclItem
        {
            get { return _selectedAclItem; }
            // Raises PropertyChanged on every set, even when the same line is set again.
            set { _selectedAclItem = value; OnPropertyChanged(nameof(SelectedAclItem)); }
        }

        public bool IsReadonly
        {
            get { return _isReadonly; }
            set { _isReadonly = value; OnPropertyChanged(nameof(IsReadonly)); }
        }

        /// <summary>
        /// A null aclItems on the entry counts as an empty list. OriginalAclItems and AclItems are
        /// built by separate new AclItem calls, so they never share objects. AclItems is cleared,
        /// so a second call replaces the lines, but IsReadonly and SelectedAclItem keep their
        /// values.
        /// </summary>
        public void Initialize(FWSord archiveEntry, IBusinessLayer businessLayer)
        {
            ArchiveEntry = archiveEntry;
            BusinessLayer = businessLayer;
            OriginalAclItems = (archiveEntry.Core.aclItems ?? new AclItem[0]).Select(a => new AclItem(a)).ToArray();
            AclItems.Clear();
            foreach (var item in archiveEntry.Core.aclItems ?? new AclItem[0])
            {
                AclItems.Add(new AclItemViewModel(new AclItem(item)));
            }
        }

        /// <summary>
        /// Adds a line for the user or group, with read rights, unless it has one.
        /// </summary>
        public void Add(UserNameViewModel user)
        {
            // A holder is matched by id together with type, so a user and a group with the same id
            // get separate lines; a second Add for the same holder leaves both the list and the
            // selection unchanged.
            if (IsReadonly || AclItems.Any(a => a.Core.id == user.Id && a.Core.type == user.Type))
            {
                return;
            }
            // The new line starts with access Read (1), so CanRead is true and the other rights
            // false; selecting it puts it in front of the user for editing.
            var line = new AclItemViewModel(new AclItem { id = user.Id, name = user.Text, type = user.Type, access = AclItemViewModel.Read });
            AclItems.Add(line);
            SelectedAclItem = line;
        }

        /// <summary>
        /// A line that is not in the list is ignored; SelectedAclItem is not cleared, even when it
        /// was the removed line.
        /// </summary>
        public void Remove(AclItemViewModel line)
        {
            if (!IsReadonly)
            {
                AclItems.Remove(line);
            }
        }

        public AclItem[] GetAclItems()
        {
            // Lines come out in their current order, including lines added or with rights changed
            // since Initialize.
            return AclItems.Select(a => new AclItem(a.Core)).ToArray();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// One line of an ACL; each right is a bit of its access value.
    /// </summary>
    public class AclItemViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The rights are single bits that combine: an access value of 11 is 1 + 2 + 8, meaning
        /// read, write and edit but not delete.
        /// </summary>
        public const int Read = 1;
        public const int Write = 2;
        public const int Delete = 4;
        public const int Edit = 8;

        public AclItemViewModel(AclItem core)
        {
            Core = core;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public AclItem Core { get; }

        public string Name => Core.name;

        public bool CanRead { get { return Has(Read); } set { Set(Read, value, nameof(CanRead)); } }

        public bool CanWrite { get { return Has(Write); } set { Set(Write, value, nameof(CanWrite)); } }

        public bool CanDelete { get { return Has(Delete); } set { Set(Delete, value, nameof(CanDelete)); } }

        public bool CanEdit { get { return Has(Edit); } set { Set(Edit, value, nameof(CanEdit)); } }

        /// <summary>
        /// True when the bit is set, whatever the other bits are.
        /// </summary>
        private bool Has(int right) => (Core.access & right) != 0;

        private void Set(int right, bool value, string propertyName)
        {
            // Only the given bit changes: access 11 with CanWrite set to false gives 11 & ~2 = 9.
            // Only the changed right's property is raised.
            Core.access = value ? Core.access | right : Core.access & ~right;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
