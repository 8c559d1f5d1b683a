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
                    archiveEntryViewOptionsService = service;
                }
                return archiveEntryViewOptionsService;
            }
        }
    }
}
