/*
 * Describes the registry-stored list of recently used documents, which is excluded from export.
 * Initialize validates the business layer and derives the key from its database layer's
 * application identifier. It sets a name, an empty title and an empty default, and creates the
 * converter with that same database layer, and GetOption packages the result after Initialize
 * returns.
 */
using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.Options.Common.Converter;
using Obsalin.NETClient.StaticData;
using DmsDesktopClient = Obsalin.NETClient.Common.Helpers.DmsDesktopClient;

// ReSharper disable once CheckNamespace

namespace Obsalin.NETClient.Options.MetaData
{
    /// <summary>
    /// Option descriptor for setting of last accessed documents.
    /// </summary>
    [OptionRegistration(new[]
    {
        DmsDesktopClient.FileClient,
        DmsDesktopClient.OfficeClient,
        DmsDesktopClient.OutlookClient2010and2007,
        DmsDesktopClient.OutlookClient,
        DmsDesktopClient.OfficeClient2010and2007,
        DmsDesktopClient.FileClient2010and2007
    }, ObsalinOptions.LASTACCESSEDDOCUMENTS)]
    public class RecentlyUsedDocumentsOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        public RecentlyUsedDocumentsOptionDescriptor()
        {
        }

        public override void Initialize(IBusinessLayer businessLayer)
        {
            if (businessLayer == null)
            {
                throw new ArgumentNullException("businessLayer");
            }
            // Also guarantees that the converter constructor below receives a non-null database
            // layer.
            if (businessLayer.DataBase == null)
            {
                throw new ArgumentException("Reference to database layer in business layer is null.");
            }
            // Reset before key creation, because CreateOptionKey throws on a null or empty
            // identifier and a stale true must not remain.
            IsInitialized = false;
            var applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;

            StorageDestinationOfOptionValue = OptionValueStorageDestination.Registry;
            // Produces identifier.RecentlyUsedDocuments, for example App.RecentlyUsedDocuments.
            OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, applicationIdentifier, "RecentlyUsedDocuments");
            OptionName = Messages.Options_LastModifiedDocuments;
            OptionDescription = null;
            OptionTitle = string.Empty;
            OptionLabel = null;
            DefaultValue = string.Empty;
            ObsalinOption = ObsalinOptions.LASTACCESSEDDOCUMENTS;
            CanBeExported = false;
            OptionValuesConverter = new LastAccessedDocumentsOptionConverter(businessLayer.DataBase);

            // Set last, so an exception from the converter constructor leaves the flag false.
            IsInitialized = true;
        }
    }
}
