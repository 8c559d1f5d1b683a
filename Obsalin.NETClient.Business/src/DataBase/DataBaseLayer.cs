/*
 * The data base of one running client: a synchronized dictionary of named values that several
 * application domains share by key. The typed properties (application paths, registry keys, the
 * index-server connection, the Outlook host) are entries of the same dictionary under their own
 * names, so they can be read and bound through the string indexer as well.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Microsoft.Office.Interop.Outlook;

namespace Obsalin.NETClient.Business
{
    public class DataBaseLayer : IDataBase
    {
        #region Felder
        /// <summary>
        /// Every read and write of this dictionary happens under _syncRoot. Keys use the default
        /// ordinal, case-sensitive comparer, so "applicationname" and "ApplicationName" are
        /// separate entries.
        /// </summary>
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly object _syncRoot = new object();
        #endregion

        #region Properties
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// True because each member that touches _values takes _syncRoot. A caller can lock
        /// SyncRoot itself to make several Get/Set calls atomic against this class's own
        /// operations.
        /// </summary>
        public bool IsSynchronized => true;
        public object SyncRoot => _syncRoot;

        public string ApplicationName { get => GetValue<string>(nameof(ApplicationName)); set => Set(nameof(ApplicationName), value); }
        public string ApplicationVersion { get => GetValue<string>(nameof(ApplicationVersion)); set => Set(nameof(ApplicationVersion), value); }
        public OfficeApplication HostApplication { get => GetValue<OfficeApplication>(nameof(HostApplication)); set => Set(nameof(HostApplication), value); }
        public string ApplicationTypeName { get => GetValue<string>(nameof(ApplicationTypeName)); set => Set(nameof(ApplicationTypeName), value); }
        public string ApplicationIdentifier { get => GetValue<string>(nameof(ApplicationIdentifier)); set => Set(nameof(ApplicationIdentifier), value); }
        public string ApplicationFilesRootDirectory { get => GetValue<string>(nameof(ApplicationFilesRootDirectory)); set => Set(nameof(ApplicationFilesRootDirectory), value); }
        public string ApplicationCacheDirectory { get => GetValue<string>(nameof(ApplicationCacheDirectory)); set => Set(nameof(ApplicationCacheDirectory), value); }
        public string ApplicationTempFilesDirectory { get => GetValue<string>(nameof(ApplicationTempFilesDirectory)); set => Set(nameof(ApplicationTempFilesDirectory), value); }
        public string OfficeDocumentsOpenedInApplicationForViewTempFilesDirectory { get => GetValue<string>(nameof(OfficeDocumentsOpenedInApplicationForViewTempFilesDirectory)); set => Set(nameof(OfficeDocumentsOpenedInApplicationForViewTempFilesDirectory), value); }
        public string ApplicationDocumentPreviewFilesDirectory { get => GetValue<string>(nameof(ApplicationDocumentPreviewFilesDirectory)); set => Set(nameof(ApplicationDocumentPreviewFilesDirectory), value); }
        public string ApplicationProfilesDirectory { get => GetValue<string>(nameof(ApplicationProfilesDirectory)); set => Set(nameof(ApplicationProfilesDirectory), value); }
        public string ApplicationMainRootRegistryKey { get => GetValue<string>(nameof(ApplicationMainRootRegistryKey)); set => Set(nameof(ApplicationMainRootRegistryKey), value); }
        public string ApplicationWindowStatesRegistryKey { get => GetValue<string>(nameof(ApplicationWindowStatesRegistryKey)); set => Set(nameof(ApplicationWindowStatesRegistryKey), value); }
        public string ApplicationArchivesRegistryKey { get => GetValue<string>(nameof(ApplicationArchivesRegistryKey)); set => Set(nameof(ApplicationArchivesRegistryKey), value); }
        /// <summary>
        /// Unlike the other properties, this dictionary is not an entry of _values. It cannot be
        /// reached through the indexer or Elements, its changes raise no PropertyChanged, and only
        /// the Clear in Dispose touches it under the lock.
        /// </summary>
        public Dictionary<string, string> UserOptionsSettings { get; } = new Dictionary<string, string>();
        public FWConnection IXConnection { get => GetValue<FWConnection>(nameof(IXConnection)); set => Set(nameof(IXConnection), value); }
        /// <summary>
        /// A missing entry, or one holding another type, reads as 0 through GetValue. For example,
        /// a boxed long 5 stored under this name through the indexer is not an int, so it reads as
        /// 0.
        /// </summary>
        public int RootArchiveEntryId { get => GetValue<int>(nameof(RootArchiveEntryId)); set => Set(nameof(RootArchiveEntryId), value); }
        public int SelectedArchiveFolderId { get => GetValue<int>(nameof(SelectedArchiveFolderId)); set => Set(nameof(SelectedArchiveFolderId), value); }
        public Application OutlookApp { get => GetValue<Application>(nameof(OutlookApp)); set => Set(nameof(OutlookApp), value); }
        public OBSALINOutlookBarSections SelectedNavigationBarSection { get => GetValue<OBSALINOutlookBarSections>(nameof(SelectedNavigationBarSection)); set => Set(nameof(SelectedNavigationBarSection), value); }

        /// <summary>
        /// Reading a key that was never set returns null. Writing goes through Set with T = object,
        /// so equality and the change event work the same as for the typed setters.
        /// </summary>
        public object this[string property] { get => Get(property); set => Set(property, value); }

        /// <summary>
        /// A snapshot copy taken under the lock, so callers can enumerate it while other threads
        /// add keys.
        /// </summary>
        public string[] Elements
        {
            get { lock (_syncRoot) return _values.Keys.ToArray(); }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised on the thread that called Set, after the lock is released, and only when the
        /// stored value differs from the previous one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Methoden
        /// <summary>
        /// Null comes back both for a missing key and for a key stored with null; Contains tells
        /// the two apart.
        /// </summary>
        public object Get(string property)
        {
            lock (_syncRoot)
                return _values.TryGetValue(property, out var value) ? value : null;
        }

        /// <summary>
        /// The event is raised after leaving the lock, so handlers run without holding _syncRoot.
        /// Another thread may change the value again in between, so a handler should read the
        /// current value rather than assume the one just set.
        /// </summary>
        public void Set<T>(string property, T value)
        {
            lock (_syncRoot)
            {
                // object.Equals makes a repeated write a no-op with no event. For example,
                // Set("RootArchiveEntryId", 5) twice compares boxed 5 with 5 and returns early.
                // Writing null to a missing key still stores it and raises the event, because
                // TryGetValue fails.
                if (_values.TryGetValue(property, out var old) && Equals(old, value))
                {
                    return;
                }
                _values[property] = value;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        public bool Contains(string property)
        {
            lock (_syncRoot) return _values.ContainsKey(property);
        }

        /// <summary>
        /// After this, every typed property reads as null, 0 or the enum's default value, because
        /// GetValue falls back to default(T) for missing entries.
        /// </summary>
        public void Dispose()
        {
            lock (_syncRoot)
            {
                _values.Clear();
                UserOptionsSettings.Clear();
            }
            // Set outside the lock, after both dictionaries are emptied.
            IsDisposed = true;
        }

        /// <summary>
        /// The pattern test never matches null, so a stored null also yields default(T). For enum
        /// properties that is the member with value 0.
        /// </summary>
        protected T GetValue<T>(string property)
        {
            return Get(property) is T value ? value : default(T);
        }
        #endregion
    }
}
