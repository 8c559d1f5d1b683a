namespace Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Document
{
    /// <summary>
    /// A document opened in an Office host.
    /// </summary>
    public interface IOfficeDocument
    {
        /// <summary>
        /// The host's document object.
        /// </summary>
        object Core { get; }

        bool IsChangedEventIssueEnabled { get; set; }

        void Save();
    }
}
