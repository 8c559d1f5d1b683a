/*
 * Declares the state that archive entry view models share. This includes a root folder entry, a
 * filter, flags for deleted entries, documents and filtered items, a loading mode, a color
 * converter, the business layer and a global cancellation source. Entries are added and removed
 * through Register and UnRegister, and an expanded-changed method and event come with them.
 */
using System.Threading;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Converter;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Filter;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;

namespace Obsalin.NETClient.Controls.Common.Interfaces
{
    public interface IArchiveEntriesCommonBase
    {
        event System.EventHandler<ArchiveEntryViewModelEventArgs> ArchiveEntryExpandedChanged;

        ArchiveEntryFolderViewModel RootArchiveEntry { get; }

        IArchiveEntryViewModelFilter ArchiveEntryViewModelFilter { get; }
        bool ShowDeletedArchiveEntries { get; }
        bool ShowDocuments { get; }
        bool IndependentOfDocumentShowSettingLoadDocuments { get; }
        bool IgnoreFilteredFoldersAndDocs { get; }
        ArchiveFolderEntriesLoadingModes ArchiveEntriesLoadingMode { get; }
        RgbColorToSolidColorBrushConverter RgbColorToSolidColorBrushConverter { get; }
        IBusinessLayer BusinessLayer { get; }

        /// <summary>
        /// A single CancellationTokenSource is exposed to all callers, and cancelling it signals
        /// every token that was taken from it.
        /// </summary>
        CancellationTokenSource GlobalCancellationTokenSource { get; }

        /// <summary>
        /// Register and UnRegister both take an ArchiveEntryViewModel and return void, so a caller
        /// learns nothing about duplicates or missing entries.
        /// </summary>
        void Register(ArchiveEntryViewModel loadedArchiveEntry);
        void UnRegister(ArchiveEntryViewModel archiveEntry);


        void NotifyExpandedChanged(ArchiveEntryViewModel archiveEntry);
    }
}
