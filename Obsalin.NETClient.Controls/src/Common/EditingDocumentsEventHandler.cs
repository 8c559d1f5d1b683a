/*
 * Handler signature taking the sender and ProcessingDocsRoutedEventArgs.
 */
using Obsalin.NETClient.Controls.Common.Events;


namespace Obsalin.NETClient.Controls.Common
{
	public delegate void EditingDocumentsEventHandler(object source, ProcessingDocsRoutedEventArgs e);
}
