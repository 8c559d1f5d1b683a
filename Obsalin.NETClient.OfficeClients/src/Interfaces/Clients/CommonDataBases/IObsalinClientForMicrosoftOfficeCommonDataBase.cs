using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.OfficeClients.Interfaces.Clients.CommonDataBases
{
    /// <summary>
    /// The data a client shares between its views: its business layer.
    /// </summary>
    public interface IObsalinClientForMicrosoftOfficeCommonDataBase
    {
        IBusinessLayer BusinessLayer { get; }
    }
}
