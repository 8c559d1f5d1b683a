using System.Windows.Controls;

namespace Obsalin.NETClient.Workflows.Extensions
{
    public static class WebBrowserExtensions
    {
        /// <summary>
        /// Runs the script text in the page the browser shows.
        /// </summary>
        public static object InvokeJavaScript( this WebBrowser webBrowser, string javaScript )
        {
            return webBrowser.InvokeScript( "eval", javaScript );
        }
    }
}
