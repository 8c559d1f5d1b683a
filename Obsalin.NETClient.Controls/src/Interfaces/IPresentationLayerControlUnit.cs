/*
 * Disposable, change-notifying unit with which presentation layer controls are registered and
 * unregistered; IPresentationLayerControl exposes a setter of this type.
 */
using System;
using System.ComponentModel;

using Obsalin.NETClient.Controls.Common.Interfaces.View;

namespace Obsalin.NETClient.Controls.Interfaces
{
  public interface IPresentationLayerControlUnit : INotifyPropertyChanged, IDisposable
  {
    void RegisterControl(IPresentationLayerControl control);

    void UnRegisterControl(IPresentationLayerControl control);
  }
}
