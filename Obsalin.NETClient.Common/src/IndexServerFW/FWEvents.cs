/*
 * Raises the DownloadingDocument event with this object as the sender.
 */
using System;
using Obsalin.NETClient.Common.IndexServerFW.Common.EventArgs;

namespace Obsalin.NETClient.Common.IndexServerFW
{
  public class FWEvents
  {
    public event EventHandler<FWDocumentEventArgs> DownloadingDocument;

    public virtual void OnDownloadingDocument(FWDocumentEventArgs e)
    {
      // Copied to a local so the null check and the call see the same delegate, even if a handler
      // is removed meanwhile.
      EventHandler<FWDocumentEventArgs> handler = DownloadingDocument;
      if (handler != null)
      {
        handler(this, e);
      }
    }
  }
}
