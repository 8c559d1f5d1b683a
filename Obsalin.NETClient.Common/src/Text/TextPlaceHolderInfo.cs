/*
 * A text place holder: the token that is written into a text (Value) and the name under which it
 * is offered to the user (Name). A converter replaces the token by the text it stands for.
 */
namespace Obsalin.NETClient.Common.Text
{
    public class TextPlaceHolderInfo
    {
        public TextPlaceHolderInfo(string name, string value)
        {
            Name = name;
            Value = value;
        }

        #region public properties

        public string Name { get; private set; }
        public string Value { get; private set; }

        #endregion

        public override string ToString()
        {
            return Name;
        }
    }
}
