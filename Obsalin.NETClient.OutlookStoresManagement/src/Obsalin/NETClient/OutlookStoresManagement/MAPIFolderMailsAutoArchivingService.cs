/*
 * Polls one mail folder every five seconds and hands each newly arrived mail to a caller-supplied
 * action that files it into an archive folder. All bookkeeping lives in a hidden storage item of
 * that mail folder. Initialize must run first: it opens that item, records the destination,
 * refuses a folder already bound to another destination, and loads the cut-off time, the archived
 * entry ids and the next property numbers. Activate files mails since the cut-off once, then
 * starts a one-shot timer whose handler rescans on the constructing thread's dispatcher. Static
 * helpers read, write and reference-count the same storage item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Threading;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.OutlookStoresManagement.Common;
using Obsalin.NETClient.StaticData;
using Microsoft.Office.Interop.Outlook;

namespace Obsalin.NETClient.OutlookStoresManagement
{
    /// <summary>
    /// All instances share one static lock, so timer scans of every service in the process run one
    /// at a time. Disposing stops the timer and releases the folder, its items collection and the
    /// storage item.
    /// </summary>
    public class MAPIFolderMailsAutoArchivingService : IDisposable
    {
        #region CONSTANTS
        /// <summary>
        /// Keys of the storage item's text properties. These four are public so other code can read
        /// them through GetPropertyValueFromStorageItemOf, and the guid key is what binds a mail
        /// folder to one destination.
        /// </summary>
        public const string ARCHIVING_DATA_STORAGEITEM_PROPERTY_DESTINATION_ARCHIVEFOLDER_NAME = "Destination archive folder name";
        public const string ARCHIVING_DATA_STORAGEITEM_PROPERTY_DESTINATION_ARCHIVEFOLDER_GUID = "Destination archive folder guid";
        public const string ARCHIVING_DATA_STORAGEITEM_PROPERTY_ARCHIVE_NAME = "Archivename";
        public const string ARCHIVING_DATA_STORAGEITEM_PROPERTY_IX_SERVER_URL = "Ix Server Url";
        /// <summary>
        /// Holds the cut-off time in the "g" short date and time format, which keeps minutes but
        /// has no seconds.
        /// </summary>
        protected const string ARCHIVING_DATA_STORAGEITEM_PROPERTY_MAILS_TIME_TO_CONSIDER = "MailsTimeToConsider";
        /// <summary>
        /// Each archived mail's entry id is stored under this prefix plus a running number, such as
        /// AM1 and AM2. The index scan parses everything after the prefix as an integer.
        /// </summary>
        protected const string ARCHIVED_MAIL_STORAGEITEM_PROPERTY_NAME_PREFIX = "AM";
        /// <summary>
        /// Log slots are this prefix plus a number from 0 to MAX_NUMBER_OF_LOGENTRIES.
        /// </summary>
        protected const string LOGENTRY_IN_STORAGEITEM_PROPERTY_NAME_PREFIX = "Logentry";
        /// <summary>
        /// Field labels written before each value of a log entry. LoadLogEntries strips them again
        /// by skipping the label length plus one character for the colon.
        /// </summary>
        protected const string MAPI_FOLDER_LOGENTRY_PROPERTY_NAME = "MAPIFolder";
        protected const string MAIL_LOGENTRY_PROPERTY_NAME = "Mail";
        protected const string ARCHIVEFOLDER_LOGENTRY_PROPERTY_NAME = "Archivefolder";
        protected const string ARCHIVINGTIME_LOGENTRY_PROPERTY_NAME = "Archivingtime";
        /// <summary>
        /// Slot numbers wrap to 0 once they would exceed this value, so up to 51 slots, 0 through
        /// 50, are used.
        /// </summary>
        protected const int MAX_NUMBER_OF_LOGENTRIES = 50;

        /// <summary>
        /// Counts the callers that took a reference on the folder's storage item through
        /// AddReferenceOn. RemoveReferenceOn deletes the item when this count reaches zero.
        /// </summary>
        private const string ARCHIVING_DATA_STORAGEITEM_REFERENCE_COUNTER = "ReferenceCounter";

        /// <summary>
        /// Subject by which GetStorage finds the storage item in the mail folder. Every static and
        /// instance access uses it, so they all share one item per folder.
        /// </summary>
        private const string ARCHIVING_DATA_STORAGEITEM_NAME = "5A4EC816-C565-465A-8CB3-5CE6BB211117";
        #endregion //CONSTANTS


        #region FIELDS
        /// <summary>
        /// One-shot timer with AutoReset off and a five second interval. The elapsed handler
        /// restarts it only after a scan finishes and only while active, so scans of one instance
        /// never overlap.
        /// </summary>
        private Timer _mailsArchivingTimerTimer;
        /// <summary>
        /// Item count seen at the last scan; a tick rescans only when the folder's current count
        /// differs from it.
        /// </summary>
        private int _lastCountOfMailsInMapiFolder;
        /// <summary>
        /// Number for the next AM property. After loading it is one above the highest stored
        /// number, and it grows by one after each save.
        /// </summary>
        private int _archivedMailsIndex;
        private StorageItem _archivingDataStorageItem;
        /// <summary>
        /// Dispatcher of the constructing thread, on which all timer-driven scans run.
        /// </summary>
        private Dispatcher _dispatcher;
        /// <summary>
        /// Next Logentry slot to write, kept between 0 and MAX_NUMBER_OF_LOGENTRIES.
        /// </summary>
        private int _actuallyLogEntryIndex;

        /// <summary>
        /// Cut-off time: mails created or received at or after it are candidates. It keeps its
        /// construction-time value if the stored value is missing or fails to parse.
        /// </summary>
        private DateTime _mailsTimeToConsider = DateTime.Now;
        /// <summary>
        /// In-memory set of entry ids already handed to the archiving action. It is checked before
        /// any storage write, so a mail returned by several scans is filed once.
        /// </summary>
        private HashSet<string> _archivedMailsEntryIdsCache = new HashSet<string>();
        /// <summary>
        /// Guards starting, stopping and disposing the timer, which happen both on the caller's
        /// thread and on the timer's thread pool thread.
        /// </summary>
        private object _mailsArchivingTimerLocker = new object();
        /// <summary>
        /// Static, so scans of every service instance in the process are serialised.
        /// </summary>
        private static object _archivingMailsLocker = new object();
        #endregion //FIELDS


        #region CREATION
        /// <summary>
        /// Captures the current thread's dispatcher. The timer handler later marshals its work onto
        /// this thread, so construct the service on the thread where scans should run.
        /// </summary>
        public MAPIFolderMailsAutoArchivingService()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Runs the managed cleanup in Dispose(bool), which also marks the instance disposed, so
        /// later calls to Initialize, Activate and DeActivate throw ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion //CREATION


        #region PROPERTIES
        public virtual bool IsInitialized
        {
            get;
            private set;
        }

        public virtual bool IsDisposed
        {
            get;
            private set;
        }

        public virtual bool IsActive
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads the log slots from the storage item on every access, newest first. Returns an
        /// empty collection when the service is disposed or not active, and never null.
        /// </summary>
        public IReadOnlyCollection<ArchivedMailLogEntry> LogEntries
        {
            get
            {
                var result = new ReadOnlyCollection<ArchivedMailLogEntry>(new List<ArchivedMailLogEntry>());
                
                if(!IsDisposed && IsActive)
                {
                    var logEntries = LoadLogEntries();
                    if(logEntries != null)
                    {
                        result = new ReadOnlyCollection<ArchivedMailLogEntry>(logEntries);
                    }
                }

                return result;
            }
        }

        public FWFolder DestinationArchiveFolder
        {
            get;
            private set;
        }

        public MAPIFolder MAPIFolder
        {
            get;
            private set;
        }

        protected string MapiFolderName
        {
            get;
            private set;
        }

        /// <summary>
        /// Passed unchanged to the archiving action with each mail.
        /// </summary>
        protected string DynamicArchivePathPart
        {
            get;
            private set;
        }

        private string MapiFolderEntryId
        {
            get;
            set;
        }

        /// <summary>
        /// Does the actual filing. It is called with the mail folder, the mail, the destination
        /// folder and DynamicArchivePathPart, after the mail's entry id and log entry were already
        /// stored.
        /// </summary>
        private Action<MAPIFolder, MailItem, FWFolder, string> MailsArchivingAction
        {
            get;
            set;
        }
        
        private Application OutlookApplication
        {
            get;
            set;
        }
        
        /// <summary>
        /// Items collection of the mail folder, held for the service's lifetime so its Count can be
        /// compared between ticks and Restrict can filter it. Released in Dispose.
        /// </summary>
        private Items MAPIFolderItems
        {
            get;
            set;
        }
        #endregion //PROPERTIES


        #region METHODS
        /// <summary>
        /// Validates the arguments, then binds the service to one mail folder and destination.
        /// Throws ObjectDisposedException when disposed, and InvalidOperationException when called
        /// twice or when the folder is already bound to another destination. Throws
        /// ArgumentNullException for a null folder, destination, action or application.
        /// IsInitialized becomes true only if every step succeeds.
        /// </summary>
        public virtual void Initialize
        (MAPIFolder mapiFolder, FWFolder destinationArchiveFolder, string dynamicArchivePathPart, Action<MAPIFolder, MailItem, FWFolder, string> mailsArchivingAction, Application otlkApplication)
        {
            if(IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if(IsInitialized)
            {
                throw new InvalidOperationException("Service is already initialized.");
            }

            if(mapiFolder == null)
            {
                throw new ArgumentNullException("mapiFolder");
            }

            if(destinationArchiveFolder == null)
            {
                throw new ArgumentNullException("destinationArchiveFolder");
            }

            if(mailsArchivingAction == null)
            {
                throw new ArgumentNullException("mailsArchivingAction");
            }

            if(otlkApplication == null)
            {
                throw new ArgumentNullException("otlkApplication");
            }

            IsInitialized = false;
            IsActive = false;
            DestinationArchiveFolder = destinationArchiveFolder;
            MailsArchivingAction = mailsArchivingAction;
            OutlookApplication = otlkApplication;
            MapiFolderEntryId = mapiFolder.EntryID;
            MapiFolderName = mapiFolder.Name;
            MAPIFolder = mapiFolder;
            // The Items collection is fetched once and kept, because scans compare its Count
            // against the value saved at the end of this method.
            MAPIFolderItems = mapiFolder.Items;
            DynamicArchivePathPart = dynamicArchivePathPart;

            this.LogDebug(String.Format("Initialization of automatically mails archiving service for mapi folder {0}...", MapiFolderName));
            this.LogDebug(
                String.Format(
                    "Destination archive folder for mails is {0} (GUID: {1})...",
                    DestinationArchiveFolder.Name, DestinationArchiveFolder.Guid));

            // Created here but not started; Activate starts it.
            _mailsArchivingTimerTimer = new Timer(5000);
            _mailsArchivingTimerTimer.Elapsed += MailsArchivingTimerTimer_Elapsed;
            _mailsArchivingTimerTimer.AutoReset = false;

            this.LogDebug("Initialization of corresponding outlook storage item...");
            // The storage item must be opened before the loader calls below, which throw when it
            // is null.
            _archivingDataStorageItem = MAPIFolder.GetStorage(ARCHIVING_DATA_STORAGEITEM_NAME, OlStorageIdentifierType.olIdentifyBySubject);
            // Written without overwrite. On a new item the guid is stored, but an existing guid is
            // kept, which lets the check below detect a folder bound to another destination.
            SetPropertyValueIn(_archivingDataStorageItem, ARCHIVING_DATA_STORAGEITEM_PROPERTY_DESTINATION_ARCHIVEFOLDER_GUID, DestinationArchiveFolder.Guid, false);

            // Also written without overwrite, so only the first initialization stores the current
            // time. Later ones keep the earlier cut-off and pick up mails that arrived in between.
            SetPropertyValueIn(_archivingDataStorageItem, ARCHIVING_DATA_STORAGEITEM_PROPERTY_MAILS_TIME_TO_CONSIDER, DateTime.Now.ToString("g"), false);
            this.LogDebug("Initialization of corresponding outlook storage item done...");
            
            if (_archivingDataStorageItem.UserProperties.Find(ARCHIVING_DATA_STORAGEITEM_PROPERTY_DESTINATION_ARCHIVEFOLDER_GUID, Type.Missing) != null)
            {
                this.LogDebug("Destination archive folder guid found in storageitem...");
                
                var destinationArchiveFolderGuid = GetPropertyValueFrom(_archivingDataStorageItem, ARCHIVING_DATA_STORAGEITEM_PROPERTY_DESTINATION_ARCHIVEFOLDER_GUID);
                if(destinationArchiveFolderGuid == null)
                {
                    destinationArchiveFolderGuid = String.Empty;
                }

                this.LogDebug(String.Format("Loaded destination archive folder guid from storageitem: {0}", destinationArchiveFolderGuid));
                
                // Example: stored guid A with destination guid B throws. A missing or empty stored
                // guid, or one equal to B, passes.
                if (!String.IsNullOrEmpty(destinationArchiveFolderGuid) && destinationArchiveFolderGuid != DestinationArchiveFolder.Guid)
                {
                    this.LogDebug(
                        String.Format(
                            "Another destination archive folder is already assigned to mapi-folder {0} for automatic mail archiving. Initialization of service failed...", MapiFolderName));

                    throw new InvalidOperationException(String.Format(Messages.InitializationFailed_FolderAssignedByOtherUser, MapiFolderName));
                }
            }

            // Name, archive name and server url are overwritten with the current destination's values
            // once the check above has passed.
            SetPropertyValueIn(_archivingDataStorageItem, ARCHIVING_DATA_STORAGEITEM_PROPERTY_DESTINATION_ARCHIVEFOLDER_NAME, DestinationArchiveFolder.Name, true);
            SetPropertyValueIn(_archivingDataStorageItem, ARCHIVING_DATA_STORAGEITEM_PROPERTY_ARCHIVE_NAME, DestinationArchiveFolder.Conn.ArcName, true);
            SetPropertyValueIn(_archivingDataStorageItem, ARCHIVING_DATA_STORAGEITEM_PROPERTY_IX_SERVER_URL, DestinationArchiveFolder.Conn.IxUrl, true);

            if (_archivingDataStorageItem.UserProperties.Find(ARCHIVING_DATA_STORAGEITEM_PROPERTY_MAILS_TIME_TO_CONSIDER, Type.Missing) != null)
            {
                try
                {
                    this.LogDebug("Time to consider for archiving mails found in storageitem...");

                    this.LogDebug("Loading time from storageitem...");
                    var mailsTimeToConsider = GetPropertyValueFrom(_archivingDataStorageItem, ARCHIVING_DATA_STORAGEITEM_PROPERTY_MAILS_TIME_TO_CONSIDER);
                    // DateTime.Parse reads the value with the current culture, as the "g" format
                    // wrote it. On failure the exception is logged and the field keeps its
                    // construction-time value.
                    _mailsTimeToConsider = DateTime.Parse(mailsTimeToConsider);
                    this.LogDebug("Time successfully loaded...");
                }
                catch (Exception exc)
                {
                    this.LogDebug("Loading time to consider for archiving mails from storageitem property failed.", exc);
                }                
            }
            this.LogDebug("Time to consider for archiving mails: " + _mailsTimeToConsider.ToString("g"));

            this.LogDebug("Loading entry ids of last time archvied mails...");
            // Entry ids stored by earlier sessions seed the cache, so those mails are not filed
            // again.
            _archivedMailsEntryIdsCache = LoadArchivedMailsEntryIdsFromStorageItem();

            this.LogDebug("Loading index of last archived mail...");
            _archivedMailsIndex = LoadLastArchivedMailIndex();
            
            this.LogDebug("Loading index of last logentry in storage item...");
            _actuallyLogEntryIndex = LoadLastLogEntryIndex();
            // Both loaders return the highest stored number, or 0 when there is none, so
            // incrementing gives the next free number. For example, stored AM1 through AM4 gives
            // 5.
            _archivedMailsIndex++;
            _actuallyLogEntryIndex++;

            // Example: a highest stored slot of 50 becomes 51 here and wraps to 0. Because the
            // highest number is taken, once slot 50 exists every new session starts writing at
            // slot 0.
            if(_actuallyLogEntryIndex > MAX_NUMBER_OF_LOGENTRIES)
            {
                _actuallyLogEntryIndex = 0;
            }

            // Baseline count, so the first timer tick scans only if items were added or removed
            // since initialization.
            _lastCountOfMailsInMapiFolder = MAPIFolderItems.Count;
            this.LogDebug(String.Format("Initialization of automatically mails archiving service for mapi folder {0} done...", MapiFolderName));
            
            IsInitialized = true;
        }

        /// <summary>
        /// Marks the service active, files all mails since the stored cut-off once, then starts the
        /// timer. Throws when disposed or not initialized.
        /// </summary>
        public virtual void Activate()
        {
            if(IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if(!IsInitialized)
            {
                throw new InvalidOperationException("Service is not initialized.");
            }

            IsActive = true;

            // GetMailsOlderThan returns an empty list rather than null when filtering fails.
            var mailsToArchive = GetMailsOlderThan(_mailsTimeToConsider);
             
            if(mailsToArchive != null)
            {
                try
                {
                    // The stored cut-off moves to now and the stored AM entry ids are cleared, so
                    // the next initialization only considers mails after this activation. The
                    // in-memory cut-off and id cache keep their loaded values, so timer scans
                    // still use them. A failure here is logged and filing continues.
                    SaveActuallyArchivingTimeInStorageItem();

                    RemoveArchivedMailsDataFromStorageItem(); 
                }
                catch(Exception exc)
                {
                    this.LogError(
                        String.Format("Saving archiving meta data for mapi folder {0} into corresponding outlook storage item failed.", MapiFolderName),
                        exc);
                }

                // After the AM properties are cleared the highest index is normally 0, so
                // numbering restarts at 1.
                _archivedMailsIndex = LoadLastArchivedMailIndex();
                _archivedMailsIndex++;
                ArchiveMails(mailsToArchive);
                // Each mail's COM reference is released after filing, whether or not the mail was
                // archived.
                ReleaseMailItemResources(mailsToArchive);
            }
            
            // Checked twice, outside and inside the lock, because Dispose may set the timer to
            // null concurrently.
            if (_mailsArchivingTimerTimer != null)
            {
                lock (_mailsArchivingTimerLocker)
                {
                    if (_mailsArchivingTimerTimer != null)
                    {
                        _mailsArchivingTimerTimer.Start();
                    }
                }                
            }
        }
        
        /// <summary>
        /// Clears IsActive and stops the timer. A tick already queued sees IsActive false, skips
        /// its scan and does not restart the timer.
        /// </summary>
        public virtual void DeActivate()
        {
            if(IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if(!IsInitialized)
            {
                throw new InvalidOperationException("Service is not initialized.");
            }

            IsActive = false;

            if (_mailsArchivingTimerTimer != null)
            {
                lock (_mailsArchivingTimerLocker)
                {
                    if (_mailsArchivingTimerTimer != null)
                    {
                        _mailsArchivingTimerTimer.Stop();
                    }
                }                
            }
        }

        /// <summary>
        /// Opens the folder's storage item by subject, reads one text property and releases the
        /// item. Returns null when the property is missing or its value is not a string.
        /// </summary>
        public static string GetPropertyValueFromStorageItemOf(MAPIFolder mapiFolderOfStorageItem, string property)
        {
            if(mapiFolderOfStorageItem == null)
            {
                throw new ArgumentNullException("mapiFolderOfStorageItem");
            }

            if(String.IsNullOrEmpty(property))
            {
                throw new ArgumentException("Given name for property in outlook storage item is null or empty.");
            }

            // GetStorage returns the existing item with this subject or creates one, so even a
            // folder that was never set up yields an item.
            var storageItemWithStorageData = mapiFolderOfStorageItem.GetStorage(ARCHIVING_DATA_STORAGEITEM_NAME, OlStorageIdentifierType.olIdentifyBySubject);
            var result = GetPropertyValueFrom(storageItemWithStorageData, property);
            ComHelper.Release(storageItemWithStorageData);

            return result;
        }

        /// <summary>
        /// Writes one text property into the folder's storage item; with overwriteIfExists false,
        /// an existing value is left unchanged.
        /// </summary>
        public static void SetPropertyValueInStorageItemOf(MAPIFolder mapiFolderOfStorageItem, string property, string value, bool overwriteIfExists)
        {
            if(mapiFolderOfStorageItem == null)
            {
                throw new ArgumentNullException("mapiFolderOfStorageItem");
            }

            if(String.IsNullOrEmpty(property))
            {
                throw new ArgumentException("Given property name to load from corresponding archiving data storageitem is null or empty.");
            }

            var storageItemWithStorageData = mapiFolderOfStorageItem.GetStorage(ARCHIVING_DATA_STORAGEITEM_NAME, OlStorageIdentifierType.olIdentifyBySubject);
            SetPropertyValueIn(storageItemWithStorageData, property, value, overwriteIfExists);
            ComHelper.Release(storageItemWithStorageData);
        }

        /// <summary>
        /// Increments the stored reference counter, starting it at "1" when it is missing or empty.
        /// A non-numeric stored value makes Int32.Parse throw.
        /// </summary>
        public static void AddReferenceOn(MAPIFolder mapiFolderOfStorageItem)
        {
            if (mapiFolderOfStorageItem == null)
            {
                throw new ArgumentNullException("mapiFolderOfStorageItem");
            }

            var storageItemWithStorageData = mapiFolderOfStorageItem.GetStorage(ARCHIVING_DATA_STORAGEITEM_NAME, OlStorageIdentifierType.olIdentifyBySubject);
            var referenceCounter = GetPropertyValueFrom(storageItemWithStorageData, ARCHIVING_DATA_STORAGEITEM_REFERENCE_COUNTER);

            if (String.IsNullOrEmpty(referenceCounter))
            {
                var newReferenceCounter = "1";
                SetPropertyValueIn(storageItemWithStorageData, ARCHIVING_DATA_STORAGEITEM_REFERENCE_COUNTER, newReferenceCounter, true);
            }
            else
            {
                // Example: a stored "2" becomes 3 and is written back with the invariant culture.
                var currentReferenceCounter = Int32.Parse(referenceCounter);
                currentReferenceCounter++;
                SetPropertyValueIn(storageItemWithStorageData, ARCHIVING_DATA_STORAGEITEM_REFERENCE_COUNTER, currentReferenceCounter.ToString(CultureInfo.InvariantCulture), true);
            }

            storageItemWithStorageData.Save();
            ComHelper.Release(storageItemWithStorageData);
        }

        /// <summary>
        /// Decrements the reference counter. When the count reaches zero or was missing, it deletes
        /// the whole storage item, including its settings, archived ids and log entries.
        /// </summary>
        public static void RemoveReferenceOn(MAPIFolder mapiFolderOfStorageItem)
        {
            if (mapiFolderOfStorageItem == null)
            {
                throw new ArgumentNullException("mapiFolderOfStorageItem");
            }

            var storageItemWithStorageData = mapiFolderOfStorageItem.GetStorage(ARCHIVING_DATA_STORAGEITEM_NAME, OlStorageIdentifierType.olIdentifyBySubject);
            var referenceCounter = GetPropertyValueFrom(storageItemWithStorageData, ARCHIVING_DATA_STORAGEITEM_REFERENCE_COUNTER);

            var newReferenceCounter = -1;

            if (String.IsNullOrEmpty(referenceCounter))
            {
                newReferenceCounter = 0;
            }
            else
            {
                // Examples: "3" becomes 2 and is saved. "1" or "0" becomes 0, clamped so it never
                // goes negative, and the item is deleted.
                newReferenceCounter = Int32.Parse(referenceCounter);
                newReferenceCounter--;
                if(newReferenceCounter < 0)
                {
                    newReferenceCounter = 0;
                }
            }

            if(newReferenceCounter <= 0)
            {
                storageItemWithStorageData.Delete();
            }
            else
            {
                SetPropertyValueIn(storageItemWithStorageData, ARCHIVING_DATA_STORAGEITEM_REFERENCE_COUNTER, newReferenceCounter.ToString(CultureInfo.InvariantCulture), true);
                storageItemWithStorageData.Save();
            }

            ComHelper.Release(storageItemWithStorageData);
        }
        #endregion //METHODS


        #region SUB-ROUTINEN
        /// <summary>
        /// Returns the mail items whose creation or received time is at or after the given time,
        /// skipping items that are not MailItem. Any failure is swallowed and returns whatever was
        /// collected so far, never null.
        /// </summary>
        protected virtual List<MailItem> GetMailsOlderThan(DateTime time)
        {
            var result = new List<MailItem>();

            try
            {
                // The filter uses the time in "g" form, which has no seconds in common cultures. A
                // cut-off of 10:15:40 is written as 10:15, so a mail received at 10:15:05 also
                // passes.
                var restrictedItems = MAPIFolderItems.Restrict(String.Format("[CreationTime] >= '{0}' OR [ReceivedTime] >= '{0}'", time.ToString("g")));

                // Outlook collections are 1-based, so the loop runs from 1 to Count inclusive.
                for(var i = 1; i <= restrictedItems.Count; i++)
                {
                    var objAtIndex = restrictedItems[i];
                    if(objAtIndex is MailItem)
                    {
                        var mailItemAtIndex = (MailItem) objAtIndex;
                        // The caller owns these references and releases them with
                        // ReleaseMailItemResources.
                        result.Add(mailItemAtIndex);
                    }
                }

                if(restrictedItems != null)
                {
                    ComHelper.Release(restrictedItems);
                }
            } 
            catch 
            {
               
            }
            
            return result;
        }

        /// <summary>
        /// For each mail not yet in the cache, it persists the entry id, adds it to the cache,
        /// writes a log entry, then calls the archiving action. Because the id is recorded first, a
        /// mail whose action throws is logged as an error but still counts as archived and is not
        /// retried. No failure propagates to the caller.
        /// </summary>
        protected virtual void ArchiveMails(List<MailItem> mailsToArchive)
        {
            try
            {
                if(mailsToArchive != null)
                {
                    foreach (var mailToArchive in mailsToArchive)
                    {
                        try
                        {
                            // If reading EntryID throws, the outer empty catch skips that mail
                            // silently.
                            var entryId = mailToArchive.EntryID;

                            if (!_archivedMailsEntryIdsCache.Contains(entryId))
                            {
                                try
                                {
                                    SaveMailEntryIdInStorageItem(entryId);
                                    _archivedMailsEntryIdsCache.Add(entryId);

                                    // Times use the "o" round-trip format, so LoadLogEntries can
                                    // read them back with ParseExact.
                                    var logEntry = String.Format("{0}:{1}/#/{2}:{3}/#/{4}:{5}/#/{6}:{7}",
                                        MAPI_FOLDER_LOGENTRY_PROPERTY_NAME, MapiFolderName,
                                        MAIL_LOGENTRY_PROPERTY_NAME, mailToArchive.Subject,
                                        ARCHIVEFOLDER_LOGENTRY_PROPERTY_NAME, DestinationArchiveFolder.Name,
                                        ARCHIVINGTIME_LOGENTRY_PROPERTY_NAME, DateTime.Now.ToString("o"));

                                    SaveLogEntry(logEntry);
                                    MailsArchivingAction(MAPIFolder, mailToArchive, DestinationArchiveFolder, DynamicArchivePathPart);
                                }
                                catch(Exception exc)
                                {
                                    this.LogError(
                                        String.Format("While archiving mail {0} from {1} mapi folder by automatically mails archiving service an error has occured.", mailToArchive.Subject, MapiFolderName), exc);
                                }
                            }
                        }
                        catch
                        {
                            
                        }
                    }
                }
            }
            catch
            {
                
            }                        
        }

        /// <summary>
        /// Overwrites the stored cut-off with the current time in "g" format. Only the stored value
        /// changes; _mailsTimeToConsider keeps its value.
        /// </summary>
        protected virtual void SaveActuallyArchivingTimeInStorageItem()
        {
            if(_archivingDataStorageItem == null)
            {
                throw new InvalidOperationException("Saving actually archiving time in corresponding storageitem failed. Reference to corresponding storageitem is null.");
            }

            this.LogDebug(
                String.Format("Saving actually archiving time in storageitem of {0} mapi folder...", MapiFolderName));
            this.LogDebug("Actually archiving time to save: " + DateTime.Now.ToString("g"));

            SetPropertyValueIn(_archivingDataStorageItem, ARCHIVING_DATA_STORAGEITEM_PROPERTY_MAILS_TIME_TO_CONSIDER, DateTime.Now.ToString("g"), true);
         
            this.LogDebug(
                String.Format("Saving actually archiving time in storageitem of {0} mapi folder done...", MapiFolderName));
        }

        /// <summary>
        /// Deletes every AM property from the storage item and saves it. An error on one property
        /// is logged and the remaining properties are still processed.
        /// </summary>
        protected virtual void RemoveArchivedMailsDataFromStorageItem()
        {
            if(_archivingDataStorageItem == null)
            {
                throw new InvalidOperationException("Removing archived mails data from corresponding storageitem failed. Reference to corresponding storageitem is null.");
            }

            this.LogDebug(String.Format("Removing archived mails entry ids from corresponding outlook storage item in {0} mapi folder...", MapiFolderName));
            
            // Each property's COM reference is released after its check, even when its deletion
            // failed.
            foreach (UserProperty entryIdUserProperty in _archivingDataStorageItem.UserProperties)
            {
                if (entryIdUserProperty != null)
                {
                    try 
                    {
                        if(entryIdUserProperty.Name != null && entryIdUserProperty.Name.StartsWith(ARCHIVED_MAIL_STORAGEITEM_PROPERTY_NAME_PREFIX))
                        {
                            entryIdUserProperty.Delete();
                        }
                    }
                    catch(Exception exc)
                    {
                        this.LogDebug(
                            String.Format("Removing archived mail entry id from corresponding outlook storage item in {0} mapi folder failed.", MapiFolderName),
                            exc);
                    }

                    ComHelper.Release(entryIdUserProperty);
                }
            }

            _archivingDataStorageItem.Save();
            this.LogDebug(String.Format("Removing archived mails entry ids from corresponding outlook storage item in {0} mapi folder done...", MapiFolderName));
        }

        /// <summary>
        /// Returns the highest number following the AM prefix, or 0 when there is none; for
        /// example, AM3 and AM12 give 12. A property that starts with AM but is not followed by an
        /// integer makes Int32.Parse throw, which fails the caller.
        /// </summary>
        protected virtual int LoadLastArchivedMailIndex()
        {
            var result = 0;

            if (_archivingDataStorageItem == null)
            {
                throw new InvalidOperationException("Loading index of last archived mail failed. Reference to corresponding storageitem is null.");
            }

            foreach (UserProperty entryIdUserProperty in _archivingDataStorageItem.UserProperties)
            {
                if (entryIdUserProperty != null)
                {
                    if (entryIdUserProperty.Name != null && 
                        entryIdUserProperty.Name.StartsWith(ARCHIVED_MAIL_STORAGEITEM_PROPERTY_NAME_PREFIX))
                    {
                        int number =
                            Int32.Parse(entryIdUserProperty.Name.Remove(0, ARCHIVED_MAIL_STORAGEITEM_PROPERTY_NAME_PREFIX.Length));
                        if (number > result)
                        {
                            result = number;
                        }
                    }

                    ComHelper.Release(entryIdUserProperty);
                }
            }

            return result;
        }

        /// <summary>
        /// Same scan as LoadLastArchivedMailIndex, but for the Logentry prefix; for example,
        /// Logentry0 through Logentry7 give 7.
        /// </summary>
        protected virtual int LoadLastLogEntryIndex()
        {
            var result = 0;

            if (_archivingDataStorageItem == null)
            {
                throw new InvalidOperationException("Loading index of last archived mail failed. Reference to corresponding storageitem is null.");
            }

            foreach (UserProperty entryIdUserProperty in _archivingDataStorageItem.UserProperties)
            {
                if (entryIdUserProperty != null)
                {
                    if (entryIdUserProperty.Name != null &&
                        entryIdUserProperty.Name.StartsWith(LOGENTRY_IN_STORAGEITEM_PROPERTY_NAME_PREFIX))
                    {
                        int number =
                            Int32.Parse(entryIdUserProperty.Name.Remove(0, LOGENTRY_IN_STORAGEITEM_PROPERTY_NAME_PREFIX.Length));
                        if (number > result)
                        {
                            result = number;
                        }
                    }

                    ComHelper.Release(entryIdUserProperty);
                }
            }

            return result;
        }

        /// <summary>
        /// Prefixes the message with the current time and a /#/ separator, and writes it to slot
        /// Logentry plus the current index, overwriting whatever the slot held. It then advances
        /// the index with wrap-around; for example, index 50 writes Logentry50 and moves the index
        /// to 0.
        /// </summary>
        protected virtual void SaveLogEntry(string message)
        {
            if(_archivingDataStorageItem == null)
            {
                throw new InvalidOperationException("Logentry could not be saved in storageitem. Reference to storageitem is null.");
            }

            var logentryName = LOGENTRY_IN_STORAGEITEM_PROPERTY_NAME_PREFIX + _actuallyLogEntryIndex.ToString(CultureInfo.InvariantCulture);
            message = String.Format("{0} /#/ {1}", DateTime.Now.ToString("o"), message);

            SetPropertyValueIn(_archivingDataStorageItem, logentryName, message, true);
            _actuallyLogEntryIndex++;

            if(_actuallyLogEntryIndex > MAX_NUMBER_OF_LOGENTRIES)
            {
                _actuallyLogEntryIndex = 0;
            }
        }        

        /// <summary>
        /// Parses every Logentry slot numbered at most MAX_NUMBER_OF_LOGENTRIES into
        /// ArchivedMailLogEntry objects, ordered by TimeStamp with the newest first. Entries that
        /// are empty, have fewer than five parts or fail to parse are skipped silently. An error
        /// while enumerating the properties is logged, and whatever was parsed is still returned.
        /// </summary>
        protected virtual List<ArchivedMailLogEntry> LoadLogEntries()
        {
            if(_archivingDataStorageItem == null)
            {
                throw new InvalidOperationException("Loading log entries from storageitem failed. Reference to storageitem is null.");
            }

            var result = new List<ArchivedMailLogEntry>();

            try
            {
                foreach(UserProperty logEntry in _archivingDataStorageItem.UserProperties)
                {
                    if(logEntry != null)
                    {
                        if(logEntry.Name != null && logEntry.Name.StartsWith(LOGENTRY_IN_STORAGEITEM_PROPERTY_NAME_PREFIX))
                        {
                            try 
                            {
                                var logEntryNumber = Int32.Parse(logEntry.Name.Substring(LOGENTRY_IN_STORAGEITEM_PROPERTY_NAME_PREFIX.Length).Trim());
                                // Slots numbered above the maximum are ignored.
                                if(logEntryNumber > MAX_NUMBER_OF_LOGENTRIES)
                                {
                                    continue;
                                }

                                var entryMessage = logEntry.Value as string;

                                if(!String.IsNullOrEmpty(entryMessage))
                                {
                                    // Expected parts are the stamp, mail folder, subject, archive
                                    // folder and archiving time. Indexing a missing part throws,
                                    // and the empty catch then skips the entry.
                                    var entryMessageParts = entryMessage.Split("/#/", StringSplitOptions.RemoveEmptyEntries);
                                    var logEntryStamp = entryMessageParts[0];
                                    var mapiFolderPart = entryMessageParts[1];
                                    var mailPart = entryMessageParts[2];
                                    var archiveFolderPart = entryMessageParts[3];
                                    var archivingTimePart = entryMessageParts[4];

                                    // Each label and its colon are cut off by length, so the label
                                    // text must match the constants used when writing.
                                    mapiFolderPart = mapiFolderPart.TrimStart().Substring(MAPI_FOLDER_LOGENTRY_PROPERTY_NAME.Length + 1);
                                    mailPart = mailPart.Substring(MAIL_LOGENTRY_PROPERTY_NAME.Length + 1);
                                    archiveFolderPart = archiveFolderPart.Substring(ARCHIVEFOLDER_LOGENTRY_PROPERTY_NAME.Length + 1);
                                    var archivingTimePartRemovedPrefix = archivingTimePart.Substring(ARCHIVINGTIME_LOGENTRY_PROPERTY_NAME.Length + 1);

                                    logEntryStamp = logEntryStamp.Trim();
                                    var archivingTimePartTrimmed = archivingTimePartRemovedPrefix.Trim();

                                    // Both times were written in the round-trip "o" format, so
                                    // ParseExact with "o" restores them.
                                    var logEntryTimeStamp = DateTime.ParseExact(logEntryStamp, "o", CultureInfo.InvariantCulture);
                                    var archivingTime = DateTime.ParseExact(archivingTimePartTrimmed, "o", CultureInfo.InvariantCulture);

                                    var loadedEntry = new ArchivedMailLogEntry(mapiFolderPart, mailPart, archiveFolderPart, archivingTime, logEntryTimeStamp);
                                    result.Add(loadedEntry);
                                }
                            }
                            catch
                            {
                               
                            }                            
                        }

                        ComHelper.Release(logEntry);
                    }
                }
            }
            catch(Exception exc)
            {
                this.LogError(
                        String.Format("While loading log entries from storageitem of {0} mapi folder an error has occured.", MapiFolderName), exc);
            }

            result = result.OrderByDescending(source => source.TimeStamp).ToList();

            return result;
        }

        /// <summary>
        /// Collects the values of all AM properties. Properties with a null value are left out, and
        /// duplicate ids collapse in the set.
        /// </summary>
        protected virtual HashSet<string> LoadArchivedMailsEntryIdsFromStorageItem()
        {
            var result = new HashSet<string>();

            if(_archivingDataStorageItem == null)
            {
                throw new InvalidOperationException("Loading archived mails entry ids failed. Reference to corresponding storageitem is null.");
            }

            foreach (UserProperty entryIdUserProperty in _archivingDataStorageItem.UserProperties)
            {
                if (entryIdUserProperty != null)
                {
                    if(entryIdUserProperty.Name != null && entryIdUserProperty.Name.StartsWith(ARCHIVED_MAIL_STORAGEITEM_PROPERTY_NAME_PREFIX) && entryIdUserProperty.Value != null)
                    {
                        result.Add(entryIdUserProperty.Value.ToString());
                    }

                    ComHelper.Release(entryIdUserProperty);
                }
            }

            return result;
        }

        /// <summary>
        /// Stores the id in a new text property named AM plus the current index, saves the item and
        /// advances the index. Throws for a null or empty id, or when the storage item is missing.
        /// </summary>
        protected virtual void SaveMailEntryIdInStorageItem(string mailEntryId)
        {
            if(String.IsNullOrEmpty(mailEntryId))
            {
                throw new ArgumentException("Given mail entry id for saving in storageitem is null or empty.");
            }

            if(_archivingDataStorageItem == null)
            {
                throw new InvalidOperationException("Mail entry id could not be saved in storageitem. Reference to storageitem is null.");
            }

            var propertyName = ARCHIVED_MAIL_STORAGEITEM_PROPERTY_NAME_PREFIX + _archivedMailsIndex.ToString(CultureInfo.InvariantCulture);

            // Names stay unique only while _archivedMailsIndex is above every stored AM number,
            // which the loaders establish.
            _archivingDataStorageItem.UserProperties.Add(
                    propertyName, OlUserPropertyType.olText, Type.Missing, Type.Missing);
            _archivingDataStorageItem.UserProperties[propertyName].Value = mailEntryId;
            _archivingDataStorageItem.Save();

            _archivedMailsIndex++;
        }
        
        /// <summary>
        /// Managed cleanup runs only once and only when called from Dispose(), but IsDisposed is
        /// set in every case. The timer is stopped and dropped under its lock first, so no tick can
        /// restart it, then the COM references are released. This includes the mail folder passed
        /// to Initialize, so the caller must not keep using that same reference.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if(isDisposing && !IsDisposed)
            {
                IsActive = false;

                lock (_mailsArchivingTimerLocker)
                {
                    if (_mailsArchivingTimerTimer != null)
                    {
                        _mailsArchivingTimerTimer.Stop();
                        _mailsArchivingTimerTimer.Elapsed -= MailsArchivingTimerTimer_Elapsed;
                        _mailsArchivingTimerTimer.Dispose();
                        _mailsArchivingTimerTimer = null;
                    }
                }

                if(_archivingDataStorageItem != null)
                {
                    ComHelper.Release(_archivingDataStorageItem);
                    _archivingDataStorageItem = null;
                }

                if(MAPIFolderItems != null)
                {
                    ComHelper.Release(MAPIFolderItems);
                    MAPIFolderItems = null;
                }

                if(MAPIFolder != null)
                {
                    ComHelper.Release(MAPIFolder);
                    MAPIFolder = null;
                }

                _dispatcher = null;
                _archivedMailsEntryIdsCache = null;
                DestinationArchiveFolder = null;                
                MapiFolderEntryId = null;
                MailsArchivingAction = null;
                OutlookApplication = null;
                IsInitialized = false;
            }

            IsDisposed = true;
        }
        
        /// <summary>
        /// Runs on a thread pool thread. It stops the timer, then, under the static lock,
        /// synchronously invokes the scan on the captured dispatcher at ApplicationIdle priority,
        /// so the scan runs on that thread only when it is idle. The timer restarts only while the
        /// service is not disposed and is active, and an exception inside the scan skips the
        /// restart, which ends polling.
        /// </summary>
        private void MailsArchivingTimerTimer_Elapsed(object source, ElapsedEventArgs e)
        {
            try
            {
                if (_mailsArchivingTimerTimer != null)
                {
                    lock (_mailsArchivingTimerLocker)
                    {
                        if (_mailsArchivingTimerTimer != null)
                        {
                            _mailsArchivingTimerTimer.Stop();
                        }
                    }

                    lock (_archivingMailsLocker)
                    {
                        if (_dispatcher != null)
                        {
                            _dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                            {
                                try
                                {
                                    if (!IsDisposed && IsActive)
                                    {
                                        // Example: 20 items at the last tick and 21 now triggers a
                                        // scan. A tick in which one mail arrived and one was
                                        // deleted keeps the count at 20 and scans nothing.
                                        if (MAPIFolderItems.Count != _lastCountOfMailsInMapiFolder)
                                        {
                                            _lastCountOfMailsInMapiFolder = MAPIFolderItems.Count;

                                            // The cut-off is still the one loaded at
                                            // initialization, so earlier mails reappear in each
                                            // result and are skipped through the entry-id cache.
                                            var filteredMails = GetMailsOlderThan(_mailsTimeToConsider);

                                            if (filteredMails != null)
                                            {
                                                ArchiveMails(filteredMails);
                                                ReleaseMailItemResources(filteredMails);
                                            }
                                        }

                                        if (_mailsArchivingTimerTimer != null)
                                        {
                                            lock (_mailsArchivingTimerLocker)
                                            {
                                                if (_mailsArchivingTimerTimer != null)
                                                {
                                                    _mailsArchivingTimerTimer.Start();
                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }));
                        }
                    }
                }
            }
            catch
            {

            }
        }
        
        /// <summary>
        /// Releases each mail's COM reference; errors are ignored, so one failing item does not
        /// stop the others.
        /// </summary>
        private void ReleaseMailItemResources(List<MailItem> mailsToRelease)
        {
            if(mailsToRelease != null)
            {
                foreach (var mailItem in mailsToRelease)
                {
                    try 
                    {
                        if(mailItem != null)
                        {
                            ComHelper.Release(mailItem);
                        }
                    }
                    catch
                    {

                    }                    
                }
            }
        }
        
        /// <summary>
        /// Writes a text property and saves the item. A missing property is added; an existing one
        /// is overwritten only when overwriteIfExists is true, and otherwise left unchanged without
        /// saving.
        /// </summary>
        private static void SetPropertyValueIn(StorageItem storageItem, string property, string value, bool overwriteIfExists)
        {
            if(storageItem == null)
            {
                throw new ArgumentNullException("storageItem");
            }

            if(String.IsNullOrEmpty(property))
            {
                throw new ArgumentException("Given name for property in outlook storage item is null or empty.");
            }

            if(storageItem.UserProperties.Find(property, Type.Missing) != null)
            {
                if(overwriteIfExists)
                {
                    storageItem.UserProperties[property].Value = value;
                    storageItem.Save();
                } 
            }
            else
            {
                storageItem.UserProperties.Add(property, OlUserPropertyType.olText, Type.Missing, Type.Missing);
                storageItem.UserProperties[property].Value = value;
                storageItem.Save();
            }
        }

        /// <summary>
        /// Returns the property's value when the property exists and holds a string, otherwise
        /// null; the item is not modified.
        /// </summary>
        private static string GetPropertyValueFrom(StorageItem storageItem, string property)
        {
            if (storageItem == null)
            {
                throw new ArgumentNullException("storageItem");
            }

            if (String.IsNullOrEmpty(property))
            {
                throw new ArgumentException("Given name for property in outlook storage item is null or empty.");
            }

            string result = null;
            
            if(storageItem.UserProperties.Find(property, Type.Missing) != null)
            {
                result = storageItem.UserProperties[property].Value as string;
            }

            return result;
        }
        #endregion //SUB-ROUTINEN
    }
}
