namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Archive entry ids with a meaning of their own.
    /// </summary>
    public static class SordIdSpecialValues
    {
        /// <summary>
        /// The id of the root folder of the archive.
        /// </summary>
        public const int ROOT = 1;
    }
}
