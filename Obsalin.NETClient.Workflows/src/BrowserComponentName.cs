/*
 * Enumerates six component names in declared order, so Feed has underlying value zero.
 */
namespace Obsalin.NETClient.Workflows
{
    /// <summary>
    /// BrowserComponentName
    /// </summary>
    public enum BrowserComponentName
    {
        Feed,
        FormularPanel,
        UserProfile,
        WebApplication,
        AppDialog,
        MyObsalin
    }
}
