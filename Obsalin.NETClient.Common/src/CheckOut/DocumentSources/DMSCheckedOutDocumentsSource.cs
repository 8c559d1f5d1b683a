using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Timers;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Common;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.Utils;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Documents;
using Obsalin.NETClient.Common.Wrapper;
using Obsalin.NETClient.StaticData;
using Timer = System.Timers.Timer;

namespace Obsalin.NETClient.Common.CheckOut.DocumentSources
{
  /// <summary>
  /// GetClassIdentifier reads this attribute's value at run time, so changing the GUID changes the
  /// identifier the class reports.
  /// </summary>
  [Guid("1502DF1D-F2E0-46A3-B489-478E4BF781B9")]
  public class DMSCheckedOutDocumentsSource : CheckedOutDocumentsSource
  {
    #region Members

    /// <summary>
    /// Watches the checkout directory and its subdirectories. ForceCleanup turns its events off
    /// while it deletes files, and DeactivateMonitoringSourceChanges disposes it and sets it to
    /// null, which ForceCleanup treats as "nothing to clean".
    /// </summary>
    protected FileSystemWatcher checkOutDirectoryFWatcher;
    /// <summary>
    /// One-second timer that calls Clean; it exists only while automatic cleanup is active and is
    /// replaced, not reused, on each activation.
    /// </summary>
    protected Timer sourceCleanUpTimer;
    /// <summary>
    /// Counts Clean calls so that only every 61st call does the real ForceCleanup work; it is reset
    /// to 0 when that happens.
    /// </summary>
    protected int cleanupCallCounter;

    /// <summary>
    /// Debounce timer for EntriesChanged. It is null when no notification is pending, created on
    /// the first companion-file event and restarted by later ones.
    /// </summary>
    protected Timer delayEntriesChangedEventIssueTimer;
    /// <summary>
    /// Guards creation, restart, stop and disposal of the debounce timer and its handler, which run
    /// on watcher and timer threads.
    /// </summary>
    private object _delayEntriesChangedEventIssueTimerLocker = new object();
    /// <summary>
    /// Kept in a field so the elapsed lambda can unsubscribe itself from the same timer before it
    /// is disposed.
    /// </summary>
    protected ElapsedEventHandler timerElapsedEventHandler;
    /// <summary>
    /// Maps object IDs to server documents already loaded, so repeated scans do not call the server
    /// again for the same ID. Entries not found by the next top-level scan are removed.
    /// </summary>
    protected Dictionary<int, FWDocument> internallyCacheOfCheckedOutDocuments;

    #endregion Members

    #region Methods

    #region Construction

    public DMSCheckedOutDocumentsSource() { }
    #endregion Construction

    #region Destruction

    #endregion Destruction

    #region Initialization

    public void Initialize(Guid sourceGuid, [CanBeNull] IBusinessLayer businessLayer, string sourceName, string checkOutDir)
    {
      // Computed before the disposed and initialized checks but only evaluated by the last guard,
      // so a missing directory is reported after every other argument problem.
      Boolean validCheckOutDirectoryAssigned = !string.IsNullOrEmpty(checkOutDir) && Directory.Exists(checkOutDir);
      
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
        throw new ArgumentNullException("businessLayer");
      }

      if (String.IsNullOrEmpty(sourceName))
      {
        throw new ArgumentException(Messages.NameOfCheckOutDirectoryIsNullOrEmpty);
      }

      if (businessLayer.DataBase == null || businessLayer.DataBase.IXConnection == null)
      {
        throw new ArgumentException(Messages.ReferenceOnDataBaseLayerOrConnectionToIxServerInDataBaseLayerIsNull);
      }

      if (!validCheckOutDirectoryAssigned)
      {
        throw new ArgumentException(Messages.CheckOutDirectoryDoesNotExistOrCouldNotBeFound);
      }

      // Flags are reset first so the object stays uninitialized if a later assignment or the
      // watcher setup throws.
      IsInitialized = false;
      SupportsImport = false;
      SupportsExport = false;
      Path = checkOutDir;
      Name = sourceName;
      Id = sourceGuid;
      internallyCacheOfCheckedOutDocuments = new Dictionary<int, FWDocument>();
      IxConnection = businessLayer.DataBase.IXConnection;
      BusinessLayer = businessLayer;
      // The lock file lives directly in the checkout directory; the path is joined with a literal
      // backslash, not Path.Combine.
      checkOutDirectoryLockFilePath = String.Format("{0}\\{1}", checkOutDir, Constants.CHECK_OUT_DIRECTORY_LOCK_FILE_NAME_WITH_EXTENSION);

      // IsActive and IsInitialized are set before monitoring starts; if the watcher cannot be
      // created, both are rolled back and any partial watcher is torn down before the exception is
      // rethrown.
      try
      {
        IsActive = true;
        IsInitialized = true;
        ActivateMonitoringSourceChangesFor(checkOutDir);
      }
      catch
      {
        IsActive = false;
        IsInitialized = false;
        DeactivateMonitoringSourceChanges();

        throw;
      }
    }

    #endregion Initialization

    #region Source CleanUp

    public override void ActivateAutomaticallySourceCleanUp()
    {
      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (!IsActive)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
      }

      // Tears down any existing timer first, so repeated activation never leaves two timers
      // calling Clean.
      DeactivateAutomaticallySourceCleanUp();

