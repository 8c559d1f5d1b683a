/*
 * Contract for a disposable search control that reports property changes and holds a collection of
 * search extension controls. An extension can be looked up or selected by its Guid, or selected by
 * passing the instance.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Interfaces.Extensions;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
  public interface ISearchControl : IDisposable, INotifyPropertyChanged
  {
    Visibility Visibility { get; set; }
    bool IsDisposed { get; }
    bool IsInitialized { get; }
    IBusinessLayer BusinessLayer { get; }
    
    ObservableCollection<ISearchExtensionControl> SearchExtensions { get; }
    
    void Clear();
    /// <summary>
    /// Takes the same two types that the BusinessLayer and SearchExtensions getters return.
    /// </summary>
    void Initialize(IBusinessLayer businessLayer, ObservableCollection<ISearchExtensionControl> searchExtensions);
    ISearchExtensionControl GetSearchExtension(Guid extensionId);
    void SelectSearchExtension(Guid extensionId);
    void SelectSearchExtension(ISearchExtensionControl searchExt);
  }
}
