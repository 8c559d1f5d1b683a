/*
 * Handler signature taking the sender and a CanExecuteEventArgs.
 */
using Obsalin.NETClient.Controls.Common.Events;


namespace Obsalin.NETClient.Controls.Common
{
	public delegate void ValidateCanExecuteEventHandler(object source, CanExecuteEventArgs e);
}
