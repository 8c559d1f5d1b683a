using System.Collections.Generic;
using AddinExpress.MSO;
using Obsalin.NETClient.OfficeClients.Manager;

namespace Obsalin.NETClient.OfficeClients.Interfaces.ADXAddIn
{
    /// <summary>
    /// The add-in module of an Office host.
    /// </summary>
    public interface IADXOfficeAddin
    {
        ADXAddinModule AddInModule { get; }

        List<ADXRibbonTab> RibbonTabs { get; }

        BusinessSolutionRibbonManager BusinessSolutionRibbonManager { get; }
    }
}
