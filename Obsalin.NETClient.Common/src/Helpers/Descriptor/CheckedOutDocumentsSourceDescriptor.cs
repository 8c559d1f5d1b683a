/*
 * Base for descriptors of checked out documents sources, handling their registry form. Each source
 * has one key: its SourceType value selects the subclass, and its SourceId, Name and Path values
 * make up the descriptor. Subclasses pass their class identifier to ContainsMetaDataOfSourceType,
 * LoadMetaData and SaveMetaData and supply a factory for their own type. A loaded descriptor
 * remembers the name of its key, and SetRegistryKeyIn can set that name from outside.
 */
using System;
using Microsoft.Win32;

namespace Obsalin.NETClient.Common.Helpers.Descriptor
{
    /// <summary>
    /// Meta data of a checked out documents source (id, name, path) as it is saved in the registry:
    /// one key per source holding the values SourceType (class identifier of the source), SourceId, Name and Path.
    /// </summary>
    public abstract class CheckedOutDocumentsSourceDescriptor
    {
        protected const string SOURCE_TYPE_VALUE = "SourceType";
        protected const string SOURCE_ID_VALUE = "SourceId";
        protected const string NAME_VALUE = "Name";
        protected const string PATH_VALUE = "Path";

        protected CheckedOutDocumentsSourceDescriptor(Guid sourceId, string name, string path)
        {
            this.SourceId = sourceId;
            this.Name = name;
            this.Path = path;
        }

        public Guid SourceId { get; protected set; }
        public string Name { get; protected set; }
        public string Path { get; protected set; }

        /// <summary>
        /// Registry key (below HKEY_CURRENT_USER) in which the meta data of the source is saved.
        /// </summary>
        public string RegistryKeyWithSourceSettings { get; protected set; }

        public static void SetRegistryKeyIn(CheckedOutDocumentsSourceDescriptor descriptor, string registryKey)
        {
            if (descriptor == null)
            {
                throw new ArgumentNullException(nameof(descriptor));
            }
            descriptor.RegistryKeyWithSourceSettings = registryKey;
        }

        protected static bool ContainsMetaDataOfSourceType(RegistryKey key, string sourceType)
        {
            // The SourceType comparison ignores case. A key without that value reads as null and
            // matches no non-null type.
            return key != null && string.Equals(key.GetValue(SOURCE_TYPE_VALUE) as string, sourceType, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The steps run in this order: check the type, read Name and Path, require a name, then
        /// parse the id and record the key name.
        /// </summary>
        protected static T LoadMetaData<T>(RegistryKey key, string sourceType, Func<Guid, string, string, T> create) where T : CheckedOutDocumentsSourceDescriptor
        {
            if (!ContainsMetaDataOfSourceType(key, sourceType))
            {
                throw new ArgumentException("The registry key holds no meta data of a checked out documents source of this type.", nameof(key));
            }

            string name = key.GetValue(NAME_VALUE) as string;
            string path = key.GetValue(PATH_VALUE) as string;
            // Path may be missing and then stays null, but a missing or empty Name stops loading.
            if (string.IsNullOrEmpty(name))
            {
                throw new InvalidOperationException("The name of the checked out documents source is missing in registry key " + key.Name);
            }

            // Guid.Parse throws FormatException for malformed text and ArgumentNullException when
            // SourceId is missing; a SourceId stored as a non-string value fails the string cast.
            T descriptor = create(Guid.Parse((string)key.GetValue(SOURCE_ID_VALUE)), name, path);
            // RegistryKey.Name is the full path including the hive name.
            descriptor.RegistryKeyWithSourceSettings = key.Name;
            return descriptor;
        }

        protected static void SaveMetaData(RegistryKey key, CheckedOutDocumentsSourceDescriptor descriptor, string sourceType)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (descriptor == null)
            {
                throw new ArgumentNullException(nameof(descriptor));
            }

            key.SetValue(SOURCE_TYPE_VALUE, sourceType);
            // The id is written in Guid's default format, which Guid.Parse reads back.
            key.SetValue(SOURCE_ID_VALUE, descriptor.SourceId.ToString());
            // A null Name or Path is stored as an empty string; LoadMetaData rejects an empty
            // Name.
            key.SetValue(NAME_VALUE, descriptor.Name ?? string.Empty);
            key.SetValue(PATH_VALUE, descriptor.Path ?? string.Empty);
        }
    }
}
