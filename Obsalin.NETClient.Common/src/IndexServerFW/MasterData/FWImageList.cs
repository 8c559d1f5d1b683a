/*
 * The images shown for archive entries by their sord type: a folder image for folder types, for
 * document types the image of their file type (by the type's extensions) or else a document image;
 * deleted entries, references, checked-out (locked) and encrypted documents get their own image.
 * Images are loaded once per file and frozen, so any thread can use them.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.MasterData
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Windows.Media.Imaging;
    using EloixClient.IndexServer;
    using Obsalin.NETClient.Common.IndexServerFW.Content;

    public class FWImageList : FWMasterDataBase
    {
        private const string IconsPath = "pack://application:,,,/Obsalin.NETClient.StaticData;component/Icons/Icons16x16/";

        // Each image followed by the file extensions it stands for.
        private static readonly string[][] FileTypeImages =
        {
            new[] { "WordFileType.ico", "doc", "docx", "docm", "dot", "dotx", "dotm", "rtf" },
            new[] { "ExcelFileType.ico", "xls", "xlsx", "xlsm", "xlt", "xltx", "xltm" },
            new[] { "PowerPointFileType.ico", "ppt", "pptx", "pptm", "pot", "potx", "potm" },
            new[] { "PdfFileType.ico", "pdf" },
            new[] { "CsvFileType.ico", "csv" },
        };

        private readonly ConcurrentDictionary<string, BitmapImage> _images = new ConcurrentDictionary<string, BitmapImage>();
        private SordType[] _sordTypes;

        public FWImageList(FWMasterDataInterface ifc) : base(ifc)
        {
        }

        /// <summary>
        /// Gets the image for an archive entry of the sord type.
        /// </summary>
        /// <param name="sordType">Sord type of the entry.</param>
        /// <param name="isReference">True if the entry is shown as a reference.</param>
        /// <param name="isDeleted">True if the entry is deleted.</param>
        /// <param name="isLocked">True if the document is checked out.</param>
        /// <param name="isEncrypted">True if the document is encrypted.</param>
        public BitmapImage GetWpfImageForSordType(int sordType, bool isReference, bool isDeleted = false, bool isLocked = false, bool isEncrypted = false)
        {
            string file;
            if (isDeleted)
                file = "loeschen.ico";
            else if (isReference)
                file = "verlinkung.ico";
            else if (sordType < FWContentClassFactory.FIRST_DOCUMENT_TYPE)
                file = "folder.ico";
            else if (isLocked)
                file = "checked_out_doc.ico";
            else if (isEncrypted)
                file = "KeyIcon.ico";
            else
                file = GetFileTypeImage(sordType);

            return _images.GetOrAdd(file, f =>
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.UriSource = new Uri(IconsPath + f);
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                image.Freeze();
                return image;
            });
        }

        private string GetFileTypeImage(int sordType)
        {
            var sordTypes = _sordTypes ?? (_sordTypes = Conn.Ix.checkoutSordTypes(SordTypeC.mbAll, LockC.NO) ?? new SordType[0]);
            var extensions = (sordTypes.FirstOrDefault(t => t.id == sordType)?.extensions ?? new string[0]).Select(e => e.TrimStart('.').ToLowerInvariant());
            return FileTypeImages.FirstOrDefault(i => extensions.Any(e => i.Skip(1).Contains(e)))?[0] ?? "file.ico";
        }
    }
}
