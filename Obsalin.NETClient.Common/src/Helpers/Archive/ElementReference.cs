using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.Helpers.Archive
{
    /// <summary>
    /// One place (reference path) where an archive entry is filed; the first one is the main reference.
    /// </summary>
    public class ElementReference
    {
        public ElementReference(FWSord sord, bool isMainReference, string displayPath, IdPath pathWidthIds)
        {
            this.Sord = sord;
            this.IsMainReference = isMainReference;
            this.DisplayPath = displayPath;
            this.PathWidthIds = pathWidthIds;
        }

        public FWSord Sord { get; private set; }
        public bool IsMainReference { get; private set; }
        public string DisplayPath { get; private set; }
        public IdPath PathWidthIds { get; private set; }
    }
}
