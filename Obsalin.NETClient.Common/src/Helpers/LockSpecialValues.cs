namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Lock ids (the id of the user holding the lock of an archive entry) with a meaning of their own.
    /// </summary>
    public static class LockSpecialValues
    {
        /// <summary>
        /// The entry is locked by nobody.
        /// </summary>
        public const int NOT_LOCKED = -1;
    }
}
