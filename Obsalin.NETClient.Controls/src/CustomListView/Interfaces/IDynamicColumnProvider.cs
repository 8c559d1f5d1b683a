/*
 * Supplies SfgColumn definitions to an SfgListView. The provider is initialized with the list
 * view, exposes its columns, and raises an event when they change.
 */
using System;
using System.Collections.Generic;

using Obsalin.NETClient.Controls.CustomListView.View;

namespace Obsalin.NETClient.Controls.CustomListView.Interfaces
{
  public interface IDynamicColumnProvider
  {
    ICollection<SfgColumn> Columns { get; }

    bool IsInitialized { get; }

    event EventHandler<EventArgs> ColumnsChanged;

    void Initialize(SfgListView listView);
  }
}
