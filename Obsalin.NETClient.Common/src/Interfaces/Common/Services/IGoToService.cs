using System.Threading.Tasks;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Common.Interfaces.Common.Services
{
   public interface IGoToService
   {
      /// <summary>
      /// Navigates to archive specific path.
      /// </summary>
      /// <param name="request">The request.</param>
      /// <returns><c>true</c> on success, <c>false</c> otherwise.</returns>
      bool GoToArchiveEntry(GoToRequest request);


      /// <summary>
      /// Navigates to archive specific path.
      /// </summary>
      /// <param name="request">The request.</param>
      /// <returns>Task.</returns>
      Task<bool> GoToArchiveEntryAsync(GoToRequest request);
   }
}
