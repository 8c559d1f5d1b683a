/*
 * Mails one or more selected archive entries as link files. For each entry, InternalExecute
 * creates an ECD file through DocumentServices and then passes all created file names to
 * CreateMailWith. InternalCanExecute requires an IX connection, a selection with no deleted entry
 * whose first item is not the root, the document file access right, an existing temp directory and
 * document services. The temp directory is cleared before the files are created and again after
 * the mail call. Entries without the SendToSmtpAddress right, or whose file fails, are skipped
 * with a message while the others are still mailed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Extensions;

using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW;

using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.Controls.Common.Functions.Attributes;
using Obsalin.NETClient.Controls.Common.Events;

using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Common.Services;
using System.Windows.Interop;


namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    [Function("Send archive entry as Link", true)]
    public class MailAsLinkFunction : Function
    {
        #region C'Tors

        public MailAsLinkFunction()
        {
            // SendToSmtpAddress is also the right InternalExecute checks for each entry.
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.SendToSmtpAddress;

            Name = Messages.SendArchiveEntryLinkPerMail;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = ArchiveManagementCommands.MailLink;
        }

        #endregion

        #region Static

        public static readonly Guid FUNCTION_GUID = new Guid("3DDC21BB-094B-4655-B34E-5FBB1D968BD3");

        #endregion

        #region Properties

        public override ImageSource Icon
        {
            get
            {
                if (icon == null)
                {
                    Icon = StaticData.Images.AlsLinkVersenden16;
                }
                return icon;
            }
        }

        #endregion

        #region Methods

        #region Internal Methods

        protected override bool InternalCanExecute(object args)
        {
            bool result = false;
            IFunctionExecutionDataProvider functionArgsGenerator = args as IFunctionExecutionDataProvider;
            if (functionArgsGenerator == null)
            {
                // With no provider passed in args, this function's own
                // FunctionExecutionDataProvider is used.
                functionArgsGenerator = this.FunctionExecutionDataProvider;
            }

            bool haveArchiveEntries =   (   (functionArgsGenerator != null) && (functionArgsGenerator.DataBaseLayer != null) 
                                        &&  (functionArgsGenerator.DataBaseLayer.IXConnection != null));

            bool haveArchiveEntriesToMail = (   (functionArgsGenerator != null) && (functionArgsGenerator.SelectedArchiveEntriesProvider != null) 
                                                &&  (functionArgsGenerator.SelectedArchiveEntriesProvider.GetSelectedSords() != null)
                                                &&  (functionArgsGenerator.SelectedArchiveEntriesProvider.GetSelectedSords().Count > 0));

            bool haveBusinessLayers = ((functionArgsGenerator != null) && (functionArgsGenerator.BusinessLayer != null));
            bool haveFileAccessRighs = ((functionArgsGenerator != null) && (functionArgsGenerator.BusinessLayer != null) && (functionArgsGenerator.BusinessLayer.UserRightServices != null) && functionArgsGenerator.BusinessLayer.UserRightServices.HasDocumentFileAccessRight);
            // Only the first selected entry is compared with the ROOT special value.
            bool isRootFolderSelected = (haveArchiveEntriesToMail && (functionArgsGenerator.SelectedArchiveEntriesProvider.GetSelectedSords()[0].Id == SordIdSpecialValues.ROOT));
            // The temp directory must be configured and must already exist on disk.
            bool haveApplicationDirectory = (functionArgsGenerator != null) && (functionArgsGenerator.DataBaseLayer != null) && !string.IsNullOrEmpty(functionArgsGenerator.DataBaseLayer.ApplicationTempFilesDirectory) && Directory.Exists(functionArgsGenerator.DataBaseLayer.ApplicationTempFilesDirectory);
            bool haveDocumentServices = (functionArgsGenerator != null) && (functionArgsGenerator.BusinessLayer != null) && (functionArgsGenerator.BusinessLayer.DocumentServices != null);
            bool selectedArchiveEntriesContainsADeletedArchiveEntry = false;

            // All selected entries are checked; a single deleted one disables the command.
            if(haveArchiveEntriesToMail)
            {
                foreach (FWSord selectedArchiveEntry in functionArgsGenerator.SelectedArchiveEntriesProvider.GetSelectedSords())
                {
                    if(selectedArchiveEntry.Core.deleted)
                    {
                        selectedArchiveEntriesContainsADeletedArchiveEntry = true;
                        break;
                    }
                }
            }

            // Example: two selected non-root entries, one of them deleted, give false even when
            // every other condition holds.
            if (haveArchiveEntries && haveArchiveEntriesToMail && haveBusinessLayers && haveFileAccessRighs && !isRootFolderSelected && haveApplicationDirectory && haveDocumentServices && !selectedArchiveEntriesContainsADeletedArchiveEntry)
            {
                result = true;
            }
            return result;
        }

        protected override void InternalExecute(object args)
        {
            IFunctionExecutionDataProvider functionArgsGenerator = args as IFunctionExecutionDataProvider;
            List<string> filesToMail = new List<string>();
            if (functionArgsGenerator == null)
            {
                functionArgsGenerator = this.FunctionExecutionDataProvider;
            }
            try
            {
                ObservableCollection<FWSord> selectedArchiveEntries = functionArgsGenerator.SelectedArchiveEntriesProvider.GetSelectedSords();
                // A null selection does nothing at all, not even raising Executed.
                if (selectedArchiveEntries != null)
                {
                    // Delete directory entries in order to gain free space on the client
                    functionArgsGenerator.BusinessLayer.DocumentServices.DeleteDirectoryEntries(functionArgsGenerator.DataBaseLayer.ApplicationTempFilesDirectory);

                    // Each entry has its own try, so a failure on one does not stop the others.
                    foreach (FWSord selectedArchiveEntry in selectedArchiveEntries)
                    {
                        try
                        {
                            // Refresh reloads the entry before its right is checked.
                            selectedArchiveEntry.Refresh();
                            if (!functionArgsGenerator.BusinessLayer.UserRightServices.HasUserRightToExecuteFunctionFor(selectedArchiveEntry, Obsalin.NETClient.Common.Helpers.Functions.SendToSmtpAddress))
                            {
                                string errorMessage = string.Format(Messages.YouHaveNoRightsToSendArchiveElementAsLink, selectedArchiveEntry.Name);
                                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.SendingAsLinkNotPossible, errorMessage, MessageBoxImage.Information, false);
                                // An entry without the right gets an info message and is left out
                                // of the mail.
                                continue;
                            }

                            string ecdFileName = functionArgsGenerator.BusinessLayer.DocumentServices.CreateECDFileFor(selectedArchiveEntry);
                            // The file is mailed only when a non-empty name was returned and the
                            // file exists.
                            bool haveEcdFile = (!string.IsNullOrEmpty(ecdFileName) && File.Exists(ecdFileName));
                            if (haveEcdFile)
                            {
                                filesToMail.Add(ecdFileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The failure is logged at info level, the user sees the entry's name
                            // in an error message, and the loop goes on.
                            this.LogInfo(System.Runtime.CompilerServices.FormattableStringFactory.Create("While creating ecd file for element: {0} an error has occured.", selectedArchiveEntry.Name), ex);
                            string detailedErrorMessage = string.Format(Messages.SendingLinkToSpecificArchiveElementFailed, selectedArchiveEntry.Name);
                            CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.SendingLinkFailed, detailedErrorMessage, MessageBoxImage.Error, false);
                        }
                    }

                    // Called with whatever files were collected, which may be an empty list when
                    // every entry was skipped.
                    functionArgsGenerator.BusinessLayer.DocumentServices.CreateMailWith(filesToMail);

                    // Delete ecd files that has been created
                    functionArgsGenerator.BusinessLayer.DocumentServices.DeleteDirectoryEntries(functionArgsGenerator.DataBaseLayer.ApplicationTempFilesDirectory);

                    // Executed is raised without data once the temp directory has been cleared.
                    OnExecuted(new FunctionEventArgs(this));
                }
            }
            catch (Exception ex)
            {
                // A failure outside the per-entry handling, such as during clearing or the mail
                // call, is logged, reported through Executed with the exception and shown in an
                // error message box.
                this.LogError("While adding archive elements as links to a mail an error has occured.", ex);
                OnExecuted(new FunctionEventArgs(this, ex));
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.SendingAsLinkFailed, Messages.SendingLinkToArchiveElementFailedBecauseOfOneFailure, MessageBoxImage.Error, false);
            }
        }

        #region IDispose

        protected override void Dispose(bool isDisposing)
        {
            // Only the flag is set; this function holds no window or subscription that would need
            // releasing.
            IsDisposed = true;
        }

        #endregion IDispose

        #endregion Internal Methods

        #endregion Methods
    }
}
