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
    /// This subscribe decides if we should subscribe the my obsalin feed for new comments
    /// </summary>
    [OptionRegistration(new[] { DmsDesktopClient.ActiveDirectory, DmsDesktopClient.DoxisArchive }, ObsalinOptions.SubscribeFeedForNewComments)]
    public class SubscribeFeedForNewCommentsOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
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
            OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, "Obsalin.Feed", "subscribe.newcomment");
            OptionName = Messages.Options_SubscribeToFeedForNewComments_Name;
            OptionDescription = null;
            OptionTitle = Messages.MyObsalin;
            OptionLabel = Messages.Options_SubscribeToFeedForNewComments;
            DefaultValue = "0";
            ObsalinOption = ObsalinOptions.SubscribeFeedForNewComments;
            CanBeExported = true;
            OptionValuesConverter = new StringToBoolOptionConverter()
            {
                SaveBoolAsNumber = true
            };
            IsInitialized = true;
        }
    }
}
