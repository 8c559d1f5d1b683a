namespace SHDocVw
{
    /// <summary>
    /// Contains information that the instance of the WebBrowser control has begun a file download operation.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifier("EAB22AC0-30C1-11CF-A7EB-0000C05BAE0B", "SHDocVw.DWebBrowserEvents2_DownloadBeginEventHandler")]
    public delegate void DWebBrowserEvents2_DownloadBeginEventHandler();
}
