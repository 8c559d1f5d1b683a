/*
 * Declares a source of archive entries that notifies property changes. It raises events for
 * selection, selection changes, double-clicks and document imports, and it reports the application
 * section its items belong to. It exposes a presentation control, the selected sords and paths,
 * the folder of a given sord, a refresh that takes arguments, and a GoTo that returns a bool.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Common.Helpers.Generic;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Provider
{
    using System.Collections.ObjectModel;

    public interface IArchiveEntriesProvider : INotifyPropertyChanged
    {
        event System.EventHandler<ArchiveEntriesProviderRoutedEventArgs> Selected;
        event System.EventHandler<ArchiveEntriesSelectionEventArgs> ArchiveEntriesSelectionChanged;
        event System.EventHandler<ArchiveEntryRoutedEventArgs> ArchiveEntryDoubleClicked;
        event System.EventHandler<ArchiveEntriesProviderRoutedEventArgs> DocumentImported;
        bool IsDisposed { get; }

        ApplicationSections ItemsOfSection { get; }

        IPresentationLayerControl PresentationLayerControl { get; }

        /// <summary>
        /// Takes and returns an FWSord, so the caller receives the folder object rather than an
        /// identifier.
        /// </summary>
        FWSord GetFolderOf(FWSord sord);

        void Refresh(RefreshingArchiveEntriesProviderArgs args);

        /// <summary>
        /// Returns an ObservableCollection rather than a read-only list, so a receiver can modify
        /// or observe the returned collection.
        /// </summary>
        ObservableCollection<FWSord> GetSelectedSords();

        /// <summary>
        /// Unlike GetSelectedSords, this returns an IReadOnlyList, so callers cannot modify the
        /// returned paths through it.
        /// </summary>
        IReadOnlyList<IdPath> GetSelectedPaths();

        bool GoTo(GoToRequest request);
    }
}
