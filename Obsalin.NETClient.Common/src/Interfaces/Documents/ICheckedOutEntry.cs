using System;
using System.ComponentModel;
using Obsalin.NETClient.Common.Interfaces.Documents.Sources;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.Interfaces.Documents
{
   public interface ICheckedOutEntry: INotifyPropertyChanged, System.IDisposable
   {
      /// <summary>
      /// Gets the origin document source which reports documents being checked out
      /// </summary>
      ICheckedOutDocumentsSource ComesFromSource { get; }


      /// <summary>
      /// Gets the underlying checked out entry in the archive.
      /// </summary>
      FWSord Core { get; }


      /// <summary>
      /// Gets a value indicating whether this instance is disposed.
      /// </summary>
      /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
      bool IsDisposed { get; }

   }

}
