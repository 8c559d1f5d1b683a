using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Request to show an archive entry, given by the entry itself or by its path of ids.
    /// </summary>
    public class GoToRequest
    {
        public GoToRequest(FWSord sord)
        {
            this.Sord = sord;
            this.Path = IdPath.Empty;
        }

        public GoToRequest(IdPath path)
        {
            this.Path = path;
        }

        public FWSord Sord { get; private set; }
        public IdPath Path { get; private set; }
    }
}
