namespace Obsalin.NETClient.Controls.Common.Converter
{
    using Obsalin.NETClient.Common.Extensions;
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Conerter to convert a given uri to an image.
    /// </summary>
    [ValueConversion(typeof(Uri), typeof(ImageSource))]
    public class UriToImageSourceConverter : IValueConverter
    {
        #region Methods

        /// <summary>
        /// Converts a uri into a imagesource.
        /// </summary>
        /// <param name="value"> The uri that needs to be converted into an image. </param>
        /// <param name="targetType"> The target type. </param>
        /// <param name="parameter">(Optional) A parameter, decodepixelwidth </param>
        /// <param name="culture"> The culture. </param>
        /// <returns>
        /// The image.
        /// </returns>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            Uri imageUri = value as Uri;
             
            int? decodePixelWidth = null;

            try
            {
                if (parameter is int)
                {
                    decodePixelWidth = (int)parameter;
                }
                else if (parameter is string)
                {
                    int outValue;
                    if (int.TryParse((string)parameter, out outValue))
                    {
                        decodePixelWidth = outValue;
                    }
                }

                if (imageUri != null)
                {
                    if (imageUri.Scheme != "pack")
                    {
                        return null;
                    }

                    BitmapImage returnImage = new BitmapImage();

                    returnImage.BeginInit();

                    returnImage.UriSource = imageUri;

                    returnImage.CacheOption = BitmapCacheOption.Default;

                    if (decodePixelWidth != null)
                    {
                        returnImage.DecodePixelWidth = (int)decodePixelWidth;
                    }

                    returnImage.EndInit();
                    return returnImage;
                }
                else
                {
                    this.LogInfo("No uri given to convert to an image.");
                    return null;
                }
            }
            catch (Exception ex)
            {
                this.LogError($"Couldn't convert an image from {imageUri}.", ex);
                return null;
            }
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="value"> The value. </param>
        /// <param name="targetType"> The target type. </param>
        /// <param name="parameter"> The parameter. </param>
        /// <param name="culture"> The culture. </param>
        /// <returns>
        /// An object.
        /// </returns>
        /// <exception cref="NotSupportedException">Is always thrown.</exception>
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
