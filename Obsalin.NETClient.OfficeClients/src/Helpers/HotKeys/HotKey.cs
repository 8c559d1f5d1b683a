namespace Obsalin.NETClient.OfficeClients.Helpers.HotKeys
{
    /// <summary>
    /// A hot key of the Outlook client.
    /// </summary>
    public class HotKey
    {
    }
}
