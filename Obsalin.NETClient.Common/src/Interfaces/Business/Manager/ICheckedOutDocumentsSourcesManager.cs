/*
 * Keeps the list of local checkout locations as descriptors, with the created source objects
 * alongside, and lets them be added, removed, activated and deactivated. Initialize takes the
 * business layer, the connected server profile and the application's initial checkout directory.
 * GetMainCheckedOutDocumentsSource then yields the main source.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Descriptor;
using Obsalin.NETClient.Common.Interfaces.Documents.Sources;
using log4net;

namespace Obsalin.NETClient.Common.Interfaces.Business.Manager;

public interface ICheckedOutDocumentsSourcesManager : INotifyPropertyChanged, IDisposable
{
    /// <summary>
    /// Carries standard collection-change arguments, so handlers can tell added sources from
    /// removed ones.
    /// </summary>
    event EventHandler<NotifyCollectionChangedEventArgs> SourcesListChanged;

    //Whether this instance is disposed or not
    bool IsDisposed { get; }
        
    //Whether this instance is initialized or not
    bool IsInitialized { get; }

    IBusinessLayer BusinessLayer { get; }

    //Where all sources' settings are stored on  pc.
    string SourcesSettingsRootRegistryKey { get; }

    /// <summary>
    /// Both lists are read-only views, so changes go through AddSource, RemoveSource and the
    /// activation methods.
    /// </summary>
    ReadOnlyCollection<CheckedOutDocumentsSourceDescriptor> Sources { get; }
    ReadOnlyCollection<ICheckedOutDocumentsSource> SourcesInstances { get; }

    void Initialize(IBusinessLayer businessLayer, IXServer connectedIXServer, string initialAppCheckedOutDir);

    ICheckedOutDocumentsSource GetMainCheckedOutDocumentsSource();

    void AddSource(CheckedOutDocumentsSourceDescriptor sourceDescriptor);
    void RemoveSource(CheckedOutDocumentsSourceDescriptor sourceDescriptor);

    void ActivateSource(CheckedOutDocumentsSourceDescriptor sourceToActivateDescriptor);
    void DeActivateSource(CheckedOutDocumentsSourceDescriptor sourceToDeActivateDescriptor);

    /// <summary>
    /// A source can be checked by descriptor, by name or by path, so a clash on either name or path
    /// can be found before AddSource.
    /// </summary>
    bool ExistsSource(CheckedOutDocumentsSourceDescriptor sourceDescriptor);
    bool ExistsSourceName(string sourceName);
    bool ExistsSourcePath(string sourcePath);

    //Reload all sources
    void Refresh();
}
