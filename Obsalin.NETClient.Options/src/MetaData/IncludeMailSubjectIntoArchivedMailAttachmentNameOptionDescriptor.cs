/*
 * Defines a boolean, registry-stored, exportable option about placing the mail subject in archived
 * attachment names. Initialize validates the business layer, derives the key from the application
 * identifier, and leaves the name empty while giving a description and a title. It stores the
 * default as lowercase text and uses the generic converter, and GetOption copies these values into
 * an Option.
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
    /// which definines if original mail subject should be used
    /// to include into archived mail attachment name.
    /// </summary>
    [OptionRegistration(new[]
    {
        DmsDesktopClient.OutlookClient,
        DmsDesktopClient.FileClient,
        DmsDesktopClient.OfficeClient,
        DmsDesktopClient.OutlookClient2010and2007,
        DmsDesktopClient.OfficeClient2010and2007,
        DmsDesktopClient.FileClient2010and2007
    }, ObsalinOptions.INCLUDE_MAIL_SUBJECT_INTO_ARCHIVE_ATTACHMENT_NAME)]
    public class IncludeMailSubjectIntoArchivedMailAttachmentNameOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        public IncludeMailSubjectIntoArchivedMailAttachmentNameOptionDescriptor()
        {
        }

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
            // Cleared before CreateOptionKey, so its ArgumentException on an empty identifier
            // cannot leave an earlier true in place.
            IsInitialized = false;
            var applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;

            StorageDestinationOfOptionValue = OptionValueStorageDestination.Registry;
            // Uses the registry form identifier.name, for example
            // App.IncludeMailSubjectIntoArchivedMailAttachmentName.
            OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, applicationIdentifier, "IncludeMailSubjectIntoArchivedMailAttachmentName");
            // An empty string, not null, is passed to GetOption as the name.
            OptionName = string.Empty;
            OptionDescription = Messages.DefinesIfMailSubjectShouldBeUsedAsPrefixOfArchivedMailAttachmentName;
            OptionTitle = Messages.EmailStorage;
            OptionLabel = null;
            // bool.FalseString is False; lowering it with the invariant culture gives false
            // regardless of the current locale.
            DefaultValue = bool.FalseString.ToLowerInvariant();
            ObsalinOption = ObsalinOptions.INCLUDE_MAIL_SUBJECT_INTO_ARCHIVE_ATTACHMENT_NAME;
            CanBeExported = true;
            OptionValuesConverter = new GenericOptionConverter();

            IsInitialized = true;
        }
    }
}
