namespace Obsalin.NETClient.StaticData {
    public partial class Messages {
        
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
        
        public static string Search_Favorites {
            get {
                return ResourceManager.GetString("Search_Favorites", resourceCulture);
            }
        }
        
        public static string Search_InOutlook {
            get {
                return ResourceManager.GetString("Search_InOutlook", resourceCulture);
            }
        }
        
        public static string Search_RecentSearches {
            get {
                return ResourceManager.GetString("Search_RecentSearches", resourceCulture);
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
