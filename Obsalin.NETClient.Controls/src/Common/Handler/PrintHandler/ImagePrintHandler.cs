using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Xps;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Printing;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Wrapper;
using System.Windows.Documents.Serialization;

namespace Obsalin.NETClient.Controls.Common.Handler.PrintHandler
{
	/// <summary>
	/// Model a handler for printing images (images are only supported images that can
    /// be natevly handled by the .net framework).
	/// </summary>
	public class ImagePrintHandler : PrintHandlerBase
    {
        #region **Fields & Properties
        /// <summary>
        /// Holds the supported image formats.
        /// </summary>
        protected string[] supportingFilesTypes = { ".jpeg", ".jpg", ".gif", ".bmp", ".tif", ".tiff", ".wmp", ".png" };
        #endregion

        #region **Ctor/Dtor

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagePrintHandler"/> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">
        /// If the parameter <paramref name="businessLayer"/> is null.
        /// </exception>
        public ImagePrintHandler( IBusinessLayer businessLayer )
            : base( businessLayer )
        {
            // nothing to do here
        }

        #endregion

        #region **Interface IPrintHandler

        /// <summary>
        /// Tells if a given file can be printed by this handler instance.
        /// </summary>
        /// <param name="file">The path to print.</param>
        /// <returns>If the file can be printed or not.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// The parameter<paramref name="file"/> is either null or empty.
        /// </exception>
        public override bool CanPrint( string file )
        {
            return CanPrintImage( file );
        }

        /// <summary>
        /// Prints a file that is associated with this handler.
        /// </summary>
        /// <param name="file">The path to print.</param>
        /// <exception cref="System.ArgumentNullException">
        /// The parameter <paramref name="file"/> is either null or empty.
        /// </exception>
        public override void Print( string file )
        {
            StartPrintingImageFile( file );
        }

        #endregion

        #region **Protected Methods

