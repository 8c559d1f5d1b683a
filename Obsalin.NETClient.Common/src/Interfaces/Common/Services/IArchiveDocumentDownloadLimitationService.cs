using System;
using System.ComponentModel;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.Interfaces.Common.Services
{
   public interface IArchiveDocumentDownloadLimitationService : INotifyPropertyChanged, IDisposable
   {
      /// <summary>
      ///     Occurs when [document downloaded].
      /// </summary>
      event EventHandler<System.EventArgs> DocumentDownloaded;


      /// <summary>
      /// Gets a value indicating whether this instance is disposed.
      /// </summary>
      bool IsDisposed { get; }


      /// <summary>
      ///     Gets or sets a value indicating whether [documents download enabled].
      /// </summary>
      bool DocumentsDownloadEnabled { get; set; }


      /// <summary>
      ///     Gets or sets the document download size limit.
      /// </summary>
      int? DoumentDownloadSizeLimit { get; set; }


      /// <summary>
      ///     Starts the download limitation.
      /// </summary>
      void StartDownloadLimitation();


      /// <summary>
      ///     Stops the download limitation.
      /// </summary>
      void StopDownloadLimitation();


      /// <summary>
      ///     Determines whether [is download allowed of] [the specified document].
      /// </summary>
      /// <param name="document">The document to test.</param>
      /// <returns><c>true</c> if [is download allowed of] [the specified document]; otherwise, <c>false</c>.</returns>
      bool IsDownloadAllowedOf(FWDocument document);


      /// <summary>
      ///     Downloads the archive document.
      /// </summary>
      /// <param name="document">The document to download.</param>
      void DownloadArchiveDocument(FWDocument document);
   }
}
