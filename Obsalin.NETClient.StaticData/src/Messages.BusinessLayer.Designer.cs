namespace Obsalin.NETClient.StaticData {
    public partial class Messages {
        
        /// <summary>
        ///   Looks up a localized string similar to The archive entry {0} is locked. Should the lock be removed.
        /// </summary>
        public static string ArchiveEntryIsLockedShoulLockBeRemoved {
            get {
                return ResourceManager.GetString("ArchiveEntryIsLockedShoulLockBeRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred in the archive.
        /// </summary>
        public static string BusinessFailure {
            get {
                return ResourceManager.GetString("BusinessFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information.
        /// </summary>
        public static string BusinessInfoMessage_Title {
            get {
                return ResourceManager.GetString("BusinessInfoMessage_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check-out of the document failed because of the following error: {0}.
        /// </summary>
        public static string CheckOutOfDocumentFailedBecauseOfFollowingError {
            get {
                return ResourceManager.GetString("CheckOutOfDocumentFailedBecauseOfFollowingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to .ecd.
        /// </summary>
        public static string FileExtensions_ecd {
            get {
                return ResourceManager.GetString("FileExtensions_ecd", resourceCulture);
            }
        }
    }
}
