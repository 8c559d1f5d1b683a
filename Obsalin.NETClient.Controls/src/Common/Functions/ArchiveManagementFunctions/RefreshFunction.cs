/*
 * Gathers the archive entries to refresh and hands them to listeners through the Executed event;
 * the refreshing itself is left to those listeners. The entries come from the arguments when they
 * are a sequence of FWSord, else from the selection of the function's data provider, else the list
 * stays empty. The base Function.Execute calls InternalExecute, so the disposal and
 * running-function bookkeeping there wrap every call.
 */
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.StaticData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using Function = Obsalin.NETClient.Controls.Common.Functions.Function;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
  public class RefreshFunction : Function
  {
    public static readonly Guid FUNCTION_GUID = new Guid("1B29151E-F6A7-40F1-8E7C-E892F1A5E716");

    public RefreshFunction()
    {
      ObsalinFunction = FunctionsHelper.Refresh;
      Name = Messages.Actualize;
      GUID = FUNCTION_GUID;
      ToolTip = string.Empty;
      Command = ArchiveManagementCommands.Refresh;
    }

    public override ImageSource Icon
    {
      get
      {
        // The icon is set through the property on first read and kept in the base field, so the
        // image is looked up only once.
        if (icon == null)
        {
          Icon = StaticData.Images.Aktualisieren16;
        }
        return icon;
      }
    }

    protected override bool InternalCanExecute(object args)
    {
      // Always executable: with neither source the event still fires, carrying an empty
      // collection.
      return true;
    }

    protected override void InternalExecute(object args)
    {
      ObservableCollection<FWSord> sords = new ObservableCollection<FWSord>();

      bool sordsAsArguments = args is IEnumerable<FWSord>;
      bool sordsUsedFromArchiveTabContent = FunctionExecutionDataProvider?.SelectedArchiveEntriesProvider?.GetSelectedSords() != null;

      if (sordsAsArguments)
      {
        foreach (FWSord sord in (IEnumerable<FWSord>)args)
          sords.Add(sord);
      }
      else if (sordsUsedFromArchiveTabContent)
      {
        // Listeners receive the collection the selection provider returns instead of the empty one
        // built above.
        sords = FunctionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords();
      }

      OnExecuted(new FunctionEventArgs(this, sords));
    }

    protected override void Dispose(bool isDisposing)
    {
      IsDisposed = true;
    }
  }
}
