/*
 * Tracks documents and folders checked out of the archive into local sources and returns them.
 * CheckOut starts a checkout for an FWDocument, CheckIn or DiscardChanges ends one, and the
 * lookups map archive objects or local files to their checked-out entries. Initialize takes the
 * business layer and the sources manager, and the main source is exposed here. Three observable
 * collections hold documents, folders and both kinds together. Events report entries and documents
 * added, removed, checked in or discarded, and also refresh and initialization.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Documents;
using Obsalin.NETClient.Common.Interfaces.Documents.Sources;

namespace Obsalin.NETClient.Common.Interfaces.Business.Manager;

public interface ICheckedOutDocumentsManager : INotifyPropertyChanged, IDisposable
{
    event EventHandler<CheckedOutEntryEventArgs> EntryRemoved;

    event EventHandler<CheckedOutEntryEventArgs> EntryAdded;

    event EventHandler<EditingDocumentsProviderEventArgs> DocumentCheckIn;

    event EventHandler<EditingDocumentsProviderEventArgs> DocumentRemoved;

    event EventHandler<EditingDocumentsProviderEventArgs> DocumentAdded;

    event EventHandler<EditingDocumentsProviderEventArgs> DiscardingCheckedOutDocumentChanges;

    event EventHandler Refreshed;

    event EventHandler Initialized;

    event EventHandler<EditingDocumentsProviderEventArgs> CheckedOutDocumentLoaded;

    bool IsDisposed { get; }
    bool IsInitialized { get; }

    ObservableCollection<ICheckedOutDocument> CheckedOutDocuments { get; }

    ObservableCollection<ICheckedOutFolder> CheckedOutFolders { get; }

    /// <summary>
    /// Typed to hold documents and folders alike, next to the two collections that each hold one
    /// kind.
    /// </summary>
    ObservableCollection<ICheckedOutEntry> CheckedOutEntries { get; }

    CheckedOutDocumentsFromSourcessLoadingStrategy CheckedOutDocumentsFromDifferentSourcesLoadingStrategy { get; set; }

    IBusinessLayer BusinessLayer { get; }

    /// <summary>
    /// Read these together with CheckOut's force flag, which concerns a source lock held by another
    /// application.
    /// </summary>
    bool IsMainCheckedOutDocumentsSourceLocked { get; }
    bool IsMainCheckedOutDocumentsSourceLockedByAnotherApplication { get; }

    ICheckedOutDocumentsSource MainCheckedOutDocumentsSource { get; }

    ICheckedOutDocumentsSourcesManager CheckedOutDocumentsSourcesManager { get; }

    void Initialize(IBusinessLayer businessLayer, ICheckedOutDocumentsSourcesManager checkedOutDocumentsSourcesManager);


    ICheckedOutDocument CheckOut(FWDocument document);
    /// <summary>
    /// The flag says whether a source lock held by another application may be removed; the
    /// one-argument overload leaves that choice to the implementation.
    /// </summary>
    ICheckedOutDocument CheckOut(FWDocument document, bool forceRemovingSourceLockIfExistingByAnotherApp);

    /// <summary>
    /// CheckInProperties and the entry must not be null; by default an existing lock is removed,
    /// because forceRemoveLock is true, and lockIfUnlocked is off.
    /// </summary>
    bool CheckIn([NotNull] CheckInProperties checkInProperties, [NotNull] ICheckedOutEntry entry, bool forceRemoveLock = true, bool lockIfUnlocked = false);
    bool CheckIn([NotNull] CheckInProperties checkInProperties, [NotNull] ICheckedOutDocument document, bool forceRemoveLock = true,
        bool lockIfUnlocked = false);
    bool CheckIn([NotNull] CheckInProperties checkInProperties, [NotNull] ICheckedOutFolder folder, bool forceRemoveLock = true, bool lockIfUnlocked = false);

    /// <summary>
    /// Defaults differ by overload: forceRemoveLock is false for entries and folders but true for
    /// documents, and only the entry and document overloads take showDialog. A document held as
    /// ICheckedOutEntry binds to this overload and gets its defaults.
    /// </summary>
    bool DiscardChanges(ICheckedOutEntry entry, bool forceRemoveLock = false, bool showDialog = true);
    /// <param name="deleteCheckedOutDocument">Whether the local checked-out file is deleted.</param>
    /// <param name="updateDocList">Whether the list of checked-out documents is reloaded (not while a folder is discarded document by document).</param>
    bool DiscardChanges([NotNull] ICheckedOutDocument document, bool forceRemoveLock = true, bool showDialog = true, bool deleteCheckedOutDocument = true, bool updateDocList = true);
    bool DiscardChanges([NotNull] ICheckedOutFolder folder, bool forceRemoveLock = false);

    /// <summary>
    /// Marked CanBeNull, so callers must handle a null result, as with the folder and entry lookups
    /// below.
    /// </summary>
    [CanBeNull]
    ICheckedOutDocument GetCheckedOutDocument(FWDocument document);

    [CanBeNull]
    ICheckedOutFolder GetCheckedOutFolder(FWFolder folder);


    /// <summary>
    /// Takes any FWSord, so the same lookup serves documents and folders.
    /// </summary>
    [CanBeNull]
    ICheckedOutEntry GetCheckedOutEntry(FWSord sord);

    bool IsCheckedOutDocumentInUse(FWDocument document);

    /// <summary>
    /// This method and GetCheckedOutDocumentFromFile map in opposite directions between an archive
    /// document and its local file.
    /// </summary>
    string GetCheckedOutFileOf(FWDocument document);
    bool IsDocumentCheckedOutByActuallyUser(FWDocument document);

    ICheckedOutDocument GetCheckedOutDocumentFromFile(string checkedOutDocumentFile);

    void Refresh();
}
