/*
 * Distinguishes document and folder archive elements, with None and Undefined as extra values.
 */
namespace Obsalin.NETClient.Common.Helpers
{
    public enum ArchiveElementType
    {
        /// <summary>
        /// Document is first and unnumbered, so it is zero and the default.
        /// </summary>
        Document,
        Folder,
        None,
        Undefined
    }
}
