/*
 * Shared base for the sources that keep checked out documents in a directory. A source marks its
 * directory as in use with a lock file. Lock creates that file with CreateNew, so a file left by
 * any other holder makes the call fail; nested Lock calls of this instance are only counted, and
 * the last UnLock deletes the file through ForceUnLock. A timer reports each time the source path
 * stops being reachable, and helpers read key=value lines from the es8 side files.
 * Storage-specific work such as checking out, listing, cleaning and disposing is left to derived
 * classes, which raise the events through the protected On methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Controls;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Common;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Documents;
using Obsalin.NETClient.Common.Interfaces.Documents.Sources;

namespace Obsalin.NETClient.Common.CheckOut.DocumentSources
{
    /// <summary>
    /// Base of the checked out documents sources: state, events, locking of the source directory by a lock file
    /// (obsalin.lock), observation of the access on the source path and reading of the .es8 side files.
    /// </summary>
    public abstract class CheckedOutDocumentsSource : ICheckedOutDocumentsSource
    {
        #region Members

        /// <summary>
        /// Interval in milliseconds in which the access on the source path is checked.
        /// </summary>
        protected const int SOURCE_PATH_ACCESS_CHECK_INTERVAL = 5000;

        /// <summary>
        /// Guards the lock count together with creating and deleting the lock file, so the count
        /// and the file's existence change as one step.
        /// </summary>
        protected readonly object locker = new object();
        protected string path;
        /// <summary>
        /// When this is null or empty, IsLocked reads false.
        /// </summary>
        protected string checkOutDirectoryLockFilePath;
        protected bool wasAutomaticallyCleanUpActive;

        /// <summary>
        /// Number of Lock calls of this instance not yet matched by UnLock; zero means this
        /// instance does not hold the lock.
        /// </summary>
        private int _lockCount;
        private bool _isMainSource;
        /// <summary>
        /// Result of the previous access check, starting as reachable. Only a change from true to
        /// false raises SourcePathNotAccessible.
        /// </summary>
        private bool _isSourcePathAccessible = true;
        private Timer _sourcePathAccessTimer;

        #endregion Members

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler EntriesChanged;
        public event EventHandler Activated;
        public event EventHandler DeActivated;
        public event EventHandler Disposed;
        public event EventHandler SourcePathNotAccessible;
        public event EventHandler MarkedAsMainSource;

        #endregion Events

        #region Properties

        public bool IsDisposed { get; protected set; }
        public bool IsInitialized { get; protected set; }
        public bool IsActive { get; protected set; }
        public bool IsAutomaticallyCleanUpActive { get; protected set; }
        public string Name { get; protected set; }
        public Guid Id { get; protected set; }
        public Control Control { get; protected set; }
        public bool SupportsImport { get; protected set; }
        public bool SupportsExport { get; protected set; }
        public FWConnection IxConnection { get; protected set; }
        public IBusinessLayer BusinessLayer { get; protected set; }

        public string Path
        {
            get { return path; }
            protected set
            {
                // Setting the same path again raises no notification.
                if (path != value)
                {
                    path = value;
                    OnPropertyChanged(nameof(Path));
                }
            }
        }

        /// <summary>
        /// Gets if the lock file exists in the source directory, no matter which application has created it.
        /// </summary>
        public bool IsLocked
        {
            // Checked against the file system on every read, so it follows other processes
            // creating or deleting the file.
            get { return !string.IsNullOrEmpty(checkOutDirectoryLockFilePath) && File.Exists(checkOutDirectoryLockFilePath); }
        }

        public bool IsManagedSourceOfCheckedOutDocsLockedByThisInstance
        {
            // Needs both the own count and the file, so this reads false if the file is deleted
            // from outside while the count is positive.
            get { return _lockCount > 0 && IsLocked; }
        }

        public bool IsMainSource
        {
            get { return _isMainSource; }
            set
            {
                // MarkedAsMainSource fires after the property notification and only on a change to
                // true, never on unmarking.
                if (_isMainSource != value)
                {
                    _isMainSource = value;
                    OnPropertyChanged(nameof(IsMainSource));
                    if (value)
                    {
                        MarkedAsMainSource?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        #endregion Properties

        #region Locking

        /// <summary>
        /// Locks the source for this instance by creating the lock file; nested calls are counted.
        /// Throws if another application holds the lock.
        /// </summary>
        public virtual void Lock()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            lock (locker)
            {
                // A nested call only counts up while the file is still there. If the file has
                // vanished, the code falls through, creates a new file and resets the count to 1.
                if (_lockCount > 0 && IsLocked)
                {
                    _lockCount++;
                    return;
                }

                try
                {
                    // CreateNew throws an IOException when the file already exists, and that is
                    // turned into an InvalidOperationException. The file is opened without sharing
                    // while its content is written.
                    using (var stream = new FileStream(checkOutDirectoryLockFilePath, FileMode.CreateNew, FileAccess.Write, FileShare.None))
                    using (var writer = new StreamWriter(stream))
                    {
                        // The file holds the machine name, user name, process id and a round-trip
                        // time stamp, separated by semicolons.
                        writer.Write($"{Environment.MachineName};{Environment.UserName};{System.Diagnostics.Process.GetCurrentProcess().Id};{DateTime.Now:O}");
                    }
                }
                catch (IOException exception)
                {
                    throw new InvalidOperationException($"The source \"{Name}\" is locked by another application.", exception);
                }
                _lockCount = 1;
            }
            // Raised outside the lock, so handlers do not run while the locker is held.
            OnPropertyChanged(nameof(IsLocked));
        }

        /// <summary>
        /// Releases one lock of this instance; the lock file is deleted with the last one.
        /// </summary>
        public virtual bool UnLock()
        {
            lock (locker)
            {
                // Calling UnLock without a held lock, or after the file was removed from outside,
                // resets the count and returns false.
                if (_lockCount == 0 || !IsLocked)
                {
                    _lockCount = 0;
                    return false;
                }
                // Example: after two Lock calls the count is 2. The first UnLock lowers it to 1
                // and returns true; the second reaches 0 and falls through to delete the file.
                if (--_lockCount > 0)
                {
                    return true;
                }
            }
            return ForceUnLock();
        }

        /// <summary>
        /// Deletes the lock file, no matter who has created it.
        /// </summary>
        public virtual bool ForceUnLock()
        {
            lock (locker)
            {
                // The count is cleared first, so this instance no longer counts as holder even
                // when deletion fails.
                _lockCount = 0;
                try
                {
                    if (IsLocked)
                    {
                        // File.Delete throws on read-only files, so the attributes are reset
                        // first.
                        File.SetAttributes(checkOutDirectoryLockFilePath, FileAttributes.Normal);
                        File.Delete(checkOutDirectoryLockFilePath);
                    }
                }
                catch (Exception exception)
                {
                    // Failures are only logged, and the return value then reports whether a lock
                    // file is still there.
                    this.LogError($"Deleting lock file {checkOutDirectoryLockFilePath} failed.", exception);
                }
            }
            OnPropertyChanged(nameof(IsLocked));
            return !IsLocked;
        }

        #endregion Locking

        #region Abstract members

        /// <summary>
        /// Storage-specific operations that each derived source implements.
        /// </summary>
        public abstract void ActivateAutomaticallySourceCleanUp();
        public abstract void DeactivateAutomaticallySourceCleanUp();
        public abstract void Clean();
        public abstract void ForceCleanup();
        public abstract IList<ICheckedOutDocument> GetCheckedOutDocuments();
        public abstract IList<ICheckedOutFolder> GetCheckedOutFolders();
        public abstract ICheckedOutDocument CheckOutDocument(FWDocument document);
        public abstract string GetCheckedOutFileOf(FWDocument document);
        public abstract Dictionary<int, ICheckedOutDocument> GetListOfCheckedOutDocumentsIDs();
        public abstract void Activate();
        public abstract void DeActivate();
        public abstract void CreateLinkToCheckedOutDocument(ICheckedOutDocument checkedOutDocument);
        public abstract void RemoveCheckedOutDocumentFiles(FWDocument document);
        public abstract void RemoveCheckedOutFiles(FWFolder folder);
        public abstract ICheckedOutDocument GetCheckedOutDocumentFor(FWDocument document);
        public abstract bool IsDocumentCheckedOutByUser(FWDocument document);
        public abstract bool Contains(FWDocument document);
        public abstract ICheckedOutDocument ApplyDocumentTemplate(FWDocument newCreatedDocument, FWDocument template);
        public abstract bool IsAnyDocumentOpenedForEditing();
        public abstract void ImportCheckedOutDocumentsFrom();
        public abstract void ExportCheckedOutDocumentsTo();

        #endregion Abstract members

        #region Observation of the source path

        /// <summary>
        /// Checks periodically whether the source path is accessible and raises SourcePathNotAccessible when it gets lost.
        /// </summary>
        protected virtual void ActivateObservationOfSourcePathAccess()
        {
            // Any running timer is stopped first, so repeated activation keeps only one timer.
            DeactivateObservationOfSourcePathAccess();
            // Starting from reachable means a path that is already missing is reported at the
            // first check.
            _isSourcePathAccessible = true;
            // The first check runs after one interval and then once per interval, on a thread pool
            // thread.
            _sourcePathAccessTimer = new Timer(CheckSourcePathAccess, null, SOURCE_PATH_ACCESS_CHECK_INTERVAL, SOURCE_PATH_ACCESS_CHECK_INTERVAL);
        }

        protected virtual void DeactivateObservationOfSourcePathAccess()
        {
            // When no timer exists, this only clears the field.
            _sourcePathAccessTimer?.Dispose();
            _sourcePathAccessTimer = null;
        }

        private void CheckSourcePathAccess(object state)
        {
            // A null or empty path counts as not reachable.
            bool isAccessible = !string.IsNullOrEmpty(path) && Directory.Exists(path);
            // Example: checks giving reachable, missing, missing, reachable, missing raise the
            // event only at the second and fifth check.
            bool accessLost = _isSourcePathAccessible && !isAccessible;
            _isSourcePathAccessible = isAccessible;

            // After disposal the state is still updated, but no event is raised.
            if (accessLost && !IsDisposed)
            {
                this.LogInfo($"Path \"{path}\" of checked out documents source \"{Name}\" is not accessible.");
                SourcePathNotAccessible?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion Observation of the source path

        #region Es8 files

        /// <summary>
        /// Gets if the .es8 side file exists for a checked out file or directory.
        /// </summary>
        protected virtual bool ExistsEswFileForFile(string filePath)
        {
            // Trailing separators are trimmed first. For a directory "C:\data\Folder\" the side
            // file looked for is "C:\data\Folder" with the es8 extension appended.
            return !string.IsNullOrEmpty(filePath)
                && File.Exists(filePath.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + Constants.ES8_FILE_EXTENSION);
        }

        /// <summary>
        /// Reads the value of a property (line "PROPERTY=value") from an .es8 file.
        /// </summary>
        protected virtual string LoadPropertyValueFromEs8File(string es8FilePath, string propertyName)
        {
            // All lines are read at once, and a missing file throws from File.ReadAllLines.
            foreach (string line in File.ReadAllLines(es8FilePath))
            {
                int separator = line.IndexOf('=');
                // The key is the text before the first '=', trimmed and compared ignoring case.
                // Lines without '=' or starting with it are skipped. Example: "objid = 4711"
                // matches OBJID and yields "4711", and any later '=' stays part of the value.
                if (separator > 0 && string.Equals(line.Substring(0, separator).Trim(), propertyName, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(separator + 1).Trim();
                }
            }
            // Throws when no line matches, so callers never get null.
            throw new InvalidDataException($"The es8 file \"{es8FilePath}\" contains no value for {propertyName}.");
        }

        protected virtual int LoadObjectIDFromEs8File(string es8FilePath)
        {
            // Parsed with the invariant culture. A non-integer value throws a FormatException, and
            // one out of Int32 range throws an OverflowException.
            return int.Parse(LoadPropertyValueFromEs8File(es8FilePath, "OBJID"), System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion Es8 files

        #region Event raisers

        /// <summary>
        /// Protected raisers let derived sources fire the events declared here, and handlers run on
        /// the calling thread.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnEntriesChanged(EventArgs e)
        {
            EntriesChanged?.Invoke(this, e);
        }

        protected virtual void OnActivated(EventArgs e)
        {
            Activated?.Invoke(this, e);
        }

        protected virtual void OnDeActivated(EventArgs e)
        {
            DeActivated?.Invoke(this, e);
        }

        protected virtual void OnDisposed(EventArgs e)
        {
            Disposed?.Invoke(this, e);
        }

        #endregion Event raisers

        #region Dispose

        public void Dispose()
        {
            // Derived classes put their cleanup into Dispose(bool), and finalization is suppressed
            // as in the standard dispose pattern.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected abstract void Dispose(bool isDisposing);

        #endregion Dispose
    }
}
