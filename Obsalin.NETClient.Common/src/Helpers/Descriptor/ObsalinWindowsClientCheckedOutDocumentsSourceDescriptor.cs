/*
 * Descriptor for Windows client checked out documents sources. Its three static helpers forward to
 * the base registry code with WindowsClientCheckedOutDocumentsSource's class identifier as
 * SourceType, so recognizing, loading and saving all work only with keys tagged with that
 * identifier.
 */
using System;
using Microsoft.Win32;
using Obsalin.NETClient.Common.CheckOut.DocumentSources;

namespace Obsalin.NETClient.Common.Helpers.Descriptor
{
    /// <summary>
    /// Meta data of a WindowsClientCheckedOutDocumentsSource; its path is the name of the Windows client profile whose checkout directory the source reads.
    /// </summary>
    public class ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor : CheckedOutDocumentsSourceDescriptor
    {
        public ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor(Guid sourceId, string name, string path)
            : base(sourceId, name, path)
        {
        }

        public static bool ContainsRegistryKeyMetaDataOfSource(RegistryKey key)
        {
            return ContainsMetaDataOfSourceType(key, WindowsClientCheckedOutDocumentsSource.GetClassIdentifier());
        }

        public static ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor LoadSourceMetaDataFromRegistry(RegistryKey key)
        {
            // Path comes back null when the key has no Path value; only a missing or empty Name
            // makes loading fail.
            return LoadMetaData(key, WindowsClientCheckedOutDocumentsSource.GetClassIdentifier(), (id, name, path) => new ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor(id, name, path));
        }

        public static void SaveSourceMetaDataInRegistry(RegistryKey key, ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor descriptor)
        {
            // Saving writes the class identifier as SourceType, so
            // ContainsRegistryKeyMetaDataOfSource recognizes the key afterwards.
            SaveMetaData(key, descriptor, WindowsClientCheckedOutDocumentsSource.GetClassIdentifier());
        }
    }
}
