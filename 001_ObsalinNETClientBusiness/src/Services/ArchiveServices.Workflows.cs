using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Workflows.Services;

namespace Obsalin.NETClient.Business.Services
{
    public partial class ArchiveServices
    {
        private IWorkflowService workflowService;
        private IArchiveEntryViewOptionsService archiveEntryViewOptionsService;

        public IWorkflowService WorkflowService
        {
            get
            {
                if (workflowService == null)
                    workflowService = new WorkflowService { BusinessLayer = BusinessLayer };
                return workflowService;
            }
        }

        public IArchiveEntryViewOptionsService ArchiveEntryViewOptionsService
        {
            get
            {
                if (archiveEntryViewOptionsService == null)
                {
                    var service = new ObsalinClientInfoViewOptionsService { BusinessLayer = BusinessLayer };
                    // Starts loading the client infos of the connected archive in the background.
                    if (BusinessLayer?.DataBase?.IXConnection != null)
                        service.Initialize();
                    archiveEntryViewOptionsService = service;
                }
                return archiveEntryViewOptionsService;
            }
        }

        private void DisposeWorkflowServices()
        {
            (workflowService as System.IDisposable)?.Dispose();
            archiveEntryViewOptionsService?.Dispose();
            workflowService = null;
            archiveEntryViewOptionsService = null;
        }
    }
}
