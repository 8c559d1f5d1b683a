/*
 * Holds the version text, comment and flags for date adjustment, milestone and deleting the
 * document's file.
 */
namespace Obsalin.NETClient.Common.Helpers
{
    public class DocumentProperties
    {
        public string Version { get; set; }
        public string Comment { get; set; }
        public bool AdjustDocDate { get; set; }
        public bool IsMileStone { get; set; }
        public bool DeleteFileOfDocument { get; set; }
    }
}
