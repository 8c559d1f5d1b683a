using System.Collections.Generic;
using Obsalin.NETClient.Common.Interfaces.Documents.Sources;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.Interfaces.Documents
{
   public interface ICheckedOutFolder : ICheckedOutEntry
   {
      /// <summary>
      /// Gets the check out folder.
      /// </summary>
      FWFolder Core { get; }


      /// <summary>
      /// Gets the path of the check out folder.
      /// </summary>
      string Path { get; }


      /// <summary>
      /// Gets a list of all childs of this folder, being checked out. May the child is another folder or an check out document. 
      /// </summary>
      IList<ICheckedOutDocument> Documents { get; }

   }
}
