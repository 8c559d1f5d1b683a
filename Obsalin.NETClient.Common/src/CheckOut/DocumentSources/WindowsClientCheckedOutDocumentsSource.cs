using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Documents;
using Obsalin.NETClient.Common.IndexServerFW.Common;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Wrapper;
using Obsalin.NETClient.StaticData;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Timers;

namespace Obsalin.NETClient.Common.CheckOut.DocumentSources
{
    /// <summary>
    /// The class WindowsClientCheckedOutDocumentsSource represents an implementation of the checkedout document source for the content of the windows client checkout directory.
    /// In case that standard mode of checkout is used, checkout directory contains all necessary checked out document soft links, the related checked out document files itself and a lock file.
    /// In case that external mode of checkout is used, checkout directory is empty!
    /// </summary>
    [Guid("DA383CA1-3731-4079-9E4E-ADB64B48A374")]
    public class WindowsClientCheckedOutDocumentsSource : CheckedOutDocumentsSource
    {
        #region private fields

        /// <summary>
        /// Locker for thread safety access of issue of EntriesChanged event
        /// </summary>
        private object _delayEntriesChangedEventIssueTimerLocker = new object();

        #endregion private fields

        #region protected fields

        /// <summary>
        /// FileSystemWatcher instance for monitoring of source content changes (monitor changes of the check out directory)
        /// </summary>
        protected FileSystemWatcher checkOutDirectoryFWatcher;

        /// <summary>
        /// The instance of the Timer class helps by the issue of EntriesChanged event, in that way that instance of the type Timer collect all EntriesChanged event request that comes in and issue only one EntriesChanged event.
        /// </summary>
        protected Timer delayEntriesChangedEventIssueTimer;

        /// <summary>
        /// Reference on the Elapsed event handle method of the timer instance besides of it allow disposition of the event handle method for the eventual of dispose of the timer
        /// </summary>
        protected ElapsedEventHandler timerElapsedEventHandler;

        /// <summary>
        /// Profile name of the related windows client profile
        /// </summary>
        protected String windowsClientProfileName;

        /// <summary>
        /// The registry key within which data of windows client profiles will are stored
        /// </summary>
        protected const String WIN_CLIENT_PROFILES_REGISTRY_KEY = @"Software\OBSALIN Digital\Obsalin32.1\Options\Profiles";

        /// <summary>
        /// Sub registry key within witch is path to temporary directory of the related windows client profile is stored
        /// </summary>
        protected const String WIN_CLIENT_PROFILE_TEMP_DIR_REGISTRY_KEY = "ObsalinTemp";

        /// <summary>
        /// Name of the windows client checkout directory ("CheckOut")
        /// </summary>
        protected const string WIN_CLIENT_CHECKOUT_DIRECTORY_NAME = "CheckOut";

        /// <summary>
        /// References on documents which are already loaded from archive in order to avoid multiple archive (ix server) request during refresh of checked out documents
        /// </summary>
        protected Dictionary<int, FWDocument> internallyCacheOfCheckedOutDocuments;

        #endregion protected fields

        #region public constructors

        /// <summary>
        /// The constructor
        /// </summary>
        public WindowsClientCheckedOutDocumentsSource()
        {
        }

        #endregion public constructors

        #region public properties	

        /// <summary>
        /// Gets or sets the profile name of the related windows client instance
        /// </summary>
        public String WindowsClientProfileName
        {
            get => windowsClientProfileName;
            protected set
            {
                if (windowsClientProfileName != value)
                {
                    windowsClientProfileName = value;
                    OnPropertyChanged("WindowsClientProfileName");
                }
            }
        }

        #endregion public properties	

        #region public methods

