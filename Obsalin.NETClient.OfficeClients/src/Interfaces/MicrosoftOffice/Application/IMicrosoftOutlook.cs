namespace Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application
{
    /// <summary>
    /// Microsoft Outlook as the client sees it.
    /// </summary>
    public interface IMicrosoftOutlook
    {
        /// <summary>
        /// Shows the OBSALIN folder, whose view holds the archive tree, in outlook's main window.
        /// </summary>
        void ShowObsalinFolder();
    }
}
