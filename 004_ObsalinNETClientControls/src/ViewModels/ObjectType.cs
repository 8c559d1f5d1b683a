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

        public IXObjectType Type { get; private set; }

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
