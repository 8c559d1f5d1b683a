namespace Obsalin.NETClient.StaticData {
    public partial class Messages {
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CheckOutDirectoryDoesNotExistOrCouldNotBeFound {
            get {
                return ResourceManager.GetString("CheckOutDirectoryDoesNotExistOrCouldNotBeFound", resourceCulture);
            }
        }
        
        public static string CheckOutDirectoryWithGivenIDAlreadyExists {
            get {
                return ResourceManager.GetString("CheckOutDirectoryWithGivenIDAlreadyExists", resourceCulture);
            }
        }
        
        public static string CheckOutDirectoryWithTheSameNameIsAlreadyDefined {
            get {
                return ResourceManager.GetString("CheckOutDirectoryWithTheSameNameIsAlreadyDefined", resourceCulture);
            }
        }
        
        public static string CheckOutDirectoryWithTheSamePathIsAlreadyDefined {
            get {
                return ResourceManager.GetString("CheckOutDirectoryWithTheSamePathIsAlreadyDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking out the document "{0}" failed: the lock is still active.
        /// </summary>
        public static string CheckedOutOfDocumentFailedLockStillActive {
            get {
                return ResourceManager.GetString("CheckedOutOfDocumentFailedLockStillActive", resourceCulture);
            }
        }
        
        public static string CommonAssigningTemplateDocumentToNewCreatedDocumentFailedFileNotFound {
            get {
                return ResourceManager.GetString("CommonAssigningTemplateDocumentToNewCreatedDocumentFailedFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking out the document "{0}" failed: the document could not be locked for the current user.
        /// </summary>
        public static string CommonCheckOutOfDocumentFailedDocumentCouldNotBeLockedForActuallyUser {
            get {
                return ResourceManager.GetString("CommonCheckOutOfDocumentFailedDocumentCouldNotBeLockedForActuallyUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking out the document "{0}" failed: the document is checked out by another user.
        /// </summary>
        public static string CommonCheckOutOfDocumentFailedDocumentIsCheckedOutByAnotherUser {
            get {
                return ResourceManager.GetString("CommonCheckOutOfDocumentFailedDocumentIsCheckedOutByAnotherUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking out the document "{0}" failed: the necessary files could not be created in the checkout directory.
        /// </summary>
        public static string CommonCheckOutOfDocumentFailedNotNeccessaryFilesCouldBeCreatedInCheckOutDirectory {
            get {
                return ResourceManager.GetString("CommonCheckOutOfDocumentFailedNotNeccessaryFilesCouldBeCreatedInCheckOutDirectory", resourceCulture);
            }
        }
        
        public static string CommonCheckOutOfDocumentFilesFailedUnknownReason {
            get {
                return ResourceManager.GetString("CommonCheckOutOfDocumentFilesFailedUnknownReason", resourceCulture);
            }
        }
        
        public static string CommonInvalidParameterValueOnMethodCall_Archivedocument_Contains_Invalid_Versionsdata {
            get {
                return ResourceManager.GetString("CommonInvalidParameterValueOnMethodCall_Archivedocument_Contains_Invalid_Versionsdata", resourceCulture);
            }
        }
        
        public static string ComponentForManagementOfCheckOutDirectoriesIsNotInitialized {
            get {
                return ResourceManager.GetString("ComponentForManagementOfCheckOutDirectoriesIsNotInitialized", resourceCulture);
            }
        }
        
        public static string ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated {
            get {
                return ResourceManager.GetString("ComponentForTheAccessOnCheckedOutDocumentsIsDeactivated", resourceCulture);
            }
        }
        
        public static string ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized {
            get {
                return ResourceManager.GetString("ComponentForTheAccessOnCheckedOutDocumentsIsNotInitialized", resourceCulture);
            }
        }
        
        public static string FieldCanNotBeEdited {
            get {
                return ResourceManager.GetString("FieldCanNotBeEdited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The field "{0}" is required.
        /// </summary>
        public static string FieldIsRequired {
            get {
                return ResourceManager.GetString("FieldIsRequired", resourceCulture);
            }
        }
        
        public static string GeneratingPathForCheckedOutDocumentFailedGivenCheckedOutDirectoryCouldNotBeFoundOrDoesNotExists {
            get {
                return ResourceManager.GetString("GeneratingPathForCheckedOutDocumentFailedGivenCheckedOutDirectoryCouldNotBeFoundOrDoesNotExists", resourceCulture);
            }
        }
        
        public static string GeneratingPathForCheckedOutDocumentFailedGivenDocumentExtensionIsNullOrEmpty {
            get {
                return ResourceManager.GetString("GeneratingPathForCheckedOutDocumentFailedGivenDocumentExtensionIsNullOrEmpty", resourceCulture);
            }
        }
        
        public static string GeneratingPathForCheckedOutDocumentFailedGivenDocumentNameIsNullOrEmpty {
            get {
                return ResourceManager.GetString("GeneratingPathForCheckedOutDocumentFailedGivenDocumentNameIsNullOrEmpty", resourceCulture);
            }
        }
        
        public static string GeneratingPathForCheckedOutDocumentFailedGivenOBSALINWindowsClientProfileNameIsNullOrEmpty {
            get {
                return ResourceManager.GetString("GeneratingPathForCheckedOutDocumentFailedGivenOBSALINWindowsClientProfileNameIsNullOrEmpty", resourceCulture);
            }
        }
        
        public static string PathToCheckOutDirectoryIsNullOrEmpty {
            get {
                return ResourceManager.GetString("PathToCheckOutDirectoryIsNullOrEmpty", resourceCulture);
            }
        }
        
        public static string ReferenceOnDataBaseLayerOrConnectionToIxServerInDataBaseLayerIsNull {
            get {
                return ResourceManager.GetString("ReferenceOnDataBaseLayerOrConnectionToIxServerInDataBaseLayerIsNull", resourceCulture);
            }
        }
    }
}
