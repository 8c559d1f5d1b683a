using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// A kind of archive entries a search can be limited to: all documents, all folders, the application's entries, or one sord type.
    /// </summary>
    public class ObjectType
    {
        public ObjectType(IXObjectType type, int sordTypeId, string text)
        {
            Type = type;
            SordTypeId = sordTypeId;
            Text = text;
        }

        /// <summary>
        /// An object type of one sord type, shown with the sord type's image (e.g. the archive type of mails with attachments).
        /// The image (an ImageSource) is kept as object, so that the type loads where WPF does not (tests under Mono).
        /// </summary>
        public ObjectType(IXObjectType type, string text, SordType sordType, object image)
            : this(type, sordType?.id ?? -1, text)
        {
            SordType = sordType;
            Image = image;
        }

        public IXObjectType Type { get; private set; }

        public SordType SordType { get; private set; }

        public object Image { get; private set; }

        /// <summary>
        /// The sord type of a specific object type; -1 else.
        /// </summary>
        public int SordTypeId { get; private set; }

        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
