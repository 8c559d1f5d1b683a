using System;

namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// A mail shown in a list of archived mails: its Outlook entry id and the values of its columns.
    /// </summary>
    public class MailEntry
    {
        public string EntryID { get; set; }

        public string Subject { get; set; }

        public string SenderName { get; set; }

        public string To { get; set; }

        /// <summary>
        /// The name of the Outlook folder the mail lies in.
        /// </summary>
        public string InFolder { get; set; }

        public DateTime? ReceivedOn { get; set; }
    }
}
