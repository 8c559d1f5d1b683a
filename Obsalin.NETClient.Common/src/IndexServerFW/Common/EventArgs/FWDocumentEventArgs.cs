/*
 * Sent before a document's file is fetched from the server; a handler that sets
 * CancelLoadingDocumentFile stops the download.
 */
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.IndexServerFW.Common.EventArgs
{
    public class FWDocumentEventArgs : System.EventArgs
    {
        public FWDocumentEventArgs(FWDocument document)
        {
            Document = document;
        }

        public FWDocument Document { get; }

        public bool CancelLoadingDocumentFile { get; set; }
    }
}
