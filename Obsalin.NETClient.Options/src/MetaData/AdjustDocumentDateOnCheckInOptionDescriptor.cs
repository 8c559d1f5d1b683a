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
    /// Describes meta data of the "AdjustDocDate" bool-option key.
    /// </summary>
    [OptionRegistration(new[] { DmsDesktopClient.AMP, DmsDesktopClient.ActiveDirectory, DmsDesktopClient.DoxisArchive, DmsDesktopClient.Frontline, DmsDesktopClient.SAP, DmsDesktopClient.Test }, ObsalinOptions.AdjustDocumentDateToCurrentDateDuringCheckin)]
    public class AdjustDocumentDateOnCheckInOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        /// <summary>
        /// Initializes an instance of type <see cref="AdjustDocumentDateOnCheckInOptionDescriptor"/>.
        /// </summary>
        public AdjustDocumentDateOnCheckInOptionDescriptor()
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
            OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, appId, "AdjustDocDate");
            OptionName = Messages.Adjust_DocumentDate_On_Today;
            OptionDescription = Messages.Options_AdjustDocDate_Description;
            OptionTitle = Messages.Options_Title_DocumentDate;
            OptionLabel = null;
            DefaultValue = "true";

            ObsalinOption = ObsalinOptions.AdjustDocumentDateToCurrentDateDuringCheckin;

            CanBeExported = true;

            OptionValuesConverter = new GenericOptionConverter();

            IsInitialized = true;
        }
    }
}
