/*
 * MAPI property tags as schema-URI string constants, for mail and attachment properties.
 */
namespace Obsalin.NETClient.Common.Helpers.Constants
{
    public static class MailConstants
    {
        /// <summary>
        /// As const fields, these values compile into callers, which must be rebuilt after any
        /// change.
        /// </summary>
        public const string PR_ATTACH_CONTENT_ID = "http://schemas.microsoft.com/mapi/proptag/0x3712001E";
        public const string PR_MAIL_MESSAGE_ID = "http://schemas.microsoft.com/mapi/proptag/0x1035001E";
        public const string PR_ATTACH_MIME_TAG = "http://schemas.microsoft.com/mapi/proptag/0x370E001E";
        public const string PR_ATTACHMENT_EMBEDDED = "http://schemas.microsoft.com/mapi/proptag/0x7FFE000B";
    }
}
