/*
 * Describes a registry-stored option registered for six desktop client kinds. Initialize checks
 * the business layer, derives the key from the database layer's application identifier, and fills
 * the inherited metadata along with a dedicated value converter. The inherited GetOption packs
 * those properties into an Option, so it returns meaningful data only after Initialize has
 * finished.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.Options.Common.Converter;
using Obsalin.NETClient.StaticData;
using System;
using DmsDesktopClient = Obsalin.NETClient.Common.Helpers.DmsDesktopClient;

// ReSharper disable once CheckNamespace

namespace Obsalin.NETClient.Options.MetaData
{
    /// <summary>
    /// Option descriptor for the option
    /// which defines what action should be done
    /// if document associated with checked out
    /// document version is opened.
    /// </summary>
    [OptionRegistration(new[]
    {
        DmsDesktopClient.OutlookClient,
        DmsDesktopClient.FileClient,
        DmsDesktopClient.OfficeClient,
        DmsDesktopClient.OutlookClient2010and2007,
        DmsDesktopClient.OfficeClient2010and2007,
        DmsDesktopClient.FileClient2010and2007
    }, ObsalinOptions.ShowInformationDlgForWhatPurposeIsDocumentOpening)]
    public class CheckedOutDocumentOpeningModeOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        public CheckedOutDocumentOpeningModeOptionDescriptor()
        {
        }

        // Throws ArgumentNullException for a null business layer and ArgumentException when its
        // DataBase is null; both checks run before any property changes, so a rejected call leaves
        // earlier values intact.
        public override void Initialize(IBusinessLayer businessLayer)
        {
            if (businessLayer == null)
            {
                throw new ArgumentNullException("businessLayer");
            }
            if (businessLayer.DataBase == null)
            {
                throw new ArgumentException("Reference to database layer in business layer is null.");
            }

            // Cleared first so that, if CreateOptionKey throws on an empty application identifier,
            // the descriptor does not stay marked initialized from an earlier call.
            IsInitialized = false;
            var applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;

            StorageDestinationOfOptionValue = OptionValueStorageDestination.Registry;
            // With the Registry destination the key is the identifier and the name joined by a
            // dot, so identifier App gives App.ForWhatPurposeIsDocumentOpening.
            OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, applicationIdentifier, "ForWhatPurposeIsDocumentOpening");
            OptionName = Messages.Options_ShowInformationDlgForWhatPurposeIsDocumentOpening;
            OptionDescription = Messages.Options_ShowInformationDlgForWhatPurposeIsDocumentOpening;
            OptionTitle = Messages.Options_Title_OpenCheckedOutDocuments;
            OptionLabel = null;
            DefaultValue = "D1:E0:V0";
            ObsalinOption = ObsalinOptions.ShowInformationDlgForWhatPurposeIsDocumentOpening;
            CanBeExported = true;
            OptionValuesConverter = new CheckedOutDocumentOpeningModeOptionConverter();

            IsInitialized = true;
        }
    }
}
