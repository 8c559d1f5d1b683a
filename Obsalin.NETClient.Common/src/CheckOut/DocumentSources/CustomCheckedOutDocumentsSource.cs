/*
 * Keeps a local check-out directory in step with archive documents that the current user has
 * locked. Each checked-out document is a file in that directory with a companion es8 file, whose
 * GUID and LOCKID properties are read back to rebuild the list. Archive documents loaded along the
 * way are cached by GUID and dropped when their files disappear. Checking out locks the document
 * on the server, downloads its content and writes the es8 file; removal deletes both files; a
 * timer-driven cleanup deletes orphaned files and old "~$" temporary files. A FileSystemWatcher
 * folds es8 creations and deletions into debounced EntriesChanged events on the UI thread.
 * Initialize must run first, and members that touch the directory serialize on the shared locker
 * monitor.
 */
namespace Obsalin.NETClient.Common.CheckOut.DocumentSources
{
    using System.Threading;
    using System.Timers;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.IO;
    using IndexServerFW.Content;
    using Interfaces.Documents;
    using StaticData;
    using Extensions;
    using Helpers;
    using Wrapper;

    using System.Linq;
    using Common;
    using IndexServerFW.Common;

    /// <summary>
    /// GetClassIdentifier reads this GUID back by reflection, so changing it changes the identifier
    /// that method returns.
    /// </summary>
    [Guid("336E3E3E-7A05-4379-BEB6-F78ADBAA5A03")]
    public class CustomCheckedOutDocumentsSource : CheckedOutDocumentsSource
    {
        /// <summary>
        /// Null whenever directory monitoring is off; ForceCleanup skips all deletion while this is
        /// null, so cleanup only happens on an active, monitored source.
        /// </summary>
        protected FileSystemWatcher checkOutDirectoryFWatcher = null;
        /// <summary>
        /// Fires every second while automatic cleanup is on; each tick calls Clean, which only
        /// forwards every 61st call to ForceCleanup.
        /// </summary>
        protected System.Timers.Timer sourceCleanUpTimer = null;
        /// <summary>
        /// Counts Clean calls between forced cleanups; it is incremented with Interlocked because
        /// timer ticks arrive on thread-pool threads.
        /// </summary>
        protected Int32 cleanupCallCounter = 0;
        /// <summary>
        /// Guards creation, restart and teardown of the debounce timer below, which runs separately
        /// from the base locker so watcher events never wait on directory work.
        /// </summary>
        private readonly Object _delayEntriesChangedEventIssueTimerLocker = new Object();
        /// <summary>
        /// Debounce timer for EntriesChanged; null when no es8 change is pending, and recreated on
        /// the first change after each firing.
        /// </summary>
        protected System.Timers.Timer delayEntriesChangedEventIssueTimer = null;
        /// <summary>
        /// Kept in a field so the elapsed handler can detach itself from the timer it belongs to
        /// before that timer is disposed.
        /// </summary>
        protected ElapsedEventHandler timerElapsedEventHandler = null;

        /// <summary>
        /// Maps the GUID read from an es8 file to the archive document loaded for it, so repeated
        /// listings skip server round trips; entries whose GUID no longer appears in the directory
        /// are removed on each listing.
        /// </summary>
        protected Dictionary<String, FWDocument> internallyCacheOfCheckedOutDocuments = null;

        /// <summary>
        /// Leaves the instance uninitialized; most members throw until Initialize has succeeded.
        /// </summary>
        public CustomCheckedOutDocumentsSource()
        {
        }

        /// <summary>
        /// Validates every argument before any state is touched, so a failed call leaves the
        /// instance uninitialized and callable again. On success it stores identity and connection
        /// data, then starts path observation and the directory watcher; if either start throws,
        /// both are torn down again and the exception is rethrown.
        /// </summary>
        public void Initialize(Guid sourceGuid, Interfaces.Business.IBusinessLayer businessLayer, String sourceName, String checkOutDir)
        {
            // Computed ahead of the other checks but only acted on last, so disposal, double
            // initialization and null arguments are reported before a missing directory.
            Boolean isValidCheckOutDirectory = !String.IsNullOrEmpty(checkOutDir) && Directory.Exists(checkOutDir);

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized)
            {
                throw new InvalidOperationException(Messages.TheComponentForTheAccessOnCheckedOutDocumentsIsAlreadyInitialized);
            }

            if (businessLayer == null)
            {
                throw new ArgumentNullException(nameof(businessLayer));
            }

            if (String.IsNullOrEmpty(sourceName))
            {
                throw new ArgumentException(Messages.NameOfCheckOutDirectoryIsNullOrEmpty);
            }

            if (businessLayer.DataBase == null || businessLayer.DataBase.IXConnection == null)
            {
                throw new ArgumentException(Messages.ReferenceOnDataBaseLayerOrConnectionToIxServerInDataBaseLayerIsNull);
            }

            if (isValidCheckOutDirectory == false)
            {
                throw new ArgumentException(Messages.CheckOutDirectoryDoesNotExistOrCouldNotBeFound);
            }
            
            //----- Initialize base attributes -----
            IsInitialized = false;
            // Import and export are not offered by this source; the matching methods throw
            // NotSupportedException.
            SupportsImport = false;
            SupportsExport = false;
            Path = checkOutDir;
            Name = sourceName;
            this.Id = sourceGuid;

            //----- Initialize specific attributes ------
            this.internallyCacheOfCheckedOutDocuments = new Dictionary<String, FWDocument>();
            // Every server call later goes through this connection, so it must be non-null here;
            // the check above enforces that.
            this.IxConnection = businessLayer.DataBase.IXConnection;
            this.BusinessLayer = businessLayer;
            // The lock file path is built with a backslash separator, so it assumes Windows path
            // syntax.
            this.checkOutDirectoryLockFilePath = String.Format("{0}\\{1}", checkOutDir, Constants.CHECK_OUT_DIRECTORY_LOCK_FILE_NAME_WITH_EXTENSION);

            try
            {
                // Both flags are set before starting observation because the activation helpers
                // and any events they trigger may check them.
                IsActive = true;
                IsInitialized = true;

                ActivateObservationOfSourcePathAccess();
                ActivateMonitoringSourceChangesFor(checkOutDir);
            }
            catch
            {
                // Rolling back the flags first means that, after a failure, the instance can be
                // initialized again instead of reporting itself as already initialized.
                IsActive = false;
                IsInitialized = false;

                DeactivateObservationOfSourcePathAccess();
                DeactivateMonitoringSourceChanges();
                throw;
            }

        }

