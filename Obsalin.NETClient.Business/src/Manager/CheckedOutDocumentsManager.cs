/*
 * The documents and folders checked out of the archive into the checked-out documents sources of
 * the sources manager. Check-out goes into the main source; check-in stores the checked-out file
 * as a new version and removes it from its source; discarding drops the file and the lock. The
 * three collections follow the entries of all active sources.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Manager;
using Obsalin.NETClient.Common.Interfaces.Documents;
using Obsalin.NETClient.Common.Interfaces.Documents.Sources;

namespace Obsalin.NETClient.Business.Manager
{
    /// <summary>
    /// Initialize must run before any check-out, check-in, discard or refresh; these call
    /// ThrowIfNotReady. The three collections are rebuilt as a whole by Refresh from the active
    /// sources, and edited in between by CheckOut, CheckIn and DiscardChanges. Changes reported by
    /// the sources lead to a new Refresh queued through DispatcherHelper.
    /// </summary>
    public class CheckedOutDocumentsManager : ICheckedOutDocumentsManager
    {
        #region Felder
        /// <summary>
        /// Guards the mutations of the three collections inside this class. The lookup methods read
        /// the collections without taking it.
        /// </summary>
        private readonly object _locker = new object();
        #endregion

        #region Konstruktoren
        /// <summary>
        /// The manager has no business layer or sources manager until Initialize supplies them.
        /// </summary>
        public CheckedOutDocumentsManager()
        {
        }
        #endregion

        #region Events
        public event EventHandler<CheckedOutEntryEventArgs> EntryRemoved;
        public event EventHandler<CheckedOutEntryEventArgs> EntryAdded;
        public event EventHandler<EditingDocumentsProviderEventArgs> DocumentCheckIn;
        public event EventHandler<EditingDocumentsProviderEventArgs> DocumentRemoved;
        public event EventHandler<EditingDocumentsProviderEventArgs> DocumentAdded;
        public event EventHandler<EditingDocumentsProviderEventArgs> DiscardingCheckedOutDocumentChanges;
        public event EventHandler Refreshed;
        public event EventHandler Initialized;
        public event EventHandler<EditingDocumentsProviderEventArgs> CheckedOutDocumentLoaded;
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        public bool IsDisposed { get; private set; }
        public bool IsInitialized { get; private set; }
        public ObservableCollection<ICheckedOutDocument> CheckedOutDocuments { get; } = new ObservableCollection<ICheckedOutDocument>();
        public ObservableCollection<ICheckedOutFolder> CheckedOutFolders { get; } = new ObservableCollection<ICheckedOutFolder>();
        /// <summary>
        /// Holds every document and folder that also sits in CheckedOutDocuments or
        /// CheckedOutFolders. AddToLists and RemoveFromLists keep the three collections in step.
        /// </summary>
        public ObservableCollection<ICheckedOutEntry> CheckedOutEntries { get; } = new ObservableCollection<ICheckedOutEntry>();
        /// <summary>
        /// Read by Prefer when the same archive document id appears in several active sources
        /// during Refresh.
        /// </summary>
        public CheckedOutDocumentsFromSourcessLoadingStrategy CheckedOutDocumentsFromDifferentSourcesLoadingStrategy { get; set; } = CheckedOutDocumentsFromSourcessLoadingStrategy.TakeCheckedOutDocumentFromMainSource;
        public IBusinessLayer BusinessLayer { get; private set; }
        public ICheckedOutDocumentsSourcesManager CheckedOutDocumentsSourcesManager { get; private set; }
        /// <summary>
        /// Looked up on each access; null before Initialize, so the two lock properties below then
        /// read false.
        /// </summary>
        public ICheckedOutDocumentsSource MainCheckedOutDocumentsSource => CheckedOutDocumentsSourcesManager?.GetMainCheckedOutDocumentsSource();
        public bool IsMainCheckedOutDocumentsSourceLocked => MainCheckedOutDocumentsSource?.IsLocked == true;
        /// <summary>
        /// True only when the main source is locked and that lock is not held by this instance.
        /// </summary>
        public bool IsMainCheckedOutDocumentsSourceLockedByAnotherApplication =>
            IsMainCheckedOutDocumentsSourceLocked && !MainCheckedOutDocumentsSource.IsManagedSourceOfCheckedOutDocsLockedByThisInstance;

        /// <summary>
        /// Empty when there is no sources manager yet. Null entries and inactive sources are
        /// filtered out, so every loop over sources below skips deactivated ones.
        /// </summary>
        protected IEnumerable<ICheckedOutDocumentsSource> ActiveSources =>
            (CheckedOutDocumentsSourcesManager?.SourcesInstances ?? (IEnumerable<ICheckedOutDocumentsSource>)new ICheckedOutDocumentsSource[0]).Where(s => s != null && s.IsActive);
        #endregion

        #region Initialisierung
        /// <summary>
        /// Calling this again replaces the business layer and sources manager and rebuilds the
        /// lists.
        /// </summary>
        public void Initialize(IBusinessLayer businessLayer, ICheckedOutDocumentsSourcesManager checkedOutDocumentsSourcesManager)
        {
            ThrowIfDisposed();
            BusinessLayer = businessLayer ?? throw new ArgumentNullException(nameof(businessLayer));
            CheckedOutDocumentsSourcesManager = checkedOutDocumentsSourcesManager ?? throw new ArgumentNullException(nameof(checkedOutDocumentsSourcesManager));
            // Unsubscribing first keeps a repeated Initialize from attaching the handler twice,
            // which would run Refresh twice per change.
            CheckedOutDocumentsSourcesManager.SourcesListChanged -= CheckedOutDocumentsSourcesManager_SourcesListChanged;
            CheckedOutDocumentsSourcesManager.SourcesListChanged += CheckedOutDocumentsSourcesManager_SourcesListChanged;
            SubscribeToSources();
            // Must be set before Refresh, because Refresh calls ThrowIfNotReady and would throw
            // otherwise.
            IsInitialized = true;
            Refresh();
            OnPropertyChanged(nameof(IsInitialized));
            Initialized?.Invoke(this, EventArgs.Empty);
        }

        // Another window or client checks documents out or in: the lists follow the sources' folders, on the UI thread.
        private void SubscribeToSources()
        {
            // Runs again on every change of the sources list. The -=/+= pair lets sources that
            // already have the handlers keep exactly one subscription each.
            foreach (var source in CheckedOutDocumentsSourcesManager.SourcesInstances)
            {
                source.EntriesChanged -= Source_Changed;
                source.EntriesChanged += Source_Changed;
                source.SourcePathNotAccessible -= Source_Changed;
                source.SourcePathNotAccessible += Source_Changed;
            }
        }

        private void CheckedOutDocumentsSourcesManager_SourcesListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SubscribeToSources();
            // Newly added sources are subscribed first, so changes they report after this rebuild
            // are also seen.
            Source_Changed(sender, e);
        }

        private void Source_Changed(object sender, EventArgs e)
        {
            // The condition is checked when the queued delegate runs, not when the event fires. A
            // manager disposed in between therefore skips the refresh.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (!IsDisposed && IsInitialized)
                {
                    Refresh();
                }
            });
        }
        #endregion

        #region Check-out
        public ICheckedOutDocument CheckOut(FWDocument document)
        {
            return CheckOut(document, false);
        }

        /// <summary>
        /// Throws when the manager is not ready, when the document is null, or when there is no
        /// main source. A null result from the source adds nothing and is passed back to the
        /// caller.
        /// </summary>
        public ICheckedOutDocument CheckOut(FWDocument document, bool forceRemovingSourceLockIfExistingByAnotherApp)
        {
            ThrowIfNotReady();
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            var source = MainCheckedOutDocumentsSource ?? throw new InvalidOperationException("No main source of checked-out documents exists.");
            // The other application's lock on the main source is broken only when the caller asks
            // for it and the lock is not this instance's.
            if (forceRemovingSourceLockIfExistingByAnotherApp && IsMainCheckedOutDocumentsSourceLockedByAnotherApplication)
            {
                source.ForceUnLock();
            }

            var checkedOut = source.CheckOutDocument(document);
            if (checkedOut != null)
            {
                lock (_locker)
                {
                    // Matching is by archive id, so an earlier entry for the same document is
                    // replaced instead of listed twice.
                    var old = GetCheckedOutDocument(document);
                    if (old != null)
                    {
                        RemoveFromLists(old);
                    }
                    AddToLists(checkedOut);
                }
            }
            return checkedOut;
        }
        #endregion

        #region Check-in
        /// <summary>
        /// Dispatches on the runtime type. An entry that implements both interfaces is treated as a
        /// document, because that case is tested first.
        /// </summary>
        public bool CheckIn(CheckInProperties checkInProperties, ICheckedOutEntry entry, bool forceRemoveLock = true, bool lockIfUnlocked = false)
        {
            switch (entry)
            {
                case ICheckedOutDocument document:
                    return CheckIn(checkInProperties, document, forceRemoveLock, lockIfUnlocked);
                case ICheckedOutFolder folder:
                    return CheckIn(checkInProperties, folder, forceRemoveLock, lockIfUnlocked);
                default:
                    throw new ArgumentException("Unknown kind of checked-out entry.", nameof(entry));
            }
        }

        public bool CheckIn(CheckInProperties checkInProperties, ICheckedOutDocument document, bool forceRemoveLock = true, bool lockIfUnlocked = false)
        {
            ThrowIfNotReady();
            if (checkInProperties == null)
            {
                throw new ArgumentNullException(nameof(checkInProperties));
            }
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            FWDocument archiveDocument = document.Core;
            try
            {
                // Reloads the document so that LockId reflects the server's current lock, not the
                // one seen at check-out.
                archiveDocument.Refresh();
                var currentUser = archiveDocument.Conn.Session.User.id;
                // LockId -1 is treated as no lock. For example, with LockId 7, current user 3 and
                // forceRemoveLock false, the method returns false and nothing is written. With
                // forceRemoveLock true the check-in proceeds over the foreign lock.
                if (archiveDocument.LockId != -1 && archiveDocument.LockId != currentUser && !forceRemoveLock)
                {
                    return false;
                }
                // Only an unlocked document is locked here, and only on request.
                if (archiveDocument.LockId == -1 && lockIfUnlocked)
                {
                    archiveDocument.Conn.Content.LockDocument(archiveDocument.Id);
                }

                // Only index keys the document already has are updated; names in ObjKeyData that
                // match no key are ignored. The array is assigned back so the changed data reaches
                // the document.
                if (checkInProperties.ObjKeyData != null)
                {
                    var keys = archiveDocument.ObjKeys.Items ?? new ObjKey[0];
                    foreach (var key in keys)
                    {
                        if (checkInProperties.ObjKeyData.TryGetValue(key.name, out var values))
                        {
                            key.data = values;
                        }
                    }
                    archiveDocument.ObjKeys.Items = keys;
                }

                // The file part is sent only when the caller wants more than index data and the
                // checked-out file still exists. Otherwise, for example when the file was deleted,
                // only index data and the optional document date are checked in.
                if (!checkInProperties.OnlyIndexDataCheckIn && !string.IsNullOrEmpty(document.File) && File.Exists(document.File))
                {
                    archiveDocument.LocalFile = document.File;
                    var version = archiveDocument.Version;
                    version.Version = checkInProperties.Version;
                    version.Comment = checkInProperties.Comment;
                    version.Milestone = checkInProperties.IsMileStone;
                    // Left unchanged unless the check-in properties carry an encryption set.
                    if (checkInProperties.EncryptionSet.HasValue)
                    {
                        version.Core.encryptionSet = checkInProperties.EncryptionSet.Value;
                    }
                }
                if (checkInProperties.AdjustDocDate)
                {
                    archiveDocument.XDate = DateTime.Now;
                }

                // Runs before anything local is removed. If it throws, the checked-out file and
                // the list entry both stay, and the catch below logs the error and rethrows it to
                // the caller.
                archiveDocument.Checkin();

                // Without a known source the local files are kept, but the entry still leaves the
                // lists.
                document.ComesFromSource?.RemoveCheckedOutDocumentFiles(archiveDocument);
                lock (_locker)
                    RemoveFromLists(document);
                DocumentCheckIn?.Invoke(this, new EditingDocumentsProviderEventArgs());
                return true;
            }
            catch (Exception ex)
            {
                this.LogError("Check-in of a checked-out document failed.", ex);
                throw;
            }
        }

        /// <summary>
        /// Each document in the folder is checked in first and its result is ignored. A document
        /// refused because another user holds its lock does not stop the folder check-in, which
        /// always returns true unless something throws. An exception from any document stops the
        /// loop before the folder itself is checked in.
        /// </summary>
        public bool CheckIn(CheckInProperties checkInProperties, ICheckedOutFolder folder, bool forceRemoveLock = true, bool lockIfUnlocked = false)
        {
            ThrowIfNotReady();
            if (checkInProperties == null)
            {
                throw new ArgumentNullException(nameof(checkInProperties));
            }
            if (folder == null)
            {
                throw new ArgumentNullException(nameof(folder));
            }

            // Iterates over a copy, so changes to folder.Documents while documents are checked in
            // cannot break the enumeration.
            foreach (var document in folder.Documents.ToList())
            {
                CheckIn(checkInProperties, document, forceRemoveLock, lockIfUnlocked);
            }

            folder.Core.Checkin();
            // Unlike documents, the folder is unlocked only when forceRemoveLock is set.
            if (forceRemoveLock)
            {
                folder.Core.Unlock();
            }
            folder.ComesFromSource?.RemoveCheckedOutFiles(folder.Core);
            lock (_locker)
                RemoveFromLists(folder);
            return true;
        }
        #endregion

        #region Discard
        /// <summary>
        /// Through this entry point a document is discarded with forceRemoveLock false unless the
        /// caller passes true, although the document overload alone defaults to true.
        /// </summary>
        public bool DiscardChanges(ICheckedOutEntry entry, bool forceRemoveLock = false, bool showDialog = true)
        {
            switch (entry)
            {
                case ICheckedOutDocument document:
                    return DiscardChanges(document, forceRemoveLock, showDialog);
                case ICheckedOutFolder folder:
                    return DiscardChanges(folder, forceRemoveLock);
                default:
                    throw new ArgumentException("Unknown kind of checked-out entry.", nameof(entry));
            }
        }

        /// <summary>
        /// The document's lock is released only when forced or when the current user holds it.
        /// Passing deleteCheckedOutDocument false keeps the local file, so the Refresh started by
        /// updateDocList lists the document again if a source still reports it.
        /// </summary>
        public bool DiscardChanges(ICheckedOutDocument document, bool forceRemoveLock = true, bool showDialog = true, bool deleteCheckedOutDocument = true, bool updateDocList = true)
        {
            ThrowIfNotReady();
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            if (showDialog)
            {
                // Any answer other than true, such as No or a closed dialog, cancels before any
                // event, unlock or deletion.
                if (Common.Services.CommonServiceManager.Instance.MessageBoxService.Show(
                      null,
                      StaticData.Messages.BusinessInfoMessage_Title,
                      StaticData.Messages.DoYouWantToDiscardChanges,
                      document.Core.Name,
                      System.Windows.MessageBoxImage.Question,
                      System.Windows.MessageBoxButton.YesNo) != true)
                {
                    return false;
                }
            }

            DiscardingCheckedOutDocumentChanges?.Invoke(this, new EditingDocumentsProviderEventArgs());
            var archiveDocument = document.Core;
            archiveDocument.Refresh();
            // For example, with LockId 7 held by another user and forceRemoveLock false, the
            // server lock stays, but the local file and the list entry are still removed.
            if (forceRemoveLock || archiveDocument.LockId == archiveDocument.Conn.Session.User.id)
            {
                archiveDocument.Unlock();
            }

            if (deleteCheckedOutDocument)
            {
                document.ComesFromSource?.RemoveCheckedOutDocumentFiles(archiveDocument);
            }
            lock (_locker)
                RemoveFromLists(document);
            if (updateDocList)
            {
                Refresh();
            }
            return true;
        }

        /// <summary>
        /// Documents are discarded without a dialog, with their files deleted and no Refresh per
        /// document. No final Refresh runs here either, so the lists change only through
        /// RemoveFromLists.
        /// </summary>
        public bool DiscardChanges(ICheckedOutFolder folder, bool forceRemoveLock = false)
        {
            ThrowIfNotReady();
            if (folder == null)
            {
                throw new ArgumentNullException(nameof(folder));
            }

            foreach (var document in folder.Documents.ToList())
            {
                DiscardChanges(document, forceRemoveLock, false, true, false);
            }
            if (forceRemoveLock || folder.Core.LockId == folder.Core.Conn.Session.User.id)
            {
                folder.Core.Unlock();
            }
            folder.ComesFromSource?.RemoveCheckedOutFiles(folder.Core);
            lock (_locker)
                RemoveFromLists(folder);
            return true;
        }
        #endregion

        #region Lookups
        public ICheckedOutDocument GetCheckedOutDocument(FWDocument document)
        {
            // Compares archive ids, so a freshly loaded FWDocument for the same id still matches
            // the stored entry.
            return document == null ? null : CheckedOutDocuments.FirstOrDefault(c => c.Core != null && c.Core.Id == document.Id);
        }

        public ICheckedOutFolder GetCheckedOutFolder(FWFolder folder)
        {
            return folder == null ? null : CheckedOutFolders.FirstOrDefault(c => c.Core != null && c.Core.Id == folder.Id);
        }

        public ICheckedOutEntry GetCheckedOutEntry(FWSord sord)
        {
            if (sord is FWDocument document)
            {
                return GetCheckedOutDocument(document);
            }
            if (sord is FWFolder folder)
            {
                return GetCheckedOutFolder(folder);
            }
            return null;
        }

        public bool IsCheckedOutDocumentInUse(FWDocument document)
        {
            string file = GetCheckedOutFileOf(document);
            // False when no checked-out file is found, so DocumentServices is asked only about an
            // existing path.
            return !string.IsNullOrEmpty(file) && BusinessLayer.DocumentServices.IsDocumentInUse(file);
        }

        public string GetCheckedOutFileOf(FWDocument document)
        {
            var checkedOut = GetCheckedOutDocument(document);
            if (checkedOut != null)
            {
                return checkedOut.File;
            }
            // The lists are asked first. Only when the document is not listed are the active
            // sources asked, in order, and the first non-empty path wins.
            return ActiveSources.Select(s => s.GetCheckedOutFileOf(document)).FirstOrDefault(f => !string.IsNullOrEmpty(f));
        }

        public bool IsDocumentCheckedOutByActuallyUser(FWDocument document)
        {
            return document != null && ActiveSources.Any(s => s.IsDocumentCheckedOutByUser(document));
        }

        public ICheckedOutDocument GetCheckedOutDocumentFromFile(string checkedOutDocumentFile)
        {
            if (string.IsNullOrEmpty(checkedOutDocumentFile))
            {
                return null;
            }
            string fullPath = Path.GetFullPath(checkedOutDocumentFile);
            // Both sides are made absolute and compared case-insensitively. For example,
            // "c:\docs\..\docs\A.DOCX" matches an entry whose file is "C:\docs\a.docx". A relative
            // argument is resolved against the current directory.
            return CheckedOutDocuments.FirstOrDefault(c => !string.IsNullOrEmpty(c.File) && string.Equals(Path.GetFullPath(c.File), fullPath, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Observers first see all three collections cleared and then every entry added again.
        /// Documents are deduplicated by archive id across sources; folders are added from every
        /// source without deduplication. Refreshed is raised after the lock is released.
        /// </summary>
        public void Refresh()
        {
            ThrowIfNotReady();
            lock (_locker)
            {
                CheckedOutDocuments.Clear();
                CheckedOutFolders.Clear();
                CheckedOutEntries.Clear();

                var main = MainCheckedOutDocumentsSource;
                var byId = new Dictionary<int, ICheckedOutDocument>();
                foreach (var source in ActiveSources)
                {
                    foreach (var document in source.GetCheckedOutDocuments())
                    {
                        // With the default strategy, for id 42 found first in main source A and
                        // then in source B, B replaces A only if B is the main source, so A stays.
                        // Found first in B and then in A, A replaces it. When neither source is
                        // the main one, the first source in order wins.
                        if (!byId.TryGetValue(document.Core.Id, out var existing) || Prefer(document, existing, main))
                        {
                            byId[document.Core.Id] = document;
                        }
                    }
                    foreach (var folder in source.GetCheckedOutFolders())
                    {
                        AddToLists(folder);
                    }
                }
                foreach (var document in byId.Values)
                {
                    AddToLists(document);
                    CheckedOutDocumentLoaded?.Invoke(this, new EditingDocumentsProviderEventArgs());
                }
            }
            Refreshed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Ties keep the existing entry. File.GetLastWriteTime returns a fixed early date for a
        /// missing file, so such a candidate loses under Newest and wins under Oldest.
        /// </summary>
        protected virtual bool Prefer(ICheckedOutDocument candidate, ICheckedOutDocument existing, ICheckedOutDocumentsSource main)
        {
            switch (CheckedOutDocumentsFromDifferentSourcesLoadingStrategy)
            {
                case CheckedOutDocumentsFromSourcessLoadingStrategy.TakeNewestCheckedOutDocument:
                    return File.GetLastWriteTime(candidate.File) > File.GetLastWriteTime(existing.File);
                case CheckedOutDocumentsFromSourcessLoadingStrategy.TakeOldestCheckedOutDocument:
                    return File.GetLastWriteTime(candidate.File) < File.GetLastWriteTime(existing.File);
                default:
                    return candidate.ComesFromSource == main;
            }
        }

        /// <summary>
        /// Deletes the checked-out files of the document from the sources that hold them.
        /// </summary>
        protected virtual void DeleteFilesOfCheckedOutDocument(FWDocument document)
        {
            // Removes the files from every active source that holds the document, not only from
            // the one the listed entry came from.
            foreach (var source in ActiveSources.Where(s => s.Contains(document)))
            {
                source.RemoveCheckedOutDocumentFiles(document);
            }
            var checkedOut = GetCheckedOutDocument(document);
            if (checkedOut != null)
            {
                lock (_locker)
                    RemoveFromLists(checkedOut);
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Adds without a duplicate check; CheckOut removes an older entry first and Refresh
        /// deduplicates documents. Every caller holds _locker.
        /// </summary>
        private void AddToLists(ICheckedOutEntry entry)
        {
            if (entry is ICheckedOutDocument document)
            {
                CheckedOutDocuments.Add(document);
                DocumentAdded?.Invoke(this, new EditingDocumentsProviderEventArgs());
            }
            else if (entry is ICheckedOutFolder folder)
            {
                CheckedOutFolders.Add(folder);
            }
            CheckedOutEntries.Add(entry);
            EntryAdded?.Invoke(this, new CheckedOutEntryEventArgs());
        }

        /// <summary>
        /// Removing an entry that is not listed raises no event. DocumentRemoved and EntryRemoved
        /// fire only for an actual removal.
        /// </summary>
        private void RemoveFromLists(ICheckedOutEntry entry)
        {
            if (entry is ICheckedOutDocument document && CheckedOutDocuments.Remove(document))
            {
                DocumentRemoved?.Invoke(this, new EditingDocumentsProviderEventArgs());
            }
            else if (entry is ICheckedOutFolder folder)
            {
                CheckedOutFolders.Remove(folder);
            }
            if (CheckedOutEntries.Remove(entry))
            {
                EntryRemoved?.Invoke(this, new CheckedOutEntryEventArgs());
            }
        }

        private void ThrowIfDisposed()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        private void ThrowIfNotReady()
        {
            // The disposed check comes first, so a disposed manager reports
            // ObjectDisposedException even if it was never initialized.
            ThrowIfDisposed();
            if (!IsInitialized)
            {
                throw new InvalidOperationException("The component for management of checked out documents is not initialized.");
            }
        }

        protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        /// <summary>
        /// Repeated calls do nothing. Clearing the lists raises reset notifications to observers.
        /// Refreshes already queued by source events see IsDisposed and do nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            CheckedOutDocuments.Clear();
            CheckedOutFolders.Clear();
            CheckedOutEntries.Clear();
            IsDisposed = true;
        }
        #endregion
    }
}
