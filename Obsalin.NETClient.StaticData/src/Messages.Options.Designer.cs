namespace Obsalin.NETClient.StaticData {
    public partial class Messages {
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;A_&quot; as prefix for the names of attachments.
        /// </summary>
        public static string A_AsPrefixForAttachmentNames {
            get {
                return ResourceManager.GetString("A_AsPrefixForAttachmentNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding failed.
        /// </summary>
        public static string AddingFailed {
            get {
                return ResourceManager.GetString("AddingFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An assignment for this file type already exists.
        /// </summary>
        public static string AssignmentAlreadyExists {
            get {
                return ResourceManager.GetString("AssignmentAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse.
        /// </summary>
        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration.
        /// </summary>
        public static string Configuration {
            get {
                return ResourceManager.GetString("Configuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder may not be visible for the user.
        /// </summary>
        public static string FolderMayNotBeVisibleForUser {
            get {
                return ResourceManager.GetString("FolderMayNotBeVisibleForUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder could not be selected.
        /// </summary>
        public static string FolderSelectionFailed {
            get {
                return ResourceManager.GetString("FolderSelectionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF document (*.pdf).
        /// </summary>
        public static string PdfExtension {
            get {
                return ResourceManager.GetString("PdfExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PowerPoint 97-2003 presentation (*.ppt).
        /// </summary>
        public static string PptExtension {
            get {
                return ResourceManager.GetString("PptExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PowerPoint presentation (*.pptx).
        /// </summary>
        public static string PptxExtension {
            get {
                return ResourceManager.GetString("PptxExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview area.
        /// </summary>
        public static string PreviewArea {
            get {
                return ResourceManager.GetString("PreviewArea", resourceCulture);
            }
        }
        
        public static string ActivateInfoDlgOnlyEcdLinksOnMailsCanBeOpened {
            get {
                return ResourceManager.GetString("ActivateInfoDlgOnlyEcdLinksOnMailsCanBeOpened", resourceCulture);
            }
        }
        
        public static string ActivateInfoDlgOnlyMailCanBeArchived {
            get {
                return ResourceManager.GetString("ActivateInfoDlgOnlyMailCanBeArchived", resourceCulture);
            }
        }
        
        public static string Adjust_DocumentDate_On_Today {
            get {
                return ResourceManager.GetString("Adjust_DocumentDate_On_Today", resourceCulture);
            }
        }
        
        public static string ArchivedMailPrefix {
            get {
                return ResourceManager.GetString("ArchivedMailPrefix", resourceCulture);
            }
        }
        
        public static string AssigningArchiveEntryTypeToMailsArchivedWithAttachments {
            get {
                return ResourceManager.GetString("AssigningArchiveEntryTypeToMailsArchivedWithAttachments", resourceCulture);
            }
        }
        
        public static string AutomaticallyMailArchiving {
            get {
                return ResourceManager.GetString("AutomaticallyMailArchiving", resourceCulture);
            }
        }
        
        public static string CheckOutDirectoriesManagement {
            get {
                return ResourceManager.GetString("CheckOutDirectoriesManagement", resourceCulture);
            }
        }
        
        public static string Functions_EnableOrDisable {
            get {
                return ResourceManager.GetString("Functions_EnableOrDisable", resourceCulture);
            }
        }
        
        public static string Outlook {
            get {
                return ResourceManager.GetString("Outlook", resourceCulture);
            }
        }
        
        public static string PowerPoint {
            get {
                return ResourceManager.GetString("PowerPoint", resourceCulture);
            }
        }
        
        public static string Search_InOutlook {
            get {
                return ResourceManager.GetString("Search_InOutlook", resourceCulture);
            }
        }
        
        public static string Search_VisibleISearchFilters {
            get {
                return ResourceManager.GetString("Search_VisibleISearchFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global.
        /// </summary>
        public static string OptionValuesTable_Global {
            get {
                return ResourceManager.GetString("OptionValuesTable_Global", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard.
        /// </summary>
        public static string OptionValuesTable_Standard {
            get {
                return ResourceManager.GetString("OptionValuesTable_Standard", resourceCulture);
            }
        }
    }
}
