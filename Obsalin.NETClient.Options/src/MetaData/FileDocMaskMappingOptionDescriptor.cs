/*
 * Prepares metadata for the exportable, registry-stored mapping of files to document mask names.
 * Initialize checks the business layer, builds the key from the database layer's application
 * identifier, and sets the texts and an empty default. It also hands that database layer to the
 * converter, so the converter depends on the same object the key came from.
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
    /// Defines the options descriptor for the mapping of files to document mask names.
    /// </summary>
    [OptionRegistration(new[]
    {
        DmsDesktopClient.OutlookClient,
        DmsDesktopClient.FileClient,
        DmsDesktopClient.OfficeClient,
        DmsDesktopClient.OutlookClient2010and2007,
        DmsDesktopClient.OfficeClient2010and2007,
        DmsDesktopClient.FileClient2010and2007
    }, ObsalinOptions.FileDocMaskMappingOption)]
    public class FileDocMaskMappingOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        public FileDocMaskMappingOptionDescriptor()
        {
        }

        public override void Initialize(IBusinessLayer businessLayer)
        {
            if (businessLayer == null)
            {
                throw new ArgumentNullException("businessLayer");
            }
            // Guarantees a non-null DataBase both for the identifier read below and for the
            // converter constructor at the end.
            if (businessLayer.DataBase == null)
            {
                throw new ArgumentException("Reference to database layer in business layer is null.");
            }
            // Reset first, because CreateOptionKey throws for an empty identifier and the flag
            // must not stay true from a former call.
            IsInitialized = false;
            var applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;

            StorageDestinationOfOptionValue = OptionValueStorageDestination.Registry;
            // Yields identifier.FileDocMaskMappingOpt, for example App.FileDocMaskMappingOpt.
            OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, applicationIdentifier, "FileDocMaskMappingOpt");
            OptionName = Messages.Options_FileDocMaskMapping;
            OptionDescription = Messages.Options_FileDocMaskMapping_Description;
            OptionTitle = Messages.Options_FileDocMaskMapping;
            OptionLabel = null;
            DefaultValue = string.Empty;
            ObsalinOption = ObsalinOptions.FileDocMaskMappingOption;
            CanBeExported = true;
            OptionValuesConverter = new FileDocMaskMappingOptionConverter(businessLayer.DataBase);

            // Set only after the converter has been created, so a throwing constructor leaves the
            // descriptor uninitialized.
            IsInitialized = true;
        }
    }
}
