/*
 * Registers the enabled-functions option for six client kinds and fills its metadata in
 * Initialize. It validates the input, builds a registry key from the application identifier, and
 * uses the same message as both name and title. It sets no description, an empty default and a
 * dedicated converter, and GetOption turns those properties into an Option once Initialize has
 * completed.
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
    /// Option descriptor for the option which contains list
    /// with enabled functions.
    /// </summary>
    [OptionRegistration(new[]
    {
        DmsDesktopClient.OutlookClient,
        DmsDesktopClient.FileClient,
        DmsDesktopClient.OfficeClient,
        DmsDesktopClient.OutlookClient2010and2007,
        DmsDesktopClient.OfficeClient2010and2007,
        DmsDesktopClient.FileClient2010and2007
    }, ObsalinOptions.ENABLEDFUNCTIONS)]
    public class EnabledFunctionsOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        public EnabledFunctionsOptionDescriptor()
        {
        }

        public override void Initialize(IBusinessLayer businessLayer)
        {
            // Both guards run before IsInitialized is touched, so a rejected argument leaves the
            // previous state as it was.
            if (businessLayer == null)
            {
                throw new ArgumentNullException("businessLayer");
            }
            if (businessLayer.DataBase == null)
            {
                throw new ArgumentException("Reference to database layer in business layer is null.");
            }
            // Set to false before any assignment, so an ArgumentException thrown by
            // CreateOptionKey for a null or empty identifier leaves the descriptor marked
            // uninitialized.
            IsInitialized = false;
            var applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;

            StorageDestinationOfOptionValue = OptionValueStorageDestination.Registry;
            // Gives identifier.EnabledFunctions, for example App.EnabledFunctions.
            OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, applicationIdentifier, "EnabledFunctions");
            OptionName = Messages.Functions_EnableOrDisable;
            OptionDescription = null;
            OptionTitle = Messages.Functions_EnableOrDisable;
            OptionLabel = null;
            // The default is an empty string rather than null, and it reaches GetOption unchanged.
            DefaultValue = string.Empty;
            ObsalinOption = ObsalinOptions.ENABLEDFUNCTIONS;
            CanBeExported = true;
            OptionValuesConverter = new EnabledFunctionsOptionConverter();

            IsInitialized = true;
        }
    }
}
