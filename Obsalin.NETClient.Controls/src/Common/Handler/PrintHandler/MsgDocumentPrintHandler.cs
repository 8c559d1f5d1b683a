/*
 * Decides whether a file can be printed through Outlook and, if so, prints it. CanPrint requires
 * an existing file, Outlook registered under its prog ID, and an extension listed in
 * supportingFilesTypes. Print checks again through CanPrint, raises the printing event, starts
 * Outlook over COM, opens the file as a shared item, displays it non-modally and runs the print
 * command on Outlook's active window. Afterwards the COM objects are released and the
 * printing-done event is raised.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

using Outlook = Microsoft.Office.Interop.Outlook;

using Obsalin.NETClient.Common;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Utils;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Handler.PrintHandler {
    public class MsgDocumentPrintHandler : PrintHandlerBase {
        /// <summary>
        /// Prog ID looked up in the registry to decide whether Outlook is installed; the instance
        /// itself is created from a fixed CLSID.
        /// </summary>
        protected const string OUTLOOK_PROG_ID = "Outlook.Application";
        /// <summary>
        /// Extensions this handler accepts, compared case-insensitively, so "Mail.MSG" matches
        /// ".msg".
        /// </summary>
        protected string[] supportingFilesTypes = { ".msg" };

        public MsgDocumentPrintHandler(IBusinessLayer businessLayer)
            : base(businessLayer) {
        }


        public override bool CanPrint(string file) {
            return CanPrintMSGDocument(file);
        }

        public override void Print(string file) {
            PrintMSGDocument(file);
        }

        protected virtual bool CanPrintMSGDocument(string file) {
            // Both checks run before the try block, so only the extension loop below is covered by
            // the catch.
            bool existsFile = !string.IsNullOrEmpty(file) && File.Exists(file);
            bool outlookInstalled = RegistryUtils.IsApplicationInstalledWithProgID(MsgDocumentPrintHandler.OUTLOOK_PROG_ID);
            bool retValue = false;

            try {
                if (existsFile && outlookInstalled) {
                    string extension = Path.GetExtension(file);

                    foreach (string supportingFileType in supportingFilesTypes) {
                        // Path.GetExtension returns an empty string for a name without a dot, so
                        // such files never match.
                        if (!string.IsNullOrEmpty(extension) && string.Compare(supportingFileType, extension, true, CultureInfo.InvariantCulture) == 0) {
                            retValue = true;
                            break;
                        }
                    }
                }
            } catch (Exception ex) {
                // Failures are logged and swallowed, leaving retValue false, so callers see
                // "cannot print" instead of an exception.
                this.LogError("An error occured while checking if a file can be printed.", ex);
            }

            return retValue;
        }


        protected virtual void PrintMSGDocument(string file) {
            // Goes through the virtual CanPrint, so a subclass overriding it also changes what
            // this method accepts.
            if (this.CanPrint(file)) {
                Outlook.Application outlook = null;
                object item = null;

                // Raised before any COM work; the matching OnPrintingDone sits in the finally
                // block, so the two are always paired once this line runs.
                this.OnPrinting(new System.EventArgs());

                try {
                    // Create an instance of Outlook.
                    outlook = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    // OpenSharedItem returns the item as a plain object, so its concrete type is
                    // only known from the type tests below.
                    item = outlook.Session.OpenSharedItem(file);

                    // Get MailItem from the shared message.
                    if (item is Outlook.MailItem) {
                        Outlook.MailItem mailItem = (Outlook.MailItem)item;

                        ((Outlook._MailItem)mailItem).Display(false);
                        // Relies on the item displayed just above being Outlook's active window,
                        // so the print dialog targets that item.
                        outlook.ActiveWindow().CommandBars.ExecuteMso("FilePrint");
                        // Returning inside try still runs the finally block, so COM cleanup and
                        // the done event happen on every branch.
                        return;
                    }

                    // Get ContactItem from the shared message.
                    if (item is Outlook.ContactItem) {
                        Outlook.ContactItem contactItem = (Outlook.ContactItem)item;

                        ((Outlook._ContactItem)contactItem).Display(false);
                        outlook.ActiveWindow().CommandBars.ExecuteMso("FilePrint");
                        return;
                    }

                    // Get AppointmentItem from the shared message.
                    if (item is Outlook.AppointmentItem) {
                        Outlook.AppointmentItem appointmentItem = (Outlook.AppointmentItem)item;

                        ((Outlook._AppointmentItem)appointmentItem).Display(false);
                        outlook.ActiveWindow().CommandBars.ExecuteMso("FilePrint");
                        return;
                    }

                    // Get TaskItem from the shared message.
                    if (item is Outlook.TaskItem) {
                        Outlook.TaskItem taskItems = (Outlook.TaskItem)item;

                        ((Outlook._TaskItem)taskItems).Display(false);
                        outlook.ActiveWindow().CommandBars.ExecuteMso("FilePrint");
                        return;
                    }

                    // Get DistListItem from the shared message.
                    if (item is Outlook.DistListItem) {
                        Outlook.DistListItem distListItem = (Outlook.DistListItem)item;

                        ((Outlook._DistListItem)distListItem).Display(false);
                        outlook.ActiveWindow().CommandBars.ExecuteMso("FilePrint");
                        return;
                    }

                    // Get JournalItem from the shared message.
                    if (item is Outlook.JournalItem) {
                        Outlook.JournalItem journalItem = (Outlook.JournalItem)item;

                        ((Outlook._JournalItem)journalItem).Display(false);
                        outlook.ActiveWindow().CommandBars.ExecuteMso("FilePrint");
                        return;
                    }

                    // Get NoteItem from the shared message.
                    if (item is Outlook.NoteItem) {
                        Outlook.NoteItem noteItem = (Outlook.NoteItem)item;

                        ((Outlook._NoteItem)noteItem).Display(false);
                        outlook.ActiveWindow().CommandBars.ExecuteMso("FilePrint");
                        return;
                    }

                    // Get PostItem item from the shared message.
                    if (item is Outlook.PostItem) {
                        Outlook.PostItem postItem = (Outlook.PostItem)item;

                        ((Outlook._PostItem)postItem).Display(false);
                        // If the item matches none of the tested types, nothing is printed, but
                        // cleanup and the done event still run.
                        outlook.ActiveWindow().CommandBars.ExecuteMso("FilePrint");
                    }
                } finally {
                    // The item is released before the Outlook application that opened it, and both
                    // references are nulled.
                    if (item != null) {
                        Obsalin.NETClient.Common.Helpers.ComHelper.Release(item);
                        item = null;
                    }

                    if (outlook != null) {
                        Obsalin.NETClient.Common.Helpers.ComHelper.Release(outlook);
                        outlook = null;
                    }

                    // Runs even when Outlook creation or opening the file throws, so listeners are
                    // notified before the exception propagates.
                    this.OnPrintingDone(new System.EventArgs());
                }
            } else {
                // Thrown without raising either printing event when the file is missing, has an
                // unsupported extension, or Outlook is not installed.
                throw new InvalidOperationException(Messages.FileHasUnknownFormatOrDoesNotExists);
            }
        }
    }
}
