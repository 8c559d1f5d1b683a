using System.Threading.Tasks;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Common.Services;
using Obsalin.NETClient.OfficeClients.PresentationLayer.Outlook;

namespace Obsalin.NETClient.OfficeClients.PresentationLayer
{
    /// <summary>
    /// Goes to an archive entry in the archive tree of a window's archive management.
    /// </summary>
    public class ArchiveGoToService : IGoToService
    {
        private readonly ObsalinClientForMicrosoftOfficePresentationLayer _presentationLayer;

        public ArchiveGoToService(ObsalinClientForMicrosoftOfficePresentationLayer presentationLayer)
        {
            this._presentationLayer = presentationLayer;
        }

        public bool GoToArchiveEntry(GoToRequest request)
        {
            // in outlook, the archive tree shows in the OBSALIN folder, whose view creates it when first shown
            (this._presentationLayer as ObsalinClientForMicrosoftOutlookPresentationLayer)?.MicrosoftOutlook?.ShowObsalinFolder();
            var archiveTree = this._presentationLayer.ArchivManagementViewModel?.ArchiveTreeViewModel;

            if (request == null || archiveTree == null || !archiveTree.GoTo(request))
            {
                return false;
            }

            return true;
        }

        public Task<bool> GoToArchiveEntryAsync(GoToRequest request)
        {
            return Task.FromResult(this.GoToArchiveEntry(request));
        }
    }
}
