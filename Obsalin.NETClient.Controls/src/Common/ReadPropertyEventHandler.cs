/*
 * Handler signature taking the sender and a ReadingPropertyEventArgs.
 */
using Obsalin.NETClient.Controls.Common.Events;


namespace Obsalin.NETClient.Controls.Common
{
	public delegate void ReadPropertyEventHandler(object source, ReadingPropertyEventArgs e);
}
