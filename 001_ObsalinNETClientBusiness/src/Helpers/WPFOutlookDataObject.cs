using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using WpfDataObject = System.Windows.IDataObject;

namespace Obsalin.NETClient.Business.Services
{
    /// <summary>
    /// Reads the virtual files that Outlook puts on a drag-and-drop data object: the names from
    /// "FileGroupDescriptorW" (as string[]) and their contents from "FileContents" (as
    /// MemoryStream[], one per name, read by index through the COM data object).
    /// </summary>
    public class WPFOutlookDataObject : WpfDataObject
    {
        private const int FILEDESCRIPTORW_SIZE = 592;
        private const int FILENAME_OFFSET = 72;
        private readonly WpfDataObject underlyingDataObject;

        public WPFOutlookDataObject(WpfDataObject underlyingDataObject)
        {
            this.underlyingDataObject = underlyingDataObject ?? throw new ArgumentNullException(nameof(underlyingDataObject));
        }

        public object GetData(string format)
        {
            switch (format)
            {
                case "FileGroupDescriptorW":
                    return ReadFileNames();
                case "FileContents":
                    return Enumerable.Range(0, ReadFileNames().Length).Select(ReadFileContents).ToArray();
                default:
                    return underlyingDataObject.GetData(format);
            }
        }

        private string[] ReadFileNames()
        {
            if (!(underlyingDataObject.GetData("FileGroupDescriptorW") is MemoryStream descriptor))
                return new string[0];
            var bytes = descriptor.ToArray();
            int count = BitConverter.ToInt32(bytes, 0);
            var names = new string[count];
            for (int i = 0; i < count; i++)
            {
                int start = 4 + i * FILEDESCRIPTORW_SIZE + FILENAME_OFFSET;
                names[i] = Encoding.Unicode.GetString(bytes, start, 520).TrimEnd('\0').Split('\0')[0];
            }
            return names;
        }

        private MemoryStream ReadFileContents(int index)
        {
            if (!(underlyingDataObject is System.Runtime.InteropServices.ComTypes.IDataObject comDataObject))
                return null;

            var format = new FORMATETC
            {
                cfFormat = (short)System.Windows.DataFormats.GetDataFormat("FileContents").Id,
                dwAspect = DVASPECT.DVASPECT_CONTENT,
                lindex = index,
                tymed = TYMED.TYMED_ISTREAM | TYMED.TYMED_HGLOBAL
            };
            comDataObject.GetData(ref format, out STGMEDIUM medium);
            try
            {
                if (medium.tymed == TYMED.TYMED_ISTREAM)
                {
                    var stream = (IStream)Marshal.GetObjectForIUnknown(medium.unionmember);
                    stream.Stat(out System.Runtime.InteropServices.ComTypes.STATSTG stat, 0);
                    var buffer = new byte[stat.cbSize];
                    stream.Read(buffer, buffer.Length, IntPtr.Zero);
                    Marshal.ReleaseComObject(stream);
                    return new MemoryStream(buffer);
                }
                var size = (int)GlobalSize(medium.unionmember);
                var data = new byte[size];
                Marshal.Copy(GlobalLock(medium.unionmember), data, 0, size);
                GlobalUnlock(medium.unionmember);
                return new MemoryStream(data);
            }
            finally
            {
                ReleaseStgMedium(ref medium);
            }
        }

        public object GetData(string format, bool autoConvert) => GetData(format);
        public object GetData(Type format) => underlyingDataObject.GetData(format);
        public bool GetDataPresent(string format) => underlyingDataObject.GetDataPresent(format);
        public bool GetDataPresent(string format, bool autoConvert) => underlyingDataObject.GetDataPresent(format, autoConvert);
        public bool GetDataPresent(Type format) => underlyingDataObject.GetDataPresent(format);
        public string[] GetFormats() => underlyingDataObject.GetFormats();
        public string[] GetFormats(bool autoConvert) => underlyingDataObject.GetFormats(autoConvert);
        public void SetData(object data) => underlyingDataObject.SetData(data);
        public void SetData(string format, object data) => underlyingDataObject.SetData(format, data);
        public void SetData(string format, object data, bool autoConvert) => underlyingDataObject.SetData(format, data, autoConvert);
        public void SetData(Type format, object data) => underlyingDataObject.SetData(format, data);

        [DllImport("kernel32.dll")] private static extern IntPtr GlobalLock(IntPtr hMem);
        [DllImport("kernel32.dll")] private static extern bool GlobalUnlock(IntPtr hMem);
        [DllImport("kernel32.dll")] private static extern UIntPtr GlobalSize(IntPtr hMem);
        [DllImport("ole32.dll")] private static extern void ReleaseStgMedium(ref STGMEDIUM pmedium);
    }

    /// <summary>
    /// A WinForms data object seen as a WPF data object, with its COM data object passed through.
    /// </summary>
    public class DataObjectAdapter : WpfDataObject, System.Runtime.InteropServices.ComTypes.IDataObject
    {
        private readonly System.Windows.Forms.IDataObject dataObject;

        public DataObjectAdapter(System.Windows.Forms.IDataObject dataObject)
        {
            this.dataObject = dataObject ?? throw new ArgumentNullException(nameof(dataObject));
        }

        private System.Runtime.InteropServices.ComTypes.IDataObject Com => (System.Runtime.InteropServices.ComTypes.IDataObject)dataObject;

        public object GetData(string format) => dataObject.GetData(format);
        public object GetData(string format, bool autoConvert) => dataObject.GetData(format, autoConvert);
        public object GetData(Type format) => dataObject.GetData(format);
        public bool GetDataPresent(string format) => dataObject.GetDataPresent(format);
        public bool GetDataPresent(string format, bool autoConvert) => dataObject.GetDataPresent(format, autoConvert);
        public bool GetDataPresent(Type format) => dataObject.GetDataPresent(format);
        public string[] GetFormats() => dataObject.GetFormats();
        public string[] GetFormats(bool autoConvert) => dataObject.GetFormats(autoConvert);
        public void SetData(object data) => dataObject.SetData(data);
        public void SetData(string format, object data) => dataObject.SetData(format, data);
        public void SetData(string format, object data, bool autoConvert) => dataObject.SetData(format, autoConvert, data);
        public void SetData(Type format, object data) => dataObject.SetData(format, data);

        public void GetData(ref FORMATETC format, out STGMEDIUM medium) => Com.GetData(ref format, out medium);
        public void GetDataHere(ref FORMATETC format, ref STGMEDIUM medium) => Com.GetDataHere(ref format, ref medium);
        public int QueryGetData(ref FORMATETC format) => Com.QueryGetData(ref format);
        public int GetCanonicalFormatEtc(ref FORMATETC formatIn, out FORMATETC formatOut) => Com.GetCanonicalFormatEtc(ref formatIn, out formatOut);
        public void SetData(ref FORMATETC formatIn, ref STGMEDIUM medium, bool release) => Com.SetData(ref formatIn, ref medium, release);
        public IEnumFORMATETC EnumFormatEtc(DATADIR direction) => Com.EnumFormatEtc(direction);
        public int DAdvise(ref FORMATETC pFormatetc, ADVF advf, IAdviseSink adviseSink, out int connection) => Com.DAdvise(ref pFormatetc, advf, adviseSink, out connection);
        public void DUnadvise(int connection) => Com.DUnadvise(connection);
        public int EnumDAdvise(out IEnumSTATDATA enumAdvise) => Com.EnumDAdvise(out enumAdvise);
    }
}
