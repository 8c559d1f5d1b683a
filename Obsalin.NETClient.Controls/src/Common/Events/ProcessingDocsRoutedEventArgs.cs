using System.Windows;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Carries the document whose archive path was chosen in an overview of edited documents.
    /// </summary>
    public class ProcessingDocsRoutedEventArgs : RoutedEventArgs
    {
        public ProcessingDocsRoutedEventArgs(FWSord document)
        {
            Document = document;
        }

        public FWSord Document { get; private set; }
    }
}
