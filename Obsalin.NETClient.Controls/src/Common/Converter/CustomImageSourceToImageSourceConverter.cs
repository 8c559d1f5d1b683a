/*
 * Resolves a CustomImageSource into an ImageSource. It uses the source's existing image, or else
 * loads the source's file through a FilePathToBitmapImageConverter and stores the loaded image
 * back on the source.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using Obsalin.NETClient.Controls.Common.Helpers;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    [ValueConversion(typeof(CustomImageSource), typeof(ImageSource))]
    public class CustomImageSourceToImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// Each converter instance creates its own loader in the constructor.
        /// </summary>
        protected FilePathToBitmapImageConverter fileToImageConverter;

        public CustomImageSourceToImageSourceConverter() : base()
        {
            this.fileToImageConverter = new FilePathToBitmapImageConverter();
        }

        /// <summary>
        /// Null or any other value type gives null. A CustomImageSource with neither an image nor a
        /// file throws ArgumentException, which is not caught.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var customImageSource = value as CustomImageSource;
            ImageSource returnValue = null;
            if (customImageSource != null)
            {
                if (customImageSource.ImageSource != null)
                {
                    returnValue = customImageSource.ImageSource;
                }
                else if (customImageSource.File != null)
                {
                    // The loaded image is written back into the CustomImageSource, so later
                    // conversions of the same object take the first branch and skip loading the
                    // file again.
                    customImageSource.ImageSource = returnValue = this.fileToImageConverter.Convert(customImageSource.File, typeof(System.Windows.Media.Imaging.BitmapImage), null, culture) as ImageSource;
                }
                else
                    throw new ArgumentException("Couldn't convert CustomImageSource.");
            }

            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
