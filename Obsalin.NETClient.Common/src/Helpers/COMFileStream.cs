/*
 * Presents a file opened for reading as a COM IStream. Each call is passed on to a FileStream, and
 * counts and positions are written through the optional out pointers. The file is shared for read,
 * write and delete, so other processes may edit or remove it while the stream is open. Revert,
 * region locking and Clone throw NotSupportedException, and Dispose closes the file.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// COM IStream over a file, handed to preview handlers that are initialized with a stream.
    /// </summary>
    public class COMFileStream : IStream, IDisposable
    {
        private readonly FileStream _stream;

        public COMFileStream(string filePath)
        {
            _stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int read = _stream.Read(pv, 0, cb);
            // A zero pointer means the caller wants no count, so nothing is written.
            if (pcbRead != IntPtr.Zero) Marshal.WriteInt32(pcbRead, read);
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            _stream.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero) Marshal.WriteInt32(pcbWritten, cb);
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            // The dwOrigin values use the same 0/1/2 numbering as SeekOrigin (begin, current,
            // end), so a direct cast maps them.
            long position = _stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero) Marshal.WriteInt64(plibNewPosition, position);
        }

        public void SetSize(long libNewSize)
        {
            _stream.SetLength(libNewSize);
        }

        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            // The buffer is at most 81920 bytes and smaller when cb is smaller. For example, cb =
            // 1000 copies in one read of 1000 bytes, and cb = 200000 copies in chunks of 81920,
            // 81920 and 36160.
            var buffer = new byte[Math.Min(cb, 81920)];
            long total = 0;
            int read;
            // The loop stops once cb bytes are copied or the file ends. Both out counts report the
            // same total because every chunk that is read is written.
            while (total < cb && (read = _stream.Read(buffer, 0, (int)Math.Min(buffer.Length, cb - total))) > 0)
            {
                pstm.Write(buffer, read, IntPtr.Zero);
                total += read;
            }
            if (pcbRead != IntPtr.Zero) Marshal.WriteInt64(pcbRead, total);
            if (pcbWritten != IntPtr.Zero) Marshal.WriteInt64(pcbWritten, total);
        }

        public void Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            // Only the type, size and file name are filled in; the other fields keep their
            // defaults, and grfStatFlag is ignored.
            pstatstg = new STATSTG { type = 2, cbSize = _stream.Length, pwcsName = Path.GetFileName(_stream.Name) };
        }

        public void Commit(int grfCommitFlags) => _stream.Flush();
        public void Revert() => throw new NotSupportedException();
        public void LockRegion(long libOffset, long cb, int dwLockType) => throw new NotSupportedException();
        public void UnlockRegion(long libOffset, long cb, int dwLockType) => throw new NotSupportedException();
        public void Clone(out IStream ppstm) => throw new NotSupportedException();

        public void Dispose()
        {
            _stream.Dispose();
        }
    }
}
