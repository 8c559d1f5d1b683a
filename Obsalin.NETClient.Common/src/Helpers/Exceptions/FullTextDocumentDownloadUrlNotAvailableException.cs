namespace Obsalin.NETClient.Common.Helpers.Exceptions
{
    using System;

    /// <summary>
    /// An exception, which may be thrown if the url of fulltext document could not be fetched.
    /// </summary>
    public class FullTextDocumentDownloadUrlNotAvailableException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FullTextDocumentDownloadUrlNotAvailableException"/> class.
        /// </summary>
        public FullTextDocumentDownloadUrlNotAvailableException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FullTextDocumentDownloadUrlNotAvailableException"/> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        public FullTextDocumentDownloadUrlNotAvailableException(string message)
            : base(message) { }
    }
}
