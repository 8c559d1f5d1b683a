using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.OfficeClients.Functions;
using Obsalin.NETClient.OutlookStoresManagement.Interfaces;

namespace Obsalin.NETClient.OfficeClients.PresentationLayer.Outlook
{
    /// <summary>
    ///   Lets the user choose the archive folder that an outlook folder's mails are archived into, in the Controls assembly's archive-entry
    ///   selection window over the archive's folders.
    /// </summary>
    public class ArchiveFolderSelectionDialog : IArchiveFolderSelectionDialog
    {
        private readonly IBusinessLayer _businessLayer;

        public ArchiveFolderSelectionDialog(IBusinessLayer businessLayer)
        {
            _businessLayer = businessLayer;
        }

        public FWFolder SelectedArchiveFolder { get; private set; }

        public bool? ShowDialog()
        {
            SelectedArchiveFolder = OfficeClientFunction.SelectArchiveFolder(_businessLayer) as FWFolder;
            return SelectedArchiveFolder != null;
        }
    }
}
