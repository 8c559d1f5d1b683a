using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services
{
   public interface IFileCacheService : System.IDisposable
   {
      bool IsDisposed { get; }

      /// <summary>
      /// Clean directory to free up cache size
      /// </summary>
      void Clean();

      /// <summary>
      /// Get absolute uri to file
      /// </summary>
      /// <param name="relativeName">File name</param>
      System.Uri GetUri(string relativeName);

      /// <summary>
      /// Returning opened file stream
      /// </summary>
      /// <param name="relativeName">File name</param>
      Stream Open(string relativeName);

      /// <summary>
      /// Copy contents of provided data stream to the file synchronously
      /// </summary>
      /// <param name="relativeName">File name</param>
      /// <param name="dataStream">Data stream</param>
      void Store(string relativeName, Stream dataStream);

      /// <summary>
      /// Copy contents of provided data stream to the file asynchronously
      /// </summary>
      /// <param name="relativeName">File name</param>
      /// <param name="dataStream">Data stream</param>
      /// <param name="token">Cancellation token</param>
      Task StoreAsync(string relativeName, Stream dataStream, CancellationToken token);

      /// <summary>
      /// Trying to get file stream
      /// </summary>
      /// <param name="relativeName">File name</param>
      /// <param name="stream">File stream</param>
      bool TryOpen(string relativeName, out Stream stream);
   }
}
