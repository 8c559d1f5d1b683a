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
    /// This option activates or deactivates automatic archiving of mapi folders.
    /// </summary>
    [OptionRegistration(new[] { DmsDesktopClient.Frontline, DmsDesktopClient.DoxisArchive, DmsDesktopClient.ActiveDirectory }, ObsalinOptions.AutomaticallyArchivingOfMapiFolders)]
    public class AutomaticArchivingOfMapiFoldersOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        /// <summary>
        /// Initializes an instance of type<see cref="AutomaticArchivingOfMapiFoldersOptionDescriptor"/>.
        /// </summary>
        public AutomaticArchivingOfMapiFoldersOptionDescriptor()
            : base()
        {
        }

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
        /// Throws if database is null.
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
            var appId = businessLayer.DataBase.ApplicationIdentifier;

            StorageDestinationOfOptionValue = OptionValueStorageDestination.ObsalinUserEnvironment;
            OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, appId, "MapiFolderMailsAutomaticallyArchivingSettings");
            OptionName = Messages.AutomaticallyMailArchiving;
            OptionDescription = Messages.NewMailsWillBeIdentifiedAndInDestinationArchiveFolderArchived;
            OptionTitle = Messages.AutomaticallyMailArchiving;
            OptionLabel = string.Empty;
            DefaultValue = string.Empty;

            ObsalinOption = ObsalinOptions.AutomaticallyArchivingOfMapiFolders;

            CanBeExported = false;

            OptionValuesConverter = new MapiFolderMailsAutomaticallyArchivingSettingsOptionConverter();

            IsInitialized = true;
        }
    }
}