        /// <summary>
        /// Requires an initialized, active instance. Any existing timer is stopped first, so
        /// repeated calls never leave two timers firing.
        /// </summary>
        public override void ActivateAutomaticallySourceCleanUp()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            }

            if (IsActive == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            }

            DeactivateAutomaticallySourceCleanUp();

            // 1000 ms per tick; together with the 60-call threshold in Clean, this gives roughly
            // one forced cleanup per minute.
            sourceCleanUpTimer = new System.Timers.Timer(1000);
            // On a freshly created timer the removal does nothing; only the subscription that
            // follows matters.
            sourceCleanUpTimer.Elapsed -= SourceCleanUpTimer_Elapsed;
            sourceCleanUpTimer.Elapsed += SourceCleanUpTimer_Elapsed;

            sourceCleanUpTimer.Start();

            IsAutomaticallyCleanUpActive = true;
        }

        /// <summary>
        /// Callable on an inactive or uninitialized instance and safe when no timer exists, which
        /// lets DeActivate, Dispose and activation rollback call it unconditionally.
        /// </summary>
        public override void DeactivateAutomaticallySourceCleanUp()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (sourceCleanUpTimer != null)
            {
                sourceCleanUpTimer.Stop();
                // The handler is detached before disposal so a tick already queued cannot reach
                // Clean through this timer.
                sourceCleanUpTimer.Elapsed -= SourceCleanUpTimer_Elapsed;
                sourceCleanUpTimer.Dispose();
                sourceCleanUpTimer = null;
            }
            IsAutomaticallyCleanUpActive = false;
        }

        /// <summary>
        /// Throttles cleanup: only every 61st call does real work. Calls 1 to 60 return after
        /// incrementing; call 61 sees 61 &gt; 60, resets the counter to 0 and runs ForceCleanup.
        /// </summary>
        public override void Clean()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            }

            if (IsActive == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            }
            if (Interlocked.Increment(ref cleanupCallCounter) > 60)
            {
                // Resetting to 0 makes the next forced cleanup need another 61 calls.
                cleanupCallCounter = 0;

                ForceCleanup();
            }
        }

        /// <summary>
        /// Deletes leftover files from the check-out directory: "~$" temporary files created more
        /// than 24 hours ago, and any document file without a companion es8 file. It does nothing
        /// if the directory is missing, if the source is locked, or if the watcher is off. Per-file
        /// failures are logged and skipped. EntriesChanged is raised once, after the monitor is
        /// released, if any file was flagged for deletion.
        /// </summary>
        public override void ForceCleanup()
        {
            Boolean isLockTaken = false;
            Boolean eventShouldBeIssued = false;

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            }

            if (IsActive == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            }

            // A missing directory is not an error here; the method returns quietly so the
            // timer-driven path never throws for it.
            if (String.IsNullOrEmpty(Path) || Directory.Exists(Path) == false)
            {
                return;
            }
            try
            {
                // The monitor is reentrant, so CheckOutDocument can call this method while it
                // already holds locker.
                Monitor.Enter(locker, ref isLockTaken);

                // IsLocked marks an operation in progress, such as a check-out writing its files;
                // cleanup then leaves the directory alone, because a freshly downloaded file may
                // not yet have its es8 file.
                if (IsLocked == false && checkOutDirectoryFWatcher != null)
                {
                    // Watcher events are switched off while deleting, so the cleanup's own
                    // deletions do not trigger the debounce; the finally block switches them back
                    // on.
                    checkOutDirectoryFWatcher.EnableRaisingEvents = false;

                    // Uses the base path member and takes only top-level files. Es8 files and lock
                    // files are excluded, so they are never deleted themselves; only the files
                    // they accompany are candidates.
                    String[] files = Directory.GetFiles(path)
                                              .Where(f => f.EndsWith(Constants.ES8_FILE_EXTENSION, StringComparison.InvariantCultureIgnoreCase) == false &&
                                                          f.EndsWith(Constants.LOCK_FILE_EXTENSION, StringComparison.InvariantCultureIgnoreCase) == false).ToArray();
                    Boolean isValideArray = files != null && files.Length > 0;

                    if (isValideArray)
                    {
                        foreach (String fileEntry in files)
                        {
                            try
                            {


                                //--- Erstelle Datei-, Es8-Datei-Referenzen sowie Flags, die entscheiden, ob die Datei temporär ist und ob eine es8-Datei existiert
                                String fileName = System.IO.Path.GetFileName(fileEntry);
                                // The "~$" prefix is checked with an ordinal-style ignore-case
                                // comparison on the bare file name, so a file in any subfolder is
                                // never considered.
                                Boolean isTemporaryFile = !String.IsNullOrEmpty(fileName) && fileName.StartsWith("~$", StringComparison.InvariantCultureIgnoreCase);

                                String eswFilePath = fileEntry + Constants.ES8_FILE_EXTENSION;
                                Boolean eswFilePathExists = ExistsEswFileForFile(fileEntry);

                                // Checked again for each file, so a lock taken while the loop runs
                                // stops it early; the finally block still restores the watcher and
                                // raises the event for files already handled.
                                if (IsLocked)
                                {
                                    return;
                                }


                                if (isTemporaryFile)
                                {
                                    // Age is measured from creation time, not last write. For
                                    // example, a "~$" file created 25 hours ago is deleted, while
                                    // one created 23 hours ago survives until a later run.
                                    if ((DateTime.Now - File.GetCreationTime(fileEntry)).TotalHours > 24)
                                    {
                                        // Flagged before deleting, so the event is raised even if
                                        // the delete below fails.
                                        eventShouldBeIssued = true;

                                        FileInfo fileInfo = new FileInfo(fileEntry);

                                        if (fileInfo.Exists)
                                        {
                                            // Resetting the attributes first clears read-only and
                                            // similar flags that would otherwise make Delete
                                            // throw.
                                            fileInfo.Attributes = FileAttributes.Normal;

                                            fileInfo.Delete();
                                        }
                                    }
                                    // Temporary files never reach the es8 check below, so a young
                                    // "~$" file without an es8 file is kept.
                                    continue;
                                }
                                
                                //----- Löschung der Dokumentdatei, falls keine zugehörige es8-Datei existiert
                                if (eswFilePathExists == false)
                                {
                                    eventShouldBeIssued = true;
                                    FileInfo info = null;
                                    if (!String.IsNullOrEmpty(fileEntry) && File.Exists(fileEntry))
                                    {
                                        info = new FileInfo(fileEntry);
                                    }

                                    if (info != null && info.Exists)
                                    {
                                        info.Attributes = FileAttributes.Normal;

                                        info.Delete();
                                    }
                                }
                            }
                            catch (Exception exception)
                            {
                                this.LogDebug($"While deleting file \"{fileEntry}\" in \"{Path}\" checkout directory an error has occured.", exception);
                            }
                        }
                    }
                }
                return;
            }
            finally
            {
                // Re-enabled only when this call took the monitor, because only then could it have
                // switched events off above.
                if (isLockTaken && checkOutDirectoryFWatcher != null)
                {
                    checkOutDirectoryFWatcher.EnableRaisingEvents = true;
                }
                if (isLockTaken)
                {
                    Monitor.Exit(locker);
                }
                if (eventShouldBeIssued)
                {
                    // Raised after Monitor.Exit, so handlers that call back into the source do not
                    // run while locker is held.
                    OnEntriesChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from the directory on every call. Each file with an es8 companion has
        /// its GUID and LOCKID read. The archive document comes from the cache or, if it is not
        /// cached, is loaded from the server only when LOCKID equals the session user's id. Any
        /// read, parse or load failure skips that file. Returns an empty list when the directory is
        /// missing.
        /// </summary>
        public override IList<ICheckedOutDocument> GetCheckedOutDocuments()
        {
            Boolean isLockTaken = false;

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            }

            if (IsActive == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            }
                
            try
            {
                Monitor.Enter(locker, ref isLockTaken);

                IList<ICheckedOutDocument> result = new List<ICheckedOutDocument>();

                if (String.IsNullOrEmpty(Path) || Directory.Exists(Path) == false)
                {
                    // Returning inside try still releases the monitor in the finally block.
                    return result;
                }
                
                //----- Im aktuellen Durchlauf gefundene ausgecheckte Dokumente sammeln
                Dictionary<String, FWDocument> currentCheckedOutDocumentsCache = new Dictionary<String, FWDocument>();

                //----- Alle Dateien im überwachten Verzeichnis holen und durchsuchen
                String[] files = LoadFilesOfCheckedOutDocumentsFrom(path);
                Boolean isValideArray = files != null;

                if (isValideArray)
                {
                    foreach (String fileEntry in files)
                    {
                        String eswFilePath = fileEntry + Constants.ES8_FILE_EXTENSION;
                        // Re-checked even though the loader already filtered by es8 presence,
                        // because a file can vanish between listing and reading.
                        Boolean isValidFileEntry = !String.IsNullOrEmpty(fileEntry) && File.Exists(fileEntry);
                        Boolean isValidEswFileEntry = !String.IsNullOrEmpty(eswFilePath) && File.Exists(eswFilePath);

                        if (isValidFileEntry && isValidEswFileEntry)
                        {
                            String guidOfCheckedOutDocument = String.Empty;
                            String lockIdOfCheckedOutDocument = String.Empty;
                            FWDocument documentBelongingToCheckedOutDocument = null;

                            //----- Guid und Sperr-ID des Dokumentes aus der es8-Datei lesen
                            try
                            {
                                guidOfCheckedOutDocument = LoadPropertyValueFromEs8File(eswFilePath, "GUID");
                            }
                            catch (Exception exception)
                            {
                                this.LogError("Loading guid of checked out document found in custom checked out documents source from es8 file(" + eswFilePath + ") failed. Therefore checked out document coult not be loaded.", exception);
                                // A file whose es8 cannot be read is left out of the result
                                // entirely rather than returned without a document.
                                continue;
                            }

                            try
                            {
                                lockIdOfCheckedOutDocument = LoadPropertyValueFromEs8File(eswFilePath, "LOCKID");
                            }
                            catch (Exception exception)
                            {
                                this.LogError("Loading lock id for a given checked out document found in custom checked out documents source from es8 file(" + eswFilePath + ") failed. Therefore checked out document coult not be loaded.", exception);
                                continue;
                            }

                            //----- Prüfe, ob zugehöriges Dokument zwischengespeichert ist
                            if (internallyCacheOfCheckedOutDocuments.ContainsKey(guidOfCheckedOutDocument))
                            {
                                //----- Hole zugehöriges Dokument aus dem Zwischenspeicher
                                documentBelongingToCheckedOutDocument = internallyCacheOfCheckedOutDocuments[guidOfCheckedOutDocument];
                            }
                            else
                            {
                                try
                                {
                                    documentBelongingToCheckedOutDocument = null;
                                    //----- Nur Dokumente laden, die vom aktuellen Benutzer gesperrt sind
                                    if (IxConnection.Session.User.id == Int32.Parse(lockIdOfCheckedOutDocument))
                                    {
                                        this.LogDebug($"Loading archive document with object guid: {guidOfCheckedOutDocument}", null);
                                        documentBelongingToCheckedOutDocument = IxConnection.Content.GetDocument(guidOfCheckedOutDocument);
                                        //----- Cache das wirklich vorhandene Dokument, falls eines gefunden wurde.
                                        if (documentBelongingToCheckedOutDocument != null)
                                        {
                                            // Add cannot collide, because this branch runs only
                                            // when the key is absent and the whole pass holds
                                            // locker.
                                            internallyCacheOfCheckedOutDocuments.Add(guidOfCheckedOutDocument, documentBelongingToCheckedOutDocument);
                                            this.LogDebug($"Archive document with object guid: {guidOfCheckedOutDocument} successfully loaded...", null);
                                        }
                                        else
                                        {
                                            // A null result from the server means the document is
                                            // not listed, even though its files remain in the
                                            // directory.
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                catch (Exception exception)
                                {
                                    this.LogDebug($"Loading data of checked out document (Object GUID: {guidOfCheckedOutDocument}) from archive failed.", exception);
                                    continue;
                                }

                            }
                            
                            //----- Erstelle das ausgecheckte Dokument und liste es, falls es nicht schon gelistet ist
                            CheckedOutDocument checkedOutDocument = new CheckedOutDocument();
                            checkedOutDocument.ComesFromSource = this;
                            checkedOutDocument.Core = documentBelongingToCheckedOutDocument;
                            checkedOutDocument.File = fileEntry;

                            // If two files carry the same GUID, only the first one returned by
                            // Directory.GetFiles is listed; the second is silently dropped.
                            if (currentCheckedOutDocumentsCache.ContainsKey(guidOfCheckedOutDocument) == false)
                            {
                                currentCheckedOutDocumentsCache.Add(guidOfCheckedOutDocument, documentBelongingToCheckedOutDocument);
                                result.Add(checkedOutDocument);
                            }
                        }
                    }

                    //----- Wenn gecachte Version vom ausgechecktem Dokument nicht mehr aufgelistet ist, dann wurde das Dokument im Dateisystem gelöscht.
                    if (internallyCacheOfCheckedOutDocuments != null)
                    {
                        // The keys are gathered first and removed in a second loop, because
                        // removing from a Dictionary while enumerating its Keys throws.
                        List<String> guidOfObsoleteCachedCheckedOutDocuments = new List<String>();

                        //----- Prüfe, welche zwischengespeicherten Dokumente im Dateisystem gelöscht worden sind.
                        foreach (String guidOfCachedCheckedOutDocument in internallyCacheOfCheckedOutDocuments.Keys)
                        {
                            if (currentCheckedOutDocumentsCache.ContainsKey(guidOfCachedCheckedOutDocument) == false)
                            {
                                guidOfObsoleteCachedCheckedOutDocuments.Add(guidOfCachedCheckedOutDocument);
                            }
                        }

                        //----- gelöschte Dokumente aus Cache entfernen
                        foreach (String guidOfCachedCheckedOutDocument in guidOfObsoleteCachedCheckedOutDocuments)
                        {
                            if (internallyCacheOfCheckedOutDocuments.ContainsKey(guidOfCachedCheckedOutDocument))
                            {
                                internallyCacheOfCheckedOutDocuments.Remove(guidOfCachedCheckedOutDocument);
                            }
                        }
                    }
                }
                return result;
            }
            finally
            {
                if (isLockTaken)
                {
                    Monitor.Exit(locker);
                }
            }
        }

        /// <summary>
        /// Holds locker throughout: it runs a forced cleanup, takes the source lock, refreshes the
        /// document, then chooses between reusing local files and downloading new ones. It returns
        /// null instead of throwing when the directory is missing. A lock held by another user, or
        /// a lock that ends up with the wrong user, throws InvalidOperationException. UnLock runs
        /// in finally even if Lock was never reached.
        /// </summary>
        public override ICheckedOutDocument CheckOutDocument(FWDocument document)
        {
            Boolean isValidCheckOutDirectory = !String.IsNullOrEmpty(Path) && Directory.Exists(Path);
            ICheckedOutDocument result = null;
            Boolean isLockTaken = false;

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            }

            if (IsActive == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            }

            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            if (document.Version == null || String.IsNullOrEmpty(document.Version.Url))
            {
                throw new ArgumentException(Messages.CommonInvalidParameterValueOnMethodCall_Archivedocument_Contains_Invalid_Versionsdata);
            }

            if (isValidCheckOutDirectory == false)
            {
                return result;
            }

            try
            {
                Monitor.Enter(locker, ref isLockTaken);

                // Cleanup runs before this method's own Lock() call, so orphaned files are removed
                // before new ones are written.
                ForceCleanup();

                Lock();

                //----- Refresh document
                document.Refresh();

                //----- prüfe, ob das Dokument schon vom gleichen Benutzer ausgecheckt wurde
                if (IsDocumentCheckedOutByUser(document))
                {
                    //----- Prüfe, ob ausgechecktes Dokument nicht gesperrt ist.
                    if (document.LockId == LockSpecialValues.NOT_LOCKED)
                    {
                        //----- Dokument sperren
                        FWDocument resultOfLockedDocument = IxConnection.Content.LockDocument(document.Id);
                        
                        //----- Prüfe, ob Dokument auch wirklich erfolgreich gesperrt wurde
                        if (resultOfLockedDocument.LockId == IxConnection.Session.User.id)
                        {
                            String fileEntryPath = GetCheckedOutFileOf(document);

                            result = new CheckedOutDocument
                            {
                                File = fileEntryPath,
                                Core = resultOfLockedDocument,
                                ComesFromSource = this
                            };
                        }
                        else
                        {
                            // Reached when the lock request returns a document locked by someone
                            // other than the session user.
                            throw new InvalidOperationException(String.Format(Messages.CheckedOutOfDocumentFailedLockStillActive, document.Name));
                        }
                    }
                    else 
                    //----- Dokument ist bereits vom aktuellen Benutzer gesperrt
                    if (document.LockId == IxConnection.Session.User.id)
                    {
                        // Files and server lock both already belong to this user, so the call only
                        // builds a result around the existing file.
                        String fileEntryPath = GetCheckedOutFileOf(document);

                        result = new CheckedOutDocument
                        {
                            File = fileEntryPath,
                            Core = document,
                            ComesFromSource = this
                        };
                    }
                    else
                    {
                        throw new InvalidOperationException(String.Format(Messages.CommonCheckOutOfDocumentFailedDocumentIsCheckedOutByAnotherUser, document.Name));
                    }
                }
                else
                //----- ansonsten muss das Dokument vor dem Auschecken gesperrt werden
                {
                    //----- Dokument ist noch nicht gesperrt
                    if (document.LockId == LockSpecialValues.NOT_LOCKED)
                    {
                        //----- Dokument sperren
                        FWDocument resultOfDocumentLock = IxConnection.Content.LockDocument(document.Id);

                        //----- Prüfe, ob das Dokument für den aktuell angemeldeten Benutzer gesperrt wurde
                        if (resultOfDocumentLock.LockId == IxConnection.Session.User.id)
                        {
                            //--- Dokument nach dem Sperren aktualisieren
                            document.Refresh();

                            CreateCheckedOutDocumentFiles(document);

                            // The path is looked up by rescanning the directory, so it depends on
                            // the es8 file just written being readable.
                            String filePath = GetCheckedOutFileOf(document);

                            result = new CheckedOutDocument
                            {
                                File = filePath,
                                Core = resultOfDocumentLock,
                                ComesFromSource = this
                            };
                        }
                        else
                        {
                            throw new InvalidOperationException(String.Format(Messages.CommonCheckOutOfDocumentFailedDocumentCouldNotBeLockedForActuallyUser, document.Name));
                        }
                    }
                    else
                    //----- Dokument ist bereits vom aktuellen Benutzer gesperrt
                    if (document.LockId == IxConnection.Session.User.id)
                    {
                        // Here the lock is already visible on the document object, so files can be
                        // created first and the refresh done afterwards.
                        CreateCheckedOutDocumentFiles(document);
                        //----- Dokument aktualisieren
                        document.Refresh();

                        String filePath = GetCheckedOutFileOf(document);

                        result = new CheckedOutDocument
                        {
                            File = filePath,
                            Core = document,
                            ComesFromSource = this
                        };
                    }
                    else
                    {
                        throw new InvalidOperationException(String.Format(Messages.CommonCheckOutOfDocumentFailedDocumentIsCheckedOutByAnotherUser, document.Name));
                    }
                }
            }
            finally
            {
                // Runs before the monitor is released, so no other thread sees the source locked
                // after this method has finished.
                UnLock();
                if (isLockTaken)
                {
                    Monitor.Exit(locker);
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the local file for a document by listing all checked-out documents and matching on
        /// archive Id; the first match wins. Returns null when the directory is missing or no
        /// listed entry matches, which includes documents locked by other users.
        /// </summary>
        public override String GetCheckedOutFileOf(FWDocument document)
        {
            Boolean isLockTaken = false;
            String result = null;

            Boolean isValidCheckOutDirectory = !String.IsNullOrEmpty(Path) && Directory.Exists(Path);

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            }

            if (IsActive == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            }

            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            if (isValidCheckOutDirectory == false)
            {
                return result;
            }
            try
            {
                Monitor.Enter(locker, ref isLockTaken);

                //----- Alle ausgecheckten Dokumente der Quelle auflisten
                IList<ICheckedOutDocument> checkedOutDocumentsOfSource = GetCheckedOutDocuments();
                if (checkedOutDocumentsOfSource != null)
                {
                    foreach (ICheckedOutDocument entry in checkedOutDocumentsOfSource)
                    {
                        // Entries without a Core are skipped rather than dereferenced.
                        if (entry.Core != null && entry.Core.Id == document.Id)
                        {
                            result = entry.File;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (isLockTaken)
                {
                    Monitor.Exit(locker);
                }
            }

            return result;
        }

        /// <summary>
        /// Folder check-outs are not supported by this source; this always returns a new empty list
        /// and performs no state checks.
        /// </summary>
        public override IList<ICheckedOutFolder> GetCheckedOutFolders()
        {
            return new List<ICheckedOutFolder>();
        }

        /// <summary>
        /// Keys the current listing by archive Id for direct lookup; each call rescans the
        /// directory. Dictionary.Add throws if two listed entries share an Id, since duplicates are
        /// removed upstream only by GUID.
        /// </summary>
        public override Dictionary<int, ICheckedOutDocument> GetListOfCheckedOutDocumentsIDs()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            }

            if (IsActive == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            }
            
            Dictionary<Int32, ICheckedOutDocument> result = new Dictionary<Int32, ICheckedOutDocument>();

            IList<ICheckedOutDocument> checkedOutDocuments = GetCheckedOutDocuments();
            if (checkedOutDocuments != null)
            {
                foreach (ICheckedOutDocument entry in checkedOutDocuments)
                {
                    result.Add(entry.Core.Id, entry);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns quietly if already active, and throws if the directory has vanished since
        /// Initialize. It restarts path observation and the watcher, and restores automatic cleanup
        /// if DeActivate recorded it as running. On failure everything started is stopped, IsActive
        /// is set back to false and the exception is rethrown. Activated and EntriesChanged are
        /// raised only on success.
        /// </summary>
        public override void Activate()
        {
            Boolean isValidCheckOutDirectory = !String.IsNullOrEmpty(Path) && Directory.Exists(Path);

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            }

            if (IsActive)
            {
                return;
            }

            if (isValidCheckOutDirectory == false)
            {
                throw new InvalidOperationException(Messages.CheckOutDirectoryDoesNotExistOrCouldNotBeFound);
            }

            try
            {
                // Set first because ActivateAutomaticallySourceCleanUp throws when the source is
                // inactive.
                IsActive = true;

                ActivateObservationOfSourcePathAccess();
                ActivateMonitoringSourceChangesFor(Path);

                if (wasAutomaticallyCleanUpActive == true)
                {
                    ActivateAutomaticallySourceCleanUp();
                }
            }
            catch
            {
                // The inner try/finally guarantees that IsActive is reset even if one of the
                // teardown calls throws.
                try
                {
                    DeactivateObservationOfSourcePathAccess();
                    DeactivateMonitoringSourceChanges();
                    DeactivateAutomaticallySourceCleanUp();
                }
                finally
                {
                    IsActive = false;
                }

                throw;
            }

            OnActivated(new EventArgs());
            OnEntriesChanged(new EventArgs());
        }

        /// <summary>
        /// Returns quietly if already inactive. Stops observation, the watcher and the cleanup
        /// timer, and releases any source lock, then raises DeActivated and EntriesChanged.
        /// </summary>
        public override void DeActivate()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            }

            if (IsActive == false)
            {
                return;
            }

            DeactivateObservationOfSourcePathAccess();
            DeactivateMonitoringSourceChanges();
            // Must be saved before the next call, which clears IsAutomaticallyCleanUpActive;
            // Activate reads this value to restart the timer.
            wasAutomaticallyCleanUpActive = IsAutomaticallyCleanUpActive;
            DeactivateAutomaticallySourceCleanUp();
            UnLock();

            IsActive = false;
            OnDeActivated(new EventArgs());
            OnEntriesChanged(new EventArgs());
        }

        /// <summary>
        /// Link creation is not supported by this source.
        /// </summary>
        public override void CreateLinkToCheckedOutDocument(ICheckedOutDocument checkedOutDocument)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Deletes the es8 file and the document file found for the document; each deletion has its
        /// own try, so one failure does not block the other. Unlike most members, a missing
        /// directory throws here rather than returning. EntriesChanged is raised after the monitor
        /// is released, and only if at least one file was actually deleted.
        /// </summary>
        public override void RemoveCheckedOutDocumentFiles(FWDocument document)
        {
            Boolean isUserEventShouldBeIssued = false;
            Boolean isLockTaken = false;

            Boolean isValidCheckOutDirectory = !String.IsNullOrEmpty(Path) && Directory.Exists(Path);

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            }

            if (IsActive == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            }

            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            if (isValidCheckOutDirectory == false)
            {
                throw new InvalidOperationException("Der Pfad zu der Quelle mit Dokument in Bearbeitung konnte nicht gefunden werden oder existiert nicht.");
            }

            try
            {
                Monitor.Enter(locker, ref isLockTaken);

                // Only documents that appear in the listing are found here; otherwise the path is
                // null and the File.Exists checks below are false.
                String documentFilePath = GetCheckedOutFileOf(document);
                String es8FilePath = documentFilePath + Constants.ES8_FILE_EXTENSION;

                Boolean isValideDocumentFilePath = !String.IsNullOrEmpty(documentFilePath) && File.Exists(documentFilePath);
                Boolean isValidEs8FilePath = !String.IsNullOrEmpty(es8FilePath) && File.Exists(es8FilePath);
                
                try
                {
                    // The es8 file goes first: if deleting the document file then fails, the file
                    // is left without a companion and the next ForceCleanup removes it.
                    if (isValidEs8FilePath)
                    {
                        FileInfo es8FileInfo = new FileInfo(es8FilePath);
                        es8FileInfo.Attributes = FileAttributes.Normal;
                        es8FileInfo.Delete();
                        isUserEventShouldBeIssued = true;
                    }
                }
                catch (Exception exception)
                {
                    this.LogError("While deleting es8 file of checked out document an error has occured.", exception);
                }

                try
                {
                    if (isValideDocumentFilePath)
                    {
                        FileInfo fileInfo = new FileInfo(documentFilePath);
                        fileInfo.Attributes = FileAttributes.Normal;
                        fileInfo.Delete();
                        isUserEventShouldBeIssued = true;
                    }
                }
                catch (Exception exception)
                {
                    this.LogError("While deleting file of checked out document an error has occured.", exception);
                }
                

            }
            finally
            {
                if (isLockTaken)
                {
                    Monitor.Exit(locker);
                }
            }
            if (isUserEventShouldBeIssued)
            {
                OnEntriesChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Intentionally empty: this source has no folder check-outs, so there is nothing to
        /// remove.
        /// </summary>
        public override void RemoveCheckedOutFiles(FWFolder folder)
        {
            
        }

        /// <summary>
        /// Looks the document up by archive Id in a fresh listing; returns null when it is not
        /// present.
        /// </summary>
        public override ICheckedOutDocument GetCheckedOutDocumentFor(FWDocument document)
        {
            ICheckedOutDocument result = null;

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            }

            if (IsActive == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            }

            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            
            //----- Alle auf lokaler Maschine ausgecheckten Dokumente holen
            Dictionary<int, ICheckedOutDocument> checkedOutDocumentsDictionary = GetListOfCheckedOutDocumentsIDs();

            if (checkedOutDocumentsDictionary != null && checkedOutDocumentsDictionary.ContainsKey(document.Id))
            {
                result = checkedOutDocumentsDictionary[document.Id];
            }

            return result;
        }

        /// <summary>
        /// True only when the document is listed locally and the listed document's LockId equals
        /// the session user's id. The LockId comes from the listing's cached document, not from a
        /// fresh server read.
        /// </summary>
        public override Boolean IsDocumentCheckedOutByUser(FWDocument document)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            }

            if (IsActive == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            }

            ICheckedOutDocument document_checkedOut = GetCheckedOutDocumentFor(document);
            if (document_checkedOut != null &&
                document_checkedOut.Core.LockId == IxConnection.Session.User.id)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True for any listed entry, whatever its lock id; the listing itself only loads uncached
        /// documents that are locked by the current user.
        /// </summary>
        public override Boolean Contains(FWDocument document)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            }

            if (IsActive == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            }

            ICheckedOutDocument document_checkedOut = GetCheckedOutDocumentFor(document);
            if (document_checkedOut != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the first local check-out of a new document from a template's content. The
        /// template is downloaded and must exist locally; the new document is refreshed and locked
        /// if it is unlocked. The template file is then copied into the directory under the new
        /// document's name with the template's extension, and an es8 file is written. Returns null
        /// if the copy or the es8 file does not materialize.
        /// </summary>
        public override ICheckedOutDocument ApplyDocumentTemplate(FWDocument newCreatedDocument, FWDocument template)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            }

            if (IsActive == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            }

            if (newCreatedDocument == null)
            {
                throw new ArgumentNullException(nameof(newCreatedDocument));
            }

            if (template == null)
            {
                throw new ArgumentNullException(nameof(template));
            }

            if (String.IsNullOrEmpty(Path) || Directory.Exists(Path) == false)
            {
                throw new InvalidOperationException(Messages.CheckOutDirectoryDoesNotExistOrCouldNotBeFound);
            }

            Boolean isLockTaken = false;
            CheckedOutDocument result = null;

            // The download and lock happen before locker is taken, so server calls here do not
            // block other directory operations.
            template.Download();

            if (String.IsNullOrEmpty(template.LocalFile) || File.Exists(template.LocalFile) == false)
            {
                throw new ArgumentException(Messages.CommonAssigningTemplateDocumentToNewCreatedDocumentFailedFileNotFound);
            }

            //--- Dokument aktualisieren
            newCreatedDocument.Refresh();
            
            //----- Prüfe, ob das Dokument gesperrt ist und sperre, falls dieser noch nicht gesperrt ist.
            if (newCreatedDocument.LockId == LockSpecialValues.NOT_LOCKED)
            {
                // The parameter is replaced by the lock result, so the LockId written into the es8
                // file below is the one returned by the server.
                newCreatedDocument = IxConnection.Content.LockDocument(newCreatedDocument.Id);
            }

            try
            {
                Monitor.Enter(locker, ref isLockTaken);

                // The template's extension is used, not the new document's version extension.
                String extension = System.IO.Path.GetExtension(template.LocalFile);

                //----- Erstelle Pfad für eine neue Datei im Auscheckverzeichnis
                String outputFilePath = GenerateCheckOutFilePath(this.Path, newCreatedDocument.Name, extension);
                try
                {
                    // Lock sits inside its own try so that UnLock pairs with it, even if File.Copy
                    // throws; File.Copy without the overwrite flag throws if the target already
                    // exists.
                    Lock();

                    File.Copy(template.LocalFile, outputFilePath);

                    FileInfo fileInfo = new FileInfo(outputFilePath);

                    if (fileInfo.Exists)
                    {
                        fileInfo.Attributes = FileAttributes.Normal;

                        // The es8 file records the new document's Id and LockId in invariant
                        // culture, the same way CreateCheckedOutDocumentFiles does, so
                        // GetCheckedOutDocuments can parse LOCKID as an integer.
                        IxConnection.Content.DownloadManager.CreateEswFile(outputFilePath, newCreatedDocument.Id.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                                                            newCreatedDocument.LockId.ToString(System.Globalization.CultureInfo.InvariantCulture));

                        string eswFilePath = outputFilePath + Constants.ES8_FILE_EXTENSION;
                        if (!string.IsNullOrEmpty(eswFilePath) && File.Exists(eswFilePath))
                        {
                            result = new CheckedOutDocument
                            {
                                Core = newCreatedDocument,
                                ComesFromSource = this,
                                File = outputFilePath
                            };
                        }
                    }
                }
                finally
                {
                    UnLock();
                }
            }

            finally
            {
                if (isLockTaken)
                {
                    Monitor.Exit(locker);
                }
            }

            return result;
        }

        /// <summary>
        /// Reports whether any listed document file is currently in use, stopping at the first hit.
        /// There is no IsActive check here, but GetCheckedOutDocuments throws when the source is
        /// inactive.
        /// </summary>
        public override Boolean IsAnyDocumentOpenedForEditing()
        {
            Boolean result = false;

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (IsInitialized == false)
            {
                throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            }

            IList<ICheckedOutDocument> checkedOutDocuments = GetCheckedOutDocuments();

            if (checkedOutDocuments != null)
            {
                foreach (ICheckedOutDocument document in checkedOutDocuments)
                {
                    if (BusinessLayer.DocumentServices.IsDocumentInUse(document.File))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        public override void ImportCheckedOutDocumentsFrom()
        {
            throw new NotSupportedException();
        }

        public override void ExportCheckedOutDocumentsTo()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads the GuidAttribute on this class by reflection and returns its string value.
        /// </summary>
        public static String GetClassIdentifier()
        {
            GuidAttribute attribute = (GuidAttribute)typeof(CustomCheckedOutDocumentsSource).GetCustomAttributes(typeof(GuidAttribute), false)[0];
            return attribute.Value;
        }

        /// <summary>
        /// Runs on a timer thread. The state checks avoid Clean throwing from its guard clauses
        /// after disposal or deactivation.
        /// </summary>
        protected virtual void SourceCleanUpTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (IsDisposed == false && IsInitialized == true && IsActive == true)
            {
                this.Clean();
            }
        }

        /// <summary>
        /// Safe to call when no watcher exists, which lets rollback and Dispose call it
        /// unconditionally. Detaching the handlers before Dispose stops late events from reaching
        /// CheckOutDirectoryEntry_Changed.
        /// </summary>
        protected virtual void DeactivateMonitoringSourceChanges()
        {
            Boolean isLockTaken = false;

            try
            {
                Monitor.Enter(locker, ref isLockTaken);

                if (checkOutDirectoryFWatcher != null)
                {
                    checkOutDirectoryFWatcher.Deleted -= CheckOutDirectoryEntry_Changed;
                    checkOutDirectoryFWatcher.Created -= CheckOutDirectoryEntry_Changed;
                    checkOutDirectoryFWatcher.Changed -= CheckOutDirectoryEntry_Changed;
                    checkOutDirectoryFWatcher.EnableRaisingEvents = false;
                    checkOutDirectoryFWatcher.Dispose();
                    checkOutDirectoryFWatcher = null;
                }
            }
            finally
            {
                if (isLockTaken)
                {
                    Monitor.Exit(locker);
                }
            }
        }

        /// <summary>
        /// Creates and starts a watcher on the whole directory with no filter, routing created,
        /// deleted and changed events to one handler. A watcher stored earlier is replaced without
        /// being disposed here, so callers stop the old one first.
        /// </summary>
        protected virtual void ActivateMonitoringSourceChangesFor(String checkOutDir)
        {
            if (checkOutDir == null)
            {
                throw new ArgumentNullException(nameof(checkOutDir));
            }

            if (Directory.Exists(checkOutDir) == false)
            {
                throw new ArgumentException(Messages.CheckOutDirectoryDoesNotExistOrCouldNotBeFound);
            }

            // The trailing backslash gives a directory path; the watcher covers files of every
            // name in it.
            checkOutDirectoryFWatcher = new FileSystemWatcher(checkOutDir + "\\");
            checkOutDirectoryFWatcher.Deleted -= CheckOutDirectoryEntry_Changed;
            checkOutDirectoryFWatcher.Deleted += CheckOutDirectoryEntry_Changed;
            checkOutDirectoryFWatcher.Created -= CheckOutDirectoryEntry_Changed;
            checkOutDirectoryFWatcher.Created += CheckOutDirectoryEntry_Changed;
            checkOutDirectoryFWatcher.Changed -= CheckOutDirectoryEntry_Changed;
            checkOutDirectoryFWatcher.Changed += CheckOutDirectoryEntry_Changed;
            checkOutDirectoryFWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Debounces es8 changes: only Created or Deleted events for files ending in the es8
        /// extension count, and Changed events never do. The first counted event starts a 250 ms
        /// timer; each further one restarts it. For example, es8 files created at 0 ms and 100 ms
        /// give a single EntriesChanged at about 350 ms.
        /// </summary>
        protected virtual void CheckOutDirectoryEntry_Changed(object sender, FileSystemEventArgs e)
        {
            Boolean eventShouldBeIssued = false;

            if (e.ChangeType == WatcherChangeTypes.Created || e.ChangeType == WatcherChangeTypes.Deleted)
            {
                eventShouldBeIssued = !String.IsNullOrEmpty(e.FullPath) && e.FullPath.EndsWith(Constants.ES8_FILE_EXTENSION, StringComparison.InvariantCultureIgnoreCase);
            }
            if (eventShouldBeIssued)
            {
                // Double-checked: the outer test avoids taking the lock for most events, and the
                // inner test under the lock ensures that only one thread creates the timer.
                if (delayEntriesChangedEventIssueTimer == null)
                {
                    lock (_delayEntriesChangedEventIssueTimerLocker)
                    {
                        if (delayEntriesChangedEventIssueTimer == null)
                        {
                            delayEntriesChangedEventIssueTimer = new System.Timers.Timer() { Interval = 250 };
                            timerElapsedEventHandler = (a, b) =>
                            {
                                lock (_delayEntriesChangedEventIssueTimerLocker)
                                {
                                    if (delayEntriesChangedEventIssueTimer != null && timerElapsedEventHandler != null)
                                    {
                                        // System.Timers.Timer repeats by default, so it is stopped
                                        // and detached first to keep it from firing again.
                                        delayEntriesChangedEventIssueTimer.Stop();
                                        delayEntriesChangedEventIssueTimer.Elapsed -= timerElapsedEventHandler;
                                    }
                                }
                                // EntriesChanged is raised through the UI dispatcher, so handlers
                                // may update bound UI; a handler exception is logged, not thrown
                                // on the timer thread.
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    try
                                    {
                                        if (!IsDisposed && IsActive)
                                        {
                                            OnEntriesChanged(new EventArgs());
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        this.LogError("While issue of EntriesChanged event an error has occured.", exception);
                                    }
                                });
                                lock (_delayEntriesChangedEventIssueTimerLocker)
                                {
                                    if (delayEntriesChangedEventIssueTimer != null)
                                    {
                                        // Clearing both fields afterwards lets the next es8 change
                                        // start a new timer.
                                        delayEntriesChangedEventIssueTimer.Dispose();
                                    }
                                    delayEntriesChangedEventIssueTimer = null;
                                    timerElapsedEventHandler = null;
                                }
                            };
                            delayEntriesChangedEventIssueTimer.Elapsed -= timerElapsedEventHandler;
                            delayEntriesChangedEventIssueTimer.Elapsed += timerElapsedEventHandler;
                            delayEntriesChangedEventIssueTimer.Start();
                        }
                    }
                }
                else
                {
                    if (delayEntriesChangedEventIssueTimer != null)
                    {
                        lock (_delayEntriesChangedEventIssueTimerLocker)
                        {
                            if (delayEntriesChangedEventIssueTimer != null)
                            {
                                // Stopping and starting resets the 250 ms interval, pushing the
                                // single pending event later.
                                delayEntriesChangedEventIssueTimer.Stop();
                                delayEntriesChangedEventIssueTimer.Start();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists the top-level files of the directory and keeps only those for which
        /// ExistsEswFileForFile returns true. Returns an empty array when the directory is missing.
        /// </summary>
        protected virtual String[] LoadFilesOfCheckedOutDocumentsFrom(String checkOutDir)
        {
            String[] files = new String[0];

            Boolean isValidCheckOutDirectory = !String.IsNullOrEmpty(checkOutDir) && Directory.Exists(checkOutDir);
            if (isValidCheckOutDirectory)
            {
                files = Directory.GetFiles(checkOutDir);
            }

            if (files != null && files.Length > 0)
            {
                files = Array.FindAll(files, ExistsEswFileForFile);
            }

            return files;
        }
        
        /// <summary>
        /// Downloads the document into the check-out directory and writes its es8 file. The
        /// document must have a version URL containing "readdoc" (case-insensitive) and must be
        /// locked by the session user; otherwise ArgumentException is thrown. It does nothing if
        /// the document is already listed as checked out by this user, and throws
        /// InvalidOperationException if either file fails to appear.
        /// </summary>
        protected virtual void CreateCheckedOutDocumentFiles(FWDocument document)
        {
            Boolean isValidDocumentForCheckOut = document != null;
            Boolean hasAccessToArchiveServer = IxConnection != null;
            Boolean isValidArchiveDocumentVersionDataForCheckOut = document != null &&
                document.Version != null &&
                !String.IsNullOrEmpty(document.Version.Url) &&
                document.Version.Url.IndexOf("readdoc", StringComparison.InvariantCultureIgnoreCase) >= 0;
            Boolean currentArchiveServerLogonHasLockedDocument = IxConnection != null && document != null && document.LockId == IxConnection.Session.User.id;
            // Evaluated before the checks below; because it goes through GetCheckedOutDocumentFor,
            // a null document surfaces as ArgumentNullException from there.
            Boolean isValidLockStateOfDocument = IsDocumentCheckedOutByUser(document);
            if (isValidDocumentForCheckOut == false ||
                hasAccessToArchiveServer == false ||
                isValidArchiveDocumentVersionDataForCheckOut == false ||
                currentArchiveServerLogonHasLockedDocument == false
              )
            {
                throw new ArgumentException(Messages.CommonCheckOutOfDocumentFilesFailedUnknownReason);
            }

            //----- Dokument ist bereits vom Benutzer ausgecheckt
            if (isValidLockStateOfDocument)
            {
                return;
            }
            
            //----- Erstelle Pfad zur Datei
            String documentEntryFilePath = GenerateCheckOutFilePathFor(document);
            
            //---- Dokument physikalisch in das Dateisystem entsprechend des vorher verifizierten Pfades downloaden
            IxConnection.Content.Download(document.Version.Url, documentEntryFilePath);

            //----- Prüfe, ob Datei erfolgreich im Dateisystem angelegt wurde
            if (String.IsNullOrEmpty(documentEntryFilePath) || File.Exists(documentEntryFilePath) == false)
            {
                String exceptionMessage = String.Format(Messages.CommonCheckOutOfDocumentFailedNotNeccessaryFilesCouldBeCreatedInCheckOutDirectory, document.Name);
                throw new InvalidOperationException(exceptionMessage);
            }

            //----- Erstelle es8-Datei für die Datei im Dateisystem mit Objekt-ID und Sperr-ID des Dokumentes
            String eswFilePath = IxConnection.Content.DownloadManager.CreateEswFile(documentEntryFilePath, document.Id.ToString(System.Globalization.CultureInfo.InvariantCulture), document.LockId.ToString(System.Globalization.CultureInfo.InvariantCulture));

            //----- Prüfe, ob es8-Datei erfolgreich erstellt wurde
            if (String.IsNullOrEmpty(eswFilePath) || File.Exists(eswFilePath) == false)
            {
                String exceptionMessage = String.Format(Messages.CommonCheckOutOfDocumentFailedNotNeccessaryFilesCouldBeCreatedInCheckOutDirectory, document.Name);
                throw new InvalidOperationException(exceptionMessage);
            }

            //----- Dateiattribute der erstellten Datei zurücksetzen
            FileInfo fileInfo = new FileInfo(documentEntryFilePath);
            // Clears read-only and similar attributes so the user can edit the file and later
            // deletion does not fail on them.
            fileInfo.Attributes = FileAttributes.Normal;
        }

        /// <summary>
        /// Uses the document name and the extension of its current version; throws if either is
        /// null or empty.
        /// </summary>
        protected virtual String GenerateCheckOutFilePathFor(FWDocument document)
        {
            return GenerateCheckOutFilePath(this.Path, document.Name, document.Version.Core.ext);
        }

        /// <summary>
        /// Validates that the name, extension and directory are present, then takes the path that
        /// DocumentServices.VerifyDestinationPathForANewFile returns for them.
        /// </summary>
        protected virtual String GenerateCheckOutFilePath(String checkOutDir, String documentName, String fileExtension)
        {
            if (String.IsNullOrEmpty(documentName))
            {
                throw new ArgumentException(Messages.GeneratingPathForCheckedOutDocumentFailedGivenDocumentNameIsNullOrEmpty);
            }

            if (String.IsNullOrEmpty(fileExtension))
            {
                throw new ArgumentException(Messages.GeneratingPathForCheckedOutDocumentFailedGivenDocumentExtensionIsNullOrEmpty);
            }

            if (String.IsNullOrEmpty(checkOutDir) || Directory.Exists(checkOutDir) == false)
            {
                throw new ArgumentException(Messages.GeneratingPathForCheckedOutDocumentFailedGivenCheckedOutDirectoryCouldNotBeFoundOrDoesNotExists);
            }

            return BusinessLayer.DocumentServices.VerifyDestinationPathForANewFile(checkOutDir, documentName, fileExtension);
        }
        
        /// <summary>
        /// Only a disposing call does anything; a call with false returns without marking the
        /// object disposed. Teardown errors are logged, not thrown, so references are always
        /// cleared.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing == false)
            {
                return;
            }

            if (IsDisposed == false)
            {
                // Watcher, timer and lock are only torn down when active; DeActivate has already
                // stopped them otherwise.
                if (IsInitialized == true && IsActive == true)
                {
                    try
                    {
                        DeactivateObservationOfSourcePathAccess();
                        DeactivateMonitoringSourceChanges();
                        DeactivateAutomaticallySourceCleanUp();
                        UnLock();
                    }
                    catch (Exception exception)
                    {
                        this.LogError($"Could not dispose properly of the cleanup objects.", exception);
                    }
                }

                Path = null;
                BusinessLayer = null;
                IxConnection = null;
                Name = null;
                // Dropping the cache means a disposed instance cannot serve stale documents; any
                // later call fails first on the IsDisposed guard.
                internallyCacheOfCheckedOutDocuments = null;
                Control = null;
                
                IsActive = false;
                IsInitialized = false;
            }

            // Set outside the IsDisposed test, so a repeated disposing call skips the teardown but
            // still raises Disposed again.
            IsDisposed = true;
            OnDisposed(new EventArgs());
        }
    }
}
