using System.Windows.Media;

namespace Obsalin.NETClient.Controls.Common.Helpers
{
    /// <summary>
    /// An image given either as image source or as image file; the file is loaded on first use (CustomImageSourceToImageSourceConverter).
    /// </summary>
    public class CustomImageSource
    {
        public string File { get; set; }

        public ImageSource ImageSource { get; set; }
    }
}
