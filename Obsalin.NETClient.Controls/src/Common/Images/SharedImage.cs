/*
 * Keeps one read-only file stream and bitmap decoder for a multi-page image and serves its frames
 * by index. The constructor opens the file once to record the frame count, the metadata and every
 * frame's size, then closes it again. After that, frames are read only through the background
 * worker: its startup event opens the shared source, its shutdown event closes it, and callers
 * queue page reads with a priority. A reference count decides when the stream and decoder are
 * really created or released, so nested opens share one handle.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Obsalin.NETClient.Common.Async;
using Obsalin.NETClient.Common.Annotations;

namespace Obsalin.NETClient.Controls.Common.Images
{
    /// <summary>
    /// Provides an image upon loaded request. This reduces the amount of required reads and decodings
    /// by using one shared file handle. Storage is not necessary anymore.
    /// </summary>
    public class SharedImage : IDisposable
    {
        private readonly string _filePath;

        /// <summary>
        /// Runs InternalReadFrame for each queued index; its initialize and shutdown events drive
        /// OpenSource and CloseSource.
        /// </summary>
        [NotNull]
        private readonly ContinuousBackgroundWorker<int, BitmapFrame> _loader;

        /// <summary>
        /// Null whenever no open is outstanding, so frame reads then return null.
        /// </summary>
        private BitmapDecoder _decoder;

        /// <summary>
        /// Filled once at construction; a frame that comes back null keeps NaN for its width and
        /// height.
        /// </summary>
        private Size[] _frameSizes;

        /// <summary>
        /// Number of outstanding opens, changed with Interlocked; the stream exists only while this
        /// is above zero.
        /// </summary>
        private int _openCount;

        private FileStream _sourceStream;

        public SharedImage([NotNull] string filePath)
        {
            _filePath = filePath;
            if (filePath == null) throw new ArgumentNullException("filePath");

            // Runs before the worker exists, so its open and close pair leaves the counter back at
            // zero.
            LoadMetadata();

            _loader = new ContinuousBackgroundWorker<int, BitmapFrame>(InternalReadFrame);
            _loader.WorkerInitialized += (sender, args) => OpenSource();
            _loader.WorkerShutdown += (sender, args) => CloseSource();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Amount of frames, the underlying image has.
        /// </summary>
        public int FrameCount { get; private set; }

        /// <summary>
        /// If true, the instance was disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Metadata of the underlying image
        /// </summary>
        public BitmapMetadata Metadata { get; private set; }

        /// <summary>
        /// Gets a frame, applies the function and disposes it. This method is more memory
        /// efficient, because a frame won't live any longer than needed.
        /// </summary>
        /// <param name="index">Necessary to specify the source frame (i.e. page) of this image file.</param>
        /// <param name="transformFunc">Provided, to access the frame and apply it to something else.</param>
        /// <param name="priority">Determines the queue insert position. Frames with a higher value are processed first.</param>
        /// <returns>The result of the transformFunc.</returns>
        [NotNull]
        public async Task<ImageSource> ApplyToFrame(
            int index,
            [NotNull] Func<BitmapFrame, ImageSource> transformFunc,
            int priority = 0)
        {
            // Valid indexes run from 0 to FrameCount - 1; with three pages, index 3 throws.
            if (index < 0 || (FrameCount >= 0 && index >= FrameCount))
                throw new ArgumentOutOfRangeException("index", string.Format("{0} must be between 0 and {1}.", "index", FrameCount));
            if (transformFunc == null) throw new ArgumentNullException("transformFunc");
            // The transform runs only after the queued read completes and receives whatever frame
            // the worker returned.
            return transformFunc.Invoke(await _loader.QueueAsync(index, priority));
        }

        /// <summary>
        /// Returns the frame on the specific index for the current file.
        /// </summary>
        /// <remarks>
        /// For non-multi-page images this always returns the only frame.
        /// </remarks>
        /// <param name="index">Internal page index of the current image.</param>
        /// <returns>Extracted frame of the image. Does not contain any metadata.</returns>
        [NotNull]
        public BitmapFrame GetFrame(int index)
        {
            if (index < 0 || (FrameCount >= 0 && index >= FrameCount))
                throw new ArgumentOutOfRangeException("index", string.Format("{0} must be between 0 and {1}.", "index", FrameCount));
            // Blocks the caller until the worker has read the frame, which is queued at the
            // default priority.
            return _loader.QueueAsync(index, 0).Result;
        }

        /// <summary>
        /// Gets the frame size of the specified image.
        /// </summary>
        /// <param name="index">Image index.</param>
        /// <returns>Size of the specified image index.</returns>
        public Size GetFrameSize(int index)
        {
            if (_frameSizes == null)
                return new Size();

            // There is no range check of its own here: an index outside the page count throws from
            // the array access.
            return _frameSizes[index];
        }

        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;
            IsDisposed = true;

            // A finalizer call only marks the instance as disposed; the stream and counter are
            // touched only on explicit disposal.
            if (!disposing)
                return;

            // Releases the shared stream directly, whatever the number of outstanding opens.
            _openCount = 0;
            _decoder = null;
            _sourceStream?.Dispose();
        }

        private void CloseSource()
        {
            // Example: after two opens the counter is 2; the first close leaves 1 and the stream
            // open, and the second reaches 0 and releases both the stream and the decoder.
            // Dispose has already released the stream and reset the counter, so the loader's
            // shutdown after it leaves both alone.
            if (IsDisposed)
                return;
            var count = Interlocked.Decrement(ref _openCount);
            if (count < 0)
                throw new InvalidOperationException("The shared image was closed more often than opened.");
            if (count == 0)
            {
                _sourceStream.Close();
                _sourceStream = null;
                _decoder = null;
            }
        }

        private BitmapDecoder GetDecoder([NotNull] FileStream stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            // DelayCreation defers decoding frames until they are accessed, and
            // BitmapCacheOption.None keeps no in-memory copy, so frames are read from the stream
            // on demand and it must stay open while they are used.
            return BitmapDecoder.Create(stream, BitmapCreateOptions.DelayCreation, BitmapCacheOption.None);
        }

        private BitmapFrame InternalReadFrame(int index)
        {
            return _decoder?.Frames[index];
        }

        private void LoadMetadata()
        {
            OpenSource();

            try
            {
                // Sizes are gathered here while the source is open, so GetFrameSize never needs file
                // access later.
                FrameCount = _decoder.Frames.Count;
                Metadata = _decoder.Metadata;
                _frameSizes = new Size[FrameCount];
                for (var i = 0; i < _decoder.Frames.Count; i++)
                {
                    var frame = _decoder.Frames[i];
                    if (frame != null)
                        _frameSizes[i] = new Size(frame.Width, frame.Height);
                    else
                        _frameSizes[i] = new Size(double.NaN, double.NaN);
                }
            }
            finally
            {
                CloseSource();
            }
        }

        private void OpenSource()
        {
            // Only the call that raises the counter to 1 creates the stream; later opens reuse it.
            var count = Interlocked.Increment(ref _openCount);
            // this is our first open request, thus create a new source stream
            // and instantiate the decoder
            if (count <= 1)
            {
                // On failure the increment is undone, so the counter returns to 0 and the next
                // open tries to create the stream again.
                try
                {
                    // FileShare.Read lets other readers open the same file at the same time.
                    _sourceStream = new FileStream(_filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    _decoder = GetDecoder(_sourceStream);
                }
                catch (Exception)
                { 
                    // if we had a stream, close it to leave the former state intact
                    if (_sourceStream != null)
                        _sourceStream.Close();
                    // revert the counter so a next open works 
                    Interlocked.Decrement(ref _openCount);
                    throw;
                }
            }
        }
    }
}
