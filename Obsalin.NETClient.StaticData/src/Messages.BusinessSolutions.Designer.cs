namespace Obsalin.NETClient.StaticData {
    public partial class Messages {
        
        public static string ExecuteBusinessSolutionAction {
            get {
                return ResourceManager.GetString("ExecuteBusinessSolutionAction", resourceCulture);
            }
        }
        
        public static string SelectArchiveEntry {
            get {
                return ResourceManager.GetString("SelectArchiveEntry", resourceCulture);
            }
        }
        
        public static string SelectSolutionType {
            get {
                return ResourceManager.GetString("SelectSolutionType", resourceCulture);
            }
        }
    }
}
