using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// A kind of notes an index data search looks in.
    /// </summary>
    public class NoteTypeViewModel
    {
        public NoteTypeViewModel(IXNoteType type, string text)
        {
            Type = type;
            Text = text;
        }

        public IXNoteType Type { get; private set; }

        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
