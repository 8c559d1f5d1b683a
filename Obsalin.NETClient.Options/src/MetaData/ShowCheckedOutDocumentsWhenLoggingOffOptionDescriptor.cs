/*
 * Describes the database-stored boolean option that controls whether checked-out documents are
 * shown when logging off, registered for the six listed desktop clients. The descriptor is empty
 * after construction and is filled by Initialize, which needs a business layer with a DataBase.
 * Initialize derives the option key from the database application identifier and a fixed literal,
 * sets the texts under the dialogs title, a true default and the generic converter, then marks
 * itself initialized.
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
    /// Provides data of the option show checked out documents when logging off.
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
        ObsalinOptions.ShowCheckedOutDocumentsWhenLoggingOff)]
    public class ShowCheckedOutDocumentsWhenLoggingOffOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShowCheckedOutDocumentsWhenLoggingOffOptionDescriptor"/> class.
        /// </summary>
        public ShowCheckedOutDocumentsWhenLoggingOffOptionDescriptor()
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

            // Rejected before any assignment because the application identifier for the key is
            // read from DataBase on the next steps.
            if (businessLayer.DataBase == null)
            {
                throw new ArgumentException("Reference to database layer in business layer is null.");
            }

            // Flag cleared first so that a failure while building the key or converter leaves it
            // false.
            this.IsInitialized = false;

            string applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;
            this.StorageDestinationOfOptionValue = OptionValueStorageDestination.Database;
            // The key literal differs from the ObsalinOptions member name, so renaming the enum
            // member leaves this key unchanged, while editing the literal changes OptionKey.
            this.OptionKey = CreateOptionKey(
                this.StorageDestinationOfOptionValue,
                applicationIdentifier,
                "ShowCheckedOutDocumentsExistWhenLoggingOff");
            this.OptionName = StaticData.Messages.Options_ShowCheckedOutDocumentsExistWhenLoggingOff;
            this.OptionDescription = null;
            this.OptionTitle = StaticData.Messages.Options_Title_Dialogs;
            this.OptionLabel = null;
            // Without a saved value the option is on; no description text is provided, only a
            // name.
            this.DefaultValue = "true";
            this.ObsalinOption = ObsalinOptions.ShowCheckedOutDocumentsWhenLoggingOff;
            this.CanBeExported = true;
            this.OptionValuesConverter = new GenericOptionConverter();

            this.IsInitialized = true;
        }
    }
}
