using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.Options.Common.Converter;
using Obsalin.NETClient.StaticData;
using System;

namespace Obsalin.NETClient.Options.MetaData
{
    /// <summary>
    /// This subscribe decides if we should subscribe the my obsalin feed for new folders
    /// </summary>
    [OptionRegistration(new[] { DmsDesktopClient.ActiveDirectory, DmsDesktopClient.DoxisArchive }, ObsalinOptions.SubscribeFeedForNewFolders)]
    public class SubscribeFeedForNewFoldersOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        /// <summary>
        /// Initializes the given IBusinessLayer as required. This depends on the option type and should be used to set MetaData.
        /// </summary>
        /// <param name="businessLayer">
        /// Reference to business layer.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Throws if the given argument is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Throws if database-layer is null.
        /// </exception>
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

            IsInitialized = false;
            StorageDestinationOfOptionValue = OptionValueStorageDestination.ObsalinUserEnvironment;
            OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, "Obsalin.Feed", "subscribe.myfolder");
            OptionName = Messages.Options_SubscribeToFeedForNewFolders_Name;
            OptionDescription = null;
            OptionTitle = Messages.MyObsalin;
            OptionLabel = Messages.Options_SubscribeToFeedForNewFolders;
            DefaultValue = "0";
            ObsalinOption = ObsalinOptions.SubscribeFeedForNewFolders;
            CanBeExported = true;
            OptionValuesConverter = new StringToBoolOptionConverter()
            {
                SaveBoolAsNumber = true
            };
            IsInitialized = true;
        }
    }
}
