/*
 * Event handler signature taking the sender and an ArcTreeViewEventArgs payload.
 */
using Obsalin.NETClient.Controls.Common.Events;


namespace Obsalin.NETClient.Controls.Common
{
	public delegate void ArchiveTreeViewEventHandler(object source, ArcTreeViewEventArgs e);
}
