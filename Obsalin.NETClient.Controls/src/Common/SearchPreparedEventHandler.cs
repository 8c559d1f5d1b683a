/*
 * Handler signature taking the sender and a SearchPreparedEventArgs.
 */
using Obsalin.NETClient.Controls.Common.Events;


namespace Obsalin.NETClient.Controls.Common
{
	public delegate void SearchPreparedEventHandler(object source, SearchPreparedEventArgs e);
}
