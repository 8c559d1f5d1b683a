using EloixClient.IndexServer;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// A document mask as a search offers it.
    /// </summary>
    public class DocMaskViewModel
    {
        public DocMaskViewModel(DocMask docMask)
        {
            DocMask = docMask;
        }

        public DocMask DocMask { get; private set; }

        public string Name
        {
            get { return DocMask?.name; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
