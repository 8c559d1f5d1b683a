namespace Obsalin.NETClient.OfficeClients.Wrapper
{
    /// <summary>
    /// The suite's entries in the Office (File) menu of a host.
    /// </summary>
    public class OfficeMenuWrapper
    {
    }
}
