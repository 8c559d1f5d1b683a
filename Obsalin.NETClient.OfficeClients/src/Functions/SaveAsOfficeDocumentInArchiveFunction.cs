/*
 * Variant of direct Office filing that lets the user pick the target folder and, after each filed
 * entry, opens the index-data dialog on it. The entry is locked and refreshed before editing.
 * Confirming the dialog checks the entry in; cancelling it unlocks the entry.
 */
using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.StaticData;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.OfficeClients.Functions
{
    /// <summary>
    /// Saves the active Office document and files it into the archive folder the user chooses, then lets the user enter its index data.
    /// </summary>
    public class SaveAsOfficeDocumentInArchiveFunction : ArchiveDirectlyOfficeDocumentFunction
    {
        public static readonly new Guid FUNCTION_GUID = new Guid("796179E7-82EE-45BB-904B-0E2A3A0C0E24");

        public SaveAsOfficeDocumentInArchiveFunction()
        {
            ObsalinFunction = FunctionsHelper.SaveAsOfficeDocumentInArchive;
            Name = Messages.OfficeSaveAs;
            GUID = FUNCTION_GUID;
            ToolTip = Messages.ToolTip_SaveAsInOBSALIN;
        }

        /// <summary>
        /// False makes the base class ask for a folder through SelectArchiveFolder rather than
        /// reading the tree selection, and lets the function run with no folder selected in the
        /// tree.
        /// </summary>
        protected override bool IsFolderSelectedInTree => false;

        /// <summary>
        /// The index data of the filed document, in the Controls assembly's index-data window.
        /// </summary>
        protected override void OnArchived(IBusinessLayer businessLayer, FWSord archiveEntry)
        {
            // The lock result is not checked; the refresh then reloads the entry before its index
            // data is edited.
            businessLayer.DocumentServices.TryLockSord(archiveEntry);
            archiveEntry.Refresh();

            // The view model does not save on its own; saving happens only through the Checkin
            // call after the dialog is confirmed.
            var viewModel = new IndexDataManagementViewModel
            {
                SaveIndexDataByViewModel = false,
                WarningIfExpiryDateIsSet = businessLayer.OptionsServices.OptionValue.ShowWarningMsgIfExpiryDateIsSetInIndexData,
                IsSelectionOfEncryptionCycleAllowed = false
            };
            viewModel.Initialize(IndexingDialogMode.UpdateIndexData, businessLayer, archiveEntry);

            var window = new IndexDataManagementWindow();
            window.IndexDataManagementControl.IndexDataManagementViewModel = viewModel;
            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);

            if (window.ShowDialog() == true)
            {
                viewModel.ActSelectedSord.Checkin();
            }
            else
            {
                // Cancelling releases the lock taken above, and the filed entry keeps the index
                // data it was filed with.
                archiveEntry.Unlock();
            }
        }
    }
}
