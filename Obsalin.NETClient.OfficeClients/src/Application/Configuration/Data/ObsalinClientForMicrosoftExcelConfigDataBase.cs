/*
 * Fixes the Excel host, its name "Excel", its main window class name and the namespace of its task
 * pane items on top of the shared Office configuration.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.OfficeClients.Application.Configuration.Data
{
    /// <summary>
    /// The configuration of the client of Microsoft Excel.
    /// </summary>
    public class ObsalinClientForMicrosoftExcelConfigDataBase : ObsalinClientForMicrosoftOfficeConfigDataBase
    {
        public ObsalinClientForMicrosoftExcelConfigDataBase(OfficeApplicationVersion officeApplicationVersion)
            : base(OfficeApplication.Excel, "Excel", officeApplicationVersion, "XLMAIN")
        {
            this.ApplicationTaskPanesIntegrationItemsNamespace = "Obsalin.NETClient.Excel2016.Common.ADXExcelTaskPanesCollectionItems";
        }
    }
}
