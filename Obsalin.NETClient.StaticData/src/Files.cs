namespace Obsalin.NETClient.StaticData {
    using System.IO;
    
    /// <summary>
    ///   Text files shipped with the application (embedded in this assembly).
    /// </summary>
    public static class Files {
        
        /// <summary>
        ///   Gets the schema (XSD) of the exported settings file: obsalin/settings/option (name, key, value).
        /// </summary>
        public static string ObsalinSettings {
            get {
                return Read("Obsalin.NETClient.StaticData.Files.ObsalinSettings.xsd");
            }
        }
        
        private static string Read(string name) {
            using (var stream = typeof(Files).Assembly.GetManifestResourceStream(name))
            using (var reader = new StreamReader(stream)) {
                return reader.ReadToEnd();
            }
        }
    }
}