        /// <summary>
        /// This method initializes the checked out documents source
        /// </summary>
        /// <param name="sourceGuid"></param>
        /// <param name="businessLayer"></param>
        /// <param name="sourceName"></param>
        /// <param name="winClientProfileName"></param>
        public bool Initialize(Guid sourceGuid, IBusinessLayer businessLayer, String sourceName, String winClientProfileName)
        {
            this.LogDebug("Initialization of windows client checked out documents source...");

            #region check input parameter

            if (IsDisposed) { throw new ObjectDisposedException(GetType().FullName); }
            if (IsInitialized) throw new InvalidOperationException(StaticData.Messages.TheComponentForTheAccessOnCheckedOutDocumentsIsAlreadyInitialized);
            if (businessLayer == null) { throw new ArgumentNullException("businessLayer"); }

            if (String.IsNullOrEmpty(sourceName)) { throw new ArgumentException(StaticData.Messages.NameOfCheckOutDirectoryIsNullOrEmpty); }

            if (businessLayer.DataBase == null || businessLayer.DataBase.IXConnection == null) { throw new ArgumentException(StaticData.Messages.ReferenceOnDataBaseLayerOrConnectionToIxServerInDataBaseLayerIsNull); }
            if (String.IsNullOrEmpty(winClientProfileName)) { throw new ArgumentException(StaticData.Messages.InvalidOBSALINWindowsClientProfileNameThisCouldNotBeNullOrEmpty); }

            #endregion check input parameter

            IsInitialized = false;

            String checkOutDirPath = String.Empty;

            string winLongUserName = businessLayer.DataBase.IXConnection.Session.User.name;

            //Load temporary directory from system configuration of Windows Client
            string winClientRegKey = String.Format(@"{0}\{1}", WIN_CLIENT_PROFILES_REGISTRY_KEY, winClientProfileName);
            this.LogDebug($"Loading windows client '{winClientProfileName}' profile data from profile registry key: {winClientRegKey}");
            using (RegistryKey profileRegistryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(winClientRegKey, false))
            {
                if (profileRegistryKey == null)
                {
                    this.LogInfo( $"Windows client profile registry key {winClientRegKey} not found...");
                    return false;
                }

                this.LogDebug($"Loading path to temporary directory from {WIN_CLIENT_PROFILE_TEMP_DIR_REGISTRY_KEY} registry key");
                string loadedTemporaryDirectoryPath = profileRegistryKey.GetValue(WIN_CLIENT_PROFILE_TEMP_DIR_REGISTRY_KEY) as string;

                if (loadedTemporaryDirectoryPath == null)
                {
                    this.LogDebug("Loaded path to temporary directory of windows client profile is null.");

                    string message = string.Format(Messages.InvalidOBSALINWindowsClientProfileSettings_SettingsDontContainPathToTemporaryDirectory, winClientProfileName);
                    throw new ArgumentException(message);
                }

                checkOutDirPath = System.IO.Path.Combine(loadedTemporaryDirectoryPath, "Postbox", winLongUserName, WIN_CLIENT_CHECKOUT_DIRECTORY_NAME);
                this.LogDebug("Full qualified path to checkout directory of windows client profile: " + checkOutDirPath);
            }

            bool checkOutDirectoryExists = (!String.IsNullOrEmpty(checkOutDirPath) && Directory.Exists(checkOutDirPath));

            if (!checkOutDirectoryExists) throw new ArgumentException(StaticData.Messages.CheckOutDirectoryDoesNotExistOrCouldNotBeFound);

            this.SupportsImport = false;
            this.SupportsExport = false;

            this.Id = sourceGuid;
            this.Path = checkOutDirPath;
            this.Name = sourceName;
            this.WindowsClientProfileName = winClientProfileName;

            this.internallyCacheOfCheckedOutDocuments = new Dictionary<int, FWDocument>();

            this.IxConnection = businessLayer.DataBase.IXConnection;
            this.BusinessLayer = businessLayer;

            this.checkOutDirectoryLockFilePath = String.Format("{0}\\{1}", checkOutDirPath,
                                                                 Constants.CHECK_OUT_DIRECTORY_LOCK_FILE_NAME_WITH_EXTENSION);

            try
            {
                this.IsActive = true;
                IsInitialized = true;

                ActivateObservationOfSourcePathAccess();
                ActivateMonitoringSourceChangesFor(checkOutDirPath);

            }
            catch
            {
                this.IsActive = false;
                IsInitialized = false;

                DeactivateObservationOfSourcePathAccess();
                DeactivateMonitoringSourceChanges();

                throw;
            }

            this.LogDebug("Initialization of windows client checked out documents source successfully done...");
            return true;
        }

        /// <summary>
        /// This methods throws NotSupportedException, because of it could cause data loss in case of the using checkout directory is the same one like that used by the OBSALIN windows client
        /// </summary>
        public override void ActivateAutomaticallySourceCleanUp()
        {
            throw new NotSupportedException(Messages.ThisMethodIsNotSupportedDueToItCanCauseDataLossAtWorkingWithOBSALINWindowsClient);
        }

        /// <summary>
        /// This methods throws NotSupportedException, because of it could cause data loss in case of the using checkout directory is the same one like that used by the OBSALIN windows client
        /// </summary>
        public override void DeactivateAutomaticallySourceCleanUp()
        {
            throw new NotSupportedException(Messages.ThisMethodIsNotSupportedDueToItCanCauseDataLossAtWorkingWithOBSALINWindowsClient);
        }

        /// <inheritdoc />
        public override void Lock()
        {
            // Nothing to do here
        }

        /// <summary>
        /// Trys to unclock source datasource (like to unlock the check out directory) for exclusive local client access
        /// </summary>
        public override bool UnLock()
        {
            return true;
        }

        /// <summary>
        /// Allow forced unlocking of the datasource (for example by the owner of the lock file)!
        /// </summary>
        public override bool ForceUnLock()
        {
            return true;
        }

