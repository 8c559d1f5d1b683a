namespace Obsalin.NETClient.OfficeClients.Wrapper
{
    /// <summary>
    /// The suite's ribbon bar in an Office host, application-wide.
    /// </summary>
    public class OBSALINClientForMicrosoftOfficeRibbonBarWrapper
    {
    }
}
