/*
 * Message flag values, each a distinct single bit, so they can be combined with bitwise OR.
 */
namespace Obsalin.NETClient.Business.Services.Mail
{
    public static class MAPIMessageConstants
    {
        public const int MAPI_UNREAD = 0x00000001;
        public const int MAPI_RECIPT_REQ = 0x00000002;
        public const int MAPI_SENT = 0x00000004;
    }
}
