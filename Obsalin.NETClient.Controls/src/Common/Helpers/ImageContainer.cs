using System.Windows.Media;

namespace Obsalin.NETClient.Controls.Common.Helpers
{
    /// <summary>
    /// An image with the key it is looked up by, as listed in an <see cref="ImageCollection"/>.
    /// </summary>
    public class ImageContainer
    {
        public string Key { get; set; }

        public ImageSource Image { get; set; }
    }
}
