namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Names of the properties kept in property bags, e.g. the data a task works on (DataToProcessByTaskMetaData.Properties).
    /// </summary>
    public static class PropertyKeys
    {
        /// <summary>
        /// Path of the file a task processes.
        /// </summary>
        public const string FILE_PATH = "FilePath";

        /// <summary>
        /// Name the processed file gets in the archive (file name without extension).
        /// </summary>
        public const string FILENAME_WITHOUT_EXTENSION = "FileNameWithoutExtension";

        /// <summary>
        /// Entry id of the outlook item a task processes.
        /// </summary>
        public const string MAIL_ENTRY_ID = "MailEntryId";

        /// <summary>
        /// Directory the application writes its log files to when no other is configured (application database).
        /// </summary>
        public const string INITIAL_LOG_FILES_DIRECTORY = "InitialLogFilesDirectory";

        /// <summary>
        /// Name of the application's log file without extension (application database).
        /// </summary>
        public const string LOG_FILE_NAME_WITHOUT_EXT = "LogFileNameWithoutExtension";
    }
}
