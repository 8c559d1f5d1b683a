using System;
using System.Security.Cryptography;

namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Holds a secret (e.g. a password) encrypted for the current user (DPAPI); persisted as the encrypted bytes.
    /// </summary>
    public sealed class SecureStorage
    {
        private readonly byte[] _protectedData;

        private SecureStorage(byte[] protectedData)
        {
            _protectedData = protectedData;
        }

        /// <summary>
        /// Restores the storage from bytes written by ToPersistentStorage; throws if they can't be decrypted by this user.
        /// </summary>
        public static SecureStorage Decrypt(byte[] persistentData)
        {
            if (persistentData == null)
            {
                throw new ArgumentNullException(nameof(persistentData));
            }
            ProtectedData.Unprotect(persistentData, null, DataProtectionScope.CurrentUser);
            return new SecureStorage((byte[])persistentData.Clone());
        }

        public byte[] ToPersistentStorage()
        {
            return (byte[])_protectedData.Clone();
        }

    }
}