      // Interval is 1000 ms; combined with the 61-call threshold in Clean, a full cleanup runs
      // about once a minute while the source is active.
      sourceCleanUpTimer = new Timer(1000);
      // On a freshly created timer the removal does nothing; it only ensures the handler is
      // attached exactly once.
      sourceCleanUpTimer.Elapsed -= SourceCleanUpTimer_Elapsed;
      sourceCleanUpTimer.Elapsed += this.SourceCleanUpTimer_Elapsed;
      sourceCleanUpTimer.Start();
      IsAutomaticallyCleanUpActive = true;
    }

    /// <summary>
    /// Allowed on an uninitialized or inactive source because DeActivate and Dispose call it during
    /// teardown; with no timer it only clears the flag.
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
        sourceCleanUpTimer.Elapsed -= SourceCleanUpTimer_Elapsed;
        sourceCleanUpTimer.Dispose();
        sourceCleanUpTimer = null;
      }

      IsAutomaticallyCleanUpActive = false;
    }

    #endregion Source CleanUp

    #region Locking

    public override void Lock()
    {
      // A deleted checkout directory is recreated before locking, so the base lock logic always
      // finds the directory to work in.
      Boolean validCheckOutDirectoryAssigned = !string.IsNullOrEmpty(Path) && Directory.Exists(Path);

      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (!IsActive)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
      }

      if (!validCheckOutDirectoryAssigned)
      {
        Directory.CreateDirectory(Path);
      }

      base.Lock();
    }

    #endregion Locking

    #region Checked out files management

    /// <summary>
    /// Throttled entry point for the cleanup timer; callers who need an immediate pass use
    /// ForceCleanup instead.
    /// </summary>
    public override void Clean()
    {
      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (!IsActive)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
      }

      // Interlocked makes the count correct across timer threads. Example: calls 1 to 60 return at
      // once, call 61 increments to 61, which is greater than 60, so the counter is reset and
      // ForceCleanup runs.
      if (Interlocked.Increment(ref cleanupCallCounter) > 60)
      {
        cleanupCallCounter = 0;
        this.ForceCleanup();
      }
    }

    /// <summary>
    /// Scans only the top level of the checkout directory and sorts each file into one of three
    /// cases: a temp file older than 24 hours is deleted, a file without a companion is deleted,
    /// and for a file with a companion only the companion is deleted when the server no longer
    /// returns its document. In that last case the content file loses its companion and is removed
    /// by a later pass as the second case. EntriesChanged is raised only if something was removed.
    /// </summary>
    public override void ForceCleanup()
    {
      bool lockTaken = false;

      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (!IsActive)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
      }

      Boolean anyChange = false;
      Boolean validCheckOutDirectoryAssigned = !string.IsNullOrEmpty(Path) && Directory.Exists(Path);

      try
      {
        // Monitor.Enter with the lockTaken flag lets the outer finally release the monitor only if
        // it was really acquired, even if Enter itself throws.
        Monitor.Enter(locker, ref lockTaken);

        try
        {
          // A missing directory is recreated and the pass ends, since a new directory has nothing
          // to clean.
          if (!validCheckOutDirectoryAssigned)
          {
            Directory.CreateDirectory(Path);
            return;
          }

          // Skips the pass while the directory is locked for a checkout or template copy, or once
          // monitoring has been torn down.
          if (IsLocked || checkOutDirectoryFWatcher == null)
          {
            return;
          }

          // Turns off watcher events so that the deletions below do not feed the debounce timer;
          // the inner finally turns them back on on every exit path.
          checkOutDirectoryFWatcher.EnableRaisingEvents = false;

          // Companion files and lock files are excluded here, so they are never deleted directly
          // by their own entry in the loop.
          string[] filesInCheckOutDirectory = Directory
            .GetFiles(path)
            .Where(f => !f.EndsWith(Constants.ES8_FILE_EXTENSION, StringComparison.InvariantCultureIgnoreCase)
                     && !f.EndsWith(Constants.LOCK_FILE_EXTENSION, StringComparison.InvariantCultureIgnoreCase))
            .ToArray();
          Boolean filesWereAssignedToCheckOutDirectory = filesInCheckOutDirectory != null && filesInCheckOutDirectory.Length > 0;

          if (filesWereAssignedToCheckOutDirectory)
          {
            foreach (String checkedOutFilePath in filesInCheckOutDirectory)
            {
              try
              {
                String fileName = System.IO.Path.GetFileName(checkedOutFilePath);
                // Files starting with "~$" are treated as temp files and only age decides their
                // fate, whether or not they have a companion.
                Boolean isTempFile = !string.IsNullOrEmpty(fileName) && fileName.StartsWith("~$", StringComparison.InvariantCultureIgnoreCase);
                String esw = checkedOutFilePath + Constants.ES8_FILE_EXTENSION;
                Boolean hasEsw = this.ExistsEswFileForFile(checkedOutFilePath);

                // Rechecked on every file so a lock taken by another operation during a long scan
                // stops the pass at once.
                if (IsLocked)
                {
                  return;
                }

                if (isTempFile)
                {
                  DateTime now = DateTime.Now;
                  DateTime creationDate = File.GetCreationTime(checkedOutFilePath);
                  // Age is measured from creation time in local time. Example: a file created 30
                  // hours ago gives 30 > 24.0 and is deleted; one created 10 hours ago is kept
                  // until a later pass.
                  Double totalHours = (now - creationDate).TotalHours;
                  Double maxHours = 24.0;
                  Boolean isTempFileToCleanup = (totalHours > maxHours);

                  if (isTempFileToCleanup)
                  {
                    anyChange = true;

                    var tempFile = new FileInfo(checkedOutFilePath);

                    if (tempFile.Exists)
                    {
                      // Resets attributes such as read-only first, because FileInfo.Delete fails
                      // on a read-only file.
                      tempFile.Attributes = System.IO.FileAttributes.Normal;
                      tempFile.Delete();
                    }
                  }
                }
                else if (!hasEsw)
                {
                  anyChange = true;

                  FileInfo checkedOutFile = null;

                  if (!String.IsNullOrEmpty(checkedOutFilePath) && File.Exists(checkedOutFilePath))
                  {
                    checkedOutFile = new FileInfo(checkedOutFilePath);
                  }

                  if (checkedOutFile != null && checkedOutFile.Exists)
                  {
                    checkedOutFile.Attributes = System.IO.FileAttributes.Normal;
                    checkedOutFile.Delete();
                  }
                }
                else
                {
                  var objectID = this.LoadObjectIDFromEs8File(esw);
                  // FWAccessModes.Nothing asks only whether the document is still reachable; a
                  // null result marks the companion as orphaned.
                  FWDocument checkedOutDocument = this.IxConnection.Content.TryGetDocument(objectID.ToString(CultureInfo.InvariantCulture), FWAccessModes.Nothing);
                  Boolean fileNotReferencedByCheckedOutDocument = (checkedOutDocument == null && !String.IsNullOrEmpty(esw) && File.Exists(esw));

                  if (fileNotReferencedByCheckedOutDocument)
                  {
                    anyChange = true;
                    var tempFile = new FileInfo(esw);

                    if (tempFile.Exists)
                    {
                      tempFile.Attributes = System.IO.FileAttributes.Normal;
                      tempFile.Delete();
                    }
                  }
                }
              }
              catch (Exception e)
              {
                // Any failure on one file, including an unreadable companion, is logged at debug
                // level and the loop moves on to the next file.
                this.LogDebug($"While deleting file \"{checkedOutFilePath}\" in \"{this.Path}\" checkout directory an error has occured.", e);
              }
            }
          }

          return;
        }
        finally
        {
          if (checkOutDirectoryFWatcher != null)
          {
            checkOutDirectoryFWatcher.EnableRaisingEvents = true;
          }
        }
      }
      finally
      {
        // The monitor is released before EntriesChanged is raised, so handlers run without holding
        // the locker.
        if (lockTaken)
        {
          Monitor.Exit(locker);
        }

        // Sits in the finally block, so files already deleted are announced even when the pass
        // ends with an exception.
        if (anyChange)
        {
          OnEntriesChanged(new EventArgs());
        }
      }
    }

    #endregion Checked out files management

    #region Checked out documents management

    /// <summary>
    /// Builds the list of top-level checked-out documents from the companion files, loading each
    /// server document once and caching it by object ID. Files whose companion cannot be read, or
    /// whose document the server does not return, are skipped rather than failing the call.
    /// Documents inside checked-out folders are not included; they come from GetCheckedOutFolders.
    /// </summary>
    public override IList<ICheckedOutDocument> GetCheckedOutDocuments()
    {
      bool lockTaken = false;

      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (!IsActive)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
      }

      try
      {
        Monitor.Enter(locker, ref lockTaken);
        IList<ICheckedOutDocument> checkedOutDocuments = new List<ICheckedOutDocument>();
        // Tracks the IDs already returned in this call, so two files pointing at the same object
        // ID yield only the first entry. This is what lets GetListOfCheckedOutDocumentsIDs use
        // Dictionary.Add without duplicate-key errors.
        Dictionary<Int32, FWDocument> checkedOutDocumentIDCache = new Dictionary<Int32, FWDocument>();
        var filesOfCheckedOutDocuments = this.LoadFilesOfCheckedOutDocumentsFrom(path);

        if (filesOfCheckedOutDocuments != null)
        {
          foreach (var file in filesOfCheckedOutDocuments)
          {
            var esw = file + Constants.ES8_FILE_EXTENSION;
            var validFile = !String.IsNullOrEmpty(file) && File.Exists(file);
            var validEsw = !String.IsNullOrEmpty(esw) && File.Exists(esw);
            // Both files are rechecked here because the directory can change between listing and
            // reading.
            var eswAndFileExistForCheckedOutFUlltext = validFile && validEsw;

            if (eswAndFileExistForCheckedOutFUlltext)
            {
              int objectID = -1;
              FWDocument document = null;

              try
              {
                objectID = this.LoadObjectIDFromEs8File(esw);
              }
              catch (Exception e)
              {
                this.LogError("Object id of checked out document found in dms desktop checkout directory could not be loaded from corresponding es8 file (" + esw + ". Therefore checked out document could not be loaded.", e);
                continue;
              }

              this.LogDebug("Loading archive document with object id: " + objectID);

              // A cached document is reused without contacting the server, so its properties,
              // including LockId, are as loaded on the first scan that found it.
              if (internallyCacheOfCheckedOutDocuments.ContainsKey(objectID))
              {
                document = internallyCacheOfCheckedOutDocuments[objectID];
              }
              else
              {
                try
                {
                  this.LogDebug("Loading archive document with object id: " + objectID);
                  document = this.IxConnection.Content.GetDocument(objectID);
                  if (document != null)
                  {
                    internallyCacheOfCheckedOutDocuments.Add(objectID, document);
                    this.LogDebug("Archive document with object id: " + objectID + " successfully loaded...");
                  }
                  else
                  {
                    // A null document is skipped and not cached, so the next scan asks the server
                    // again.
                    continue;
                  }
                }
                catch (Exception e)
                {
                  this.LogDebug($"Loading data of checked out document (Object ID: {objectID}) from archive failed.", e);
                  continue;
                }
              }

              var entry = new CheckedOutDocument();
              entry.ComesFromSource = this;
              entry.Core = document;
              entry.File = file;

              if (!checkedOutDocumentIDCache.ContainsKey(document.Id))
              {
                checkedOutDocumentIDCache.Add(document.Id, document);
                checkedOutDocuments.Add(entry);
              }
            }
          }

          // Drops cache entries whose ID was not seen on this scan, so documents checked in or
          // removed elsewhere are reloaded fresh if they reappear.
          if (internallyCacheOfCheckedOutDocuments != null)
          {
            var cachedDocumentIDs = new List<int>();

            foreach (var cachedDocumentId in internallyCacheOfCheckedOutDocuments.Keys)
            {
              if (!checkedOutDocumentIDCache.ContainsKey(cachedDocumentId))
              {
                cachedDocumentIDs.Add(cachedDocumentId);
              }
            }
            foreach (var cachedDocumentId in cachedDocumentIDs)
            {
              if (internallyCacheOfCheckedOutDocuments.ContainsKey(cachedDocumentId))
              {
                internallyCacheOfCheckedOutDocuments.Remove(cachedDocumentId);
              }
            }
          }
        }

        return checkedOutDocuments;
      }
      finally
      {
        if (lockTaken)
        {
          Monitor.Exit(locker);
        }
      }
    }


    /// <summary>
    /// Finds subdirectories of the checkout directory that have a companion file named after the
    /// folder, resolves each to a server folder and loads the checked-out documents inside it. A
    /// folder whose ID cannot be read, whose server folder is missing, or whose contents fail to
    /// load is logged and left out of the result.
    /// </summary>
    public override IList<ICheckedOutFolder> GetCheckedOutFolders()
    {
      if (IsDisposed)
      {
        throw new ObjectDisposedException("DMSCheckedOutDocumentsSource");
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForManagementOfCheckOutDirectoriesIsNotInitialized);
      }

      if (!IsActive)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
      }

      lock (this.locker)
      {
        var checkedOutDirectories = this.LoadCheckedOutDirectoriesFrom(this.path);
        var result = new List<ICheckedOutFolder>();

        if (checkedOutDirectories != null && checkedOutDirectories.Length > 0)
        {
          foreach (var folder in checkedOutDirectories)
          {
            // Strips trailing separators so the companion name is built from the bare folder path.
            // Example: "...\Folder\" becomes "...\Folder" and its companion is "...\Folder" plus
            // the companion extension.
            var trimmedFolderPath = folder.TrimEnd(new Char[] { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar });
            var esw = trimmedFolderPath + Constants.ES8_FILE_EXTENSION;
            var eswExists = File.Exists(esw);
            var checkedOutDirExists = Directory.Exists(folder);
            var eswAndCheckedOutDirExist = eswExists && checkedOutDirExists;

            if (eswAndCheckedOutDirExist)
            {
              int folderId;

              try
              {
                folderId = this.LoadObjectIDFromEs8File(esw);
              }
              catch (Exception e)
              {
                this.LogError($"Couldn't determine the object id for folder '{folder}'", e);
                continue;
              }

              this.LogDebug($"Loading checked out folder '{folder}' using the id {folderId}...", null);

              FWFolder fwFolder;

              try
              {
                fwFolder = this.IxConnection.Content.GetFolder(folderId);
              }
              catch (Exception e)
              {
                this.LogError($"Folder with id {folderId} not found or is inaccessable for current user.", e);
                continue;
              }

              var checkedOutFolder = new CheckedOutFolder() { Core = fwFolder, ComesFromSource = this, Path = folder };

              IList<ICheckedOutDocument> documentsOfFolder;

              // Uses the protected overload, which sets each entry's Parent to this folder and
              // does not prune the cache.
              try { documentsOfFolder = this.GetCheckedOutDocuments(folder, checkedOutFolder); }
              catch (Exception e)
              {
                this.LogError($"Couldn't load the checked out documents of folder '{folder}'", e);
                continue;
              }

              checkedOutFolder.Documents = documentsOfFolder;

              result.Add(checkedOutFolder);
            }
          }
        }

        return result;
      }
    }


    /// <summary>
    /// Checks out a server document into the checkout directory, or returns the existing local
    /// copy. The outcome depends on two facts: whether a local copy already exists and is held by
    /// the current user, and the document's LockId. A local copy is reused, relocking if the server
    /// lock was released. A document without a local copy is locked if free and then downloaded. In
    /// both cases a lock held by another user raises InvalidOperationException.
    /// </summary>
    public override ICheckedOutDocument CheckOutDocument([NotNull]FWDocument document)
    {
      Boolean validCheckOutDirectoryAssigned = !string.IsNullOrEmpty(Path) && Directory.Exists(Path);
      ICheckedOutDocument checkedOutDocument = null;
      bool lockTaken = false;

      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (!IsActive)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
      }

      if (document == null)
      {
        throw new ArgumentNullException("document");
      }

      // Requires a version URL because a new checkout downloads the content from it.
      if (document.Version == null || string.IsNullOrEmpty(document.Version.Url))
      {
        throw new ArgumentException(Messages.CommonInvalidParameterValueOnMethodCall_Archivedocument_Contains_Invalid_Versionsdata);
      }

      try
      {
        Monitor.Enter(locker, ref lockTaken);

        try
        {
          if (!validCheckOutDirectoryAssigned)
          {
            Directory.CreateDirectory(Path);
          }

          // Runs before Lock because ForceCleanup returns without doing anything while the
          // directory is locked; it clears orphaned files that would otherwise be reported as
          // existing checkouts. The locker monitor is re-entrant, so the nested Enter on the same
          // thread succeeds.
          this.ForceCleanup();

          this.Lock(); // ensure exclusive access on required purpose
          // Reloads the document so the LockId checks below see the server's current lock, not the
          // caller's copy.
          document.Refresh();

          Boolean documentIsCheckedOutByUser = this.IsDocumentCheckedOutByUser(document);
          if (documentIsCheckedOutByUser)
          {
            if (document.LockId == LockSpecialValues.NOT_LOCKED)
            {
              // The server lock was released while the local copy remained; relocking returns the
              // document as seen after the lock attempt, and its LockId shows who holds it.
              FWDocument documentSpecifier = IxConnection.Content.LockDocument(document.Id); // try to lock document again for checkout with edit access

              if (documentSpecifier.LockId == IxConnection.Session.User.id) // current user has checked out document !
              {
                String checkedOutFile = GetCheckedOutFileOf(document);
                checkedOutDocument = new CheckedOutDocument() { File = checkedOutFile, Core = documentSpecifier, ComesFromSource = this };
              }
              else // current user can not check out the document, because he cannot lock it
              {
                String informationText = String.Format(Messages.CheckedOutOfDocumentFailedLockStillActive, document.Name);

                throw new InvalidOperationException(informationText);
              }
            }
            else if (document.LockId == IxConnection.Session.User.id) // current user has checked out document !
            {
              String checkedOutFile = GetCheckedOutFileOf(document);
              checkedOutDocument = new CheckedOutDocument() { File = checkedOutFile, Core = document, ComesFromSource = this };
            }
            else
            {
              String informationText = String.Format(Messages.CommonCheckOutOfDocumentFailedDocumentIsCheckedOutByAnotherUser, document.Name);

              throw new InvalidOperationException(informationText);
            }
          }
          else
          {
            if (document.LockId == LockSpecialValues.NOT_LOCKED)
            {
              FWDocument documentSpecifier = IxConnection.Content.LockDocument(document.Id);

              if (documentSpecifier.LockId == IxConnection.Session.User.id)
              {
                // Refreshed after locking so CreateCheckedOutDocumentFiles sees the LockId of the
                // current user, which it requires.
                document.Refresh();
                this.CreateCheckedOutDocumentFiles(document);
                String checkedOutFile = GetCheckedOutFileOf(document);
                checkedOutDocument = new CheckedOutDocument() { File = checkedOutFile, Core = documentSpecifier, ComesFromSource = this };
              }
              else
              {
                String informationText = String.Format(Messages.CommonCheckOutOfDocumentFailedDocumentCouldNotBeLockedForActuallyUser, document.Name);

                throw new InvalidOperationException(informationText);
              }
            }
            else if (document.LockId == IxConnection.Session.User.id)
            {
              // The file is created before the refresh here because the caller's copy already
              // shows the current user's lock.
              this.CreateCheckedOutDocumentFiles(document);
              document.Refresh();
              String checkedOutFile = GetCheckedOutFileOf(document);
              checkedOutDocument = new CheckedOutDocument() { File = checkedOutFile, Core = document, ComesFromSource = this };
            }
            else
            {
              String informationText = String.Format(Messages.CommonCheckOutOfDocumentFailedDocumentIsCheckedOutByAnotherUser, document.Name);

              throw new InvalidOperationException(informationText);
            }
          }
        }
        finally
        {
          // UnLock runs on every exit from the inner block, including the exceptions thrown above.
          this.UnLock();
        }
      }
      finally
      {
        if (lockTaken)
        {
          Monitor.Exit(locker);
        }
      }

      return checkedOutDocument;
    }

    /// <summary>
    /// Looks for the document's local file first among the top-level checked-out documents and then
    /// among the documents of checked-out folders. Returns null when neither holds a matching
    /// object ID. Both lookups rescan the disk.
    /// </summary>
    public override String GetCheckedOutFileOf([NotNull]FWDocument document)
    {
      bool lockTaken = false;
      String checkedOutFile = null;

      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (!IsActive)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
      }

      if (document == null)
      {
        throw new ArgumentNullException("document");
      }

      try
      {
        Monitor.Enter(locker, ref lockTaken);
        // Re-enters the locker already held here; this works because Monitor is re-entrant for the
        // same thread.
        IList<ICheckedOutDocument> checkedOutDocuments = GetCheckedOutDocuments();

        if (checkedOutDocuments != null)
        {
          foreach (ICheckedOutDocument checkedOutDocumentDescriptor in checkedOutDocuments)
          {
            if (checkedOutDocumentDescriptor.Core != null && checkedOutDocumentDescriptor.Core.Id == document.Id)
            {
              checkedOutFile = checkedOutDocumentDescriptor.File;
              break;
            }
          }
        }


        // The folder scan runs only when the top-level scan found nothing, so a document present
        // in both places resolves to the top-level file.
        if (checkedOutFile == null)
        {
          var checkedOutFolders = this.GetCheckedOutFolders();

          foreach (var folder in checkedOutFolders)
          {
            foreach (var checkedOutDocument in folder.Documents)
            {
              if (checkedOutDocument.Core != null && checkedOutDocument.Core.Id == document.Id)
              {
                checkedOutFile = checkedOutDocument.File;
                break;
              }
            }

            if (checkedOutFile != null)
              break;
          }
        }
      }
      finally
      {
        if (lockTaken)
        {
          Monitor.Exit(locker);
        }
      }

      return checkedOutFile;
    }


    /// <summary>
    /// Keys the top-level checked-out documents by object ID. Keys cannot repeat because
    /// GetCheckedOutDocuments already drops duplicate IDs.
    /// </summary>
    public override Dictionary<int, ICheckedOutDocument> GetListOfCheckedOutDocumentsIDs()
    {
      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (!IsActive)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
      }

      var checkedOutDocumentsIDs = new Dictionary<Int32, ICheckedOutDocument>();
      var checkedOutDocuments = GetCheckedOutDocuments();

      if (checkedOutDocuments != null)
      {
        foreach (ICheckedOutDocument checkedOutDocument in checkedOutDocuments)
        {
          checkedOutDocumentsIDs.Add(checkedOutDocument.Core.Id, checkedOutDocument);
        }
      }

      return checkedOutDocumentsIDs;
    }

    /// <summary>
    /// Restarts monitoring and, if it was on at the last DeActivate, automatic cleanup. Any failure
    /// rolls both back, clears IsActive and rethrows. On success Activated and then EntriesChanged
    /// are raised so listeners reload the list. Calling it while already active does nothing.
    /// </summary>
    public override void Activate()
    {
      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (IsActive == true)
      {
        return;
      }

      try
      {
        IsActive = true;
        ActivateMonitoringSourceChangesFor(Path);

        // ActivateAutomaticallySourceCleanUp requires IsActive, which is why the flag is set
        // before this call.
        if (wasAutomaticallyCleanUpActive)
        {
          ActivateAutomaticallySourceCleanUp();
        }
      }
      catch (Exception)
      {
        try
        {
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

    public override void DeActivate()
    {
      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (IsActive == false)
      {
        return;
      }

      // Order matters: the cleanup state is recorded before the timer is torn down, so Activate
      // can restore it.
      DeactivateMonitoringSourceChanges();
      this.wasAutomaticallyCleanUpActive = IsAutomaticallyCleanUpActive;
      DeactivateAutomaticallySourceCleanUp();
      // Releases any directory lock still held so a later Activate starts unlocked.
      UnLock();
      IsActive = false;

      OnDeActivated(new EventArgs());
      OnEntriesChanged(new EventArgs());
    }

    public override void CreateLinkToCheckedOutDocument(ICheckedOutDocument checkedOutDocument)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Deletes the local file and companion of a document found by GetCheckedOutFileOf. The
    /// companion is deleted first and each deletion has its own try block, so a failure on one is
    /// logged and the other is still attempted. EntriesChanged is raised after the monitor is
    /// released, and only if something was deleted.
    /// </summary>
    public override void RemoveCheckedOutDocumentFiles([NotNull]FWDocument document)
    {
      bool anyChange = false;
      bool lockTaken = false;

      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (!IsActive)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
      }

      if (document == null)
      {
        throw new ArgumentNullException("document");
      }

      try
      {
        Monitor.Enter(locker, ref lockTaken);
        Boolean validCheckOutDirectoryAssigned = !string.IsNullOrEmpty(Path) && Directory.Exists(Path);

        // A missing directory is recreated and the method ends, since there are no files to
        // remove.
        if (!validCheckOutDirectoryAssigned)
        {
          Directory.CreateDirectory(Path);
          return;
        }

        String checkedOutFile = GetCheckedOutFileOf(document);
        var esw = checkedOutFile + Constants.ES8_FILE_EXTENSION;
        var checkedOutFileExists = !String.IsNullOrEmpty(checkedOutFile) && File.Exists(checkedOutFile);
        var eswFileForCheckedOutFileExists = !string.IsNullOrEmpty(esw) && File.Exists(esw);

        try
        {
          if (eswFileForCheckedOutFileExists)
          {
            FileInfo eswFile = new FileInfo(esw);
            eswFile.Attributes = System.IO.FileAttributes.Normal;
            eswFile.Delete();
            anyChange = true;
          }
        }
        catch (Exception e)
        {
          this.LogError("While deleting es8 file of checked out document an error has occured.", e);
        }

        try
        {
          if (checkedOutFileExists)
          {
            FileInfo possibleCheckedOutFile = new FileInfo(checkedOutFile);

            possibleCheckedOutFile.Attributes = System.IO.FileAttributes.Normal;
            possibleCheckedOutFile.Delete();
            anyChange = true;
          }
        }
        catch (Exception e)
        {
          this.LogError("While deleting file of checked out document an error has occured.", e);
        }
      }
      finally
      {
        if (lockTaken)
        {
          Monitor.Exit(locker);
        }
      }

      if (anyChange)
      {
        OnEntriesChanged(new EventArgs());
      }
    }

    /// <summary>
    /// Deletes a checked-out folder's directory recursively and then its companion file, matching
    /// the folder by object ID. Unlike the document variant, failures are logged and rethrown; if
    /// the directory cannot be deleted, the companion is left untouched. The watcher's Deleted
    /// event for the companion drives the delayed EntriesChanged notification. If no checked-out
    /// folder matches, nothing happens.
    /// </summary>
    public override void RemoveCheckedOutFiles([NotNull]FWFolder folder)
    {
      if (IsDisposed)
      {
        throw new ObjectDisposedException("DMSCheckedOutDocumentsSource");
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (!IsActive)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
      }

      if (folder == null)
      {
        throw new ArgumentNullException("folder");
      }

      lock (this.locker)
      {
        var checkedOutFolders = GetCheckedOutFolders();
        ICheckedOutFolder checkedOutFolder = null;

        if (checkedOutFolders != null)
        {
          foreach (var check in checkedOutFolders)
          {
            if (check.Core.Id == folder.Id)
            {
              checkedOutFolder = check;
              break;
            }
          }
        }

        if (checkedOutFolder != null && Directory.Exists(checkedOutFolder.Path))
        {
          try { Directory.Delete(checkedOutFolder.Path, true); }
          catch (Exception e)
          {
            this.LogError($"Could not delete checked out folder from {checkedOutFolder.Path}", e);
            throw;
          }

          try
          {
            var esw = checkedOutFolder.Path + Constants.ES8_FILE_EXTENSION;

            if (File.Exists(esw))
            {
              File.Delete(esw);
            }
          }
          catch (Exception e)
          {
            this.LogError($"Could not delete the associated .es8 file for folder {checkedOutFolder.Core.Name} (id = {checkedOutFolder.Core.Id})", e);
            throw;
          }
        }
      }
    }

    /// <summary>
    /// Each call rescans the directory through GetListOfCheckedOutDocumentsIDs; only top-level
    /// documents are found, not those inside checked-out folders.
    /// </summary>
    public override ICheckedOutDocument GetCheckedOutDocumentFor([NotNull]FWDocument document)
    {
      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (!IsActive)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
      }

      if (document == null)
      {
        throw new ArgumentNullException("document");
      }

      Dictionary<Int32, ICheckedOutDocument> checkedOutDocumentsIDs = GetListOfCheckedOutDocumentsIDs();

      if (checkedOutDocumentsIDs != null && checkedOutDocumentsIDs.ContainsKey(document.Id))
      {
        return checkedOutDocumentsIDs[document.Id];
      }

      return null;
    }

    /// <summary>
    /// True only when a top-level local copy exists and its document's LockId equals the current
    /// session user's id. The document checked is the one from the scan, which may come from the
    /// internal cache, not the caller's instance.
    /// </summary>
    public override bool IsDocumentCheckedOutByUser([NotNull]FWDocument document)
    {
      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (!IsActive)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
      }

      ICheckedOutDocument checkedOutDocument = GetCheckedOutDocumentFor(document);

      if (checkedOutDocument != null && checkedOutDocument.Core.LockId == IxConnection.Session.User.id)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Unlike IsDocumentCheckedOutByUser, this ignores who holds the lock; any top-level local copy
    /// counts.
    /// </summary>
    public override bool Contains([NotNull]FWDocument document)
    {
      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (!IsActive)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
      }

      ICheckedOutDocument checkedOutDocument = GetCheckedOutDocumentFor(document);

      if (checkedOutDocument != null)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Creates the local checkout of a newly created document by copying a template's content
    /// instead of downloading the document. The new document is locked if it is free, and the copy
    /// takes the template file's extension. A companion file carrying the new document's ID is then
    /// written. Returns null if the copied file or its companion is missing afterwards.
    /// </summary>
    public override ICheckedOutDocument ApplyDocumentTemplate([NotNull]FWDocument newCreatedDocument, [NotNull]FWDocument template)
    {
      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      if (!IsActive)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
      }

      if (newCreatedDocument == null)
      {
        throw new ArgumentNullException("newCreatedDocument");
      }

      if (template == null)
      {
        throw new ArgumentNullException("template");
      }

      ICheckedOutDocument checkedOutDesktopDocument = null;
      bool lockTaken = false;

      // The template is downloaded before the monitor is taken, so slow network work does not
      // block other operations on this source.
      template.Download();

      if (string.IsNullOrEmpty(template.LocalFile) || !File.Exists(template.LocalFile))
      {
        throw new ArgumentException(Messages.CommonAssigningTemplateDocumentToNewCreatedDocumentFailedFileNotFound);
      }

      newCreatedDocument.Refresh();

      if (newCreatedDocument.LockId == LockSpecialValues.NOT_LOCKED)
      {
        // The lock result replaces the caller's instance, so the returned entry carries the
        // document as returned by the lock call.
        newCreatedDocument = IxConnection.Content.LockDocument(newCreatedDocument.Id);
      }

      try
      {
        Monitor.Enter(locker, ref lockTaken);
        Boolean validCheckOutDirectoryAssigned = !string.IsNullOrEmpty(Path) && Directory.Exists(Path);

        if (!validCheckOutDirectoryAssigned)
        {
          Directory.CreateDirectory(Path);
        }

        var fileExtension = System.IO.Path.GetExtension(template.LocalFile);
        var filePath = GenerateCheckOutFilePath(Path, newCreatedDocument.Name, fileExtension);

        try
        {
          Lock(); // ensure exclusive access on required purpose
          // File.Copy without overwrite throws if the generated target already exists.
          File.Copy(template.LocalFile, filePath);

          var copiedFile = new FileInfo(filePath);
          if (copiedFile.Exists)
          {
            copiedFile.Attributes = System.IO.FileAttributes.Normal;
            IxConnection.Content.DownloadManager.CreateEswFile(filePath, newCreatedDocument.Id.ToString(CultureInfo.InvariantCulture));
            var esw = filePath + Constants.ES8_FILE_EXTENSION;
            Boolean validEswFile = !string.IsNullOrEmpty(esw) && File.Exists(esw);
            if (validEswFile == true)
            {
              checkedOutDesktopDocument = new CheckedOutDocument() { Core = newCreatedDocument, ComesFromSource = this, File = filePath };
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
        if (lockTaken)
        {
          Monitor.Exit(locker);
        }
      }

      return checkedOutDesktopDocument;
    }

    /// <summary>
    /// Returns at the first checked-out document whose file DocumentServices reports as in use. It
    /// does not check IsActive itself, but GetCheckedOutDocuments does, so it still throws while
    /// deactivated.
    /// </summary>
    public override bool IsAnyDocumentOpenedForEditing()
    {
      bool result = false;

      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      if (!IsInitialized)
      {
        throw new InvalidOperationException(Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
      }

      IList<ICheckedOutDocument> checkedOutDocuments = GetCheckedOutDocuments();

      if (checkedOutDocuments != null)
      {
        foreach (ICheckedOutDocument checkedOutDocumentDescriptor in checkedOutDocuments)
        {
          if (BusinessLayer.DocumentServices.IsDocumentInUse(checkedOutDocumentDescriptor.File))
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    #endregion Checked out documents management

    #region Not Supported
    public override void ImportCheckedOutDocumentsFrom()
    {
      throw new NotImplementedException();
    }

    public override void ExportCheckedOutDocumentsTo()
    {
      throw new NotImplementedException();
    }
    #endregion Not Supported

    #region Static information

    public static string GetClassIdentifier()
    {
      // Reads the GuidAttribute declared on this class; index 0 is safe because the attribute is
      // declared exactly once above.
      return ((GuidAttribute)typeof(DMSCheckedOutDocumentsSource).GetCustomAttributes(typeof(GuidAttribute), false)[0]).Value;
    }

    #endregion Static information

    #region Helper

    /// <summary>
    /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the event can arrive after
    /// deactivation or disposal; the guard avoids the exceptions Clean would throw in those states.
    /// </summary>
    protected virtual void SourceCleanUpTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      if (!IsDisposed && IsInitialized && IsActive)
      {
        Clean();
      }
    }

    /// <summary>
    /// Runs under the locker so the watcher cannot be disposed while ForceCleanup is toggling its
    /// events. Handlers are detached before disposal so no late event reaches this object. Safe to
    /// call when no watcher exists.
    /// </summary>
    protected virtual void DeactivateMonitoringSourceChanges()
    {
      bool lockTaken = false;

      try
      {
        Monitor.Enter(locker, ref lockTaken);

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
        if (lockTaken)
        {
          Monitor.Exit(locker);
        }
      }
    }

    /// <summary>
    /// Creates the directory if needed and starts watching it, including subdirectories, for
    /// created, deleted and changed entries. Removing each handler before adding it guarantees
    /// exactly one subscription per event. Renamed entries are not subscribed.
    /// </summary>
    protected virtual void ActivateMonitoringSourceChangesFor(string checkOutDir)
    {
      if (checkOutDir == null)
      {
        throw new ArgumentNullException("checkOutDir");
      }

      if (!Directory.Exists(checkOutDir))
      {
        Directory.CreateDirectory(checkOutDir);
      }

      checkOutDirectoryFWatcher = new FileSystemWatcher(checkOutDir + "\\")
      {
        IncludeSubdirectories = true
      };

      checkOutDirectoryFWatcher.Deleted -= CheckOutDirectoryEntry_Changed;
      checkOutDirectoryFWatcher.Deleted += CheckOutDirectoryEntry_Changed;
      checkOutDirectoryFWatcher.Created -= CheckOutDirectoryEntry_Changed;
      checkOutDirectoryFWatcher.Created += CheckOutDirectoryEntry_Changed;
      checkOutDirectoryFWatcher.Changed -= CheckOutDirectoryEntry_Changed;
      checkOutDirectoryFWatcher.Changed += CheckOutDirectoryEntry_Changed;
      checkOutDirectoryFWatcher.EnableRaisingEvents = true;
    }

    /// <summary>
    /// Turns bursts of companion-file events into one EntriesChanged on the UI thread. Only Created
    /// and Deleted events on paths ending with the companion extension count. The first such event
    /// starts a 250 ms timer and each further one restarts it. Example: companions created at 0,
    /// 100 and 200 ms fire a single event at about 450 ms. Changed events never trigger a
    /// notification.
    /// </summary>
    protected virtual void CheckOutDirectoryEntry_Changed(object sender, FileSystemEventArgs e)
    {
      var shouldDelayEntriesChangedEvent = false;

      if (e.ChangeType != WatcherChangeTypes.Changed)
      {
        if (e.ChangeType == WatcherChangeTypes.Created || e.ChangeType == WatcherChangeTypes.Deleted)
        {
          shouldDelayEntriesChangedEvent = !String.IsNullOrEmpty(e.FullPath) && e.FullPath.EndsWith(Constants.ES8_FILE_EXTENSION, StringComparison.InvariantCultureIgnoreCase);
        }
      }

      if (shouldDelayEntriesChangedEvent)
      {
        // Checked without the lock for speed and checked again inside it, so two watcher threads
        // cannot both create a timer.
        var requireNewDelayTimer = this.delayEntriesChangedEventIssueTimer == null;

        if (requireNewDelayTimer)
        {
          lock (this._delayEntriesChangedEventIssueTimerLocker)
          {
            if (this.delayEntriesChangedEventIssueTimer == null)
            {
              this.delayEntriesChangedEventIssueTimer = new Timer { Interval = 250.0 };

              this.timerElapsedEventHandler = (a, b) =>
              {
                lock (this._delayEntriesChangedEventIssueTimerLocker)
                {
                  // Stops the timer and detaches the handler first, because System.Timers.Timer
                  // repeats by default and would otherwise fire again.
                  if (this.delayEntriesChangedEventIssueTimer != null && this.timerElapsedEventHandler != null)
                  {
                    this.delayEntriesChangedEventIssueTimer.Stop();
                    this.delayEntriesChangedEventIssueTimer.Elapsed -= this.timerElapsedEventHandler;
                  }
                }

                // The event is marshalled to the UI thread, and it is skipped if the source was
                // disposed or deactivated during the delay.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                  try
                  {
                    if (!this.IsDisposed && this.IsActive)
                    { 
                      this.OnEntriesChanged(new EventArgs()); 
                    }
                  }
                  catch (Exception exception) { LoggingExtensions.LogError(this, "While issue of EntriesChanged event an error has occured.", exception); }
                });
                
                // Disposal and clearing happen last, so the next companion event after this point
                // starts a fresh timer.
                lock (this._delayEntriesChangedEventIssueTimerLocker)
                {
                  if (this.delayEntriesChangedEventIssueTimer != null)
                  {
                    this.delayEntriesChangedEventIssueTimer.Dispose(); 
                  }
 
                  this.delayEntriesChangedEventIssueTimer = null;
                  this.timerElapsedEventHandler = null;
                }
              };

              this.delayEntriesChangedEventIssueTimer.Elapsed -= this.timerElapsedEventHandler;
              this.delayEntriesChangedEventIssueTimer.Elapsed += this.timerElapsedEventHandler;
              this.delayEntriesChangedEventIssueTimer.Start();
            }
          }
        }
        else
        {
          lock (this._delayEntriesChangedEventIssueTimerLocker)
          {
            if (this.delayEntriesChangedEventIssueTimer != null)
            {
              // Stop followed by Start restarts the 250 ms interval from now, which extends the
              // quiet period.
              this.delayEntriesChangedEventIssueTimer.Stop();
              this.delayEntriesChangedEventIssueTimer.Start();
            }
          }
        }
      }
    }

    /// <summary>
    /// Lists top-level files only and keeps those accepted by ExistsEswFileForFile. Returns an
    /// empty array when the directory is missing or empty.
    /// </summary>
    protected virtual string[] LoadFilesOfCheckedOutDocumentsFrom(string checkOutDir)
    {
      String[] result = new String[0];
      Boolean validCheckOutDirectoryAssigned = !string.IsNullOrEmpty(checkOutDir) && Directory.Exists(checkOutDir);

      if (validCheckOutDirectoryAssigned)
      {
        result = Directory.GetFiles(checkOutDir);
      }

      if (result != null && result.Length > 0)
      {
        result = Array.FindAll<String>(result, ExistsEswFileForFile);
      }

      return result;
    }

    /// <summary>
    /// Returns subdirectories accepted by ExistsEswFileForFile. A directory deleted between the
    /// Exists check and the listing is logged at info level and yields an empty array instead of an
    /// exception.
    /// </summary>
    protected virtual string[] LoadCheckedOutDirectoriesFrom(string directory)
    {
      try
      {
        if (Directory.Exists(directory))
        {
          String[] possibleCheckedOutDirectories = Directory.GetDirectories(directory);

          if (possibleCheckedOutDirectories.Length > 0)
          {
            possibleCheckedOutDirectories = Array.FindAll<String>(possibleCheckedOutDirectories, ExistsEswFileForFile);
          }

          return possibleCheckedOutDirectories;
        }
      }
      catch (DirectoryNotFoundException)
      {
        this.LogInfo($"Checkout directory doesn't exist: {directory}", null);
      }

      return new string[0];
    }

    /// <summary>
    /// Downloads the document's current version into a newly generated path in the checkout
    /// directory, writes its companion file, and clears the file's attributes. Preconditions: a
    /// document, a connection, a version URL containing "readdoc" (case-insensitive), and a lock
    /// held by the current user; otherwise ArgumentException is thrown. If a top-level local copy
    /// held by the user already exists, nothing is created.
    /// </summary>
    protected virtual void CreateCheckedOutDocumentFiles(FWDocument document)
    {
      Boolean isValidDocument = document != null;
      Boolean isConnectedWithIxServer = IxConnection != null;
      Boolean isValidDocumentContentUrl = document != null && document.Version != null && !string.IsNullOrEmpty(document.Version.Url) && document.Version.Url.IndexOf("readdoc", StringComparison.InvariantCultureIgnoreCase) >= 0;
      Boolean isDocumentLockedByCurrentUser = IxConnection != null && document != null && document.LockId == IxConnection.Session.User.id;
      // Evaluated before the guard below, so a null document already fails here with
      // ArgumentNullException from GetCheckedOutDocumentFor.
      Boolean documentIsCheckedOutByUser = IsDocumentCheckedOutByUser(document);

      // check if we might try to create desired CheckOut files.
      if (!isValidDocument || !isConnectedWithIxServer || !isValidDocumentContentUrl || !isDocumentLockedByCurrentUser)
      {
        throw new ArgumentException(Messages.CommonCheckOutOfDocumentFilesFailedUnknownReason);
      }

      if (documentIsCheckedOutByUser)
      {
        return;
      }

      String checkedOutDesktopDocumentFilePath = GenerateCheckOutFilePathFor(document);

      // The result is checked on disk after the download, not through a return value; a missing
      // file or a missing companion raises InvalidOperationException naming the document.
      IxConnection.Content.Download(document.Version.Url, checkedOutDesktopDocumentFilePath);

      if (String.IsNullOrEmpty(checkedOutDesktopDocumentFilePath) || !File.Exists(checkedOutDesktopDocumentFilePath))
      {
        String informationText = String.Format(Messages.CommonCheckOutOfDocumentFailedNotNeccessaryFilesCouldBeCreatedInCheckOutDirectory, document.Name);
        throw new InvalidOperationException(informationText);
      }

      var esw = IxConnection.Content.DownloadManager.CreateEswFile(checkedOutDesktopDocumentFilePath, document.Id.ToString(CultureInfo.InvariantCulture));

      if (String.IsNullOrEmpty(esw) || !File.Exists(esw))
      {
        String informationText = String.Format(Messages.CommonCheckOutOfDocumentFailedNotNeccessaryFilesCouldBeCreatedInCheckOutDirectory, document.Name);

        throw new InvalidOperationException(informationText);
      }

      var checkedOutDocumentFile = new FileInfo(checkedOutDesktopDocumentFilePath);
      // Clears read-only and other attributes so the user can edit the checked-out file.
      checkedOutDocumentFile.Attributes = System.IO.FileAttributes.Normal;
    }

    protected virtual String GenerateCheckOutFilePathFor(FWDocument document)
    {
      // The extension comes from the document's current version, so the local file matches the
      // stored content type.
      String checkedOutdesktopDocumentFilePath = GenerateCheckOutFilePath(Path, document.Name, document.Version.Core.ext);
      return checkedOutdesktopDocumentFilePath;
    }

    /// <summary>
    /// Validates the name, extension and directory, then delegates the choice of a new file path
    /// inside the directory to DocumentServices.VerifyDestinationPathForANewFile.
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

      if (String.IsNullOrEmpty(checkOutDir) || !Directory.Exists(checkOutDir))
      {
        throw new ArgumentException(Messages.GeneratingPathForCheckedOutDocumentFailedGivenCheckedOutDirectoryCouldNotBeFoundOrDoesNotExists);
      }

      String checkedOutdesktopDocumentFilePath = BusinessLayer.DocumentServices.VerifyDestinationPathForANewFile(checkOutDir, documentName, fileExtension);
      return checkedOutdesktopDocumentFilePath;
    }

    /// <summary>
    /// Loads the checked-out documents of one folder, tagging each with its parent folder. Unlike
    /// the public overload it takes no lock, does not drop duplicate IDs and does not prune the
    /// cache. It stores server documents with the indexer, so a repeated ID overwrites the entry
    /// instead of throwing. Unreadable companions and failed server loads are logged and skipped.
    /// </summary>
    protected virtual IList<ICheckedOutDocument> GetCheckedOutDocuments([NotNull]string directory, CheckedOutFolder parent)
    {
      if (directory == null)
        throw new ArgumentNullException("directory");

      var filesOfCheckedOutDocuments = this.LoadFilesOfCheckedOutDocumentsFrom(directory);
      var result = new List<ICheckedOutDocument>();

      if (filesOfCheckedOutDocuments != null)
      {
        foreach (var file in filesOfCheckedOutDocuments)
        {
          var esw = file + Constants.ES8_FILE_EXTENSION;

          if (File.Exists(esw) && File.Exists(file))
          {
            Int32 objectID;
            FWDocument document;

            try { objectID = this.LoadObjectIDFromEs8File(esw); }
            catch (Exception e)
            {
              this.LogError($"Couldn't load the document id from {esw}", e);
              continue;
            }

            if (!internallyCacheOfCheckedOutDocuments.TryGetValue(objectID, out document))
            {
              try
              {
                document = this.IxConnection.Content.GetDocument(objectID);
                internallyCacheOfCheckedOutDocuments[objectID] = document;
              }
              catch (Exception e)
              {
                this.LogError($"The document with the id {objectID} doesn't exist or is inaccessible to the current user.", e);
                continue;
              }
            }

            var entry = new CheckedOutDocument();
            entry.ComesFromSource = this;
            entry.Core = document;
            entry.File = file;
            entry.Parent = parent;

            result.Add(entry);
          }
        }
      }

      return result;
    }



    /// <summary>
    /// Only the managed dispose path does work. If the source is initialized and active, it stops
    /// the cleanup timer, the watcher and the directory lock, logging rather than rethrowing
    /// failures, and then clears all references so the object cannot be used again. A repeated call
    /// skips the teardown but still sets IsDisposed and raises Disposed again.
    /// </summary>
    protected override void Dispose(bool isDisposing)
    {
      if (!isDisposing)
      {
        return;
      }

      if (!IsDisposed)
      {
        if (IsInitialized && IsActive)
        {
          try
          {
            DeactivateAutomaticallySourceCleanUp();
            DeactivateMonitoringSourceChanges();
            UnLock();
          }
          catch (Exception e)
          {
            this.LogError($"Could not dispose properly of the cleanup objects.", e);
          }
        }

        Path = null;
        BusinessLayer = null;
        IxConnection = null;
        Name = null;
        internallyCacheOfCheckedOutDocuments = null;
        Control = null;
        IsActive = false;
        IsInitialized = false;
      }

      IsDisposed = true;
      OnDisposed(new EventArgs());
    }

    #endregion Helper

    #endregion Methods
  }
}
