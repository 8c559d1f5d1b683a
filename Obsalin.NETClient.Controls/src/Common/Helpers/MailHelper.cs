/*
 * Reads and writes Outlook mail data through the Interop object model. It gathers the current
 * user's addresses, formats recipient strings, and gets or sets named custom properties on a
 * MailItem by appending a name to a fixed schema prefix. The archive check builds on those
 * property readers and treats a property that cannot be read as absent. COM objects fetched here
 * are released through ComHelper once used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Controls.Common.Helpers
{
    public static class MailHelper
    {
        /// <summary>
        /// Prefix to which each custom property name is appended to form the name passed to
        /// PropertyAccessor.
        /// </summary>
        private const string PROPERTY_SET = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/";
        public const string PROP_OBSALIN_ARCHIVED_OLD = "ObsalinArchived";
        public const string PROP_OBSALIN_ARCHIVED_BASE = "ObsalinXcArchivedBase";
        public const string PROP_OBSALIN_ARCHIVED_EXT = "ObsalinXcArchivedExt";

        /// <summary>
        /// Returns each account's non-empty SMTP address in account order. The session's current
        /// user address is added only if no case-insensitive match is already listed, while
        /// duplicates among the accounts themselves are kept.
        /// </summary>
        public static List<string> GetMailAddressesOfCurrentUser(Microsoft.Office.Interop.Outlook.Application outlApp)
        {
            List<string> mailboxes = new List<string>();
            NameSpace olNS = null;
            Accounts accounts = null;
            Recipient mainMailbox = null;
            try
            {
                olNS = outlApp.Session;
                accounts = olNS.Accounts;
                foreach (Account acc in accounts)
                {
                    if (acc != null)
                    {
                        if (!string.IsNullOrEmpty(acc.SmtpAddress))
                        {
                            mailboxes.Add(acc.SmtpAddress);
                        }
                        // Each account is released inside the loop as soon as its address is read,
                        // so only one account object is held at a time.
                        Obsalin.NETClient.Common.Helpers.ComHelper.Release(acc);
                    }
                }
                mainMailbox = olNS.CurrentUser;
                if (mainMailbox != null && !string.IsNullOrEmpty(mainMailbox.Address) && !mailboxes.Contains(mainMailbox.Address, StringComparer.CurrentCultureIgnoreCase))
                {
                    mailboxes.Add(mainMailbox.Address);
                }
            }
            finally
            {
                // Releases the COM objects in reverse order of acquisition, covering whichever
                // were obtained before any failure.
                if (mainMailbox != null)
                {
                    Obsalin.NETClient.Common.Helpers.ComHelper.Release(mainMailbox);
                }
                if (accounts != null)
                {
                    Obsalin.NETClient.Common.Helpers.ComHelper.Release(accounts);
                }
                if (olNS != null)
                {
                    Obsalin.NETClient.Common.Helpers.ComHelper.Release(olNS);
                }
            }
            return mailboxes;
        }

        /// <summary>
        /// For example, name N with address A gives "N &lt;A&gt;", and with addSemicolon "N
        /// &lt;A&gt;; ". An address starting with "/" is dropped so only N remains. If both are
        /// empty the result is empty and no semicolon is added.
        /// </summary>
        public static string ConcatenateEMailNameAndAddress(string name, string address, bool addSemicolon = false)
        {
            string eMailRecipient = string.Empty;

            // E-Mail-Adresse und E-Mail-Name vorhanden, aber bei E-Mails von Exchange-Usern ist das
            // TO-Feld ein Exchange-Pfad, der mit "/" beginnt
            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(address))
            {
                eMailRecipient = name + (address.StartsWith("/") ? string.Empty : " <" + address + ">");
            }
            else if (string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(address))
            {
                eMailRecipient = address;
            }
            else if (!string.IsNullOrEmpty(name) && string.IsNullOrWhiteSpace(address))
            {
                eMailRecipient = name;
            }

            if (addSemicolon && !string.IsNullOrEmpty(eMailRecipient))
            {
                eMailRecipient += "; ";
            }

            return eMailRecipient;
        }

        public static string TrimLastSemicolonInMailAddress(string mailAddress)
        {
            if (!string.IsNullOrEmpty(mailAddress))
            {
                // TrimEnd strips every trailing semicolon and space, so "A; B; " becomes "A; B".
                mailAddress = mailAddress.TrimEnd(';', ' ');
            }

            return mailAddress;
        }

        /// <summary>
        /// Returns null when the property is missing or cannot be read, since any COMException is
        /// swallowed.
        /// </summary>
        public static object GetEMailProperty(MailItem mail, string propertyName)
        {
            try
            {
                return mail.PropertyAccessor.GetProperty(string.Format("{0}{1}", PROPERTY_SET, propertyName));
            }
            catch (COMException)
            {
                return null;
            }
        }

        /// <summary>
        /// Write failures are swallowed, so callers get no sign that the value was not stored.
        /// </summary>
        public static void SetEMailProperty(MailItem mail, string propertyName, object value)
        {
            try
            {
                mail.PropertyAccessor.SetProperty(string.Format("{0}{1}", PROPERTY_SET, propertyName), value);
            }
            catch (COMException)
            {
            }
        }

        public static bool IsEMailArchived(MailItem mail)
        {
            if (mail == null) throw new ArgumentNullException("mail");
            // Only the old and base markers count here; PROP_OBSALIN_ARCHIVED_EXT is not
            // consulted.
            return GetEMailProperty(mail, PROP_OBSALIN_ARCHIVED_OLD) != null || GetEMailProperty(mail, PROP_OBSALIN_ARCHIVED_BASE) != null;
        }

        public static bool IsEMailArchived(Microsoft.Office.Interop.Outlook.Application application, String mailId)
        {
            // If the ID resolves to an item that is not a MailItem, the cast gives null and the
            // inner overload throws ArgumentNullException.
            Microsoft.Office.Interop.Outlook.MailItem mailItem = application.Session.GetItemFromID(mailId) as Microsoft.Office.Interop.Outlook.MailItem;
            try
            {
                return IsEMailArchived(mailItem);
            }
            finally
            {
                if (mailItem != null)
                    Obsalin.NETClient.Common.Helpers.ComHelper.Release(mailItem);
            }
        }

    }
}
