/*
 * Descriptor for custom checked out documents sources. Its static helpers call the base registry
 * code with CustomCheckedOutDocumentsSource's class identifier as SourceType, so only keys of that
 * type, matched without regard to case, are recognized, loaded or written through this class.
 */
using System;
using Microsoft.Win32;
using Obsalin.NETClient.Common.CheckOut.DocumentSources;

namespace Obsalin.NETClient.Common.Helpers.Descriptor
{
    /// <summary>
    /// Meta data of a CustomCheckedOutDocumentsSource.
    /// </summary>
    public class CustomCheckedOutDocumentsSourceDescriptor : CheckedOutDocumentsSourceDescriptor
    {
        public CustomCheckedOutDocumentsSourceDescriptor(Guid sourceId, string name, string path)
            : base(sourceId, name, path)
        {
        }

        public static bool ContainsRegistryKeyMetaDataOfSource(RegistryKey key)
        {
            return ContainsMetaDataOfSourceType(key, CustomCheckedOutDocumentsSource.GetClassIdentifier());
        }

        public static CustomCheckedOutDocumentsSourceDescriptor LoadSourceMetaDataFromRegistry(RegistryKey key)
        {
            // The lambda lets the shared loader build this subclass. Loading throws
            // ArgumentException for a key of another type and InvalidOperationException when the
            // name is missing.
            return LoadMetaData(key, CustomCheckedOutDocumentsSource.GetClassIdentifier(), (id, name, path) => new CustomCheckedOutDocumentsSourceDescriptor(id, name, path));
        }

        public static void SaveSourceMetaDataInRegistry(RegistryKey key, CustomCheckedOutDocumentsSourceDescriptor descriptor)
        {
            SaveMetaData(key, descriptor, CustomCheckedOutDocumentsSource.GetClassIdentifier());
        }
    }
}
