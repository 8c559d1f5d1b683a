/*
 * Fixes the Word host, its name "Word", its main window class name and the namespace of its task
 * pane items on top of the shared Office configuration.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.OfficeClients.Application.Configuration.Data
{
    /// <summary>
    /// The configuration of the client of Microsoft Word.
    /// </summary>
    public class ObsalinClientForMicrosoftWordConfigDataBase : ObsalinClientForMicrosoftOfficeConfigDataBase
    {
        public ObsalinClientForMicrosoftWordConfigDataBase(OfficeApplicationVersion officeApplicationVersion)
            : base(OfficeApplication.Word, "Word", officeApplicationVersion, "OpusApp")
        {
            this.ApplicationTaskPanesIntegrationItemsNamespace = "Obsalin.NETClient.Word2016.Common.ADXWordTaskPanesCollectionItems";
        }
    }
}
