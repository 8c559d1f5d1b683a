namespace Obsalin.NETClient.Business.Services.Mail
{
    /// <summary>
    /// MAPI Constants that are not defined as enums
    /// </summary>
    public static class MAPIConstants
    {
        /// <summary>
        /// Constant for MapiLogon flags. Displays logon UI
        /// </summary>
        public const int MAPI_LOGON_UI = 0x00000001;
        /// <summary>
        /// Constant for SendMail flags. Displays UI while sending email
        /// </summary>
        public const int MAPI_DIALOG = 0x00000008;
        /// <summary>
        /// Constant for SendMail flags. Displays a modeless UI while sending email
        /// </summary>
        public const int MAPI_DIALOG_MODELESS = 0x00000004 | 0x00000008;
    }
}
