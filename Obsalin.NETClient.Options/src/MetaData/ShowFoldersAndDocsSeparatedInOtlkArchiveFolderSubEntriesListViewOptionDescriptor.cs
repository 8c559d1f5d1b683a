/*
 * Describes the database-stored boolean option that decides whether folders and documents are
 * listed separately in the Outlook archive folder sub-entries list view, registered for the six
 * listed desktop clients. The constructor leaves every property unset, so Initialize must be
 * called with a business layer that has a DataBase before the descriptor is used. Initialize
 * validates that input, builds the key from the database application identifier and a fixed
 * literal, sets texts under the list view title, a true default and the generic converter, then
 * marks itself initialized.
 */
using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.Options.Common.Converter;

namespace Obsalin.NETClient.Options.MetaData
{
    /// <summary>
    /// Provides data if folders and documents are separated in the Outlook archive folder sub entries list view.
    /// </summary>
    [OptionRegistration(
           new[]
               {
                   DmsDesktopClient.WindowsClient,
                   DmsDesktopClient.MobileLoginClient,
                   DmsDesktopClient.ObsalinOutlookAdd,
                   DmsDesktopClient.ObsalinOffice365,
                   DmsDesktopClient.ObsalinLotusAdd,
                   DmsDesktopClient.ObsalinFastLink
               },
           ObsalinOptions.ShowFoldersAndDocsSeperatedInOtlkArchiveFolderSubEntriesListView)]
    public class ShowFoldersAndDocsSeparatedInOtlkArchiveFolderSubEntriesListViewOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShowFoldersAndDocsSeparatedInOtlkArchiveFolderSubEntriesListViewOptionDescriptor"/> class.
        /// </summary>
        public ShowFoldersAndDocsSeparatedInOtlkArchiveFolderSubEntriesListViewOptionDescriptor()
        {
        }

        /// <summary>
        /// Initializes the option descriptor
        /// </summary>
        /// <param name="businessLayer">Interface for accessing all clients.</param>
        public override void Initialize(IBusinessLayer businessLayer)
        {
            if (businessLayer == null)
            {
                throw new ArgumentNullException("businessLayer");
            }

            // Checked before any assignment because the application identifier read next comes
            // from DataBase.
            if (businessLayer.DataBase == null)
            {
                throw new ArgumentException("Reference to database layer in business layer is null.");
            }

            // Reset first so an exception below leaves the descriptor flagged uninitialized.
            this.IsInitialized = false;

            string applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;
            this.StorageDestinationOfOptionValue = OptionValueStorageDestination.Database;
            // The literal is spelled the same as the ObsalinOptions member, but only the literal
            // feeds OptionKey, so renaming the enum member does not change the key.
            this.OptionKey = CreateOptionKey(
                this.StorageDestinationOfOptionValue,
                applicationIdentifier,
                "ShowFoldersAndDocsSeperatedInOtlkArchiveFolderSubEntriesListView");
            this.OptionName = StaticData.Messages.Options_IsFoldersAndDocsSeparatedInOutlookListView;
            // The same message is used as both name and description.
            this.OptionDescription = StaticData.Messages.Options_IsFoldersAndDocsSeparatedInOutlookListView;
            this.OptionTitle = StaticData.Messages.Options_Title_ListView;
            this.OptionLabel = null;
            // Separation is on when nothing has been saved.
            this.DefaultValue = "true";
            this.ObsalinOption = ObsalinOptions.ShowFoldersAndDocsSeperatedInOtlkArchiveFolderSubEntriesListView;
            this.CanBeExported = true;
            this.OptionValuesConverter = new GenericOptionConverter();

            this.IsInitialized = true;
        }
    }
}
