/*
 * Handler signature taking the sender and a SearchStartedEventArgs.
 */
using Obsalin.NETClient.Controls.Common.Events;


namespace Obsalin.NETClient.Controls.Common
{
	public delegate void SearchStartedEventHandler(object source, SearchStartedEventArgs e);
}
