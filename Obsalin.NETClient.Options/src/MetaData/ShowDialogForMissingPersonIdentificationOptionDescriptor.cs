/*
 * Describes the option that decides whether a dialog is shown when a person identification is
 * missing, for six desktop clients. Initialize checks the business layer and builds a database key
 * from the application identifier and the name ShowDialogIfPersonIdentificationMissing. The option
 * uses the shared dialogs title and GenericOptionConverter, and its default value is the text
 * "false".
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.Options.Common.Converter;
using Obsalin.NETClient.StaticData;
using System;

namespace Obsalin.NETClient.Options.MetaData
{
    [OptionRegistration(
     usedObsalinClients: new[] { DmsDesktopClient.Generic, DmsDesktopClient.HotfolderService, DmsDesktopClient.LinkDms, DmsDesktopClient.MacDms, DmsDesktopClient.PadDms, DmsDesktopClient.WebDms },
     obsalinOption: ObsalinOptions.ShowDialogIfPersonIdentificationIsMissing)
     ]
public class ShowDialogForMissingPersonIdentificationOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        #region Constructor
        public ShowDialogForMissingPersonIdentificationOptionDescriptor()
        {

        }

        #endregion

        #region Public methods
        public override void Initialize(IBusinessLayer businessLayer)
        {

            // Argument checks come before IsInitialized is cleared, so a null input leaves any
            // earlier initialized state in place.
            if (businessLayer == null)
                throw new ArgumentNullException("businessLayer");

            if (businessLayer.DataBase == null)
                throw new ArgumentException("Reference to database layer in business layer is null.");

            this.IsInitialized = false;
            string appIdentifier = businessLayer.DataBase.ApplicationIdentifier;


            this.StorageDestinationOfOptionValue = OptionValueStorageDestination.Database;
            // The key string drops the "Is" found in the enum member name, and the two are not
            // linked, so renaming either one leaves the other unchanged.
            this.OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, appIdentifier, "ShowDialogIfPersonIdentificationMissing");
            this.OptionName = Messages.ShowDialogForMissingPersonIdentification;
            this.OptionDescription = "";
            // The title is the shared dialogs message, not an option-specific one like OptionName.
            this.OptionTitle = StaticData.Messages.Options_Title_Dialogs;
            this.OptionLabel = null;
            // The default is the string "false", not a bool, and turning it into a value is left
            // to GenericOptionConverter.
            this.DefaultValue = "false";
            this.ObsalinOption = ObsalinOptions.ShowDialogIfPersonIdentificationIsMissing;
            this.CanBeExported = true;

            // The same converter handles both the stored text and the default value.
            this.OptionValuesConverter = new GenericOptionConverter();

            this.IsInitialized = true;
        }
        #endregion
    }
}
