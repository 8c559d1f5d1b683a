using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Archive.Entries;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.Interfaces.Documents
{
   public interface ILastAccessedDocument: IArchiveDocument
   {
      /// <summary>
      /// Gets the last action on document.
      /// </summary>
      DocumentAction LastActionOnDocument { get; }


      /// <summary>
      /// Gets the last access time.
      /// </summary>
      DateTime LastAccessTime { get; }


      /// <summary>
      /// Refreshes the specified last accessed document
      /// </summary>
      void Refresh();
   }
}
