using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.OutlookStoresManagement.Interfaces;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.OfficeClients.PresentationLayer.Outlook
{
  /// <summary>
  ///   Lets the user choose the archive folder that an outlook folder's mails are archived into, in 004's archive-entry
  ///   selection window over the archive's folders.
  /// </summary>
  public class ArchiveFolderSelectionDialog : IArchiveFolderSelectionDialog
  {
    private readonly IBusinessLayer _businessLayer;

    public ArchiveFolderSelectionDialog( IBusinessLayer businessLayer )
    {
      _businessLayer = businessLayer;
    }

    public FWFolder SelectedArchiveFolder { get; private set; }

    public bool? ShowDialog()
    {
      var rootFolder = _businessLayer.DataBase.IXConnection.Content.RootFolder;
      var viewModel = new ArchiveTreeViewModel( rootFolder, false, false, true, ArchiveFolderEntriesLoadingModes.OnlyFolders, _businessLayer );
      var window = new ArchiveEntrySelectionWindow
      {
        BusinessLayer = _businessLayer,
        WindowTitle = Messages.SelectArchiveEntry,
        ArchiveTreeViewModel = viewModel
      };
      viewModel.LoadArchiveEntries();
      CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner( window );

      var result = window.ShowDialog();
      SelectedArchiveFolder = result == true ? viewModel.SelectedArchiveEntry?.Core as FWFolder : null;
      return result;
    }
  }
}
