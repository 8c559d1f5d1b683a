using Obsalin.NETClient.Business.Services;
using Obsalin.NETClient.OfficeClients.PresentationLayer.Outlook;
using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Obsalin.NETClient.OfficeClients.Application
{
    /// <summary>
    ///   The OBSALIN client in outlook: one presentation layer with its controls store for all of outlook's windows,
    ///   over the common data layer, whose business layer works on the outlook application.
    /// </summary>
    public class ObsalinClientForMicrosoftOutlook : IDisposable
    {
        public ObsalinClientForMicrosoftOutlook(Outlook.Application outlookApplication)
        {
            PresentationLayer = new ObsalinClientForMicrosoftOutlookPresentationLayer(new DocumentService());
            PresentationLayer.BusinessLayer.DataBase.OutlookApp = outlookApplication;
        }

        public ObsalinClientForMicrosoftOfficeCommonDataLayer CommonDataLayer => PresentationLayer?.CommonDataLayer;

        public ObsalinClientForMicrosoftOutlookPresentationLayer PresentationLayer { get; private set; }

        public void Dispose()
        {
            PresentationLayer?.Dispose();
            PresentationLayer = null;
        }
    }
}
