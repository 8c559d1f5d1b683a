/*
 * The local checkout locations of the connected archive. The application's own checkout directory
 * is the main source; further locations are kept as descriptors under the sources' registry key of
 * the archive (Windows-client, DMS-desktop and custom ones) and each gets the source object of its
 * kind. Sources can be added, removed, activated, deactivated and read again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Microsoft.Win32;
using Obsalin.NETClient.Common.CheckOut.DocumentSources;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Descriptor;
using Obsalin.NETClient.Common.Helpers.Provider;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Manager;
using Obsalin.NETClient.Common.Interfaces.Documents.Sources;

namespace Obsalin.NETClient.Business.Manager
{
    /// <summary>
    /// _registry holds the descriptors in order, and _instances maps each SourceId to its live
    /// source. SourcesInstances joins the two in registry order. AddSource and RemoveSource need
    /// the metadata provider, which is first created by Initialize through LoadSources.
    /// </summary>
    public class CheckedOutDocumentsSourcesManager : ICheckedOutDocumentsSourcesManager
    {
        #region Felder
        private readonly CheckOutDocumentsSourcesRegistry _registry = new CheckOutDocumentsSourcesRegistry();
        /// <summary>
        /// The main source is keyed by Guid.Empty; every other source is keyed by its descriptor's
        /// SourceId.
        /// </summary>
        private readonly Dictionary<Guid, ICheckedOutDocumentsSource> _instances = new Dictionary<Guid, ICheckedOutDocumentsSource>();
        private CheckedOutDocumentsSourceDescriptor _mainSource;
        private CheckedOutDocumentsSourcesMetaDataProvider _metaDataProvider;
        #endregion

        #region Events
        public event EventHandler<NotifyCollectionChangedEventArgs> SourcesListChanged;
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        public bool IsDisposed { get; private set; }
        public bool IsInitialized { get; private set; }
        public IBusinessLayer BusinessLayer { get; private set; }
        public string SourcesSettingsRootRegistryKey { get; private set; }
        public ReadOnlyCollection<CheckedOutDocumentsSourceDescriptor> Sources => _registry.CheckedOutDocumentsSources;
        /// <summary>
        /// Builds a new list on each access, in registry order, skipping descriptors that have no
        /// instance.
        /// </summary>
        public ReadOnlyCollection<ICheckedOutDocumentsSource> SourcesInstances => Sources.Where(d => _instances.ContainsKey(d.SourceId)).Select(d => _instances[d.SourceId]).ToList().AsReadOnly();
        #endregion

        #region Methoden
        public void Initialize(IBusinessLayer businessLayer, IXServer connectedIXServer, string initialAppCheckedOutDir)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
            BusinessLayer = businessLayer ?? throw new ArgumentNullException(nameof(businessLayer));
            if (connectedIXServer == null)
            {
                throw new ArgumentNullException(nameof(connectedIXServer));
            }

            // For example, a main root key "Software\App" and archive "Arch" give
            // "Software\App\CheckedOutDocumentsSources\Arch", which LoadSources opens under
            // HKEY_CURRENT_USER.
            SourcesSettingsRootRegistryKey = $"{businessLayer.DataBase.ApplicationMainRootRegistryKey}\\CheckedOutDocumentsSources\\{connectedIXServer.ArchiveName}";

            // Registered before LoadSources, so the main source comes first in Sources and
            // SourcesInstances. It is the only descriptor AddInstance marks as IsMainSource.
            _mainSource = new CustomCheckedOutDocumentsSourceDescriptor(Guid.Empty, connectedIXServer.ArchiveName, initialAppCheckedOutDir);
            AddInstance(_mainSource);
            LoadSources();
            IsInitialized = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsInitialized)));
        }

        public ICheckedOutDocumentsSource GetMainCheckedOutDocumentsSource()
        {
            // Null before Initialize or after Dispose, because the instance lookup then fails or
            // there is no main descriptor.
            return _mainSource != null && _instances.TryGetValue(_mainSource.SourceId, out var source) ? source : null;
        }

        /// <summary>
        /// The instance is created before the metadata is saved. If AddInstance throws, for example
        /// because a Windows-client profile is missing, nothing is stored and no event is raised.
        /// </summary>
        public void AddSource(CheckedOutDocumentsSourceDescriptor sourceDescriptor)
        {
            AddInstance(sourceDescriptor);
            _metaDataProvider.SaveSourceMetaData(sourceDescriptor);
            SourcesListChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, sourceDescriptor));
        }

        public void RemoveSource(CheckedOutDocumentsSourceDescriptor sourceDescriptor)
        {
            // A null descriptor is refused with the same exception as the main source.
            if (sourceDescriptor == null || sourceDescriptor.SourceId == _mainSource?.SourceId)
            {
                throw new InvalidOperationException("The main source of checked-out documents can't be removed.");
            }
            _registry.Remove(sourceDescriptor);
            if (_instances.TryGetValue(sourceDescriptor.SourceId, out var instance))
            {
                instance.Dispose();
                _instances.Remove(sourceDescriptor.SourceId);
            }
            _metaDataProvider.RemoveSourceMetaData(sourceDescriptor);
            SourcesListChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, sourceDescriptor));
        }

        /// <summary>
        /// Unknown descriptors and sources already in the requested state are ignored. No
        /// SourcesListChanged is raised here or in DeActivateSource.
        /// </summary>
        public void ActivateSource(CheckedOutDocumentsSourceDescriptor sourceToActivateDescriptor)
        {
            if (sourceToActivateDescriptor != null && _instances.TryGetValue(sourceToActivateDescriptor.SourceId, out var source) && !source.IsActive)
            {
                source.Activate();
            }
        }

        public void DeActivateSource(CheckedOutDocumentsSourceDescriptor sourceToDeActivateDescriptor)
        {
            if (sourceToDeActivateDescriptor != null && _instances.TryGetValue(sourceToDeActivateDescriptor.SourceId, out var source) && source.IsActive)
            {
                source.DeActivate();
            }
        }

        public bool ExistsSource(CheckedOutDocumentsSourceDescriptor sourceDescriptor) => _registry.Contains(sourceDescriptor);

        public bool ExistsSourceName(string sourceName) => _registry.ExistsSourceName(sourceName);

        public bool ExistsSourcePath(string sourcePath) => _registry.ExistsSourcePath(sourcePath);

        public void Refresh()
        {
            // Every source except the main one is dropped and disposed, then reloaded from the
            // registry. The main source keeps its instance, and a single Reset notifies listeners.
            foreach (var descriptor in Sources.Where(d => d != _mainSource).ToList())
            {
                _registry.Remove(descriptor);
                _instances[descriptor.SourceId].Dispose();
                _instances.Remove(descriptor.SourceId);
            }
            LoadSources();
            SourcesListChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        // Reads the sources' descriptors under the registry key of the archive and creates their sources.
        private void LoadSources()
        {
            // Creates the archive's key if it is missing, so the provider always finds it. The
            // returned handle is only needed for creation and is closed at once.
            Registry.CurrentUser.CreateSubKey(SourcesSettingsRootRegistryKey).Dispose();
            // A new provider is made on each load and replaces the earlier one used by AddSource
            // and RemoveSource.
            _metaDataProvider = new CheckedOutDocumentsSourcesMetaDataProvider(SourcesSettingsRootRegistryKey);
            // The Windows-client descriptor comes first, then DMS-desktop, then the custom ones.
            // Any of these that is null is skipped.
            var descriptors = new CheckedOutDocumentsSourceDescriptor[] { _metaDataProvider.GetObsalinWindowsClientSourceMetaData(), _metaDataProvider.GetDmsDesktopSourceMetaData() };
            foreach (var descriptor in descriptors.Concat(_metaDataProvider.GetCustomDefinedSourcesMetaData()).Where(d => d != null))
            {
                // A source that fails to load is logged and skipped, so the remaining ones still
                // load. AddInstance registers nothing before it succeeds.
                try
                {
                    AddInstance(descriptor);
                }
                catch (Exception ex)
                {
                    this.LogError($"The checked-out documents source {descriptor.Name} could not be loaded.", ex);
                }
            }
        }

        // The source of the descriptor's kind; a Windows-client source reads the checkout directory of the profile its descriptor names as path.
        private void AddInstance(CheckedOutDocumentsSourceDescriptor descriptor)
        {
            // Only the Windows-client source's Initialize result is checked. When it fails, the
            // source is not registered.
            CheckedOutDocumentsSource source;
            if (descriptor is ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor)
            {
                var windowsClientSource = new WindowsClientCheckedOutDocumentsSource();
                if (!windowsClientSource.Initialize(descriptor.SourceId, BusinessLayer, descriptor.Name, descriptor.Path))
                {
                    throw new InvalidOperationException($"The Windows client profile {descriptor.Path} was not found.");
                }
                source = windowsClientSource;
            }
            else if (descriptor is DmsDesktopCheckedOutDocumentsSourceDescriptor)
            {
                var dmsSource = new DMSCheckedOutDocumentsSource();
                dmsSource.Initialize(descriptor.SourceId, BusinessLayer, descriptor.Name, descriptor.Path);
                source = dmsSource;
            }
            else
            {
                var customSource = new CustomCheckedOutDocumentsSource();
                customSource.Initialize(descriptor.SourceId, BusinessLayer, descriptor.Name, descriptor.Path);
                source = customSource;
            }
            // Compared by reference, so only the descriptor created in Initialize is marked as
            // main, even if another descriptor shares its id.
            source.IsMainSource = descriptor == _mainSource;
            // Registration comes last, so a throwing Initialize leaves no half-registered source.
            _registry.Add(descriptor);
            // The indexer replaces any instance already stored under the same id.
            _instances[descriptor.SourceId] = source;
        }

        /// <summary>
        /// Repeated calls do nothing. Every instance is disposed, the main one included, and no
        /// SourcesListChanged is raised.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            foreach (var source in _instances.Values)
            {
                source.Dispose();
            }
            _instances.Clear();
            _registry.Dispose();
            IsDisposed = true;
        }
        #endregion
    }
}
