/*
 * Provides metadata for the search-result limit option, stored in the registry and exportable.
 * Initialize checks the business layer, builds the key from the application identifier, and sets
 * the name, description, title and label, where name and label share one message. It also sets a
 * default of 100 and the generic converter, and the inherited GetOption hands all of these to a
 * new Option.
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
    /// which defines maximal number of displayed document records
    /// in search result lists
    /// when no unlimited statement is defined.
    /// </summary>
    [OptionRegistration(new[]
    {
        DmsDesktopClient.OutlookClient, 
        DmsDesktopClient.FileClient,
        DmsDesktopClient.OfficeClient, 
        DmsDesktopClient.OutlookClient2010and2007, 
        DmsDesktopClient.OfficeClient2010and2007,
        DmsDesktopClient.FileClient2010and2007
    }, ObsalinOptions.HOWMANYDOCUMENTSAREDISPLAYED)]
    public class MaximumNumberOfSearchResultsOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        public MaximumNumberOfSearchResultsOptionDescriptor()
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

            // Cleared ahead of key creation, because CreateOptionKey throws on an empty identifier
            // and a second call must not keep the old true.
            IsInitialized = false;
            var applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;

            StorageDestinationOfOptionValue = OptionValueStorageDestination.Registry;
            // Gives identifier.MaximumNumberOfSearchResults, for example
            // App.MaximumNumberOfSearchResults.
            OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, applicationIdentifier, "MaximumNumberOfSearchResults");
            OptionName = Messages.Options_MaximumNumberOfSearchResults;
            OptionDescription = Messages.Options_MaxNumberOfSearchResults_Description;
            OptionTitle = Messages.Options_Title_Search;
            // Unlike most descriptors in this namespace, this one sets a label, so GetOption
            // passes a non-null label.
            OptionLabel = Messages.Options_MaximumNumberOfSearchResults;
            // Kept as text, with no range check in this class.
            DefaultValue = "100";
            ObsalinOption = ObsalinOptions.HOWMANYDOCUMENTSAREDISPLAYED;
            CanBeExported = true;
            OptionValuesConverter = new GenericOptionConverter();

            IsInitialized = true;
        }
    }
}
