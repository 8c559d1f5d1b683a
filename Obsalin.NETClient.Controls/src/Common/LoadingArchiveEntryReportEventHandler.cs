/*
 * Handler signature taking the sender and a LoadingReportEventArgs.
 */
using Obsalin.NETClient.Controls.Common.Events;


namespace Obsalin.NETClient.Controls.Common
{
	public delegate void LoadingArchiveEntryReportEventHandler(object source, LoadingReportEventArgs e);
}
