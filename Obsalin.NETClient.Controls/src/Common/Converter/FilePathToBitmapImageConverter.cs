/*
 * Loads the image file at a path into a frozen BitmapImage for a one-way binding, and returns null
 * when the path is empty or no file exists there.
 */
using System;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    /// <summary>
    /// Loads the image file at the given path into a <see cref="BitmapImage"/> (the file is not kept open).
    /// </summary>
    [ValueConversion(typeof(string), typeof(BitmapImage))]
    public class FilePathToBitmapImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var filePath = value as string;
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return null;
            }

            var image = new BitmapImage();
            image.BeginInit();
            // OnLoad reads the whole image during EndInit, so the file is not held open
            // afterwards.
            image.CacheOption = BitmapCacheOption.OnLoad;
            // GetFullPath turns a relative path into an absolute one, based on the current
            // directory, as UriKind.Absolute requires.
            image.UriSource = new Uri(Path.GetFullPath(filePath), UriKind.Absolute);
            image.EndInit();
            // Freezing makes the image read-only, so threads other than the creating one can use
            // it.
            image.Freeze();
            return image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
