/*
 * Opens selected mails for viewing by saving each one as a Unicode .msg file in the application
 * temp directory and opening that file. The mail list comes from an IMailEntriesProvider stored in
 * the provider's AdditionalProperties under MAIL_ENTRIES_PROVIDER. Each entry's EntryID is
 * resolved through the Outlook session held by the database layer. InternalCanExecute needs that
 * provider, document services, an Outlook application, an existing temp directory and no deleted
 * selected archive entry. Each MailItem COM object is released right after saving, or in the
 * per-mail catch if handling fails.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.StaticData;
using Exception = System.Exception;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    /// <summary>
    /// Command wrapper for viewing mails; it holds no state beyond the base class and the two
    /// static fields.
    /// </summary>
    public class OpenMailEntryForViewFunction : Function
    {
        #region Fields

        /// <summary>
        /// Public and static so the identifier can be read without an instance; the constructor
        /// copies it into GUID.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("BEAEAE14-7EFD-44A0-9B43-FD41A602CDDB");
        /// <summary>
        /// Key under which callers must place an IMailEntriesProvider in AdditionalProperties for
        /// this function to run.
        /// </summary>
        public static readonly string MAIL_ENTRIES_PROVIDER = "MAIL_ENTRIES_PROVIDER";

        #endregion

        #region Constructor

        /// <summary>
        /// Binds the function to the EditDocuments right and to the open-mail command; no per-mail
        /// right check follows in InternalExecute.
        /// </summary>
        public OpenMailEntryForViewFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.EditDocuments;
            Name = Messages.OpenMailToView;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = Commands.ArchiveManagementCommands.OpenMailEntry;
        }

        #endregion

        #region Override

        protected override bool InternalCanExecute(object args)
        {
            bool canExecute = false;
            IFunctionExecutionDataProvider functionExecutionDataProvider = args as IFunctionExecutionDataProvider;
            if (functionExecutionDataProvider == null)
            {
                functionExecutionDataProvider = FunctionExecutionDataProvider;
            }

            // The stored object must be non-null and assignable to IMailEntriesProvider;
            // InternalExecute relies on this when it casts the object.
            bool hasMailEntryProvider = functionExecutionDataProvider != null && functionExecutionDataProvider.AdditionalProperties != null && functionExecutionDataProvider.AdditionalProperties[MAIL_ENTRIES_PROVIDER] != null
                && typeof(IMailEntriesProvider).IsAssignableFrom(functionExecutionDataProvider.AdditionalProperties[MAIL_ENTRIES_PROVIDER].GetType());

            bool hasDocumentServices = functionExecutionDataProvider != null && functionExecutionDataProvider.BusinessLayer != null && functionExecutionDataProvider.BusinessLayer.DocumentServices != null;
            bool hasOutlookApplication = functionExecutionDataProvider != null && functionExecutionDataProvider.DataBaseLayer != null && functionExecutionDataProvider.DataBaseLayer.OutlookApp != null;
            bool hasTempFilesDirectcory = functionExecutionDataProvider != null && functionExecutionDataProvider.DataBaseLayer != null
                && !string.IsNullOrEmpty(functionExecutionDataProvider.DataBaseLayer.ApplicationTempFilesDirectory)
                && Directory.Exists(functionExecutionDataProvider.DataBaseLayer.ApplicationTempFilesDirectory);

            // An empty archive selection does not block the command; it only leaves nothing to
            // check for deleted entries.
            bool hasSelectedSords = functionExecutionDataProvider != null && functionExecutionDataProvider.SelectedArchiveEntriesProvider != null
                                   && functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords() != null
                                   && functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords().Count > 0;

            bool containsSelectedDeletedEntry = false;
            if(hasSelectedSords)
            {
                foreach (var selectedEntry in functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords())
                {
                    if (selectedEntry.Core.deleted)
                    {
                        containsSelectedDeletedEntry = true;
                        break;
                    }
                }
            }

            // All five conditions must hold; the mail selection itself is not checked here.
            if (hasMailEntryProvider && hasDocumentServices && hasOutlookApplication && hasTempFilesDirectcory && (!containsSelectedDeletedEntry))
            {
                canExecute = true;
            }
            return canExecute;
        }

        protected override void InternalExecute(object args)
        {
            IFunctionExecutionDataProvider functionExecutionDataProvider = args as IFunctionExecutionDataProvider;
            if (functionExecutionDataProvider == null)
            {
                functionExecutionDataProvider = FunctionExecutionDataProvider;
            }

            try
            {
                /*Clear Temp files directory*/
                functionExecutionDataProvider.BusinessLayer.DocumentServices.DeleteDirectoryEntries(functionExecutionDataProvider.DataBaseLayer.ApplicationTempFilesDirectory);

                // A missing provider makes the next call throw, which the outer catch turns into
                // OnExecuted with the exception.
                IMailEntriesProvider mailEntryProvider = (functionExecutionDataProvider.AdditionalProperties[MAIL_ENTRIES_PROVIDER] as IMailEntriesProvider);
                ObservableCollection<MailEntry> entries = mailEntryProvider.GetSelectedMailEntries();
                if (entries != null)
                {
                    foreach (MailEntry mailEntry in entries)
                    {
                        MailItem mailItem = null;
                        try
                        {
                            // Type.Missing leaves the store unspecified; items that are not
                            // MailItem, such as other Outlook item kinds, become null and are
                            // skipped without a message.
                            mailItem = functionExecutionDataProvider.DataBaseLayer.OutlookApp.Session.GetItemFromID(mailEntry.EntryID, Type.Missing) as MailItem;
                            if (mailItem != null)
                            {
                                // The mail subject is the base of the file name; for example,
                                // subject Offer gives a candidate Offer.msg in the temp directory.
                                string newPath = functionExecutionDataProvider.BusinessLayer.DocumentServices.VerifyDestinationPathForANewFile(functionExecutionDataProvider.DataBaseLayer.ApplicationTempFilesDirectory, mailItem.Subject, ".msg");

                                // Writes the mail in Unicode MSG format to the verified path.
                                mailItem.SaveAs(newPath, OlSaveAsType.olMSGUnicode);
                                try
                                {
                                    // Setting mailItem to null after the release keeps the outer
                                    // catch from releasing the same COM object a second time.
                                    ComHelper.FinalRelease(mailItem);
                                    mailItem = null;
                                }
                                catch (Exception ex)
                                {
                                    this.LogError("Disposing mailitem comobject failed.", ex);
                                }

                                // The saved file is opened after the COM object has been released;
                                // only the path is needed from here on.
                                functionExecutionDataProvider.BusinessLayer.DocumentServices.OpenDocument(newPath, false);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed mail is only logged, with no message box, and its COM
                            // object is released if it is still held.
                            this.LogError("Opening mail for view failed.", ex);
                            if (mailItem != null)
                            {
                                ComHelper.FinalRelease(mailItem);
                            }
                        }
                    }
                }
                // Raised once after all mails are handled; the outer catch raises it instead, with
                // the exception, when the run fails earlier.
                OnExecuted(new FunctionEventArgs(this));
            }
            catch (Exception ex)
            {
                this.LogError("While opening selected mails for view an error has occured.", ex);
                OnExecuted(new FunctionEventArgs(this, ex));
            }
        }

        #endregion

        #region IDispose

        /// <summary>
        /// Only marks the instance as disposed; COM objects are released per mail during execution.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            IsDisposed = true;
        }

        #endregion
    }
}