        /// <summary>
        /// This methods throws NotSupportedException, because of it could cause data loss in case of the using checkout directory is the same one like that used by the OBSALIN windows client
        /// </summary>
        public override void Clean()
        {
            throw new NotSupportedException(Messages.ThisMethodIsNotSupportedDueToItCanCauseDataLossAtWorkingWithOBSALINWindowsClient);
        }

        /// <summary>
        /// This methods throws NotSupportedException, because of it could cause data loss in case of the using checkout directory is the same one like that used by the OBSALIN windows client
        /// </summary>
        public override void ForceCleanup()
        {
            throw new NotSupportedException(Messages.ThisMethodIsNotSupportedDueToItCanCauseDataLossAtWorkingWithOBSALINWindowsClient);
        }

        /// <summary>
        /// This method returns all objects from source which are currently checked out by user.
        /// </summary>
        public override IList<ICheckedOutDocument> GetCheckedOutDocuments()
        {
            bool gotLock = false;

            if (IsDisposed) { throw new ObjectDisposedException(GetType().FullName); }
            if (!this.IsInitialized) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            if (!this.IsActive) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);

            try
            {
                System.Threading.Monitor.Enter(locker, ref gotLock);

                IList<ICheckedOutDocument> result = new List<ICheckedOutDocument>();

                Dictionary<int, FWDocument> listOfCheckedOutDocumentsIds = new Dictionary<int, FWDocument>();
                String[] checkedLockedFilesFullNames = LoadFilesOfCheckedOutDocumentsFrom(this.Path, false);

                bool checkedOutDocumentsFilesFound = (checkedLockedFilesFullNames != null
                                                       && checkedLockedFilesFullNames.Length > 0);

                if (checkedOutDocumentsFilesFound)
                {
                    foreach (string checkedOutFileEntry in checkedLockedFilesFullNames)
                    {
                        bool checkedOutFileFound = (!String.IsNullOrEmpty(checkedOutFileEntry) && File.Exists(checkedOutFileEntry));
                        if (checkedOutFileFound)
                        {
                            FWDocument subjectDocument = null;

                            int objectID = -1;

                            try
                            {
                                objectID = LoadObjectIDFromFilePath(checkedOutFileEntry);
                            }
                            catch (Exception ex)
                            {
                                this.LogError("Object id of checked out document found in windows client checkout directory could not be loaded from corresponding file (" + checkedOutFileEntry + ". Therefore checked out document could not be loaded.", ex);
                                continue;
                            }

                            if (objectID != -1)
                            {
                                this.LogDebug("Loading archive document with object id: " + objectID);

                                if (internallyCacheOfCheckedOutDocuments.ContainsKey(objectID))
                                {
                                    subjectDocument = internallyCacheOfCheckedOutDocuments[objectID];
                                }
                                else
                                {
                                    try
                                    {
                                        subjectDocument = this.IxConnection.Content.GetDocument(objectID);

                                        if (subjectDocument != null)
                                        {
                                            internallyCacheOfCheckedOutDocuments.Add(objectID, subjectDocument);
                                            this.LogDebug("Archive document with object id: " + objectID + " successfully loaded...");
                                        }
                                        else
                                        {
                                            continue;
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        this.LogDebug($"Loading data of checked out document (Object ID: {objectID}) from archive failed.", ex);
                                        continue;
                                    }
                                }


                                CheckedOutDocument checkedOutDocument = new CheckedOutDocument();
                                checkedOutDocument.ComesFromSource = this;
                                checkedOutDocument.Core = subjectDocument;
                                checkedOutDocument.File = checkedOutFileEntry;

                                //That workaround avoid checkedout document duplication in result list
                                if (!listOfCheckedOutDocumentsIds.ContainsKey(subjectDocument.Id))
                                {
                                    listOfCheckedOutDocumentsIds.Add(subjectDocument.Id, subjectDocument);
                                    result.Add(checkedOutDocument);
                                }

                            }
                        }
                    }
                }

                //Clean up internally cache!
                //- Remove checked in documents.
                if (this.internallyCacheOfCheckedOutDocuments != null)
                {
                    List<int> listOfObjectIdsRemovableFromCache = new List<int>();

                    foreach (int objectID in this.internallyCacheOfCheckedOutDocuments.Keys)
                    {
                        if (!listOfCheckedOutDocumentsIds.ContainsKey(objectID))
                        {
                            listOfObjectIdsRemovableFromCache.Add(objectID);
                        }
                    }

                    foreach (int objectID in listOfObjectIdsRemovableFromCache)
                    {
                        if (this.internallyCacheOfCheckedOutDocuments.ContainsKey(objectID))
                        {
                            this.internallyCacheOfCheckedOutDocuments.Remove(objectID);
                        }
                    }
                }

                return result;
            }
            finally
            {
                if (gotLock) { System.Threading.Monitor.Exit(locker); }
            }
        }

        /// <summary>
        /// This method returns all objects from source which are currently checked out by user.
        /// </summary>
        public override IList<ICheckedOutFolder> GetCheckedOutFolders()
        {
            this.LogInfo("Interopability with the Windows Client regarding checked out folders is currently not implemented.");

            return new List<ICheckedOutFolder>();
        }

