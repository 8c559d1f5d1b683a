/*
 * Holds fixed file names and extensions used around document files. The extensions carry their
 * leading dot, the form Path.GetExtension returns, while the lock file name is a full file name.
 * All members are static read-only fields, so no instance is needed to read them.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.Common
{
    public class Constants
    {
        public Constants() { }

        /// <summary>
        /// Indicates the OBSALIN specific file extension for OBSALIN 8.
        /// </summary>
        public static readonly string ES8_FILE_EXTENSION = ".es8";

        /// <summary>
        /// Indicates the lock file extension.
        /// </summary>
        public static readonly string LOCK_FILE_EXTENSION = ".lock";

        /// <summary>
        /// Indicates the OS lock file name.
        /// </summary>
        public static readonly string CHECK_OUT_DIRECTORY_LOCK_FILE_NAME_WITH_EXTENSION = "obsalin.lock";

        /// <summary>
        /// Indicates the OBSALIN Encryption provider file extension.
        /// </summary>
        public static readonly string ENCRYPTION_FILE_EXTENSION = ".ETF";
    }
}
