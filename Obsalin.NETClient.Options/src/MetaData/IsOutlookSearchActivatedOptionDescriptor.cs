/*
 * Describes a boolean option on searching Outlook storages, stored in the registry and excluded
 * from export. Initialize validates the business layer and derives the key from the application
 * identifier. It sets a name, a null description, an empty title, a lowercase true default and the
 * generic converter, and GetOption packages these values afterwards.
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
    /// Option descriptor for the option which defines
    /// if search in outlook storages is activated or not.
    /// </summary>
    [OptionRegistration(new[]
    {
        DmsDesktopClient.OutlookClient,
        DmsDesktopClient.FileClient,
        DmsDesktopClient.OfficeClient,
        DmsDesktopClient.OutlookClient2010and2007,
        DmsDesktopClient.OfficeClient2010and2007,
        DmsDesktopClient.FileClient2010and2007
    }, ObsalinOptions.ISOUTLOOKSEARCHACTIVATED)]
    public class IsOutlookSearchActivatedOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        public IsOutlookSearchActivatedOptionDescriptor()
        {
        }

        // Both argument checks come before IsInitialized is written, so a rejected call changes no
        // state.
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
            // Cleared first, so a throw from CreateOptionKey on an empty identifier leaves the
            // descriptor flagged as uninitialized.
            IsInitialized = false;
            var applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;

            StorageDestinationOfOptionValue = OptionValueStorageDestination.Registry;
            // Builds identifier.IsOutlookSearchActived, for example App.IsOutlookSearchActived;
            // the name is used as written, and changing it changes the key.
            OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, applicationIdentifier, "IsOutlookSearchActived");
            OptionName = Messages.Search_InOutlook;
            OptionDescription = null;
            OptionTitle = string.Empty;
            OptionLabel = null;
            // TrueString lowered with the invariant culture gives the text true.
            DefaultValue = bool.TrueString.ToLowerInvariant();
            ObsalinOption = ObsalinOptions.ISOUTLOOKSEARCHACTIVATED;
            CanBeExported = false;
            OptionValuesConverter = new GenericOptionConverter();

            IsInitialized = true;
        }
    }
}