        /// <summary>
        /// This methods checkout a document within Obsalin index server (ix) and returns corresponding checked out document
        /// </summary>
        public override ICheckedOutDocument CheckOutDocument(FWDocument document)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This methods loads the path to the associated checked out document file
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public override String GetCheckedOutFileOf(FWDocument document)
        {
            bool gotLock = false;
            string filePath = null;

            if (IsDisposed) { throw new ObjectDisposedException(GetType().FullName); }
            if (!this.IsInitialized) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            if (!this.IsActive) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            if (document == null) { throw new ArgumentNullException("document"); }

            try
            {
                System.Threading.Monitor.Enter(locker, ref gotLock);

                IList<ICheckedOutDocument> actuallyCheckedOutDocuments = GetCheckedOutDocuments();

                if (actuallyCheckedOutDocuments != null)
                {
                    foreach (ICheckedOutDocument checkedOutDocument in actuallyCheckedOutDocuments)
                    {
                        if (checkedOutDocument.Core != null && checkedOutDocument.Core.Id == document.Id)
                        {
                            filePath = checkedOutDocument.File;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (gotLock) { System.Threading.Monitor.Exit(locker); }
            }

            return filePath;
        }

        /// <summary>
        /// This methods returns a dictionary with ObjectID (int) as key and list with ICheckedOutDocument objects as values
        /// </summary>
        /// <returns></returns>
        public override Dictionary<int, ICheckedOutDocument> GetListOfCheckedOutDocumentsIDs()
        {
            if (IsDisposed) { throw new ObjectDisposedException(GetType().FullName); }
            if (!this.IsInitialized) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            if (!this.IsActive) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);

            Dictionary<int, ICheckedOutDocument> result = new Dictionary<int, ICheckedOutDocument>();

            IList<ICheckedOutDocument> checkedOutDocuments = GetCheckedOutDocuments();

            if (checkedOutDocuments != null)
            {
                foreach (ICheckedOutDocument checkedOutDocument in checkedOutDocuments)
                {
                    result.Add(checkedOutDocument.Core.Id, checkedOutDocument);
                }
            }

            return result;
        }

        /// <summary>
        /// This method activate the source for use it in the application
        /// </summary>
        public override void Activate()
        {
            #region check input parameter
            bool checkOutDirectoryExists = (!String.IsNullOrEmpty(this.Path)
                                                && Directory.Exists(this.Path));

            if (IsDisposed) { throw new ObjectDisposedException(GetType().FullName); }
            if (!this.IsInitialized) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            if (this.IsActive) { return; }
            if (!checkOutDirectoryExists) throw new InvalidOperationException(StaticData.Messages.CheckOutDirectoryDoesNotExistOrCouldNotBeFound);

            #endregion check input parameter

            try
            {
                this.IsActive = true;

                ActivateObservationOfSourcePathAccess();
                ActivateMonitoringSourceChangesFor(this.Path);

            }
            catch (Exception)
            {
                try
                {
                    DeactivateObservationOfSourcePathAccess();
                    DeactivateMonitoringSourceChanges();
                }
                finally
                {
                    this.IsActive = false;
                }

                throw;
            }

            OnActivated(new EventArgs());
            OnEntriesChanged(new EventArgs());
        }

        /// <summary>
        /// This method deactivate the source for deactivate it in the application
        /// </summary>
        public override void DeActivate()
        {
            if (IsDisposed) { throw new ObjectDisposedException(GetType().FullName); }
            if (!this.IsInitialized) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            if (!this.IsActive) return;

            DeactivateObservationOfSourcePathAccess();
            DeactivateMonitoringSourceChanges();
            UnLock();

            this.IsActive = false;

            OnDeActivated(new EventArgs());
            OnEntriesChanged(new EventArgs());
        }

        /// <summary>
        /// Creating links to checked out documents is not supported by this source.
        /// </summary>
        public override void CreateLinkToCheckedOutDocument(ICheckedOutDocument checkedOutDocument)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public override void RemoveCheckedOutDocumentFiles(FWDocument document)
        {
            bool gotLock = false;
            bool checkedOutDocumentChangedByThisOperation = false;

            bool checkOutDirectoryExists = (!String.IsNullOrEmpty(this.Path)
                                                && Directory.Exists(this.Path));

            if (IsDisposed) { throw new ObjectDisposedException(GetType().FullName); }
            if (!this.IsInitialized) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            if (!this.IsActive) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            if (document == null) { throw new ArgumentNullException("document"); }
            if (!checkOutDirectoryExists) throw new InvalidOperationException(StaticData.Messages.CheckOutDirectoryDoesNotExistOrCouldNotBeFound);

            try
            {
                System.Threading.Monitor.Enter(locker, ref gotLock);

                try
                {
                    String fileFullName = GetCheckedOutFileOf(document);

                    bool fileFound = (!String.IsNullOrEmpty(fileFullName) && File.Exists(fileFullName));
                    if (fileFound)
                    {
                        FileInfo fileEntryInfo = new FileInfo(fileFullName);
                        if (fileEntryInfo.Exists)
                        {
                            fileEntryInfo.Attributes = FileAttributes.Normal; // Remove attributes like readonly
                            fileEntryInfo.Delete();
                            checkedOutDocumentChangedByThisOperation = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.LogError("While deleting file of checked out document an error has occured.", ex);
                }
            }
            finally
            {
                if (gotLock) { System.Threading.Monitor.Exit(locker); }
            }

            if (checkedOutDocumentChangedByThisOperation)
            {
                OnEntriesChanged(new EventArgs());
            }
        }

        /// <inheritdoc />
        public override void RemoveCheckedOutFiles(FWFolder folder)
        {
            //NOTE: At present the WindowsClient does not support checkout of folders, therefore this method do/can nothing
        }

        /// <summary>
        /// This method searches for and returns the associated checked out document for the given document, or returns null in case that there is no corresponding checked out document.
        /// </summary>
        /// <returns>ICheckOutDocument corresponding to the given document</returns>
        public override ICheckedOutDocument GetCheckedOutDocumentFor(FWDocument document)
        {
            if (IsDisposed) { throw new ObjectDisposedException(GetType().FullName); }
            if (!this.IsInitialized) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            if (!this.IsActive) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            if (document == null) throw new ArgumentNullException("document");

            Dictionary<int, ICheckedOutDocument> checkedOutDocuments = GetListOfCheckedOutDocumentsIDs();

            if (checkedOutDocuments != null && checkedOutDocuments.ContainsKey(document.Id))
            {
                return checkedOutDocuments[document.Id];
            }

            return null;
        }

        /// <summary>
        /// This method returns true in case that specified document is checked out by current user.
        /// </summary>
        /// <returns>bool true in case that specified document is checked out by current user</returns>
        public override bool IsDocumentCheckedOutByUser(FWDocument document)
        {
            if (IsDisposed) { throw new ObjectDisposedException(GetType().FullName); }
            if (!this.IsInitialized) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            if (!this.IsActive) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);

            ICheckedOutDocument checkedOutDocument = GetCheckedOutDocumentFor(document);
            if (checkedOutDocument != null && checkedOutDocument.Core.LockId == this.IxConnection.Session.User.id)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method returns true in case that checkout source contains specified document.
        /// </summary>
        /// <returns>True in case that specified document is contained in checkout source</returns>
        public override bool Contains(FWDocument document)
        {
            if (IsDisposed) { throw new ObjectDisposedException(GetType().FullName); }
            if (!this.IsInitialized) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            if (!this.IsActive) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);

            ICheckedOutDocument checkedOutDocument = GetCheckedOutDocumentFor(document);
            if (checkedOutDocument != null)
            {
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        public override ICheckedOutDocument ApplyDocumentTemplate(FWDocument newCreatedDocument, FWDocument template)
        {

            if (IsDisposed) { throw new ObjectDisposedException(GetType().FullName); }
            if (!this.IsInitialized) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);
            if (!this.IsActive) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated);
            if (newCreatedDocument == null) { throw new ArgumentNullException("newCreatedDocument"); }
            if (template == null) { throw new ArgumentNullException("template"); }
            if (String.IsNullOrEmpty(this.Path) || !Directory.Exists(this.Path)) { throw new InvalidOperationException(StaticData.Messages.CheckOutDirectoryDoesNotExistOrCouldNotBeFound); }

            bool gotLock = false;

            ICheckedOutDocument result = null;

            template.Download();

            if (String.IsNullOrEmpty(template.LocalFile) || !File.Exists(template.LocalFile))
            {
                throw new ArgumentException(StaticData.Messages.CommonAssigningTemplateDocumentToNewCreatedDocumentFailedFileNotFound);
            }

            newCreatedDocument.Refresh();

            if (newCreatedDocument.LockId == LockSpecialValues.NOT_LOCKED)
            {
                newCreatedDocument = this.IxConnection.Content.LockDocument(newCreatedDocument.Id);
            }

            try
            {
                System.Threading.Monitor.Enter(locker, ref gotLock);

                string fileExtension = System.IO.Path.GetExtension(template.LocalFile);

                //Do complete operation within lock block in order to prevent possible race conditions between multiple instance of that software or several thread
                string checkedOutFilePath = GenerateCheckOutFilePath(this.Path, newCreatedDocument.Name, this.WindowsClientProfileName, newCreatedDocument.Id.ToString(), fileExtension);

                try
                {
                    // Some other application or thread could lock the checkout directory after last access to the checkout directory!
                    Lock();


                    File.Copy(template.LocalFile, checkedOutFilePath);

                    FileInfo checkedOutFileInfo = new FileInfo(checkedOutFilePath);
                    if (checkedOutFileInfo.Exists)
                    {
                        checkedOutFileInfo.Attributes = FileAttributes.Normal;

                        result = new CheckedOutDocument()
                        {
                            Core = newCreatedDocument,
                            ComesFromSource = this,
                            File = checkedOutFilePath
                        };
                    }
                }
                finally
                {
                    UnLock();
                }
            }
            finally
            {
                if (gotLock) { System.Threading.Monitor.Exit(locker); }
            }

            return result;
        }

        /// <summary>
        /// Determines if any of checked out document is currently opened for editing
        /// </summary>
        /// <returns>True in case one or more checked out document(s) is/are opened for edit by user</returns>
        public override bool IsAnyDocumentOpenedForEditing()
        {
            bool result = false;

            if (IsDisposed) { throw new ObjectDisposedException(GetType().FullName); }
            if (!this.IsInitialized) throw new InvalidOperationException(StaticData.Messages.ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized);

            IList<ICheckedOutDocument> checkedOutDocuments = GetCheckedOutDocuments();

            if (checkedOutDocuments != null)
            {
                foreach (ICheckedOutDocument checkedOutDocument in checkedOutDocuments)
                {
                    if (this.BusinessLayer.DocumentServices.IsDocumentInUse(checkedOutDocument.File))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Not supported by that implementation of checked out documents source.
        /// </summary>
        public override void ImportCheckedOutDocumentsFrom() 
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported by that implementation of checked out documents source.
        /// </summary>
        public override void ExportCheckedOutDocumentsTo() 
        {
            throw new NotSupportedException();
        }

        #endregion public methods

        #region public static Methods	

        /// <summary>
        /// returns the class identifier - the class guid	
        /// </summary>
        public static String GetClassIdentifier()
        {
            GuidAttribute attr = (GuidAttribute)typeof(WindowsClientCheckedOutDocumentsSource).GetCustomAttributes(
                typeof(GuidAttribute), false)[0];
            return attr.Value;
        }

        #endregion public static Methods	

        #region protected Methods
        /// <summary>
        /// This method deactivates the monitoring of changes in the check out directory
        /// </summary>
        protected virtual void DeactivateMonitoringSourceChanges()
        {
            bool gotLock = false;

            try
            {
                System.Threading.Monitor.Enter(locker, ref gotLock);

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
                if (gotLock) { System.Threading.Monitor.Exit(locker); }
            }
        }

        /// <summary>
        /// This method activates the monitoring of changes in the specified check out directory
        /// </summary>
        /// <param name="checkOutDir"></param>
        protected virtual void ActivateMonitoringSourceChangesFor(String checkOutDir)
        {
            #region check input parameter

            if (checkOutDir == null) { throw new ArgumentNullException("checkOutDir"); }
            if (!Directory.Exists(checkOutDir)) { throw new ArgumentException(StaticData.Messages.CheckOutDirectoryDoesNotExistOrCouldNotBeFound); }
            #endregion check input parameter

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
        /// This method is connected with changed event of file system watcher on the check out directory
        /// </summary>
        protected virtual void CheckOutDirectoryEntry_Changed(object sender, FileSystemEventArgs e)
        {
            if (e.ChangeType != WatcherChangeTypes.Changed)
            {
                if (e.ChangeType == WatcherChangeTypes.Created || e.ChangeType == WatcherChangeTypes.Deleted)
                {
                    #region delay issue of EntriesChanged event through issue only one event if several are expected

                    if (delayEntriesChangedEventIssueTimer == null)
                    {
                        lock (_delayEntriesChangedEventIssueTimerLocker)
                        {
                            if (delayEntriesChangedEventIssueTimer == null)
                            {
                                delayEntriesChangedEventIssueTimer = new Timer() { Interval = 250 };
                                timerElapsedEventHandler = new ElapsedEventHandler((o, eventArgs) => 
                                {
                                    //Avoid recursive delay
                                    lock (_delayEntriesChangedEventIssueTimerLocker)
                                    {
                                        if (delayEntriesChangedEventIssueTimer != null && timerElapsedEventHandler != null)
                                        {
                                            delayEntriesChangedEventIssueTimer.Stop();
                                            delayEntriesChangedEventIssueTimer.Elapsed -= timerElapsedEventHandler;
                                        }
                                    }

                                    DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
                                    {
                                        try
                                        {
                                            if (!IsDisposed && IsActive)
                                            {
                                                OnEntriesChanged(new EventArgs());
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            this.LogError("While issue of EntriesChanged event an error has occured.", ex);
                                        }
                                    }));

                                    lock (_delayEntriesChangedEventIssueTimerLocker)
                                    {
                                        if (delayEntriesChangedEventIssueTimer != null)
                                        {
                                            delayEntriesChangedEventIssueTimer.Dispose();
                                        }

                                        delayEntriesChangedEventIssueTimer = null;
                                        timerElapsedEventHandler = null;
                                    }
                                });
                                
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
                                    delayEntriesChangedEventIssueTimer.Stop();
                                    delayEntriesChangedEventIssueTimer.Start();
                                }
                            }
                        }
                    }

                    #endregion delay issue of EntriesChanged event through issue only one event if several are expected
                }
            }
        }

        /// <summary>
        /// This method loads all file paths of all checked out documents in checked out document source (check out directory)
        /// </summary>
        /// <returns>Array of all loaded file paths of all locked and unlocked checked out documents in checked out document source (check out directory)</returns>
        protected virtual String[] LoadFilesOfCheckedOutDocumentsFrom(String checkOutDir, bool onlyLockedDocuments)
        {
            List<String> result = new List<string>();

            if (checkOutDir == null) { throw new ArgumentNullException("checkOutDir"); }
            if (!Directory.Exists(checkOutDir)) { throw new ArgumentException(StaticData.Messages.CheckOutDirectoryDoesNotExistOrCouldNotBeFound); }

            String[] checkedOutFilesFullNames = Directory.GetFiles(checkOutDir);
            if (checkedOutFilesFullNames != null)
            {
                foreach (String checkedOutFileFullName in checkedOutFilesFullNames)
                {
                    if (String.Compare(checkedOutFileFullName, this.checkOutDirectoryLockFilePath, true, CultureInfo.InvariantCulture) != 0)
                    {
                        string fileName = System.IO.Path.GetFileName(checkedOutFileFullName);
                        bool fileNameSeemsLockFile = (!String.IsNullOrEmpty(fileName) && fileName.StartsWith("~$", StringComparison.InvariantCultureIgnoreCase));
                        if (fileNameSeemsLockFile)
                        {
                            //Nothing to do here - never add lock files to result list!
                        }
                        else
                        {
                            #region filter documents by document ids of from checked out document source locked documents

                            try
                            {
                                int objectID = LoadObjectIDFromFilePath(checkedOutFileFullName);

                                if (objectID == -1) { continue; }

                                EloixClient.IndexServer.EditInfo editInfo =
                                                                    this.BusinessLayer.DataBase.IXConnection.Ix.checkoutDoc(objectID.ToString(),
                                                                                                                            null,
                                                                                                                            EloixClient.IndexServer.EditInfoC.mbSord,
                                                                                                                            EloixClient.IndexServer.LockC.NO);

                                if (onlyLockedDocuments)
                                {
                                    if (editInfo.sord.lockId == this.IxConnection.Session.User.id)
                                    {
                                        result.Add(checkedOutFileFullName);
                                    }
                                }
                                else
                                {
                                    result.Add(checkedOutFileFullName);
                                }
                            }
                            catch (Exception ex)
                            {
                                this.LogInfo($"An exception was thrown while loading the sord information for the file {checkedOutFileFullName}.", ex);
                            }

                            #endregion filter documents by document ids of from checked out document source locked documents
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Tries to get ID for an object in Obsalin with an specific file path (under which it is checked out to).
        /// </summary>
        /// <param name="filePathToCheckedOutDocument">String, the file path for writing the checkedout file</param>
        /// <returns>int, the object ID</returns>
        protected virtual int LoadObjectIDFromFilePath(String filePathToCheckedOutDocument)
        {
            if (filePathToCheckedOutDocument == null) { throw new ArgumentNullException("filePathToCheckedOutDocument"); }
            if (!File.Exists(filePathToCheckedOutDocument)) { throw new InvalidOperationException("Loading object id from checked out document file path failed. Checked out file could not be found or does not exists."); }

            try
            {
                string fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(filePathToCheckedOutDocument);
                string[] fileNameWithoutExtensionParts = fileNameWithoutExtension.Split(new char[] { '_' });

                // Name of the documents could contain the '_' char, therefore _ObjectId_OriginalExtension would occur.
                int objectID = int.Parse(fileNameWithoutExtensionParts[fileNameWithoutExtensionParts.Length - 1]); //(last part) is the ObjectId
                return objectID;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Creates the files of the checked out document.
        /// </summary>
        /// <param name="document">FWDocument, for which the checkout process should be performed.</param>
        protected virtual void CreateCheckedOutDocumentFiles(FWDocument document)
        {
            bool documentIsNotNull = (document != null);
            bool ixConnectionIsNotNull = (this.IxConnection != null);
            bool documentVersionSeemAvailable = (document != null && document.Version != null && !String.IsNullOrEmpty(document.Version.Url) && (document.Version.Url.IndexOf("readdoc", StringComparison.InvariantCultureIgnoreCase) >= 0));
            bool documentAlreadyLocked = (this.IxConnection != null && document != null && document.LockId == IxConnection.Session.User.id);
            bool documentWasCheckedOut = IsDocumentCheckedOutByUser(document);

            if (!documentIsNotNull || !ixConnectionIsNotNull || !documentVersionSeemAvailable || !documentAlreadyLocked) { throw new ArgumentException(StaticData.Messages.CommonCheckOutOfDocumentFilesFailedUnknownReason); }

            //If already checked out -> nothing to do (avoid double checkout)
            if (documentWasCheckedOut) { return; }

            String fileFullName = GenerateCheckOutFilePathFor(document);

            this.IxConnection.Content.Download(document.Version.Url, fileFullName);

            if (String.IsNullOrEmpty(fileFullName) || !File.Exists(fileFullName))
            {
                string errorMessage = string.Format(StaticData.Messages.CommonCheckOutOfDocumentFailedNotNeccessaryFilesCouldBeCreatedInCheckOutDirectory, document.Name);
                throw new InvalidOperationException(errorMessage);
            }

            FileInfo fileInfo = new FileInfo(fileFullName);
            fileInfo.Attributes = FileAttributes.Normal; // Remove attributes like readonly 
        }

        /// <summary>
        /// Generates the path in the checkout directory for given <paramref name="document"/>>.
        /// </summary>
        /// <returns>String, the path of the checkout directory for the document.</returns>
        protected virtual string GenerateCheckOutFilePathFor(FWDocument document)
        {
            string document_OriginalFileName = document.OriginalFileName;

            // Sometimes <code>document.OriginalFileName</code> seems to be null, then fallback to document.Name
            if (string.IsNullOrEmpty(document_OriginalFileName))
            {
                document_OriginalFileName = document.Name;
            }

            // Document.OriginalFileName is everytime with extensiont -> strip extension
            else
            {
                int lastIndexOfDot = document_OriginalFileName.LastIndexOf('.');
                if (lastIndexOfDot >= 0)
                {
                    document_OriginalFileName = document_OriginalFileName.Substring(0, lastIndexOfDot);
                }
            }

            string fileFullName = GenerateCheckOutFilePath(this.Path, document_OriginalFileName, this.WindowsClientProfileName, document.Id.ToString(), document.Version.Core.ext);
            return fileFullName;
        }

        /// <summary>
        /// This method generates path in the checkout directory for specified input parameter
        /// </summary>
        /// <param name="checkOutDir"></param>
        /// <param name="documentName"></param>
        /// <param name="profileName"></param>
        /// <param name="documentId"></param>
        /// <param name="fileExtension"></param>
        /// <returns>String path of the checkout directory for specified parameters</returns>
        protected virtual String GenerateCheckOutFilePath(String checkOutDir, String documentName, String profileName, String documentId, String fileExtension)
        {
            #region check input parameter

            if (String.IsNullOrEmpty(documentName)) { throw new ArgumentException(StaticData.Messages.GeneratingPathForCheckedOutDocumentFailedGivenDocumentNameIsNullOrEmpty); }
            if (String.IsNullOrEmpty(fileExtension)) { throw new ArgumentException(StaticData.Messages.GeneratingPathForCheckedOutDocumentFailedGivenDocumentExtensionIsNullOrEmpty); }
            if (String.IsNullOrEmpty(profileName)) { throw new ArgumentException(StaticData.Messages.GeneratingPathForCheckedOutDocumentFailedGivenOBSALINWindowsClientProfileNameIsNullOrEmpty); }
            if (String.IsNullOrEmpty(checkOutDir) || !Directory.Exists(checkOutDir)) { throw new ArgumentException(StaticData.Messages.GeneratingPathForCheckedOutDocumentFailedGivenCheckedOutDirectoryCouldNotBeFoundOrDoesNotExists); }
            #endregion check input parameter

            string fileName = String.Format("{0}_{1}_{2}", documentName, profileName, documentId);
            string fileFullName = this.BusinessLayer.DocumentServices.VerifyDestinationPathForANewFile(checkOutDir, fileName, fileExtension);

            return fileFullName;
        }

        /// <summary>
        /// This method disposes all resources
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            #region dispose managed resources only in case of isDispose is true
            if (isDisposing)
            {
                if (!IsDisposed)
                {
                    #region deactivate monitoring

                    if (IsInitialized && IsActive)
                    {
                        try
                        {
                            DeactivateObservationOfSourcePathAccess();
                            DeactivateMonitoringSourceChanges();
                            UnLock();
                        }
                        catch (Exception ex)
                        {
                            this.LogError($"Could not dispose properly of the cleanup objects.", ex);
                        }
                    }

                    #endregion deactivate monitoring

                    this.Path = null;
                    this.BusinessLayer = null;
                    this.IxConnection = null;
                    this.Name = null;
                    this.internallyCacheOfCheckedOutDocuments = null;

                    this.Control = null;
                    this.IsActive = false;
                    this.IsInitialized = false;
                }

                IsDisposed = true;

                OnDisposed(new EventArgs());
            }
            #endregion managed resources
        }
        #endregion protected Methods
    }
}
