/*
 * Pastes the archive entries held by the shared CopyPasteArchiveEntriesManager instance into the
 * first selected entry, which serves as the target folder. InternalCanExecute enables the paste
 * when the first selected entry is not a document and is not deleted, the user holds the
 * ToClipboard right for it, the manager holds data and a business layer is present.
 * InternalExecute attaches a handler to the manager's PasteDone event and then calls Paste. When
 * PasteDone fires, the handler detaches itself and raises OnExecuted with the destination folder.
 * Failures are logged and reported through OnExecuted with the exception.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.StaticData;
using EloixClient.IndexServer;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using Function = Obsalin.NETClient.Controls.Common.Functions.Function;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
  public class PasteArchiveEntriesFunction : Function
  {
    public static readonly Guid FUNCTION_GUID = new Guid("88D3594C-DE0D-4FDB-8D58-A46F3909F5D3");
    /// <summary>
    /// Built on the first execute and reused after that. It is kept in a field so the lambda can
    /// detach itself, and so the -=/+= pair in InternalExecute can find the same delegate instance.
    /// </summary>
    protected EventHandler<ArchiveEntryPasteEventArgs> copyPasteManagerPasteDoneEventHandler;

    public PasteArchiveEntriesFunction()
    {
      ObsalinFunction = FunctionsHelper.ToClipboard;
      Name = Messages.Paste;
      GUID = FUNCTION_GUID;
      ToolTip = string.Empty;
      Command = ArchiveManagementCommands.PasteArchiveElements;
    }

    public override ImageSource Icon
    {
      get
      {
        // The image is assigned through the Icon setter only on the first read, while the icon
        // field is still null.
        if (icon == null)
        {
          Icon = StaticData.Images.Paste16;
        }
        return icon;
      }
    }

    protected override bool InternalCanExecute(object args)
    {
      bool canExecute = false;
      // A provider passed in args takes precedence over the function's own
      // FunctionExecutionDataProvider.
      IFunctionExecutionDataProvider functionExecutionDataProvider = args as IFunctionExecutionDataProvider;
      if (functionExecutionDataProvider == null)
        functionExecutionDataProvider = FunctionExecutionDataProvider;
      // Only the first selected entry is checked. For example, the selection [folder, document]
      // passes. The short-circuit order guards against a null provider, a null list and an empty
      // list before index 0 is read.
      bool isSathwaySelected = functionExecutionDataProvider != null && functionExecutionDataProvider.SelectedArchiveEntriesProvider != null && functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords() != null && functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords().Count > 0 && !functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0].IsDocument();
      // This is evaluated only when isSathwaySelected is true, so index 0 exists here.
      bool userHasRight = isSathwaySelected && functionExecutionDataProvider.BusinessLayer != null && functionExecutionDataProvider.BusinessLayer.UserRightServices != null && functionExecutionDataProvider.BusinessLayer.UserRightServices.HasUserRightToExecuteFunctionFor(functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0], FunctionsHelper.ToClipboard);
      bool sathwaySelectedIsDeleted = isSathwaySelected && functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0].Core.deleted;
      bool containsDataForPaste = CopyPasteArchiveEntriesManager.Instance.ContainsDataForPaste();
      bool businessLayerAvailable = functionExecutionDataProvider != null && functionExecutionDataProvider.BusinessLayer != null;

      if (isSathwaySelected && !sathwaySelectedIsDeleted && userHasRight && containsDataForPaste && businessLayerAvailable)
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

      // The selection is copied into a new collection, so later changes to the selection do not
      // change the target used below.
      ObservableCollection<FWSord> selectedSords = functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords();
      ObservableCollection<FWSord> selectedArchiveEntriesList = new ObservableCollection<FWSord>(selectedSords);
      if (selectedArchiveEntriesList != null)
      {
        try
        {

          if (copyPasteManagerPasteDoneEventHandler == null)
          {
            copyPasteManagerPasteDoneEventHandler = (source, e) =>
            {
              try
              {
                // The handler detaches itself before reporting, so a later PasteDone from another
                // paste does not raise OnExecuted for this execution.
                if (copyPasteManagerPasteDoneEventHandler != null)
                {
                  CopyPasteArchiveEntriesManager.Instance.PasteDone -= copyPasteManagerPasteDoneEventHandler;
                }
                OnExecuted(new FunctionEventArgs(this, e.DestinationFolder));
              }
              catch (Exception ex)
              {
                this.LogError("An unexpected error has occured.", ex);
                OnExecuted(new FunctionEventArgs(this, ex));
              }
            };
          }

          // Removing before adding keeps a single subscription, even when the function runs again
          // before the previous PasteDone arrived.
          CopyPasteArchiveEntriesManager.Instance.PasteDone -= copyPasteManagerPasteDoneEventHandler;
          CopyPasteArchiveEntriesManager.Instance.PasteDone += copyPasteManagerPasteDoneEventHandler;

          // The `as` cast yields null when the first entry is not an FWFolder. InternalCanExecute
          // only ensures that it is not a document.
          FWFolder copyToFolder = selectedArchiveEntriesList[0] as FWFolder;

          // The handler is attached before this call, so a PasteDone raised while Paste runs is
          // still received.
          CopyPasteArchiveEntriesManager.Instance.Paste(copyToFolder, functionExecutionDataProvider.BusinessLayer);

        }
        catch (Exception ex)
        {
          this.LogError("While paste of selected archive entries from clipboard into archive an error has occured.", ex);
          OnExecuted(new FunctionEventArgs(this, ex));
        }
      }
    }

    /// <summary>
    /// Only marks the function as disposed.
    /// </summary>
    protected override void Dispose(bool isDisposing)
    {
      IsDisposed = true;
    }
  }
}
