/*
 * The images shown for archive entries by their sord type: a folder image for folder types, a
 * document image for document types; checked-out (locked) documents and references get their own
 * image. Images are loaded once per file and frozen, so any thread can use them.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.MasterData
{
    using System;
    using System.Collections.Concurrent;
    using System.Windows.Media.Imaging;
    using Obsalin.NETClient.Common.IndexServerFW.Content;

    public class FWImageList : FWMasterDataBase
    {
        private const string IconsPath = "pack://application:,,,/Obsalin.NETClient.StaticData;component/Icons/Icons16x16/";

        private readonly ConcurrentDictionary<string, BitmapImage> _images = new ConcurrentDictionary<string, BitmapImage>();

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
            if (isReference)
                file = "verlinkung.ico";
            else if (sordType < FWContentClassFactory.FIRST_DOCUMENT_TYPE)
                file = "folder.ico";
            else if (isLocked)
                file = "checked_out_doc.ico";
            else
                file = "file.ico";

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
    }
}
