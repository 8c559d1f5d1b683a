/*
 * Fixes the PowerPoint host, its name "PowerPoint", its main window class name and the namespace
 * of its task pane items on top of the shared Office configuration.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.OfficeClients.Application.Configuration.Data
{
    /// <summary>
    /// The configuration of the client of Microsoft PowerPoint.
    /// </summary>
    public class ObsalinClientForMicrosoftPowerPointConfigDataBase : ObsalinClientForMicrosoftOfficeConfigDataBase
    {
        public ObsalinClientForMicrosoftPowerPointConfigDataBase(OfficeApplicationVersion officeApplicationVersion)
            : base(OfficeApplication.PowerPoint, "PowerPoint", officeApplicationVersion, "PPTFrameClass")
        {
            this.ApplicationTaskPanesIntegrationItemsNamespace = "Obsalin.NETClient.PowerPoint2016.Common.ADXPowerPointTaskPanesCollectionItems";
        }
    }
}
