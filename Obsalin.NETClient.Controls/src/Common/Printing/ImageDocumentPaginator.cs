using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace Obsalin.NETClient.Controls.Common.Printing
{
    /// <summary>
	/// Provides methods for paginating a set of Images for printing.
	/// </summary>
	public class ImageDocumentPaginator  : DocumentPaginator
	{
        #region **Properties & Fields

        /// <summary>
        /// The default page padding.
		/// </summary>
		protected const double DEFAULT_PAGE_MARGIN = 0;

        /// <summary>
        /// Value after which it should be cropped to not drain your ram ;)
        /// </summary>
        protected const int CROP_SIZE = 2500;

        #endregion
        #region **DocumentPaginator Implementation

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageDocumentPaginator"/> class.
        /// </summary>
        /// <param name="images">The images to print.</param>
		/// <param name="availableSize">The print area size.</param>
		/// <param name="documentName">Name of the document.</param>
		public ImageDocumentPaginator( IList<BitmapSource> images, Size availableSize, string documentName )
		{
            PageMargin = new Thickness(DEFAULT_PAGE_MARGIN);

			Images = images;
            PageSize = availableSize;
			DocumentName = documentName;
		}
              
        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether <see cref="P:System.Windows.Documents.DocumentPaginator.PageCount" /> is the total number of pages.
        /// </summary>
		/// <returns>true if <see cref="P:System.Windows.Documents.DocumentPaginator.PageCount" /> is the total number of pages; otherwise, false.</returns>
        public override bool IsPageCountValid
        {
            get { return true; }
        }

		/// <summary>
		/// Gets a count of the number of pages currently formatted.
		/// </summary>
		/// <returns>A count of the number of pages that have been formatted.</returns>
		public override int PageCount
		{
			get
			{
				return Images.Count;
			}
		}		

		/// <summary>
		/// When overridden in a derived class, gets or sets the size of each page.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Windows.Size" /> that represents the page size.
		/// </returns>
		public override Size PageSize { get; set; }

        /// <summary>
        /// When overridden in a derived class, gets the document that is being paginated for printing.
        /// </summary>
		/// <returns>The document that is paginated.</returns>
        public override IDocumentPaginatorSource Source
        {
            get { return null; }
        }

       /// <summary>
       /// When overridden in a derived class, 
       /// gets the System.Windows.Documents.DocumentPage for the specified page number.
       /// </summary>
       /// <param name="pageNumber">The zero-based page number of the document page that is needed.</param>
		/// <returns>
		/// The System.Windows.Documents.DocumentPage for the specified pageNumber.
		/// </returns>
		public override DocumentPage GetPage(int pageNumber)
		{
			if( pageNumber < 0 || pageNumber >= Images.Count )
				throw new ArgumentOutOfRangeException("pageNumber");

			BitmapSource image = Images[pageNumber];		
			UIElement element = null;

			// Compute the remaining space on the page after we account for the margins.
			var width = PageSize.Width - PageMargin.Left - PageMargin.Right;
			var height = PageSize.Height - PageMargin.Top - PageMargin.Bottom;

			double maximumWidth = Math.Min(width, image.Width);
			double maximumHeight = Math.Min(height, image.Height);

			// Scale the image based on it's size.
			if( (maximumWidth / image.Width) > (maximumHeight / image.Height) )
				maximumWidth = (maximumHeight * image.Width) / image.Height;
			else
				maximumHeight = (maximumWidth * image.Height) / image.Width;

            // split the image if required
            if (image.PixelWidth > CROP_SIZE || image.PixelHeight > CROP_SIZE)
            {
                var grid = new Grid();
                Image img = null;
                CroppedBitmap cropped = null;
                grid.MaxWidth = maximumWidth;
                grid.MaxHeight = maximumHeight;
                for (int curPosX = 0; curPosX < image.PixelWidth; curPosX += CROP_SIZE)
                {
                    int curX = curPosX / CROP_SIZE;
                    int actualWidth = Math.Min(curPosX + CROP_SIZE, image.PixelWidth) - curPosX;
                    if (grid.ColumnDefinitions.Count == curX)
                    {
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(actualWidth, GridUnitType.Star) });
                    }
                    for (int curPosY = 0; curPosY < image.PixelHeight; curPosY += CROP_SIZE)
                    {
                        int curY = curPosY / CROP_SIZE;
                        int actualHeight = Math.Min(curPosY + CROP_SIZE, image.PixelHeight) - curPosY;
                        cropped = new CroppedBitmap(image, new System.Windows.Int32Rect(curPosX, curPosY, actualWidth, actualHeight));
                        img = new Image();
                        if (grid.RowDefinitions.Count == curY)
                        {
                            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(actualHeight, GridUnitType.Star) });
                        }
                        img.Source = cropped;
                        Grid.SetColumn(img, curX);
                        Grid.SetRow(img, curY);
                        grid.Children.Add(img);
                    }
                }
                element = grid;
            }
            else
            {
                Image displayImage = new Image();
                displayImage.Source = image;
                element = displayImage;
            }

			// Measure/Arrange the element and then return it so WPF can print the actual page.
			element.Measure(new Size(maximumWidth, maximumHeight));
            element.Arrange(new Rect(PageMargin.Left, PageMargin.Top, element.DesiredSize.Width, element.DesiredSize.Height));
			return new DocumentPage(element);
        }
        #endregion
        #region **Helpers

        public IList<BitmapSource> Images { get; set; }
        public Thickness PageMargin { get; set; }
        public string DocumentName
        {
            get;
            set;
        }

        public override string ToString()
        {
            return DocumentName;
        }
        #endregion
    }
}
