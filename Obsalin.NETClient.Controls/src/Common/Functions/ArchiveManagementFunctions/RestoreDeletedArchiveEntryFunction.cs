/*
 * Restores deleted archive entries of the current selection on the index server, one entry at a
 * time. InternalCanExecute enables the function when the selection holds at least one deleted
 * entry and no root folder, and the business and database layers are there. InternalExecute
 * refreshes each entry, skips entries that are not deleted with an info message, and calls
 * restoreSord for the rest. Every entry ends in one Executed event: the restored entry, null for a
 * skipped one, or the exception. A failing entry does not stop the loop.
 */
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.StaticData;
using EloixClient.IndexServer;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

using Function = Obsalin.NETClient.Controls.Common.Functions.Function;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
  public class RestoreDeletedArchiveEntryFunction : Function
  {
    public static readonly Guid FUNCTION_GUID = new Guid("6034362B-5181-49BA-B5D8-760CAC57E928");

    public RestoreDeletedArchiveEntryFunction()
    {
      ObsalinFunction = FunctionsHelper.UnDelete;
      Name = Messages.Restore;
      GUID = FUNCTION_GUID;
      ToolTip = string.Empty;
      Command = ArchiveManagementCommands.RestoreElement;
    }

    public override ImageSource Icon
    {
      get
      {
        if (icon == null)
        {
          Icon = StaticData.Images.Wiederherstellen16;
        }
        return icon;
      }
    }

    protected override bool InternalCanExecute(object args)
    {
      bool canExecute = false;
      // Arguments may bring their own provider; unlike GetFunctionExecutionDataProvider, a
      // FunctionExecutionEventArgs is not unwrapped here.
      IFunctionExecutionDataProvider functionExecutionDataProvider = args as IFunctionExecutionDataProvider;

      if (functionExecutionDataProvider == null)
        functionExecutionDataProvider = FunctionExecutionDataProvider;

      // A null or empty selection gives false, which also keeps the loop below from running.
      bool isSelected = functionExecutionDataProvider != null && functionExecutionDataProvider.SelectedArchiveEntriesProvider != null && functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords() != null && functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords().Count > 0;
      bool businessLayerAvailable = functionExecutionDataProvider != null && functionExecutionDataProvider.BusinessLayer != null;
      bool dataBaseCoreLayerAvailaeble = functionExecutionDataProvider != null && functionExecutionDataProvider.DataBaseLayer != null && functionExecutionDataProvider.DataBaseLayer.IXConnection != null;

      bool isRootFolderSelected = false;
      bool isDeleted = false;
      if (isSelected)
      {
        // The root anywhere in the selection disables the function, even after a deleted entry was
        // seen. One deleted entry is enough: for {deleted A, live B} the result is true, and B is
        // later skipped with a message.
        foreach (FWSord fWSord in functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords())
        {
          if (fWSord.Id == SordIdSpecialValues.ROOT)
          {
            isRootFolderSelected = true;
            break;
          }
          else if (fWSord.Core.deleted)
          {
            isDeleted = true;
          }
        }
      }

      if (isSelected && businessLayerAvailable && dataBaseCoreLayerAvailaeble && isDeleted && !isRootFolderSelected)
      {
        canExecute = true;
      }
      return canExecute;
    }

    protected override void InternalExecute(object args)
    {
      IFunctionExecutionDataProvider functionExecutionDataProvider = args as IFunctionExecutionDataProvider;

      if (functionExecutionDataProvider == null)
        functionExecutionDataProvider = FunctionExecutionDataProvider;

      // Failures before the loop, such as a missing provider or selection provider, end in the
      // outer catch with a general message and no Executed event.
      try
      {
        ObservableCollection<FWSord> selectedSords = functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords();
        if (selectedSords != null)
        {
          foreach (FWSord selectedSord in selectedSords)
          {
            FWSord restoredSord = null;
            try
            {
              // Refreshing first makes the deleted flag reflect the server, so an entry restored
              // elsewhere since loading is skipped here.
              selectedSord.Refresh();
              if (!selectedSord.Core.deleted)
              {
                string errorMessage = string.Format(Messages.Message_RestoringOfNoneDeletedElementNotPossible, selectedSord.Name);
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.RestoreNotPossible, errorMessage, MessageBoxImage.Asterisk, false);
                // Raised with null so listeners still get one event per selected entry.
                OnExecuted(new FunctionEventArgs(this, restoredSord));
                continue;
              }
              
              RestoreOptions restoreOptions = new RestoreOptions();
              restoreOptions.singleObject = false;
              ((IXServicePortIFAuth)functionExecutionDataProvider.DataBaseLayer.IXConnection.Ix).restoreSord(selectedSord.Id.ToString(), restoreOptions);

              // Refreshed again so listeners get the entry as it is after the restore.
              selectedSord.Refresh();
              restoredSord = selectedSord;

              OnExecuted(new FunctionEventArgs(this, restoredSord));
            }
            catch (Exception ex)
            {
              // A per-entry failure is logged, reported to listeners and the user, and the loop
              // goes on with the next entry.
              this.LogError(string.Format("Restoring of deleted {0} archive entry with {1} id failed.", selectedSord.Name, selectedSord.Id), ex);
              OnExecuted(new FunctionEventArgs(this, ex));
              string errorMessage = string.Format(Messages.RestoringDeletedArchiveElementFailedBecauseOfFollowingFailure, selectedSord.Name, ex.Message);
              CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.RestoringFailed, errorMessage, MessageBoxImage.Hand, false);
            }
          }
        }
      }
      catch (Exception ex)
      {
        this.LogError("While restoring of deleted archive entries an error has occured.", ex);
        CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.RestoringFailed, Messages.RestoringOfDeletedElementFailedBecauseOfAFailure, MessageBoxImage.Hand, false);
      }
    }

    protected override void Dispose(bool isDisposing)
    {
      IsDisposed = true;
    }
  }
}
