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
    /// Describes meta data of the "SwitchToObsalinOnArchiveTreeClick" bool-option key.
    /// </summary>
    [OptionRegistration(new[] { DmsDesktopClient.ActiveDirectory, DmsDesktopClient.Frontline, DmsDesktopClient.DoxisArchive }, ObsalinOptions.SwitchToObsalinOnArchiveTreeClick)]
    public class SwitchToObsalinOnArchiveTreeClickOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        /// <summary>
        /// Initializes an instance of type <see cref="SwitchToObsalinOnArchiveTreeClickOptionDescriptor"/>.
        /// </summary>
        public SwitchToObsalinOnArchiveTreeClickOptionDescriptor()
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
            var appId = businessLayer.DataBase.ApplicationIdentifier;

            StorageDestinationOfOptionValue = OptionValueStorageDestination.ObsalinUserEnvironment;
            OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, appId, "SwitchToObsalinOnArchiveTreeClick");
            OptionName = Messages.SwitchToObsalinOnArchiveTreeClick;
            OptionDescription = null;
            OptionTitle = Messages.Options_Title_ArchiveTree;
            OptionLabel = null;
            DefaultValue = bool.FalseString;

            ObsalinOption = ObsalinOptions.SwitchToObsalinOnArchiveTreeClick;

            CanBeExported = true;

            OptionValuesConverter = new GenericOptionConverter();

            IsInitialized = true;
        }
    }
}
