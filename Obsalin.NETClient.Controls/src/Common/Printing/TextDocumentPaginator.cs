using System;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Text;
using System.Globalization;

namespace Obsalin.NETClient.Controls.Common.Printing
{
	/// <summary>
	/// Provides methods for paginating a text stream for printing.
	/// </summary>
	public class TextDocumentPaginator : DocumentPaginator
	{
		#region **Fields & Properties

		/// <summary>
		/// The default System.Windows.Media.FontFamily.
		/// </summary>
		protected FontFamily defaultFontFamily = new FontFamily( "Courier New" );
		
		/// <summary>
		/// The default font size.
		/// </summary>
		protected double defaultFontSize = 12;
		
		/// <summary>
		/// The default page padding.
		/// </summary>
		protected double defaultPagePadding = 25.0;
		
		/// <summary>
		/// The default text brush.
		/// </summary>
		protected Brush defaultTextBrush = Brushes.Black;

		/// <summary>
		/// Gets a value indicating whether this instance is disposed.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
		/// </value>
		public bool IsDisposed { get; protected set; }        

        /// <summary>
        /// Gets or sets the System.Text.Encoding that will be used in the case where the encoding cannot be
        /// determined from the byte-order mark.
        /// </summary>
		/// <returns>The encoding to use.</returns>
        public Encoding FallbackEncoding { get; set; }

		/// <summary>
		/// Gets or sets the System.Windows.Media.FontFamily.
		/// </summary>
		public FontFamily FontFamily { get; set; }

		/// <summary>
		/// Gets or sets the font style for the displayed text.
		/// </summary>
		/// <returns>The font style for the displayed text.</returns>
		public FontStyle FontStyle { get; set; }

		/// <summary>
		/// Gets or sets the font stretch for the displayed text.
		/// </summary>
		/// <returns>The font stretch for the displayed text.</returns>
		public FontStretch FontStretch { get; set; }

		/// <summary>
		/// Gets or sets the font weight for the displayed text.
		/// </summary>
		/// <returns>The font weight for the displayed text.</returns>
		public FontWeight FontWeight { get; set; }

		/// <summary>
		/// Gets or sets the flow direction of the text.
		/// </summary>
		/// <returns>The flow direction of the text.</returns>
		public FlowDirection FlowDirection { get; set; }

		/// <summary>
		/// Gets or sets the primary brush to use for printing the text.
		/// </summary>
		/// <returns>The primary brush to use for printing the text.</returns>
		public Brush TextBrush { get; set; }

		/// <summary>
		/// Gets or sets the font size.
		/// </summary>
		/// <returns>The font size.</returns>
		public double FontSize { get; set; }

		/// <summary>
		/// Gets or sets the document to read from.
		/// </summary>
		/// <returns>The <see cref="System.IO.Stream"/>.</returns>
		public Stream SourceStream { get; set; }

		/// <summary>
		/// Gets or sets the page padding.
		/// </summary>
		/// <returns>The page padding.</returns>
		public Thickness PagePadding { get; set; }
        		
		/// <summary>
		/// Gets the real size of the page.
		/// </summary>
		/// <returns>The real size.</returns>
		public Size GetRealPageSize()
		{
			return ( PageSize.Width < PagePadding.Left + PagePadding.Right || PageSize.Height < PagePadding.Top + PagePadding.Bottom )
				? new Size( 0.0, 0.0 )
				: new Size( PageSize.Width - PagePadding.Left - PagePadding.Right, PageSize.Height - PagePadding.Top - PagePadding.Bottom );
		}

        /// <summary>
        /// Returns the name and/ or Path of the document.
        /// </summary>
        /// <returns>
        /// The document name.
        /// </returns>
		public override string ToString()
        {
            return DocumentName;
        }

        /// <summary>
		/// Gets or sets the name of the document.
        /// </summary>
        public string DocumentName
        {
            get;
            set;
        }
        #endregion
        #region **Private fields

        /// <summary>
		/// The previously formatted page.
		/// </summary>
		int _previousPage = 0;
		
		/// <summary>
		/// The stream reader.
		/// </summary>
		StreamReader _reader;
		
		/// <summary>
		/// The last formatted line.
		/// </summary>
		string _lastLine;

        #endregion

        #region **Ctor/Dtor
        /// <summary>
        /// Initializes a new instance of the <see cref="TextDocumentPaginator"/> class.
        /// </summary>
        public TextDocumentPaginator()
		{
			// set some defaults
			PagePadding = new Thickness( defaultPagePadding );
			FontSize = defaultFontSize;
			FontFamily = defaultFontFamily;
			FontStyle = FontStyles.Normal;
			FontWeight = FontWeights.Normal;
			FontStretch = FontStretches.Normal;
			TextBrush = defaultTextBrush;			
			FallbackEncoding = Encoding.Default;
			DocumentName = string.Empty;
        }

		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the
		/// <see cref="TextDocumentPaginator"/> is reclaimed by garbage collection.
		/// </summary>
		~TextDocumentPaginator()
		{
			try
			{
				Dispose( false );
			}
			catch
			{
				// can safely be ignored here
			}
}

