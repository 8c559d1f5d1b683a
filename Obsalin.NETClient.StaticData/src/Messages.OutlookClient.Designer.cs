namespace Obsalin.NETClient.StaticData {
    public partial class Messages {
        
        /// <summary>
        ///   Looks up a localized string similar to OBSALIN Client for Microsoft Outlook.
        /// </summary>
        public static string OutlookClient {
            get {
                return ResourceManager.GetString("OutlookClient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OBSALIN is open in another window.
        /// </summary>
        public static string Outlook_MultipleWindows_Title {
            get {
                return ResourceManager.GetString("Outlook_MultipleWindows_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OBSALIN can be shown in the main Outlook window only. Please use the OBSALIN folder there.
        /// </summary>
        public static string Outlook_MultipleWindows_Message {
            get {
                return ResourceManager.GetString("Outlook_MultipleWindows_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The OBSALIN folder could not be loaded.
        /// </summary>
        public static string Outlook_ErrorWhileLoadingOBSALINFolder_Title {
            get {
                return ResourceManager.GetString("Outlook_ErrorWhileLoadingOBSALINFolder_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to While loading the OBSALIN folder an error has occurred. Please restart Outlook.
        /// </summary>
        public static string Outlook_ErrorWhileLoadingOBSALINFolder_Message {
            get {
                return ResourceManager.GetString("Outlook_ErrorWhileLoadingOBSALINFolder_Message", resourceCulture);
            }
        }
    }
}
