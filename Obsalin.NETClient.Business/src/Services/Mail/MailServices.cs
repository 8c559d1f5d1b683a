/*
 * Sends mails through Simple MAPI (the mail dialog of the registered mail client opens unless
 * isModal is false) and finds Outlook folders by their full path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Services;

namespace Obsalin.NETClient.Business.Services.Mail
{
    /// <summary>
    /// Turns Recipient objects into MAPI recipient descriptors for MAPINativeMethods.SendMail, and
    /// walks the Outlook folder tree of the data base's Outlook application.
    /// </summary>
    public class MailServices : IMailServices
    {
        public IBusinessLayer BusinessLayer { get; set; }
        public bool IsDisposed { get; private set; }

        public void SendMail(Recipient sender, List<Recipient> recipients, string subject, List<string> attachments, string body, bool isModal = true)
        {
            // With no sender, the message is sent without an originator block.
            MAPIRecipDesc? originator = null;
            if (sender != null)
            {
                originator = new MAPIRecipDesc { recipClass = MAPINativeMethods.MAPI_ORIG, name = sender.Name, address = sender.Address };
            }

            // A null recipient list becomes an empty one, and every recipient is sent as a TO
            // recipient.
            var recipientDescs = (recipients ?? new List<Recipient>())
                .Select(r => new MAPIRecipDesc { recipClass = MAPINativeMethods.MAPI_TO, name = r.Name, address = r.Address })
                .ToList();

            // The logon flag is always set, and isModal chooses between the modal and the modeless
            // send dialog.
            int flags = MAPIConstants.MAPI_LOGON_UI | (isModal ? MAPIConstants.MAPI_DIALOG : MAPIConstants.MAPI_DIALOG_MODELESS);
            MAPINativeMethods.SendMail(subject, body, originator, recipientDescs, attachments, flags);
        }

        public MAPIFolder GetMAPIFolderFromPath(string otlkPathToItemInOutlook)
        {
            var outlook = BusinessLayer?.DataBase?.OutlookApp;
            if (outlook == null || string.IsNullOrEmpty(otlkPathToItemInOutlook))
            {
                return null;
            }

            // Backslashes separate the path and empty segments are dropped. For example,
            // "\\Mailbox\Inbox\Projects" becomes Mailbox, Inbox, Projects, where the first name
            // must be a store's root folder.
            var names = otlkPathToItemInOutlook.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            if (names.Length == 0)
            {
                return null;
            }

            MAPIFolder folder = null;
            // The first store whose root folder name matches, ignoring case, wins.
            foreach (Store store in outlook.Session.Stores)
            {
                var root = store.GetRootFolder();
                if (string.Equals(root.Name, names[0], StringComparison.OrdinalIgnoreCase))
                {
                    folder = root;
                    break;
                }
            }

            // Descends one level per segment and stops as soon as a segment has no matching child.
            // A missing store root, a missing segment or a missing Outlook application all yield
            // null.
            for (int i = 1; i < names.Length && folder != null; i++)
            {
                MAPIFolder child = null;
                foreach (MAPIFolder candidate in folder.Folders)
                {
                    if (string.Equals(candidate.Name, names[i], StringComparison.OrdinalIgnoreCase))
                    {
                        child = candidate;
                        break;
                    }
                }
                folder = child;
            }
            return folder;
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