		/// <summary>
		/// Releases all resources (including connections and file handles) except memory used by the
		/// <see cref="TextDocumentPaginator"/> object.  To release memory, allow the garbage collector to collect the
		/// <see cref="TextDocumentPaginator"/> object.
		/// </summary>
		public void Dispose()
		{
			Dispose( true );

			// in case that the deconstructor gets called
			GC.SuppressFinalize( this );
        }

        #endregion

        #region **DocumentPaginator-Implementation
        /// <summary>
		/// When overridden in a derived class, gets a value indicating whether <see cref="P:System.Windows.Documents.DocumentPaginator.PageCount" /> is the total number of pages.
		/// </summary>
		/// <returns>true if <see cref="P:System.Windows.Documents.DocumentPaginator.PageCount" /> is the total number of pages; otherwise, false.</returns>
        public override bool IsPageCountValid
        {
            get { return false; }
        }

		/// <summary>
		/// Gets a count of the number of pages currently formatted.
		/// </summary>
		/// <returns>A count of the number of pages that have been formatted.</returns>
		public override int PageCount
		{
			get { return 42; } // dummy
		}

		/// <summary>
		/// When overridden in a derived class, gets or sets the size of each page.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Windows.Size" /> that represents the page size.
		/// </returns>
		public override Size PageSize { get; set; }

        /// <summary>
		/// Gets the source.
        /// </summary>
		/// <returns>The source <see cref="T:System.IDocumentPaginatorSource"/>.</returns>
        public override IDocumentPaginatorSource Source
        {
            get { return null; }
        }

		/// <summary>
		/// When overridden in a derived class, gets the <see cref="T:System.Windows.DocumentPage"/> for the specified page number.
		/// </summary>
		/// <param name="pageNumber">The zero-based page number of the document page that is needed.</param>
		/// <returns>
		/// The <see cref="T:System.Windows.DocumentPage"/> for the specified pageNumber.
		/// </returns>
		/// <exception cref="System.InvalidOperationException">
		/// Source stream doesn't support seeking. or
		/// Pages must be read in order.
		/// </exception>
		public override DocumentPage GetPage( int pageNumber )
		{
			// create a stream reader if required
			if( _reader == null )
			{
				if( SourceStream == null )
					throw new InvalidOperationException( "No source stream has been set." );

				_reader = new StreamReader( SourceStream, FallbackEncoding, true );
			}

			// seek to the stream start if it's the first page
			if( pageNumber == 0 )
			{
				if( (_reader.BaseStream.CanSeek) == false )
					throw new InvalidOperationException( "Source stream doesn't support seeking." );

				_reader.BaseStream.Seek( 0, SeekOrigin.Begin );
				_reader.DiscardBufferedData();
				_lastLine = null;

				// save the page number (exception were thrown so we never get here)
				_previousPage = 0;
			}
			// the next page is expected
			else if( _previousPage + 1 != pageNumber )
				throw new InvalidOperationException( "Pages must be read in order." );

			// no more input data, done
			if( _reader.EndOfStream && _lastLine == null )
				return DocumentPage.Missing;

			// get the page size (minus the padding)
			Size pageSize = GetRealPageSize();

			// use a type face to translate FontFamily.
			Typeface typeface = new Typeface( FontFamily, FontStyle, FontWeight, FontStretch );

			// get the top padding to start the lines
			double lineTop = PagePadding.Top;

			// create a new visual and drawing context to render to.
			DrawingVisual drawingVisual = new DrawingVisual();
			DrawingContext drawingContext = drawingVisual.RenderOpen();

			while( _reader.EndOfStream == false || _lastLine != null )
			{
				// get the next line
				string pageLine = null;
				if( _lastLine != null )
				{
					// use the saved line
					pageLine = _lastLine;
					_lastLine = null;
				}

				// read a new line
				if( pageLine == null )
					pageLine = _reader.ReadLine();

				if( pageLine == null )
					break;

				// create a new formatted text with the current UI culture
				FormattedText formattedText = new FormattedText(
					pageLine,
					CultureInfo.CurrentUICulture,
					FlowDirection,
					typeface,
					FontSize,
					TextBrush );

				// use the page size as max width
				formattedText.MaxTextWidth = pageSize.Width;

				// continue on the new page
				if( lineTop > PagePadding.Top && lineTop + formattedText.Height - PagePadding.Top > pageSize.Height )
				{
					// save the overflowing line and render
					_lastLine = pageLine;
					break;
				}

				// render at the request top
				drawingContext.DrawText( formattedText, new Point( PagePadding.Left, lineTop ) );

				// advance to the next line
				lineTop += formattedText.Height;
			}

			// save the page and done
			drawingContext.Close();
			_previousPage = pageNumber;

			return new DocumentPage( drawingVisual );
		}
        #endregion

        #region **Protected Methods

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing">
		/// <c>true</c> to release both managed and unmanaged resources;
		/// <c>false</c> to release only unmanaged resources.
		/// </param>
		protected virtual void Dispose( bool disposing )
		{
			if( IsDisposed == false )
			{
				// dispose io resources only (there are no managed ones)
				_reader?.Dispose();
				SourceStream?.Dispose();
			}

			IsDisposed = true;
        }
        #endregion
	}
}
