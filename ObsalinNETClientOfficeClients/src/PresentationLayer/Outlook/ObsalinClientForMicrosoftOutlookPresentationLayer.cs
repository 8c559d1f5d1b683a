using Obsalin.NETClient.Business.Services;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Outlook;
using Obsalin.NETClient.Common.Helpers.TasksBase;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions;
using Obsalin.NETClient.Controls.Common.Tasks;
using Obsalin.NETClient.OutlookStoresManagement.Viewmodel;
using Obsalin.NETClient.Options.Functions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using OutlookInterop = Microsoft.Office.Interop.Outlook;

namespace Obsalin.NETClient.OfficeClients.PresentationLayer.Outlook
{
  /// <summary>
  ///   The presentation layer of the outlook client. Outlook has one OBSALIN client for all its windows, so the layer
  ///   stands under no window handle. Its controls store provides the selected mails to the functions; once connected
  ///   to the archive, it starts the automatic archiving of the outlook folders saved in the user's options.
  /// </summary>
  public class ObsalinClientForMicrosoftOutlookPresentationLayer : ObsalinClientForMicrosoftOfficePresentationLayer
  {
    public ObsalinClientForMicrosoftOutlookPresentationLayer( DocumentService documentServices )
      : base( IntPtr.Zero, documentServices )
    {
      ControlsStore = new ObsalinClientForMicrosoftOutlookControlsStore();
      ArchivManagementViewModel.AdditionalProperties[OpenMailEntryForViewFunction.MAIL_ENTRIES_PROVIDER] = ControlsStore;

      BusinessLayer.DataBase.PropertyChanged += DataBase_PropertyChanged;

      if ( ArchivManagementViewModel.FunctionsManager.GetFunction<EditApplicationConfigurationFunction>()?.Layout is ObsalinClientForMicrosoftOfficeOptionLayout optionLayout )
      {
        optionLayout.AutomaticallyMailArchivingManagement = () => AutomaticallyMailArchivingManagementViewModel;
      }
    }

    public ObsalinClientForMicrosoftOutlookControlsStore ControlsStore { get; private set; }

    /// <summary>
    ///   Gets the management of the outlook folders whose mails are archived automatically, once connected.
    /// </summary>
    public AutomaticallyMailArchivingManagementViewModel AutomaticallyMailArchivingManagementViewModel { get; private set; }

    private void DataBase_PropertyChanged( object sender, PropertyChangedEventArgs e )
    {
      if ( e.PropertyName != nameof( IDataBase.IXConnection ) || BusinessLayer.DataBase.IXConnection == null )
      {
        return;
      }

      try
      {
        var content = BusinessLayer.DataBase.IXConnection.Content;
        var settings = BusinessLayer.OptionsServices?.OptionValue?.GetValue( ObsalinOptions.MapiFolderAutomaticallyMailsArchivingSettings ) as List<MapiFolderAutomaticallyMailsArchivingSettingsMetaData>;

        AutomaticallyMailArchivingManagementViewModel?.Dispose();
        AutomaticallyMailArchivingManagementViewModel = new AutomaticallyMailArchivingManagementViewModel();
        AutomaticallyMailArchivingManagementViewModel.Initialize( BusinessLayer, settings, content.RootFolder, new ArchiveFolderSelectionDialog( BusinessLayer ),
          id => content.GetFolder( id ), ( mapiFolder, mail, archiveFolder, path ) => ArchiveMail( (OutlookInterop.MailItem)mail, archiveFolder, path ), BusinessLayer.DataBase.OutlookApp );
      }
      catch ( Exception exp )
      {
        this.LogError( "While starting the automatic archiving of outlook folders an error has occured.", exp );
      }
    }

    /// <summary>
    ///   Files a mail into the archive folder, below the folders of the dynamic path ("¶"-separated), which are created
    ///   where missing.
    /// </summary>
    private void ArchiveMail( OutlookInterop.MailItem mail, FWFolder archiveFolder, string dynamicArchivePath )
    {
      var destination = archiveFolder;
      foreach ( var folderName in ( dynamicArchivePath ?? string.Empty ).Split( '¶' ).Select( name => name.Trim() ).Where( name => name.Length > 0 ) )
      {
        destination = CreateArchiveFolderInArchiveTask.GetOrCreateFolder( destination, folderName, BusinessLayer.OptionsServices.OptionValue.DefaultStructureDocMask.id, BusinessLayer );
      }

      var task = new ArchivingMsgItemByIDFromMAPIFolderTask( mail.EntryID, destination.Id, false, BusinessLayer );
      task.Execute();
      if ( task.ExecutionState != ExecutionState.Success && task.ExecutionState != ExecutionState.Completed )
      {
        throw new InvalidOperationException( task.Description );
      }
    }

    public override void Dispose()
    {
      BusinessLayer.DataBase.PropertyChanged -= DataBase_PropertyChanged;
      AutomaticallyMailArchivingManagementViewModel?.Dispose();
      AutomaticallyMailArchivingManagementViewModel = null;
      ControlsStore?.Dispose();
      ControlsStore = null;
      base.Dispose();
    }
  }
}
