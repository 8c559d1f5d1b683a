using System.Threading.Tasks;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Common.Services;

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
            var archiveTree = this._presentationLayer.ArchivManagementViewModel?.ArchiveTreeViewModel;

            return request != null && archiveTree != null && archiveTree.GoTo(request);
        }

        public Task<bool> GoToArchiveEntryAsync(GoToRequest request)
        {
            return Task.FromResult(this.GoToArchiveEntry(request));
        }
    }
}
