/*
 * Wraps the data object of a WPF drag and drop so that Outlook's descriptor and contents formats
 * come back as .NET values. GetData sends the descriptor format to GetFileNames, which parses the
 * raw descriptor bytes. It sends the contents format to a loop that asks the COM data object for
 * each item's contents by index, with one index for each name found. Contents arrive as a COM
 * stream or as global memory and are copied into a MemoryStream before the storage medium is
 * released. The only state is the wrapped data object, set once in the constructor.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using ComDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;

namespace Obsalin.NETClient.Common.Helpers.Outlook
{
    /// <summary>
    /// Reads what Outlook puts into a drag and drop data object for mails and attachments: "FileGroupDescriptorW"
    /// gives the names of the dragged items (string[]), "FileContents" their contents (MemoryStream[], one a name).
    /// Every other format is read from the data object as it is.
    /// </summary>
    public class WPFOutlookDataObject
    {
        private const string FileGroupDescriptorWFormat = "FileGroupDescriptorW";
        private const string FileContentsFormat = "FileContents";

        // FILEDESCRIPTORW: flags, clsid, sizel, pointl, attributes, three file times, size high/low (72 bytes), then 260 wide chars of name.
        private const int FileDescriptorSize = 592;
        private const int FileNameOffset = 72;
        /// <summary>
        /// This counts wide characters, so each name field takes twice as many bytes.
        /// </summary>
        private const int FileNameLength = 260;

        private readonly System.Windows.IDataObject dataObject;

        public WPFOutlookDataObject(System.Windows.IDataObject dataObject)
        {
            // Rejecting null here lets every later call use dataObject without a check.
            this.dataObject = dataObject ?? throw new ArgumentNullException(nameof(dataObject));
        }

        public bool GetDataPresent(string format)
        {
            return dataObject.GetDataPresent(format);
        }

        public object GetData(string format)
        {
            if (format == FileGroupDescriptorWFormat)
            {
                return GetFileNames();
            }

            if (format == FileContentsFormat)
            {
                // The number of contents comes from the descriptor, so without a descriptor there
                // is nothing to index and null is returned.
                string[] fileNames = GetFileNames();
                if (fileNames == null)
                {
                    return null;
                }

                var contents = new MemoryStream[fileNames.Length];
                for (int index = 0; index < fileNames.Length; index++)
                {
                    // An entry stays null when no COM data object is reachable or the medium is
                    // neither a stream nor global memory.
                    contents[index] = GetFileContents(index);
                }
                return contents;
            }

            return dataObject.GetData(format);
        }

        /// <summary>
        /// Parses the FILEGROUPDESCRIPTORW: the number of items, then one FILEDESCRIPTORW an item.
        /// </summary>
        private string[] GetFileNames()
        {
            var descriptorStream = dataObject.GetData(FileGroupDescriptorWFormat) as MemoryStream;
            if (descriptorStream == null)
            {
                return null;
            }

            byte[] descriptor = descriptorStream.ToArray();
            // A descriptor too short to hold the count gives an empty array, while a missing
            // descriptor gives null.
            if (descriptor.Length < 4)
            {
                return new string[0];
            }

            int count = BitConverter.ToInt32(descriptor, 0);
            var fileNames = new string[count];
            for (int index = 0; index < count; index++)
            {
                // Each descriptor is 72 + 260 * 2 = 592 bytes, so for index 1 the name starts at 4
                // + 592 + 72 = 668.
                int nameStart = 4 + index * FileDescriptorSize + FileNameOffset;
                // A name that would run past the end of the buffer stops the loop, and its slot
                // and all later slots stay null.
                if (nameStart + FileNameLength * 2 > descriptor.Length)
                {
                    break;
                }

                string name = Encoding.Unicode.GetString(descriptor, nameStart, FileNameLength * 2);
                // The fixed name field is padded with NUL characters, so the name ends at the
                // first one.
                int end = name.IndexOf('\0');
                fileNames[index] = end >= 0 ? name.Substring(0, end) : name;
            }
            return fileNames;
        }

        /// <summary>
        /// Asks the COM data object for the contents of the item with the given index (as stream or global memory).
        /// </summary>
        private MemoryStream GetFileContents(int index)
        {
            ComDataObject comDataObject = dataObject as ComDataObject;
            var adapter = dataObject as DataObjectAdapter;
            // When the WPF object does not implement the COM interface itself, the object wrapped
            // by the adapter is tried instead.
            if (comDataObject == null && adapter != null)
            {
                comDataObject = adapter.AdaptedDataObject as ComDataObject;
            }
            if (comDataObject == null)
            {
                return null;
            }

            // lindex picks which dragged item is returned, and tymed lets the source choose
            // between a stream and global memory.
            var format = new FORMATETC
            {
                cfFormat = (short)System.Windows.DataFormats.GetDataFormat(FileContentsFormat).Id,
                dwAspect = DVASPECT.DVASPECT_CONTENT,
                lindex = index,
                ptd = IntPtr.Zero,
                tymed = TYMED.TYMED_ISTREAM | TYMED.TYMED_HGLOBAL
            };

            STGMEDIUM medium;
            comDataObject.GetData(ref format, out medium);
            try
            {
                if (medium.tymed == TYMED.TYMED_ISTREAM)
                {
                    var stream = (IStream)Marshal.GetObjectForIUnknown(medium.unionmember);
                    return ReadStream(stream);
                }

                if (medium.tymed == TYMED.TYMED_HGLOBAL)
                {
                    return ReadGlobalMemory(medium.unionmember);
                }

                return null;
            }
            finally
            {
                // The medium is released only after its data has been copied into managed memory,
                // which is why both readers copy instead of wrapping the medium.
                ReleaseStgMedium(ref medium);
            }
        }

        private static MemoryStream ReadStream(IStream stream)
        {
            System.Runtime.InteropServices.ComTypes.STATSTG statistics;
            // Only the size is needed, so the name is not requested.
            stream.Stat(out statistics, 1 /* STATFLAG_NONAME */);

            var result = new MemoryStream();
            var buffer = new byte[81920];
            // Read reports its count through a pointer to an unmanaged int, which is freed in the
            // finally block.
            IntPtr bytesReadPointer = Marshal.AllocCoTaskMem(sizeof(int));
            try
            {
                // For example, a cbSize of 200000 is read in chunks of 81920, 81920 and 36160
                // bytes; a read of zero bytes ends the loop early.
                long remaining = statistics.cbSize;
                while (remaining > 0)
                {
                    stream.Read(buffer, (int)Math.Min(buffer.Length, remaining), bytesReadPointer);
                    int bytesRead = Marshal.ReadInt32(bytesReadPointer);
                    if (bytesRead <= 0)
                    {
                        break;
                    }
                    result.Write(buffer, 0, bytesRead);
                    remaining -= bytesRead;
                }
            }
            finally
            {
                Marshal.FreeCoTaskMem(bytesReadPointer);
            }

            // The stream is rewound so the caller reads from the start.
            result.Position = 0;
            return result;
        }

        private static MemoryStream ReadGlobalMemory(IntPtr globalMemory)
        {
            IntPtr source = GlobalLock(globalMemory);
            try
            {
                int size = (int)GlobalSize(globalMemory).ToUInt32();
                var bytes = new byte[size];
                Marshal.Copy(source, bytes, 0, size);
                return new MemoryStream(bytes);
            }
            finally
            {
                // The unlock pairs with the lock even if the copy throws.
                GlobalUnlock(globalMemory);
            }
        }

        [DllImport("ole32.dll")]
        private static extern void ReleaseStgMedium(ref STGMEDIUM medium);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalLock(IntPtr memory);

        [DllImport("kernel32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GlobalUnlock(IntPtr memory);

        [DllImport("kernel32.dll")]
        private static extern UIntPtr GlobalSize(IntPtr memory);
    }
}
