/*
 * Pairs one Outlook folder with one archive folder and drives a
 * MAPIFolderMailsAutoArchivingService for that pair. Either constructor stores identifiers only
 * (names, paths, entry id, archive id) or the live folder objects. Start resolves whatever is
 * still missing, turns placeholders in the optional dynamic path into text, and initializes the
 * service once. It then activates the service and publishes its log entries. Stop deactivates it
 * and clears the log, and ReloadLogEntries refreshes it. Dispose stops and disposes the service
 * and drops every reference, after which Start, Stop and ReloadLogEntries throw
 * ObjectDisposedException.
 */
using Obsalin.NETClient.Common;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.OutlookStoresManagement.Common;
using Obsalin.NETClient.OutlookStoresManagement.Converter;
using Obsalin.NETClient.StaticData;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace Obsalin.NETClient.OutlookStoresManagement.Viewmodel
{
    public class MAPIFolderMailAutomaticallyArchivingManagementViewModel : INotifyPropertyChanged, IDisposable
    {
        #region constructor(s)

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mapiFolderName">Name of mapi folder, which represents a folder in outlook.</param>
        /// <param name="fullPathToMapiFolder">Fullpath of mapi folder, which represents a folder in outlook.</param>
        /// <param name="mapiFolderEntryId">The mapi folder entry id. MAPIFolder is determined base on received entery id.</param>
        /// <param name="archiveFolderName">Name od archive folder in OBSALIN.</param>
        /// <param name="archiveFolderFullPath">Full path in OBSALIN.</param>
        /// <param name="archiveFolderId">Archive folder identifier.</param>
        /// <param name="dynamicArchivePathPart">The dynamic part (path) of the archive path (optional, can be null or empty).</param>
        /// <param name="getArchiveFolderByIdCallBack">The get archive folder by id call back. Archive folder is determined base on received archive folder id.</param>
        /// <param name="mailsArchivingAction">The mails archiving action.</param>
        /// <param name="otlkApplication">The otlk application.</param>
        /// <param name="businessLayer">The business layer.</param>
        public MAPIFolderMailAutomaticallyArchivingManagementViewModel(string mapiFolderName
            , string fullPathToMapiFolder
            , string mapiFolderEntryId
            , string archiveFolderName
            , string archiveFolderFullPath
            , int archiveFolderId
            , string dynamicArchivePathPart
            , Func<int, FWFolder> getArchiveFolderByIdCallBack
            , Action<MAPIFolder, MailItem, FWFolder, string> mailsArchivingAction
            , Microsoft.Office.Interop.Outlook.Application otlkApplication
            , IBusinessLayer businessLayer)
        {
            // Every string must be non-empty and every delegate and dependency non-null.
            // dynamicArchivePathPart alone is not checked, so null or empty means no dynamic path.
            if (string.IsNullOrEmpty(mapiFolderName))
            {
                throw new ArgumentException("Given mapi folder name is null or empty.");
            }
            if (string.IsNullOrEmpty(fullPathToMapiFolder))
            {
                throw new ArgumentException("Given path to mapi folder is null or empty.");
            }
            if (string.IsNullOrEmpty(mapiFolderEntryId))
            {
                throw new ArgumentException("Given mapi folder entry id is null or empty.");
            }
            if (string.IsNullOrEmpty(archiveFolderName))
            {
                throw new ArgumentException("Given archive folder name is null or empty.");
            }
            if (string.IsNullOrEmpty(archiveFolderFullPath))
            {
                throw new ArgumentException("Given path to archive folder is null or empty.");
            }
            // Identifiers of 0 or below are rejected, and 1 is the smallest accepted value.
            if (archiveFolderId < 1)
            {
                throw new ArgumentException("Given archive folder id is invalid. Id must be greater or equal 1.");
            }
            if (getArchiveFolderByIdCallBack == null)
            {
                throw new ArgumentNullException(nameof(getArchiveFolderByIdCallBack));
            }
            if (mailsArchivingAction == null)
            {
                throw new ArgumentNullException(nameof(mailsArchivingAction));
            }
            if (otlkApplication == null)
            {
                throw new ArgumentNullException(nameof(otlkApplication));
            }
            if (businessLayer == null)
            {
                throw new ArgumentNullException(nameof(businessLayer));
            }

            // Only identifiers are kept here. MAPIFolder and ArchiveFolder stay null until Start
            // resolves them, so until then the display properties return these stored strings.
            _mapiFolderName = mapiFolderName;
            _fullPathToMapiFolder = fullPathToMapiFolder;
            MAPIFolderEntryId = mapiFolderEntryId;
            _archiveFolderName = archiveFolderName;
            _fullPathToArchvieFolder = archiveFolderFullPath;
            ArchiveFolderId = archiveFolderId;
            DynamicArchivePathToCreateInDestArchiveFolder = dynamicArchivePathPart;

            OutlookApplication = otlkApplication;
            GetArchiveFolderCallBack = getArchiveFolderByIdCallBack;
            MailArchivingAction = mailsArchivingAction;
            BusinessLayer = businessLayer;

            // The service is only created here. It is initialized on the first Start, which needs
            // the resolved folders.
            _mapiFolderMailsAutoArchivingService = new MAPIFolderMailsAutoArchivingService();
            StateInfoMessage = $"{Messages.ServiceDoesNotRun}...";
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mapiFolder">The mapi folder, which represents a folder in outlook.</param>
        /// <param name="archiveFolder">The archive folder, which represents a sord in OBSALIN.</param>
        /// <param name="dynamicArchivePathPart">The dynamic part (path) of the archive path (optional, can be null or empty).</param>
        /// <param name="getArchiveFolderByIdCallBack">The get archive folder by id call back. Archive folder mustn't be determine base on archive folder id, because it is known.</param>
        /// <param name="mailsArchivingAction">The mails archiving action.</param>
        /// <param name="otlkApplication">The otlk application.</param>
        /// <param name="businessLayer">The business layer.</param>
        public MAPIFolderMailAutomaticallyArchivingManagementViewModel(MAPIFolder mapiFolder
            , FWFolder archiveFolder
            , string dynamicArchivePathPart
            , Func<int, FWFolder> getArchiveFolderByIdCallBack
            , Action<MAPIFolder, MailItem, FWFolder, string> mailsArchivingAction
            , Microsoft.Office.Interop.Outlook.Application otlkApplication
            , IBusinessLayer businessLayer)
        {
            // The live objects are given, so the stored name and path fields stay null and the
            // display properties read from the objects instead.
            if (mapiFolder == null)
            {
                throw new ArgumentNullException(nameof(mapiFolder));
            }
            if (archiveFolder == null)
            {
                throw new ArgumentNullException(nameof(archiveFolder));
            }
            if (getArchiveFolderByIdCallBack == null)
            {
                throw new ArgumentNullException(nameof(getArchiveFolderByIdCallBack));
            }
            if (mailsArchivingAction == null)
            {
                throw new ArgumentNullException(nameof(mailsArchivingAction));
            }
            if (otlkApplication == null)
            {
                throw new ArgumentNullException(nameof(otlkApplication));
            }
            if (businessLayer == null)
            {
                throw new ArgumentNullException(nameof(businessLayer));
            }

            MAPIFolder = mapiFolder;
            // The identifiers are copied from the objects so that both constructors leave
            // MAPIFolderEntryId and ArchiveFolderId set in the same way.
            MAPIFolderEntryId = MAPIFolder.EntryID;
            ArchiveFolderId = archiveFolder.Id;
            ArchiveFolder = archiveFolder;

            OutlookApplication = otlkApplication;
            GetArchiveFolderCallBack = getArchiveFolderByIdCallBack;
            MailArchivingAction = mailsArchivingAction;
            DynamicArchivePathToCreateInDestArchiveFolder = dynamicArchivePathPart;
            BusinessLayer = businessLayer;

            _mapiFolderMailsAutoArchivingService = new MAPIFolderMailsAutoArchivingService();
            StateInfoMessage = $"{Messages.ServiceDoesNotRun}...";
        }

        #endregion constructor(s)

        #region method(s)

        #region public

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // Runs the managed cleanup and then skips finalization for this instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion public

        #region IDisposable

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="isDisposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Cleanup runs only on the first call with isDisposing true. IsDisposed is set
            // whatever the argument is.
            if (isDisposing && !IsDisposed)
            {
                // Stop must run before IsDisposed is set, because Stop throws on a disposed
                // instance. It clears the log and deactivates an active service.
                Stop();
                if (_mapiFolderMailsAutoArchivingService != null && !_mapiFolderMailsAutoArchivingService.IsDisposed)
                {
                    // DeActivate is called on any initialized service, whether or not it is
                    // active, before Dispose.
                    if (_mapiFolderMailsAutoArchivingService.IsInitialized)
                    {
                        _mapiFolderMailsAutoArchivingService.DeActivate();
                    }
                    _mapiFolderMailsAutoArchivingService.Dispose();
                    _mapiFolderMailsAutoArchivingService = null;
                }

                // Clearing MAPIFolder and ArchiveFolder raises PropertyChanged for their name
                // properties, which then fall back to the stored strings. After the second
                // constructor those strings are null.
                LogEntries = null;
                MAPIFolderEntryId = null;
                MAPIFolder = null;
                ArchiveFolder = null;

                OutlookApplication = null;
                GetArchiveFolderCallBack = null;
                MailArchivingAction = null;
            }
            IsDisposed = true;
        }

        #endregion IDisposable

        #endregion method(s)

        #region properties

        protected Microsoft.Office.Interop.Outlook.Application OutlookApplication { get; private set; }

        protected Func<int, FWFolder> GetArchiveFolderCallBack { get; private set; }

        protected Action<MAPIFolder, MailItem, FWFolder, string> MailArchivingAction { get; private set; }

        public string DynamicArchivePathToCreateInDestArchiveFolder { get; private set; }

        /// <summary>
        /// PropertyChanged is raised only when a different collection reference is assigned, so a
        /// changed content in the same collection goes unnoticed.
        /// </summary>
        public IReadOnlyCollection<ArchivedMailLogEntry> LogEntries
        {
            get
            {
                return _logEntries;
            }
            private set
            {
                if (_logEntries != value)
                {
                    _logEntries = value;
                    OnPropertyChanged();
                }
            }
        }

        public string MAPIFolderEntryId { get; private set; }

        private string _mapiFolderName;
        /// <summary>
        /// The live folder's name is preferred, and the stored name is used only before Start
        /// resolves the folder.
        /// </summary>
        public string MAPIFolderName
        {
            get
            {
                if (MAPIFolder != null)
                {
                    return MAPIFolder.Name;
                }
                return _mapiFolderName;
            }
        }

        private string _fullPathToMapiFolder;
        /// <summary>
        /// The live path is preferred, and the stored path is used only while no MAPIFolder is set.
        /// </summary>
        public string FullPathToMAPIFolder
        {
            get
            {
                if (MAPIFolder != null)
                {
                    return MAPIFolder.FullFolderPath;
                }
                return _fullPathToMapiFolder;
            }
        }

        public int ArchiveFolderId { get; private set; }

        private string _archiveFolderName;
        public string ArchiveFolderName
        {
            get
            {
                if (ArchiveFolder != null)
                {
                    return ArchiveFolder.Name;
                }
                return _archiveFolderName;
            }
        }

        private string _fullPathToArchvieFolder;
        /// <summary>
        /// With a folder and a converter, the converter's text is returned. With a folder but no
        /// converter, only the folder's Name is returned, not a path. Without a folder, the stored
        /// path is returned.
        /// </summary>
        public string FullPathToArchiveFolder
        {
            get
            {
                if (ArchiveFolder != null)
                {
                    if (ArchiveFolderToPathConverter != null)
                    {
                        return (string)ArchiveFolderToPathConverter.Convert(ArchiveFolder, typeof(string), null, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        return ArchiveFolder.Name;
                    }
                }
                return _fullPathToArchvieFolder;
            }
        }

        private string _stateInfoMessage;
        /// <summary>
        /// The setter raises PropertyChanged only on a real change, so setting the same message
        /// twice notifies once.
        /// </summary>
        public string StateInfoMessage
        {
            get
            {
                return _stateInfoMessage;
            }
            protected set
            {
                if (_stateInfoMessage != value)
                {
                    _stateInfoMessage = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The value is computed from the service, so Start and Stop raise PropertyChanged for it
        /// themselves. After Dispose the service is null and this returns false.
        /// </summary>
        public bool IsActive
        {
            get
            {
                var isActive = false;
                if (_mapiFolderMailsAutoArchivingService != null)
                {
                    isActive = _mapiFolderMailsAutoArchivingService.IsActive;
                }
                return isActive;
            }
        }

        /// <summary>
        /// Set from outside and read on every get of FullPathToArchiveFolder. Assigning it raises
        /// no notification.
        /// </summary>
        public IValueConverter ArchiveFolderToPathConverter { get; set; }

        private MAPIFolder _mapiFolder;
        /// <summary>
        /// The setter notifies only MAPIFolderName, not FullPathToMAPIFolder.
        /// </summary>
        public MAPIFolder MAPIFolder
        {
            get
            {
                return _mapiFolder;
            }
            private set
            {
                if (_mapiFolder != value)
                {
                    _mapiFolder = value;
                    OnPropertyChanged(nameof(MAPIFolderName));
                }
            }
        }

        public IBusinessLayer BusinessLayer { get; private set; }

        private FWFolder _archiveFolder;
        /// <summary>
        /// The setter notifies only ArchiveFolderName, not FullPathToArchiveFolder.
        /// </summary>
        protected FWFolder ArchiveFolder
        {
            get
            {
                return _archiveFolder;
            }
            private set
            {
                if (_archiveFolder != value)
                {
                    _archiveFolder = value;
                    OnPropertyChanged(nameof(ArchiveFolderName));
                }
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Safe to call again after Stop, because initialization is skipped once done and only
        /// Activate runs again.
        /// </summary>
        public void Start()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            try
            {
                // The folder, the archive folder and the dynamic path are fixed at the first
                // successful initialization. Later Starts reuse them, so placeholders are not
                // resolved again.
                if (!_mapiFolderMailsAutoArchivingService.IsInitialized)
                {
                    if (MAPIFolder == null)
                    {
                        // The store ID argument is omitted, and Outlook looks the folder up by
                        // entry id alone.
                        MAPIFolder = OutlookApplication.Session.GetFolderFromID(MAPIFolderEntryId, Type.Missing);
                    }

                    if (ArchiveFolder == null)
                    {
                        // The archive folder is resolved through the caller's callback using the
                        // id checked in the constructor.
                        ArchiveFolder = GetArchiveFolderCallBack(ArchiveFolderId);
                    }

                    string dynamicArchivePathToCreateInDestArchiveFolder = null;
                    if (!string.IsNullOrEmpty(DynamicArchivePathToCreateInDestArchiveFolder))
                    {
                        // The converter gets the business layer, which it needs to replace the
                        // placeholders in the configured path.
                        var archivePathTextPlaceHoldersToTextConverter = new ArchivePathTextPlaceHoldersToTextConverter
                        {
                            BusinessLayer = BusinessLayer
                        };
                        dynamicArchivePathToCreateInDestArchiveFolder = (string)archivePathTextPlaceHoldersToTextConverter.Convert(DynamicArchivePathToCreateInDestArchiveFolder, typeof(string), null, CultureInfo.InvariantCulture);
                        // An empty result is logged and passed on as null, so the service never
                        // receives an empty dynamic path.
                        if (string.IsNullOrEmpty(dynamicArchivePathToCreateInDestArchiveFolder))
                        {
                            this.LogDebug($"After replacing text place holders in {DynamicArchivePathToCreateInDestArchiveFolder} an empty or null string was returned.", null);
                            dynamicArchivePathToCreateInDestArchiveFolder = null;
                        }
                    }

                    _mapiFolderMailsAutoArchivingService.Initialize(MAPIFolder
                        , ArchiveFolder
                        , dynamicArchivePathToCreateInDestArchiveFolder
                        , MailArchivingAction
                        , OutlookApplication);
                }

                // Activate runs on every Start, whether the service was just initialized or
                // reused.
                _mapiFolderMailsAutoArchivingService.Activate();

                // The service's own collection is exposed, and ReloadLogEntries fetches it again
                // to pick up a new reference.
                LogEntries = _mapiFolderMailsAutoArchivingService.LogEntries;

                OnPropertyChanged(nameof(IsActive));
                StateInfoMessage = $"{Messages.ServiceRuns}...";
            }
            catch (Exception ex)
            {
                // Any failure while resolving, initializing or activating ends here. The error is
                // logged and shown in StateInfoMessage, and IsActive is not re-raised.
                this.LogError($"While starting automatically archiving of mails for mapi folder {MAPIFolderName ?? ""} an error has occured.", ex);
                StateInfoMessage = Messages.StartingServiceFailedDueToFollowingError + ex.Message;
            }
        }

        public void Stop()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            try
            {
                // The log is emptied first, so it is cleared even when deactivation then fails.
                LogEntries = new ReadOnlyCollection<ArchivedMailLogEntry>(new List<ArchivedMailLogEntry>());
                // Deactivation is skipped for a service that was never initialized or is already
                // inactive, which makes Stop safe to call repeatedly and from Dispose.
                if (_mapiFolderMailsAutoArchivingService.IsInitialized
                    && _mapiFolderMailsAutoArchivingService.IsActive)
                {
                    _mapiFolderMailsAutoArchivingService.DeActivate();
                }

                OnPropertyChanged(nameof(IsActive));
                StateInfoMessage = $"{Messages.ServiceDoesNotRun}...";
            }
            catch (Exception ex)
            {
                // On failure only the log records it, and StateInfoMessage keeps its previous
                // text.
                this.LogError($"While stopping automatically archiving of mails for mapi folder {MAPIFolderName ?? ""} an error has occured.", ex);
            }
        }

        public void ReloadLogEntries()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            try
            {
                // Entries are shown only while the service runs.
                if (_mapiFolderMailsAutoArchivingService.IsInitialized
                    && _mapiFolderMailsAutoArchivingService.IsActive)
                {
                    LogEntries = _mapiFolderMailsAutoArchivingService.LogEntries;
                }
                else
                {
                    // Each call assigns a new empty list, so PropertyChanged fires every time the
                    // service is inactive.
                    LogEntries = new ReadOnlyCollection<ArchivedMailLogEntry>(new List<ArchivedMailLogEntry>());
                }
            }
            catch (Exception ex)
            {
                this.LogError($"While loading log entries of {MAPIFolderName ?? ""} mapi folder an error has occured.", ex);
            }
        }

        #endregion methods
        
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name when no name is passed.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertName));
            }
        }
        
        public virtual bool IsDisposed { get; private set; }

        /// <summary>
        /// Becomes null after Dispose, which IsActive checks for.
        /// </summary>
        private MAPIFolderMailsAutoArchivingService _mapiFolderMailsAutoArchivingService;

        private IReadOnlyCollection<ArchivedMailLogEntry> _logEntries;
    }
}
