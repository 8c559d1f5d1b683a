using Obsalin.NETClient.Common.Controls;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using EloixClient;
using EloixClient.IndexServer;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using ApplicationWord = Microsoft.Office.Interop.Word.Application;
using Files = System.IO.File;

namespace Obsalin.NETClient.Business.Services
{
    /// <summary>
    /// Service for working with documents in context of business logic.
    /// </summary>
    public partial class DocumentService : DependencyObject, IDocumentService, IDisposable
    {
        #region protected methods
        /// <summary>
        /// Loads the values of index properties from an power point document.
        /// </summary>
        /// <param name="powerPointApp">The power point application to access the power point file's properties.</param>
        /// <param name="fileName">The filename to the the power point file to load the index property values from.</param>
        /// <returns>Returns a dictionary container the strings of the property values.</returns>
        protected virtual Dictionary<string, string> LoadIndexDataFromPowerPointFile(Microsoft.Office.Interop.PowerPoint.Application powerPointApp, string fileName)
        {
            Dictionary<string, string> indexData = null;
            if (powerPointApp != null)
            {
                Presentations presentations = null;
                Presentation presentation = null;
                try
                {
                    presentations = powerPointApp.Presentations;
                    presentation = presentations.Open(fileName, MsoTriState.msoTrue, MsoTriState.msoTrue, MsoTriState.msoFalse);
                    dynamic documentProperties = null;
                    try
                    {
                        if (presentation != null)
                        {
                            documentProperties = presentation.BuiltInDocumentProperties;
                            if (documentProperties != null)
                            {
                                indexData = new Dictionary<string, string>();
                                for (int i = 1; i <= documentProperties.Count; ++i)
                                {
                                    dynamic prop = null;
                                    try
                                    {
                                        prop = documentProperties[i];
                                        string name = prop.Name;
                                        object value = prop.Value;
                                        if (!string.IsNullOrEmpty(name) && value != null && !string.IsNullOrEmpty(value.ToString()))
                                        {
                                            indexData.Add(name, value.ToString());
                                        }
                                    }
                                    catch { }
                                    finally
                                    {
                                        if (prop != null)
                                        {
                                            ComHelper.Release(prop);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        indexData = null;
                    }
                    finally
                    {
                        if (documentProperties != null)
                        {
                            ComHelper.Release(documentProperties);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    this.LogError($"Opening power point document {fileName} to load values of properties failed.", ex);
                }
                finally
                {
                    if (presentation != null)
                    {
                        ComHelper.Release(presentation);
                    }
                    if (presentations != null)
                    {
                        ComHelper.Release(presentations);
                    }
                }
            }
            return indexData;
        }
        /// <summary>
        /// Assemles the path with all parents names for the given sord.
        /// </summary>
        /// <param name="sord">The sord to assemble the path for.</param>
        /// <returns>Return the assembled path with the names of the parents from the given sord.</returns>
        protected virtual string GetFromDeletedSordGoToPathWithSectionNames(FWSord sord)
        {
            if (sord == null) return string.Empty;
            if (sord.Core.deleted)
            {
                FWSord parent = sord.Conn.Content.TryGetSord(sord.ParentId.ToString());
                return GetFromDeletedSordGoToPathWithSectionNames(parent) + "¶" + sord.Name;
            }
            return GetFromSordGoToPathWithSectionNames(sord);
        }
        /// <summary>
        /// Assemles the path with all parents ids for the given sord.
        /// </summary>
        /// <param name="sord">The sord to assemble the path for.</param>
        /// <returns>Return the assembled path with the ids of the parents from the given sord.</returns>
        protected virtual string GetFromDeletedSordGoToPathWithSectionIds(FWSord sord)
        {
            if (sord == null) return string.Empty;
            if (sord.Core.deleted)
            {
                FWSord parent = sord.Conn.Content.TryGetSord(sord.ParentId.ToString());
                return GetFromDeletedSordGoToPathWithSectionIds(parent) + "¶" + sord.Id.ToString();
            }
            return GetFromSordGoToPathWithSectionIds(sord);
        }
        /// <summary>
        /// <para>Opens the given document with a shell process. If there exists no application
        /// to open the document within a shell window, the file is opened by Windows.</para>
        /// </summary>
        /// <param name="file">The file path to the document to open.</param>
        protected virtual void OpenDocumentInternal(string file)
        {
            ProcessStartInfo processInfo = new ProcessStartInfo();
            processInfo.UseShellExecute = true;
            processInfo.FileName = file;
            //                                                |--> find "open" verb
            foreach (string verb in processInfo.Verbs) if (verb.Equals("open", StringComparison.InvariantCultureIgnoreCase)) { processInfo.Verb = verb; break; }
            if (!string.IsNullOrEmpty(processInfo.Verb))
            {
                processInfo.Arguments = "\"" + file + "\"";
                Process.Start(processInfo);
                return;
            }
            Process.Start("Explorer.exe", "\"" + file + "\""); // starts no command prompt window with the following help string: "The argument 'D:\Test\PDF.pdf' is not recognized as an internal or external command, operable program or batch file."
        }
        #endregion

        #region private methods

        private static bool UpdateObjKeys(ObjKey[] objKeysToUpdate, Dictionary<string /*objKeyName*/, string[] /*objKeyData*/> objKeyData)
        {
            bool containsChanges = false;
            if (objKeyData != null && objKeyData.Count > 0)
            {
                foreach (ObjKey objKeyToUpdate in objKeysToUpdate)
                {
                    string[] updatedObjKeyData = null;
                    if (objKeyData.TryGetValue(objKeyToUpdate.name, out updatedObjKeyData))
                    {
                        if (!ObjKeyHelper.IsEqualData(objKeyToUpdate.data, updatedObjKeyData))
                        {
                            objKeyToUpdate.data = updatedObjKeyData;
                            containsChanges = true;
                        }
                    }
                }
            }
            return containsChanges;
        }

        #region Outlook helpers methods

        /// <summary>
        /// <para>Returns a '¶'-separated string of all e-mail addresses of a
        /// email message. If an e-mail address is for example a Microsoft Exchange
        /// display name only an Active Directory lookup will be performed by
        /// the Outlook interop to obtain the real e-mail address.</para>
        /// </summary>
        /// <param name="mail">The mail item to access the e-mail addresses at recipient level.</param>
        /// <returns>Returns the e-mail address of the given recipient level.</returns>
        /// <exception cref="ArgumentNullException">The given <paramref name="mail"/> is null.</exception>
        private string GetSmtpAddressForRecipients(MailItem mail)
        {
            if (mail == null) throw new ArgumentNullException("mail");
            string email = string.Empty;
            Recipients recipients = null;
            try
            {
                recipients = mail.Recipients;
                for (int i = 1; i <= recipients.Count; ++i)
                {
                    Recipient recipient = null;
                    PropertyAccessor pa = null;
                    try
                    {
                        recipient = recipients[i];
                        pa = recipient.PropertyAccessor;
                        string sRep = pa.GetProperty(PR_SMTP_ADDRESS).ToString();
                        email += sRep + "¶";
                    }
                    finally
                    {
                        if (pa != null) ComHelper.Release(pa);
                        if (recipient != null) ComHelper.Release(recipient);
                    }
                }
            }
            finally
            {
                if (recipients != null) ComHelper.Release(recipients);
            }
            if (!string.IsNullOrEmpty(email) && email.EndsWith("¶")) email = email.RemoveAtEnd("¶");
            return email;
        }

        /// <summary>
        /// Returns the e-mail address of the sender of an
        /// email message. If the sender is for example a Microsoft Exchange
        /// user the Outlook interop is used to obtain the real SMTP e-mail address.
        /// </summary>
        /// <param name="mail">The mail item to access the sender e-mail address.</param>
        /// <returns>Returns the sender's e-mail address.</returns>
        /// <exception cref="ArgumentNullException">The given <paramref name="mail"/> is null.</exception>
        private string GetSenderSmtpAddress(MailItem mail)
        {
            if (mail == null) throw new ArgumentNullException("mail");
            if (mail.SenderEmailType == "EX")
            {
                AddressEntry sender = mail.Sender;
                if (sender != null)
                {
                    try
                    {
                        if (sender.AddressEntryUserType == OlAddressEntryUserType.olExchangeUserAddressEntry
                            || sender.AddressEntryUserType == OlAddressEntryUserType.olExchangeRemoteUserAddressEntry)
                        {
                            ExchangeUser exchUser = sender.GetExchangeUser();
                            if (exchUser != null) try { return exchUser.PrimarySmtpAddress; } finally { ComHelper.Release(exchUser); }
                            return null;
                        }
                        {
                            PropertyAccessor props = null;
                            try
                            {
                                props = sender.PropertyAccessor;
                                return props.GetProperty(PR_SMTP_ADDRESS) as string;
                            }
                            finally
                            {
                                if (props != null) ComHelper.Release(props);
                            }
                        }
                    }
                    finally
                    {
                        ComHelper.Release(sender);
                    }
                }
                return null;
            }
            else
            {
                return mail.SenderEmailAddress;
            }
        }

        #endregion

        #endregion
    }
}
