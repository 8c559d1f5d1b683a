/*
 * Describes a registry-stored option for several desktop clients, with the same display text as
 * name and title and a default of "false". Initialize checks the business layer and then fills
 * every descriptor property. The option key combines the storage destination, the database's
 * application identifier and a fixed name.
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
    /// Provides data of the option transfer index data of the archive into the (word) document.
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
        ObsalinOptions.TransferIndexDataOfArchiveToDocument)]
    public class TransferIndexDataOfArchiveToDocumentOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        /// <summary>
        /// Initializes the option descriptor
        /// </summary>
        /// <param name="businessLayer">Interface for accessing all clients.</param>
        public override void Initialize(IBusinessLayer businessLayer)
        {
            // Both checks run before any property changes, so a rejected business layer leaves the
            // descriptor as it was.
            if (businessLayer == null)
            {
                throw new ArgumentNullException("businessLayer");
            }

            if (businessLayer.DataBase == null)
            {
                throw new ArgumentException("Reference to database layer in business layer is null.");
            }

            // IsInitialized is cleared while the properties are filled, so an exception midway
            // leaves the descriptor marked as not initialized.
            this.IsInitialized = false;

            // Because the identifier is read from the database layer, each application identifier
            // gets its own registry key for this option.
            string applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;
            this.StorageDestinationOfOptionValue = OptionValueStorageDestination.Registry;
            this.OptionKey = CreateOptionKey(
                this.StorageDestinationOfOptionValue,
                applicationIdentifier,
                "TransferIndexDataOfArchiveToDocument");
            this.OptionName = StaticData.Messages.WordFormFields_TransferringDataToDoc;
            this.OptionDescription = null;
            this.OptionTitle = StaticData.Messages.WordFormFields_TransferringDataToDoc;
            this.OptionLabel = null;
            this.DefaultValue = "false";
            this.ObsalinOption = ObsalinOptions.TransferIndexDataOfArchiveToDocument;
            this.CanBeExported = true;
            this.OptionValuesConverter = new GenericOptionConverter();

            this.IsInitialized = true;
        }
    }
}
