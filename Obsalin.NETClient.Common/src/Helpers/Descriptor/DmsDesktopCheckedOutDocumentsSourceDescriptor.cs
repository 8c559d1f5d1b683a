/*
 * Descriptor for DMS checked out documents sources. Its static helpers forward to the base
 * registry code with DMSCheckedOutDocumentsSource's class identifier as SourceType, so keys of
 * other source types are neither recognized nor loaded through this class.
 */
using System;
using Microsoft.Win32;
using Obsalin.NETClient.Common.CheckOut.DocumentSources;

namespace Obsalin.NETClient.Common.Helpers.Descriptor
{
    /// <summary>
    /// Meta data of a DMSCheckedOutDocumentsSource.
    /// </summary>
    public class DmsDesktopCheckedOutDocumentsSourceDescriptor : CheckedOutDocumentsSourceDescriptor
    {
        public DmsDesktopCheckedOutDocumentsSourceDescriptor(Guid sourceId, string name, string path)
            : base(sourceId, name, path)
        {
        }

        public static bool ContainsRegistryKeyMetaDataOfSource(RegistryKey key)
        {
            return ContainsMetaDataOfSourceType(key, DMSCheckedOutDocumentsSource.GetClassIdentifier());
        }

        public static DmsDesktopCheckedOutDocumentsSourceDescriptor LoadSourceMetaDataFromRegistry(RegistryKey key)
        {
            // Loading throws ArgumentException for a key of another source type and
            // InvalidOperationException when the Name value is missing or empty.
            return LoadMetaData(key, DMSCheckedOutDocumentsSource.GetClassIdentifier(), (id, name, path) => new DmsDesktopCheckedOutDocumentsSourceDescriptor(id, name, path));
        }

        public static void SaveSourceMetaDataInRegistry(RegistryKey key, DmsDesktopCheckedOutDocumentsSourceDescriptor descriptor)
        {
            SaveMetaData(key, descriptor, DMSCheckedOutDocumentsSource.GetClassIdentifier());
        }
    }
}