        /// <summary>
        /// Tells if a given file can be printed by this handler instance.
        /// </summary>
        /// <param name="file">The path to print.</param>
        /// <returns>If the file can be printed or not.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// The parameter <paramref name="file"/> is either null or empty.
        /// </exception>
        protected virtual bool CanPrintImage( string file )
        {
            var fileExists = !string.IsNullOrEmpty( file ) && File.Exists( file );
            var supportedFileFormat = false;

            try
            {
                if (fileExists)
                {
                    var extension = Path.GetExtension( file );
                    foreach (var supportingFilesType in supportingFilesTypes)
                    {
                        if (!string.IsNullOrEmpty(extension) && string.Compare(supportingFilesType, extension, true, CultureInfo.InvariantCulture) == 0)
                        {
                            supportedFileFormat = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError( "An error occured while checking if a file can be printed", ex );
            }
            return supportedFileFormat;
        }

        /// <summary>
        /// Starts the printing of a image file.
        /// </summary>
        /// <param name="file">The path to print.</param>        
        /// <exception cref="System.ArgumentNullException">
        /// The parameter <paramref name="file"/> is either null or empty.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// The file mime type is unknown or can not be identified.
        /// </exception>
        protected virtual void StartPrintingImageFile( string file )
        {
            if ( this.CanPrint( file ) )
            {
                OnPrinting( EventArgs.Empty );

                try
                {
                    // load the image
                    var decoder = GetDecoder(file, BitmapCreateOptions.PreservePixelFormat | BitmapCreateOptions.DelayCreation, BitmapCacheOption.None );
                    var images = new List<BitmapSource>();

                    if ( decoder != null )
                    {
                        var fileName = GetFileNameOfFilePath( file );
                        images.AddRange(decoder.Frames);

                        PrintImages( images, fileName );
                    }
                    else
                    {
                        throw new InvalidOperationException( Messages.FileHasUnknownFormatAndCanNotBePrinted );
                    }
                }
                finally
                {
                    OnPrintingDone( EventArgs.Empty );                  
                }
            }
            else
            {
                throw new InvalidOperationException( Messages.FileHasUnknownFormatOrDoesNotExists );
            }
        }

        /// <summary>
        /// Prints the specified images.
        /// </summary>
        /// <param name="images">The images to print.</param>
		/// <param name="fileName">Name of the file.</param>        
        /// <exception cref="System.ArgumentNullException">
        /// The parameter <paramref name="images"/>is null.
        /// </exception>
        protected virtual void PrintImages( IEnumerable<BitmapSource> images, string fileName)
        {
            if (images == null)
            {
                throw new ArgumentNullException( "images" );
            }
            var imgs = new List<BitmapSource>( images );

            var dlg = new PrintDialog();
	        dlg.UserPageRangeEnabled = true;

			if (imgs.Count > 1)
			{
				dlg.MinPage = 1;
				dlg.MaxPage = Convert.ToUInt32( imgs.Count );
				dlg.UserPageRangeEnabled = true;
			}

            var dialogResult = dlg.ShowDialog();
            if (dialogResult.GetValueOrDefault( false ))
            {
                var currentPrintQueue = dlg.PrintQueue;
                var currentPrintTicket = dlg.PrintTicket;

                if (dlg.PageRangeSelection == PageRangeSelection.UserPages)
                {
                    var from = Math.Max(1, dlg.PageRange.PageFrom);
                    var to = Math.Min(imgs.Count, dlg.PageRange.PageTo);
                    if (from > to)
                    {
                        return;
                    }
                    imgs = imgs.GetRange(from - 1, to - from + 1);
                }

                var currentWriter = PrintQueue.CreateXpsDocumentWriter( currentPrintQueue );
                var wrapWriter = new XpsDocumentWriterWrapper(currentWriter);
                wrapWriter.WritingCompleted += CurrentWriter_WritingCompleted;
                wrapWriter.WritingProgressChanged += CurrentWriter_WritingProgressChanged;

	            
				var document = new ImageDocumentPaginator( imgs, new Size(dlg.PrintableAreaWidth, dlg.PrintableAreaHeight), fileName );

                var window = new ProgressWindow { BusinessLayer = BusinessLayer };

                // Set the module Window
                CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);
                var tag = new Tuple<ProgressWindow, ImageDocumentPaginator>(window, document);
                wrapWriter.Tag = tag;
                wrapWriter.WriteAsync(document, currentPrintTicket);
                window.Show();
            }
        }

        #endregion

        #region **Handler Methods

        /// <summary>
        /// Loads a <see cref="BitmapDecoder"/> for the specified file path.
        /// </summary>
		/// <param name="path">The path to the image file.</param>
		/// <param name="createOptions">
		/// The 
		/// <see cref="T:System.Windows.Media.Imaging.BitmapCreateOptions" />
		/// of the new 
		/// <see cref="T:System.Windows.Media.Imaging.BitmapDecoder" />
		/// , which adds more information when decoding is done.
		/// </param>
		/// <param name="cacheOption">
		/// Specifies options for caching images.
		/// </param>
		/// <returns>
		/// A <see cref="BitmapDecoder"/> instance or null.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">
		/// If the path parameter is either empty or null.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// If the file does not exist.
		/// </exception>
		protected virtual BitmapDecoder GetDecoder( string path,
            BitmapCreateOptions createOptions = BitmapCreateOptions.None,
            BitmapCacheOption cacheOption = BitmapCacheOption.Default)
        {
            var fileExists =  !string.IsNullOrEmpty( path ) && File.Exists( path );
            BitmapDecoder decoder = null;

            if ( string.IsNullOrEmpty( path ) )
            {
                throw new ArgumentNullException( "path" );
            }

            if ( !fileExists )
            {
                throw new ArgumentException(Messages.FileForPrintingCouldNotBeFoundOrDoesNotExists);
            }

            try
            {
                Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                var extension = Path.GetExtension(path).ToLowerInvariant();

                // check for supported extensions
                switch (extension)
                {
                    case ".jpeg":
                    case ".jpg":
                        decoder = new JpegBitmapDecoder(stream, createOptions, cacheOption);                       
                        break;
                    case ".png":
                        decoder = new PngBitmapDecoder(stream, createOptions, cacheOption);
                        break;
                    case ".ico":
                        decoder = new IconBitmapDecoder(stream, createOptions, cacheOption);
                        break;
                    case ".gif":
                        decoder = new GifBitmapDecoder(stream, createOptions, cacheOption);
                        break;
                    case ".tiff":
                    case ".tif":
                        decoder = new TiffBitmapDecoder(stream, createOptions, cacheOption);
                        break;
                    case ".wmp":
                        decoder = new WmpBitmapDecoder(stream, createOptions, cacheOption);
                        break;
                    case ".bmp":
                        decoder = new BmpBitmapDecoder(stream, createOptions, cacheOption);
                        break;                                       
                }
            }
            catch (Exception ex)
            {
                this.LogError( "Couldn't create the image decoder.", ex );
            }
            return decoder;
        }
        #endregion

        #region **Events received

        private void CurrentWriter_WritingProgressChanged(object sender, WritingProgressChangedEventArgs e)
        {
            var xpsDocumentWriter = sender as XpsDocumentWriterWrapper;
            ProgressWindow progressWindowsOfCurrentXpsDocWriter = null;
            if (xpsDocumentWriter != null)
            {
                var tag = (Tuple<ProgressWindow, ImageDocumentPaginator>) xpsDocumentWriter.Tag;
                progressWindowsOfCurrentXpsDocWriter = tag.Item1;
            }

            if (progressWindowsOfCurrentXpsDocWriter != null)
            {
                DispatcherHelper.CheckInvokeOnUI(() =>
                {
                    progressWindowsOfCurrentXpsDocWriter.Message = string.Format(Messages.PrintingPage, e.Number);
                });
            }
        }

        private void CurrentWriter_WritingCompleted(object sender, WritingCompletedEventArgs e)
        {
            var xpsDocumentWriter = sender as XpsDocumentWriterWrapper;
            ProgressWindow progressWindowsOfCurrentXpsDocWriter = null;

            if (xpsDocumentWriter != null)
            {
                var tag = (Tuple<ProgressWindow, ImageDocumentPaginator>)xpsDocumentWriter.Tag;
                progressWindowsOfCurrentXpsDocWriter = tag.Item1;

                xpsDocumentWriter.WritingCompleted -= CurrentWriter_WritingCompleted;
                xpsDocumentWriter.WritingProgressChanged -= CurrentWriter_WritingProgressChanged;
            }

            if (progressWindowsOfCurrentXpsDocWriter != null)
            {
                progressWindowsOfCurrentXpsDocWriter.Close();
                progressWindowsOfCurrentXpsDocWriter = null;            
            }
        }
        #endregion
    }
}
