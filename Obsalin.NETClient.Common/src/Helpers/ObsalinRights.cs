namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Access rights on archive entries, as the index server's access bits (AclItem.access).
    /// </summary>
    public static class ObsalinRights
    {
        /// <summary>
        /// The entry may be seen (read).
        /// </summary>
        public const int View = 1;
    }
}
