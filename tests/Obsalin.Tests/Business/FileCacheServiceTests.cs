/*
 * Each test runs the cache in a temp folder of its own, which Dispose deletes with everything in
 * it. The one test hands StoreAsync a stream that yields a single byte and then throws, and
 * expects the IOException to reach the awaiting caller.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Obsalin.NETClient.Business.Services;
using Xunit;

namespace Obsalin.Tests.Business
{
    // The file cache of the business layer, in a folder of its own.
    public class FileCacheServiceTests : IDisposable
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-cache-" + Guid.NewGuid())).FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public async Task StoringADownloadThatBreaksOffFails()
        {
            using (var cache = new FileCacheService(dir))
            {
                await Assert.ThrowsAsync<IOException>(() => cache.StoreAsync("report.txt", new BrokenDownload(), CancellationToken.None));
            }
        }

        // A download whose connection breaks off after its first bytes.
        class BrokenDownload : MemoryStream
        {
            bool started;

            /// <summary>
            /// The first call sets started, writes one byte at offset and returns 1; every later
            /// call throws. The MemoryStream's own content is never read.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count)
            {
                if (started)
                {
                    throw new IOException("The connection was closed.");
                }

                started = true;
                buffer[offset] = (byte)'a';
                return 1;
            }
        }
    }
}
