/*
 * Describes the registry-stored duplicate-check setting. Initialize validates the business layer,
 * derives the key from the application identifier, and assigns the texts, the export flag and a
 * dedicated converter. The default comes from a protected property rather than a literal inside
 * Initialize, so derived classes can read the same string.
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
    /// Option descriptor for the option
    /// which defines if duplicate check should be done or not,
    /// what action should done on duplicate check failed
    /// and if duplicate checking should be done via obsalin callable name
    /// provided in configuration (when no check should be done).
    /// </summary>
    [OptionRegistration(new[]
    {
        DmsDesktopClient.OutlookClient, 
        DmsDesktopClient.FileClient,
        DmsDesktopClient.OfficeClient, 
        DmsDesktopClient.OutlookClient2010and2007, 
        DmsDesktopClient.OfficeClient2010and2007,
        DmsDesktopClient.FileClient2010and2007
    }, ObsalinOptions.DublettenDialogActive)]
    public class DuplicateFileSavingModeOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        public DuplicateFileSavingModeOptionDescriptor()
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

            // Cleared before CreateOptionKey, which throws on an empty identifier; otherwise a
            // failed re-initialization would still report true.
            IsInitialized = false;
            var applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;

            StorageDestinationOfOptionValue = OptionValueStorageDestination.Registry;
            // Registry keys take the form identifier.name, so identifier App yields
            // App.DoubleteSettings; the name is used verbatim, and changing it changes the
            // resulting key.
            OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, applicationIdentifier, "DoubleteSettings");
            OptionName = Messages.Options_DublettenDialogActive;
            OptionDescription = Messages.Options_DubletteDlg_Description;
            OptionTitle = Messages.Options_DuplicateCheckOnFiling;
            OptionLabel = null;
            DefaultValue = DefaultOptionValueAsString;
            ObsalinOption = ObsalinOptions.DublettenDialogActive;
            CanBeExported = true;
            // The converter is created without arguments, unlike the descriptors here that pass
            // the database layer to theirs.
            OptionValuesConverter = new DuplicateFileSavingModeOptionConverter();

            IsInitialized = true;
        }

        // Returns the same colon-separated literal on every read; Initialize copies it into
        // DefaultValue, and GetOption passes it on unchanged.
        protected string DefaultOptionValueAsString
        {
            get
            {
                return "D1:R0:ND0";
            }
        }
    }
}
