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
    /// This option defines if a file should be opened with external application, if the user opens ECD-Link with ObsalinOutl from external source
    /// </summary>
    [OptionRegistration(new[] { DmsDesktopClient.Frontline, DmsDesktopClient.DoxisArchive, DmsDesktopClient.ActiveDirectory }, ObsalinOptions.OpenECDLinkWithExternalApplication)]
    public class OpenECDLinkWithExternalApplicationOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        /// <summary>
        /// Initializes an instance of type<see cref="OpenECDLinkWithExternalApplicationOptionDescriptor"/>.
        /// </summary>
        public OpenECDLinkWithExternalApplicationOptionDescriptor()
            : base()
        {
        }

        /// <summary>
        /// Initializes the given IBusinessLayer as required. This depends on the option type and Should be used to set MetaData.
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

            StorageDestinationOfOptionValue = OptionValueStorageDestination.ObsalinCommonEnvironment;
            OptionKey = @"Software\OBSALIN Digital\ELOoutl\Options\OpenECDLinkWithExternalApplication";
            OptionName = Messages.Options_Title_OBSALINLink;
            OptionDescription = null;
            OptionTitle = Messages.Options_Title_OBSALINLink;
            OptionLabel = null;
            DefaultValue = "0";

            ObsalinOption = ObsalinOptions.OpenECDLinkWithExternalApplication;

            CanBeExported = false;

            OptionValuesConverter = new StringToBoolOptionValueConverter();

            IsInitialized = true;
        }
    }
}
