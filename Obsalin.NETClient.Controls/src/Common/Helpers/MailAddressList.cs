/*
 * Address list kinds: From 0, To 1, Cc 2, Bcc 3.
 */
namespace Obsalin.NETClient.Controls.Common.Helpers
{
	public enum MailAddressList : int
	{
		From = 0,
		To = 1,
		Cc = 2,
		Bcc = 3
	}
}
