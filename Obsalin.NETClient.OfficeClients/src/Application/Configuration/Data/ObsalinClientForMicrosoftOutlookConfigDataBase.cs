/*
 * Fixes the Outlook host, its name "Outlook", its main window class name and the namespace of its
 * form integration items on top of the shared Office configuration.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.OfficeClients.Application.Configuration.Data
{
    /// <summary>
    /// The configuration of the client of Microsoft Outlook.
    /// </summary>
    public class ObsalinClientForMicrosoftOutlookConfigDataBase : ObsalinClientForMicrosoftOfficeConfigDataBase
    {
        public ObsalinClientForMicrosoftOutlookConfigDataBase(OfficeApplicationVersion officeApplicationVersion)
            : base(OfficeApplication.Outlook, "Outlook", officeApplicationVersion, "rctrl_renwnd32")
        {
            this.ApplicationTaskPanesIntegrationItemsNamespace = "Obsalin.NETClient.Outlook2016.Common.ADXOlFormIntegrationItems";
        }
    }
}
