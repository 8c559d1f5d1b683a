namespace Obsalin.NETClient.StaticData {
    public partial class Messages {
        
        /// <summary>
        ///   Looks up a localized string similar to Action.
        /// </summary>
        public static string Action {
            get {
                return ResourceManager.GetString("Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        public static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read.
        /// </summary>
        public static string Read {
            get {
                return ResourceManager.GetString("Read", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write.
        /// </summary>
        public static string Write {
            get {
                return ResourceManager.GetString("Write", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visible columns.
        /// </summary>
        public static string VisibleColumns {
            get {
                return ResourceManager.GetString("VisibleColumns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hidden columns.
        /// </summary>
        public static string HiddenColumns {
            get {
                return ResourceManager.GetString("HiddenColumns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Abort execution.
        /// </summary>
        public static string AbortExecution {
            get {
                return ResourceManager.GetString("AbortExecution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjust size.
        /// </summary>
        public static string AdjustSize {
            get {
                return ResourceManager.GetString("AdjustSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Archive.
        /// </summary>
        public static string Archive {
            get {
                return ResourceManager.GetString("Archive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The column "{0}" can not be removed from the table.
        /// </summary>
        public static string ColumnCanNotBeRemovedFromTable {
            get {
                return ResourceManager.GetString("ColumnCanNotBeRemovedFromTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column selection.
        /// </summary>
        public static string ColumnSelection {
            get {
                return ResourceManager.GetString("ColumnSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group by this field.
        /// </summary>
        public static string GroupingByThisField {
            get {
                return ResourceManager.GetString("GroupingByThisField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creates a copy of the document in the destination folder.
        /// </summary>
        public static string Help_Text_CreateDocumentCopy {
            get {
                return ResourceManager.GetString("Help_Text_CreateDocumentCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creates a reference to the document in the destination folder.
        /// </summary>
        public static string Help_Text_CreateDocumentReference {
            get {
                return ResourceManager.GetString("Help_Text_CreateDocumentReference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Moves the document into the destination folder.
        /// </summary>
        public static string Help_Text_MoveDocument {
            get {
                return ResourceManager.GetString("Help_Text_MoveDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference.
        /// </summary>
        public static string Reference {
            get {
                return ResourceManager.GetString("Reference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove grouping.
        /// </summary>
        public static string RemoveGrouping {
            get {
                return ResourceManager.GetString("RemoveGrouping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove this column.
        /// </summary>
        public static string RemoveThisColumn {
            get {
                return ResourceManager.GetString("RemoveThisColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing column.
        /// </summary>
        public static string RemovingColumn {
            get {
                return ResourceManager.GetString("RemovingColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite.
        /// </summary>
        public static string Overwrite {
            get {
                return ResourceManager.GetString("Overwrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename.
        /// </summary>
        public static string Rename {
            get {
                return ResourceManager.GetString("Rename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Users.
        /// </summary>
        public static string Users {
            get {
                return ResourceManager.GetString("Users", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Groups.
        /// </summary>
        public static string Groups {
            get {
                return ResourceManager.GetString("Groups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Globals.
        /// </summary>
        public static string Globals {
            get {
                return ResourceManager.GetString("Globals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Side by side.
        /// </summary>
        public static string Horizontal {
            get {
                return ResourceManager.GetString("Horizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One above the other.
        /// </summary>
        public static string Vertical {
            get {
                return ResourceManager.GetString("Vertical", resourceCulture);
            }
        }
    }
}
