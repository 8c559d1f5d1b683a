using Obsalin.NETClient.Common.Interfaces.Documents.Sources;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.Interfaces.Documents
{
   public interface ICheckedOutDocument : ICheckedOutEntry
   {
      /// <summary>
      /// Gets the  core data structure of this checked out document.
      /// </summary>
      FWDocument Core { get; }


      /// <summary>
      /// Gets the full path to the file of this checked out document.
      /// </summary>
      string File { get; }


      /// <summary>
      /// Gets a value indicating whether this instance is automatic checkin allowed.
      /// </summary>
      /// <value><c>true</c> if this instance is automatic checkin allowed; otherwise, <c>false</c>.</value>
      bool IsAutomaticCheckinAllowed { get; }


      /// <summary>
      /// Gets the hierarchical parent of this checked out document.
      /// </summary>
      ICheckedOutFolder Parent { get; }
   }
}
