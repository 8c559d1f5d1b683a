/*
 * Pairs a mail subject with a flag saying whether the mail has attachments; both are set once
 * through the constructor and are read-only from outside.
 */
namespace Obsalin.NETClient.Common.Helpers.Mail
{
    public class MailAttachmentData
    {
        public MailAttachmentData(string subject, bool hasAttachments)
        {
            this.Subject = subject;
            this.HasAttachments = hasAttachments;
        }

        public string Subject {get; private set;}
        public bool HasAttachments { get; private set; }
    }
}
