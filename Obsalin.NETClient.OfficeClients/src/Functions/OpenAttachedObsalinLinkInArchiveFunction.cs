/*
 * Opens archive entries from link files attached to mails. Each selected attachment with the .ecd
 * extension is saved to the application's temp folder and read as a link. The link is resolved to
 * an archive entry by its GUID, or else by its id, and handed to the go-to service. Outlook's
 * attachment objects are reached by late binding through Invoke, so no Outlook interop type is
 * used for them. Entries that were shown are collected, but if any link fails, the result is an
 * error instead of that list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.StaticData;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.OfficeClients.Functions
{
    /// <summary>
    /// Shows in the archive the entry that the selected .ecd attachment of a mail links to.
    /// </summary>
    public class OpenAttachedObsalinLinkInArchiveFunction : OfficeClientFunction
    {
        public static readonly Guid FUNCTION_GUID = new Guid("4C33DF02-6CEC-448B-9AF2-968CF3AC1F52");

        public OpenAttachedObsalinLinkInArchiveFunction()
        {
            ObsalinFunction = FunctionsHelper.OpenAttachedObsalinLinkInArchive;
            Name = Messages.OpenOBSALINLink;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
        }

        protected override bool InternalCanExecute(object args)
        {
            var dataProvider = GetFunctionExecutionDataProvider(args);
            // GetSelectedLinkAttachments catches its own errors, so this check gives false instead
            // of throwing when the active window offers no attachment selection.
            return IsConnected(dataProvider) && dataProvider.BusinessLayer.GoToService != null && GetSelectedLinkAttachments(dataProvider).Count > 0;
        }

        protected override void InternalExecute(object args)
        {
            var dataProvider = GetFunctionExecutionDataProvider(args);
            try
            {
                var businessLayer = dataProvider.BusinessLayer;
                var shownEntries = new List<object>();
                // Starts true and turns false at the first attachment that cannot be shown; the
                // remaining attachments are still processed.
                bool isShown = true;
                foreach (object attachment in GetSelectedLinkAttachments(dataProvider))
                {
                    // The temp file keeps the attachment's own name, so two selected attachments
                    // with the same name write to the same path, each read right after its own
                    // save.
                    string file = Path.Combine(businessLayer.DataBase.ApplicationTempFilesDirectory, (string)Invoke(attachment, "FileName", BindingFlags.GetProperty));
                    Invoke(attachment, "SaveAsFile", BindingFlags.InvokeMethod, file);

                    ECDFile link = businessLayer.DocumentServices.LoadECDLinkDataFrom(file);
                    // A link without a GUID falls back to its object id; a file that cannot be
                    // read as a link gives no entry and counts as not shown.
                    var archiveEntry = link != null ? businessLayer.DataBase.IXConnection.Content.GetSord(link.ObjGuid ?? link.ObjId) : null;
                    if (archiveEntry != null && businessLayer.GoToService.GoToArchiveEntry(new GoToRequest(archiveEntry)))
                    {
                        shownEntries.Add(archiveEntry);
                    }
                    else
                    {
                        isShown = false;
                    }
                }

                // the entries shown, else that a link's entry could not be shown
                OnExecuted(isShown ? new FunctionEventArgs(this, (object)shownEntries) : new FunctionEventArgs(this, new InvalidOperationException("The archive entry of an attached link could not be shown in the archive.")));
            }
            catch (Exception ex)
            {
                OnFailed(ex);
            }
        }

        /// <summary>
        /// The .ecd attachments selected in the active Outlook window (an explorer or a mail's window).
        /// </summary>
        private static List<object> GetSelectedLinkAttachments(IFunctionExecutionDataProvider dataProvider)
        {
            var attachments = new List<object>();
            try
            {
                object window = dataProvider?.DataBaseLayer?.OutlookApp?.ActiveWindow();
                if (window != null)
                {
                    // AttachmentSelection is read by name; a window without that member throws,
                    // and the catch below then returns an empty list.
                    foreach (object attachment in (IEnumerable)Invoke(window, "AttachmentSelection", BindingFlags.GetProperty))
                    {
                        // The extension test ignores case, so both .ECD and .ecd match.
                        if (string.Equals(Path.GetExtension((string)Invoke(attachment, "FileName", BindingFlags.GetProperty)), ".ecd", StringComparison.OrdinalIgnoreCase))
                        {
                            attachments.Add(attachment);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // no attachment selection in this Outlook window
            }

            // If an error occurs partway through, the attachments already collected are still
            // returned.
            return attachments;
        }
    }
}
