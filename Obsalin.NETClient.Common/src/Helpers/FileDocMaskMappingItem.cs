using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Assignment of a file type (extension) to the document mask used when filing such files.
    /// </summary>
    public class FileDocMaskMappingItem
    {
        public FileDocMaskMappingItem(string fileType, DocMask docMask)
        {
            this.FileType = fileType;
            this.DocMask = docMask;
        }

        public string FileType { get; private set; }
        public DocMask DocMask { get; private set; }
    }
}
