namespace Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application
{
    /// <summary>
    /// Microsoft Outlook as the client sees it.
    /// </summary>
    public interface IMicrosoftOutlook
    {
    }
}
