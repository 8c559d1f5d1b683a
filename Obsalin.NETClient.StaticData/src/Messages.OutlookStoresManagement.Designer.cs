namespace Obsalin.NETClient.StaticData {
    public partial class Messages {
        
        /// <summary>
        ///   Looks up a localized string similar to Activating the automatic archiving of mails for the selected Outlook folder failed.
        /// </summary>
        public static string ActivatingAutomaticallyMailsArchivingForSelectedOutlookFolderFailed {
            get {
                return ResourceManager.GetString("ActivatingAutomaticallyMailsArchivingForSelectedOutlookFolderFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activation failed
        /// </summary>
        public static string ActivationFailed {
            get {
                return ResourceManager.GetString("ActivationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Outlook folder is already assigned to an archive folder.
        /// </summary>
        public static string AssignmentAlreadyExists_Header {
            get {
                return ResourceManager.GetString("AssignmentAlreadyExists_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The mails of the Outlook folder &quot;{0}&quot; are already archived into another archive folder, perhaps by another user. Do you want to overwrite this assignment?
        /// </summary>
        public static string AssignmentAlreadyExists_Message_OtherUser {
            get {
                return ResourceManager.GetString("AssignmentAlreadyExists_Message_OtherUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The mails of the selected Outlook folder are already archived into the archive folder &quot;{0}&quot;. Do you want to replace this assignment?
        /// </summary>
        public static string AssignmentAlreadyExists_Message_SameUser {
            get {
                return ResourceManager.GetString("AssignmentAlreadyExists_Message_SameUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assignment already exists
        /// </summary>
        public static string AssignmentAlreadyExists_Title {
            get {
                return ResourceManager.GetString("AssignmentAlreadyExists_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A folder name can only have 255 characters.
        /// </summary>
        public static string FolderNameCanOnlyHave255Characters {
            get {
                return ResourceManager.GetString("FolderNameCanOnlyHave255Characters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder name contains invalid characters.
        /// </summary>
        public static string FolderNameContainsInvalidCharacters {
            get {
                return ResourceManager.GetString("FolderNameContainsInvalidCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reload log entries
        /// </summary>
        public static string ReloadLogEntries {
            get {
                return ResourceManager.GetString("ReloadLogEntries", resourceCulture);
            }
        }
        
    }
}
