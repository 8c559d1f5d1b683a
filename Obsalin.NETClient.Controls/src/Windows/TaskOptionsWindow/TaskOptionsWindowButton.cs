using System.Windows.Media;

namespace Obsalin.NETClient.Controls.Windows.TaskOptionsWindow
{
    /// <summary>
    /// One choice offered by a <see cref="TaskOptionsWindow"/>: an id the caller evaluates, a text, details and an optional image.
    /// </summary>
    public class TaskOptionsWindowButton
    {
        public TaskOptionsWindowButton(int id, string text, string details)
            : this(id, text, details, false, null)
        {
        }

        public TaskOptionsWindowButton(int id, string text, string details, ImageSource image)
            : this(id, text, details, false, image)
        {
        }

        public TaskOptionsWindowButton(int id, string text, string details, bool isDefault, ImageSource image)
        {
            Id = id;
            Text = text;
            Details = details;
            IsDefault = isDefault;
            Image = image;
        }

        public int Id { get; private set; }

        public string Text { get; private set; }

        public string Details { get; private set; }

        /// <summary>
        /// Whether the choice is taken with the Enter key.
        /// </summary>
        public bool IsDefault { get; private set; }

        public ImageSource Image { get; private set; }
    }
}
