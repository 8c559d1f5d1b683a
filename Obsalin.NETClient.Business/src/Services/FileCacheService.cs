/*
 * Keeps downloaded files in a cache folder fixed at construction. Every name-based call runs the
 * same chain: a disposal check, a null check, NormalizeName to escape the name, then
 * GetAbsoluteName to resolve it and keep it inside the folder, before touching the disk.
 * StoreAsync writes a stream to that path, while Open, TryOpen and GetUri read or locate it.
 * Disposal runs once and empties the folder through Clean.
 */
namespace Obsalin.NETClient.Business.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    using Obsalin.NETClient.Common.Annotations;
    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.Common.Interfaces.Business.Services;

    public class FileCacheService : IFileCacheService
    {
        /// <summary>
        /// This is the absolute cache root. GetAbsoluteName compares every resolved path against
        /// it, so it must keep the form Path.GetFullPath gives it in the constructor.
        /// </summary>
        [NotNull]
        private readonly string _baseDirectory;

        /// <summary>
        /// Holds 0 while the instance is alive and 1 once disposed. Only
        /// Interlocked.CompareExchange in Dispose(bool) changes it.
        /// </summary>
        private int _disposed;

        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Class is not critical.")]
        public FileCacheService([NotNull] string baseDirectory)
        {
            if (baseDirectory == null)
            {
                throw new ArgumentNullException(nameof(baseDirectory));
            }

            // Resolving a relative root against the current directory fixes the cache location for
            // the life of the instance, even if the working directory changes later.
            this._baseDirectory = Path.GetFullPath(baseDirectory);
        }

        public bool IsDisposed
        {
            get
            {
                return this._disposed > 0;
            }
        }

        /// <summary>
        /// Deletes every file under the root, including files in subfolders, but leaves the folders
        /// themselves. A file that throws IOException, such as one still open, is skipped and the
        /// loop goes on. It does not check disposal, and the enumeration throws if the root folder
        /// does not exist.
        /// </summary>
        public void Clean()
        {
            foreach (var fileName in Directory.EnumerateFiles(
                this._baseDirectory,
                "*",
                SearchOption.AllDirectories))
            {
                try
                {
                    File.Delete(fileName);
                }
                catch (IOException)
                {
                    // Silenced as the file cannot be deleted while it is probably still in use.
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns a file URI for the entry, or null when no file exists at the normalized path. A
        /// name that resolves outside the folder throws InvalidOperationException instead of
        /// returning null.
        /// </summary>
        [CanBeNull]
        public Uri GetUri([NotNull] string relativeName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException("FileCacheService");
            }

            if (relativeName == null)
            {
                throw new ArgumentNullException(nameof(relativeName));
            }

            var validName = this.NormalizeName(relativeName);
            var absoluteName = this.GetAbsoluteName(validName);
            if (!File.Exists(absoluteName))
            {
                return null;
            }

            return new Uri(absoluteName);
        }

        /// <summary>
        /// Opens the entry read-only and lets others read it too. It does not check that the file
        /// exists, so a missing file surfaces as FileNotFoundException. The caller owns the stream
        /// and must dispose it.
        /// </summary>
        [NotNull]
        public Stream Open(string relativeName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException("FileCacheService");
            }

            if (relativeName == null)
            {
                throw new ArgumentNullException(nameof(relativeName));
            }

            var validName = this.NormalizeName(relativeName);
            var absoluteName = this.GetAbsoluteName(validName);
            return new FileStream(absoluteName, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        /// <summary>
        /// This synchronous wrapper blocks on StoreAsync with no cancellation. Because it uses
        /// Wait, failures from the task arrive wrapped in an AggregateException.
        /// </summary>
        public void Store([NotNull] string relativeName, [NotNull] Stream dataStream)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException("FileCacheService");
            }

            if (relativeName == null)
            {
                throw new ArgumentNullException(nameof(relativeName));
            }

            if (dataStream == null)
            {
                throw new ArgumentNullException(nameof(dataStream));
            }

            this.StoreAsync(relativeName, dataStream, CancellationToken.None).Wait();
        }

        /// <summary>
        /// Copies dataStream from its current position into the cache under the normalized name.
        /// The caller's stream is not disposed here.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Class is not critical.")]
        public async Task StoreAsync(
            [NotNull] string relativeName,
            [NotNull] Stream dataStream,
            CancellationToken token)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException("FileCacheService");
            }

            if (relativeName == null)
            {
                throw new ArgumentNullException(nameof(relativeName));
            }

            if (dataStream == null)
            {
                throw new ArgumentNullException(nameof(dataStream));
            }

            var validName = this.NormalizeName(relativeName);
            var absoluteName = this.GetAbsoluteName(validName);
            var directoryName = Path.GetDirectoryName(absoluteName);
            var fileName = Path.GetFileName(absoluteName);

            try
            {
                // Creates any missing folders for nested names. For example, "a/b/c.txt" is stored
                // as "a\b\c.txt" and needs "a\b" under the root.
                Directory.CreateDirectory(directoryName);
                // FileMode.Create truncates an existing file of the same name, so storing twice
                // keeps only the latest content.
                using (var fileStream = new FileStream(
                    absoluteName,
                    FileMode.Create,
                    FileAccess.Write,
                    FileShare.Write))
                {
                    var copyToAsync = dataStream.CopyToAsync(fileStream, 81920, token);
                    await copyToAsync.ConfigureAwait(false);
                    return;
                }
            }
            catch (IOException)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns false with a null stream when the file is missing, or when opening it throws
        /// IOException, for example because the file was removed or locked after the existence
        /// check. An invalid or escaping name still throws.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Class is not critical.")]
        public bool TryOpen([NotNull] string relativeName, out Stream stream)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException("FileCacheService");
            }

            if (relativeName == null)
            {
                throw new ArgumentNullException(nameof(relativeName));
            }

            var validName = this.NormalizeName(relativeName);
            var absoluteName = this.GetAbsoluteName(validName);
            if (!File.Exists(absoluteName))
            {
                stream = null;
                return false;
            }

            try
            {
                stream = new FileStream(absoluteName, FileMode.Open, FileAccess.Read, FileShare.Read);
                return true;
            }
            catch (IOException)
            {
                stream = null;
                return false;
            }
        }

        /// <summary>
        /// CompareExchange returns the old value, so only the first caller sees 0 and reaches
        /// DisposeCore. Later or concurrent calls return at once.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            var disposed = Interlocked.CompareExchange(ref this._disposed, 1, 0);
            if (disposed == 1)
            {
                return;
            }

            this.DisposeCore(disposing);
        }

        /// <summary>
        /// With disposing true it empties the cache folder and logs any failure instead of
        /// throwing, so cleanup problems never make Dispose fail. With disposing false it does
        /// nothing.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Class is not critical.")]
        protected virtual void DisposeCore(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.Clean();
                }
                catch (Exception exception)
                {
                    this.LogError("An exception was thrown while cleaning the cache directory.", exception);
                }
            }
        }

        /// <summary>
        /// Escapes a name character by character. '/' becomes the separator '\', '%' becomes "%25",
        /// and any other character from Path.GetInvalidFileNameChars becomes '%' plus its two-digit
        /// hex code. Because '%' itself is escaped, a literal "%3A" cannot be confused with an
        /// escaped ':'. Example: "docs/a:b%c.txt" becomes "docs\a%3Ab%25c.txt".
        /// </summary>
        [NotNull]
        protected string NormalizeName([NotNull] string relativeName)
        {
            if (relativeName == null)
            {
                throw new ArgumentNullException(nameof(relativeName));
            }

            var invalidChars = Path.GetInvalidFileNameChars();
            StringBuilder bufferBuilder = null;
            for (var i = 0; i < relativeName.Length; i++)
            {
                if (relativeName[i] == '/')
                {
                    if (bufferBuilder == null)
                    {
                        // The builder is created only at the first character that needs changing,
                        // and it copies the untouched prefix. A name that needs no change is
                        // returned as the same string.
                        bufferBuilder = new StringBuilder(relativeName, 0, i, relativeName.Length);
                    }

                    bufferBuilder.Append('\\');
                }
                else if (relativeName[i] == '%')
                {
                    if (bufferBuilder == null)
                    {
                        bufferBuilder = new StringBuilder(relativeName, 0, i, relativeName.Length);
                    }

                    bufferBuilder.Append('%');
                    bufferBuilder.Append(((int)'%').ToString("X2"));
                }
                else if (Array.IndexOf(invalidChars, relativeName[i]) >= 0)
                {
                    if (bufferBuilder == null)
                    {
                        bufferBuilder = new StringBuilder(relativeName, 0, i, relativeName.Length);
                    }

                    bufferBuilder.Append('%');
                    bufferBuilder.Append(((int)relativeName[i]).ToString("X2"));
                }
                else if (bufferBuilder != null)
                {
                    bufferBuilder.Append(relativeName[i]);
                }
            }

            if (bufferBuilder == null)
            {
                return relativeName;
            }

            return bufferBuilder.ToString();
        }

        /// <summary>
        /// Joins the escaped name to the root and resolves "." and ".." segments, then throws
        /// unless the result lies strictly inside the root. Example: "../x" becomes "..\x", which
        /// resolves to the root's parent and throws. "/etc" becomes "\etc", which Path.Combine
        /// treats as rooted, so it fails the same check.
        /// </summary>
        [NotNull]
        private string GetAbsoluteName([NotNull] string validName)
        {
            var absoluteName = Path.GetFullPath(Path.Combine(this._baseDirectory, validName));
            var separator = Path.DirectorySeparatorChar.ToString();
            // The trailing separator makes the prefix test folder-exact: a root of "C:\cache"
            // would otherwise accept "C:\cache2\f". It also makes an empty name, which resolves to
            // the root itself, throw.
            var basePath = this._baseDirectory.EndsWith(separator, StringComparison.Ordinal)
                ? this._baseDirectory
                : this._baseDirectory + separator;

            if (!absoluteName.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("Cannot access cache files outside the cache directory.");
            }

            return absoluteName;
        }
    }
}
