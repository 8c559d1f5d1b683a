using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Business.Services
{
    /// <summary>
    /// Whether a combination of archive element types takes in folders or documents.
    /// </summary>
    public static class ArchiveElementTypesExtensions
    {
        public static bool IncludesFolders(this ArchiveElementTypes type) => (type & ArchiveElementTypes.Folder) != 0;

        public static bool IncludesDocuments(this ArchiveElementTypes type) => (type & ArchiveElementTypes.Document) != 0;
    }
}
