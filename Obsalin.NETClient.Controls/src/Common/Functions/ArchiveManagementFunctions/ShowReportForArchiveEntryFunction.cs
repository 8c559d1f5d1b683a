/*
 * Opens a modal report window for one selected archive entry. InternalCanExecute allows exactly
 * one selected entry that is neither the root nor deleted, and only when a business layer is
 * present. InternalExecute builds an ArchiveEntryReportViewModel from that entry and the business
 * layer and hands it to the window. It registers the window with the window state manager when one
 * is initialized, then shows it. A failure is logged, raised through Executed with the exception,
 * and then shown to the user with the entry's name.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.StaticData;
using System;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    public class ShowReportForArchiveEntryFunction : Function
    {
        /// <summary>
        /// Fixed identifier assigned to GUID in the constructor.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("E28B4ABC-606C-415D-BD1C-A6C39FE70A8A");

        /// <summary>
        /// Binds the function to the traceability certificate report function key and the
        /// ShowReportForArchiveEntry command.
        /// </summary>
        public ShowReportForArchiveEntryFunction() : base()
        {
            this.ObsalinFunction = global::Obsalin.NETClient.Common.Helpers.Functions.GenerateArchiveEntryTraceabilityCertificateReport;
            this.Name = Messages.ReportForArchiveEntry;
            this.GUID = FUNCTION_GUID;
            this.ToolTip = string.Empty;
            this.Command = ArchiveManagementCommands.ShowReportForArchiveEntry;
        }

        public override System.Windows.Media.ImageSource Icon
        {
            get
            {
                // Assigns the report image through Icon only on the first read, while icon is
                // still null.
                if (icon == null)
                {
                    Icon = StaticData.Images.ReportToArchiveentry16;
                }

                return icon;
            }
        }

        protected override bool InternalCanExecute(object args)
        {
            bool canExecute = false;

            var functionExecutionDataProvider = this.GetFunctionExecutionDataProvider(args);

            // The root entry is excluded by comparing Id with SordIdSpecialValues.ROOT; an empty
            // or multiple selection also leaves the function disabled.
            bool isOnlyOneEntrySelected = functionExecutionDataProvider != null && functionExecutionDataProvider.SelectedArchiveEntriesProvider != null && functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords() != null && functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords().Count == 1 && functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0].Id != SordIdSpecialValues.ROOT;
            bool hasBusinessLayer = functionExecutionDataProvider != null && functionExecutionDataProvider.BusinessLayer != null;

            bool isSelectedArchiveEntryDeleted = false;
            // The deleted flag is read only when exactly one entry is selected, because it indexes
            // the first element.
            if (isOnlyOneEntrySelected)
            {
                FWSord selectedArchiveEntry = functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0];
                isSelectedArchiveEntryDeleted = selectedArchiveEntry.Core.deleted;
            }

            if (isOnlyOneEntrySelected && hasBusinessLayer && !isSelectedArchiveEntryDeleted)
            {
                canExecute = true;
            }

            return canExecute;
        }

        protected override void InternalExecute(object args)
        {
            // The provider is resolved from args again instead of being reused from
            // InternalCanExecute.
            var functionExecutionDataProvider = this.GetFunctionExecutionDataProvider(args);

            FWSord archiveEntry = null;
            string archiveEntryMaskname = string.Empty;

            try
            {
                // ausserdem muss nur eins selektiert sein
                archiveEntry = functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0];
                // The name is captured before the steps that can fail, so the error message below
                // can name the entry; it stays empty when the entry is null.
                if (archiveEntry != null)
                {
                    archiveEntryMaskname = archiveEntry.Name;
                }

                var viewModel = new ArchiveEntryReportViewModel();
                viewModel.Initialize(archiveEntry, functionExecutionDataProvider.BusinessLayer);

                var archiveEntryReportWindow = new ArchiveEntryReportWindow();
                archiveEntryReportWindow.ArchiveEntryReportUControl.ArchiveEntryReportViewModel = viewModel;

                // Registration happens only when a window state manager exists and reports
                // IsInitialized.
                if (functionExecutionDataProvider.BusinessLayer.WindowStateManager != null && functionExecutionDataProvider.BusinessLayer.WindowStateManager.IsInitialized)
                {
                    functionExecutionDataProvider.BusinessLayer.WindowStateManager.Register(archiveEntryReportWindow);
                }

                CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(archiveEntryReportWindow);
                archiveEntryReportWindow.ShowDialog();

                // Executed carries the entry and is raised only after the modal window has closed.
                this.OnExecuted(new FunctionEventArgs(this, archiveEntry));
            }
            catch(Exception ex)
            {
                this.LogError($"While showing report for specific archive entry an error has occured.", ex);

                // Executed is raised with the exception before the message box opens, so listeners
                // do not wait on the user.
                this.OnExecuted(new FunctionEventArgs(this, ex));

                var errorMsg = string.Format(Messages.ShowingReportForSepecificArchiveEntryFailedBecauseOfFollowingFailure, archiveEntryMaskname, ex.Message);
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.ShowingReportFailed, errorMsg, System.Windows.MessageBoxImage.Error);
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            this.IsDisposed = true;
        }
    }
}
