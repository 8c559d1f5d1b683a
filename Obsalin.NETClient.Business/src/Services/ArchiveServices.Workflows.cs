/*
 * Creates the workflow service and the client-info view options service on first read, each bound
 * to the current business layer, and disposes and drops both together.
 */
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Workflows.Services;

namespace Obsalin.NETClient.Business.Services
{
    public partial class ArchiveServices
    {
        private IWorkflowService _workflowService;
        private IArchiveEntryViewOptionsService _archiveEntryViewOptionsService;

        public IWorkflowService WorkflowService
        {
            get
            {
                if (_workflowService == null)
                {
                    // The business layer is taken at creation; assigning BusinessLayer later does
                    // not reach the cached service.
                    _workflowService = new WorkflowService { BusinessLayer = BusinessLayer };
                }
                return _workflowService;
            }
        }

        public IArchiveEntryViewOptionsService ArchiveEntryViewOptionsService
        {
            get
            {
                if (_archiveEntryViewOptionsService == null)
                {
                    var service = new ObsalinClientInfoViewOptionsService { BusinessLayer = BusinessLayer };
                    // Starts loading the client infos of the connected archive in the background.
                    if (BusinessLayer?.DataBase?.IXConnection != null)
                    {
                        // A service created without a connection is cached uninitialized.
                        service.Initialize();
                    }
                    _archiveEntryViewOptionsService = service;
                }
                return _archiveEntryViewOptionsService;
            }
        }

        private void DisposeWorkflowServices()
        {
            (_workflowService as System.IDisposable)?.Dispose();
            _archiveEntryViewOptionsService?.Dispose();
            // Cleared so the next read creates fresh services.
            _workflowService = null;
            _archiveEntryViewOptionsService = null;
        }
    }
}
