/*
 * Key strings identifying the sender and recipient index fields of mail.
 */
namespace Obsalin.NETClient.Controls.Common.Constants
{
	public static class MailDocMaskIndexFieldsKeys
	{
		public const string MAIL_INDEXFIELD_FROM = "#ELOOUTL1";
		public const string MAIL_INDEXFIELD_TO = "#ELOOUTL2";
	}
}
