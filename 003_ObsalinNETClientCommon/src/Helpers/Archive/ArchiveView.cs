namespace Obsalin.NETClient.Common.Helpers.Archive
{
    /// <summary>
    /// A view on the archive that starts at a given folder.
    /// </summary>
    public class ArchiveView
    {
        /// <summary>
        /// Maximum number of user defined views.
        /// </summary>
        public const int MaximumArchiveViewCount = 10;

        public ArchiveView(bool isUserDefined)
        {
            this.IsUserDefined = isUserDefined;
        }

        public string Name { get; set; }
        public int RootSordId { get; set; }
        public bool IsUserDefined { get; private set; }
    }
}
