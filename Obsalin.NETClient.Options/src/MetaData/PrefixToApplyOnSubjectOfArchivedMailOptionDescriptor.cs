/*
 * Supplies metadata for the subject prefix text of archived mails, stored in the registry and
 * exportable. Initialize validates its input, builds the key from the application identifier, and
 * sets the name, description and title, a default of [OBSALIN] and the generic converter.
 * GetOption then forwards these values into an Option.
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
    /// Option descriptor for the option which defines
    /// mail subject prefix of archived mail.
    /// </summary>
    [OptionRegistration(new[]
    {
        DmsDesktopClient.OutlookClient,
        DmsDesktopClient.FileClient,
        DmsDesktopClient.OfficeClient,
        DmsDesktopClient.OutlookClient2010and2007,
        DmsDesktopClient.OfficeClient2010and2007,
        DmsDesktopClient.FileClient2010and2007
    }, ObsalinOptions.ARCHIVE_MAIL_SUBJECT_PREFIX)]
    public class PrefixToApplyOnSubjectOfArchivedMailOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        public PrefixToApplyOnSubjectOfArchivedMailOptionDescriptor()
        {
        }

        // The null checks precede every assignment, so a rejected argument leaves all properties
        // as they were.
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
            // Cleared before CreateOptionKey, which throws for an empty identifier, so a failure
            // leaves the descriptor uninitialized even after an earlier success.
            IsInitialized = false;
            var applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;

            StorageDestinationOfOptionValue = OptionValueStorageDestination.Registry;
            // Identifier App yields App.ArchivedMailSubjectPrefix.
            OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, applicationIdentifier, "ArchivedMailSubjectPrefix");
            OptionName = Messages.ArchivedMailPrefix;
            OptionDescription = Messages.DefinesPrefixWhichHaveToBeUsedAsPrefixInArchivedMailsSubject;
            OptionTitle = Messages.EmailStorage;
            OptionLabel = null;
            // A free-text default, kept as the literal including its brackets.
            DefaultValue = "[OBSALIN]";
            ObsalinOption = ObsalinOptions.ARCHIVE_MAIL_SUBJECT_PREFIX;
            CanBeExported = true;
            OptionValuesConverter = new GenericOptionConverter();

            IsInitialized = true;
        }
    }
}
