/*
 * Declares a view of a folder's sub-entries that also acts as an archive entries provider. It
 * raises mouse-down and selection-changed events, shows the sub-entries of a given folder, begins
 * selecting an entry by integer id, reports and takes focus, and exposes its folder, its selected
 * entry and a settable data context.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
    public interface IArchiveFolderSubEntriesView : IArchiveEntriesProvider, INotifyPropertyChanged
    {
        event MouseButtonEventHandler MouseDownOnView;
        event System.EventHandler<SelectionChangedEventArgs> SelectionChangedInView;

        /// <summary>
        /// Setter only, so the tree view can be supplied to the view but not read back through this
        /// interface.
        /// </summary>
        IArchiveTreeView ArchiveTreeViewModel { set; }

        ArchiveEntryFolderViewModel ArchiveFolderOfShowedSubEntries { get; }

        ArchiveEntryViewModel ActuallySelectedArchiveEntry { get; }

        bool IsFocused { get; }

        /// <summary>
        /// Typed as ISubFolderViewModel, so only that interface can be assigned through this
        /// member.
        /// </summary>
        ISubFolderViewModel DataContext { get; set; }

        void ShowSubEntriesOfFolder(ArchiveEntryFolderViewModel archiveFolder);

        /// <summary>
        /// Takes an integer entry id rather than a view model.
        /// </summary>
        void BeginSelectingArchiveEntry(int archiveEntryIDToSelect);

        void Focus();
    }
}
