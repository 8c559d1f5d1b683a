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

        /// <summary>
        /// Whether the other view shows the same root under the same name.
        /// </summary>
        public bool Matches(ArchiveView other)
        {
            return other != null && string.Equals(Name, other.Name) && RootSordId == other.RootSordId;
        }
    }
}
