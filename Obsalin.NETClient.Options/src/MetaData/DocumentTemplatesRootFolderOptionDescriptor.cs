/*
 * Supplies the metadata for a template-root option that is stored in the registry and can be
 * exported. Initialize validates its input, builds the key from the application identifier, and
 * sets the names, a default and the generic converter. Consumers read the properties, or call the
 * inherited GetOption, once IsInitialized is true.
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
    /// Option descriptor for the option which defines documenttemplates root folder.
    /// </summary>
    [OptionRegistration(new[]
    {
        DmsDesktopClient.OutlookClient, 
        DmsDesktopClient.FileClient,
        DmsDesktopClient.OfficeClient, 
        DmsDesktopClient.OutlookClient2010and2007, 
        DmsDesktopClient.OfficeClient2010and2007,
        DmsDesktopClient.FileClient2010and2007
    }, ObsalinOptions.TEMPLATEROOTOPTION)]
    public class DocumentTemplatesRootFolderOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        // Leaves every property at its default; IsInitialized stays false until Initialize runs to
        // its end.
        public DocumentTemplatesRootFolderOptionDescriptor()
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

            // Reset before the key is built, because CreateOptionKey throws ArgumentException for
            // a null or empty identifier and a repeated call must not keep a stale true.
            IsInitialized = false;
            var applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;

            // The destination is set before CreateOptionKey reads it; for Registry the key becomes
            // App.TemplateRoot when the identifier is App.
            StorageDestinationOfOptionValue = OptionValueStorageDestination.Registry;
            OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, applicationIdentifier, "TemplateRoot");
            OptionName = Messages.Options_DocumentTemplatesFolder;
            OptionDescription = Messages.Options_DocumentTemplatesFolder_Description;
            OptionTitle = Messages.Options_Title_DocumentTemplates;
            OptionLabel = null;
            DefaultValue = "1";
            ObsalinOption = ObsalinOptions.TEMPLATEROOTOPTION;
            CanBeExported = true;
            OptionValuesConverter = new GenericOptionConverter();

            IsInitialized = true;
        }
    }
}
