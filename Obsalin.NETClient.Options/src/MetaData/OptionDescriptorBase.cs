using System;
using System.Windows.Data;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;

// ReSharper disable once CheckNamespace

namespace Obsalin.NETClient.Options.MetaData
{
    /// <summary>
    /// Base class for implementations of an option descriptor
    /// which are managed by settings implementations.
    /// </summary>
    public abstract class OptionDescriptorBase
    {
        /// <summary>
        /// Initializes this instance 
        /// with concrete option information, etc.
        /// </summary>
        /// <param name="businessLayer">Reference to business layer 
        /// to be used for initialization of option settings.</param>
        public abstract void Initialize(IBusinessLayer businessLayer);

        /// <summary>
        /// Defines if this instance was been successfully initialized.
        /// </summary>
        /// <returns>True, when initialized, otherwise False.</returns>
        public bool IsInitialized { get; protected set; }

        /// <summary>
        /// Gets the option key for this option.
        /// </summary>
        public string OptionKey { get; protected set; }

        /// <summary>
        /// Gets the name of this option.
        /// </summary>
        public string OptionName { get; protected set; }

        /// <summary>
        /// Gets the option description of this option.
        /// </summary>
        public string OptionDescription { get; protected set; }

        /// <summary>
        /// Gets the option title of this option.
        /// </summary>
        public string OptionTitle { get; protected set; }

        /// <summary>
        /// Gets the option label of this option.
        /// </summary>
        public string OptionLabel { get; protected set; }

        /// <summary>
        /// Gets the default settings value for this option.
        /// </summary>
        public string DefaultValue { get; protected set; }

        /// <summary>
        /// Gets the enumeration value of the place
        /// where the settings are stored. This can be database or configuration file.
        /// </summary>
        public OptionValueStorageDestination StorageDestinationOfOptionValue
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the enumeration literal value of this option.
        /// </summary>
        public ObsalinOptions ObsalinOption { get; protected set; }

        /// <summary>
        /// Gets a value indicating if this option can be exported
        /// using exporting feature or not.
        /// </summary>
        public bool CanBeExported { get; protected set; }

        /// <summary>
        /// Gets the reference to value converter
        /// for this option.
        /// </summary>
        public IValueConverter OptionValuesConverter { get; protected set; }

        /// <summary>
        /// Returns an initialized instance of Option class.
        /// </summary>
        /// <returns>Option class instance.</returns>
        public Option GetOption()
        {
            return new Option(ObsalinOption, OptionKey, OptionTitle, OptionLabel, OptionName, OptionDescription, StorageDestinationOfOptionValue, DefaultValue);
        }

        /// <summary>
        /// Create the option key for a OBSALIN desktop client setting.
        /// </summary>
        /// <param name="optionValueStorageDestination">
        /// Storage destination of the OBSALIN desktop client setting.
        /// This can be the registry, the archive side (database, user or common environment) or a configuration file.</param>
        /// <param name="applicationIdentifier">The OBSALIN desktop client application identifier for which the setting should be read.</param>
        /// <param name="optionKey">Key of option which value should be read.</param>
        /// <returns>Registry or configuration key.</returns>
        protected string CreateOptionKey(OptionValueStorageDestination optionValueStorageDestination, string applicationIdentifier, string optionKey)
        {
            if (string.IsNullOrEmpty(applicationIdentifier))
            {
                throw new ArgumentException("Invalid identifier of application defined. Identifier can not be null or empty.");
            }
            if (string.IsNullOrEmpty(optionKey))
            {
                throw new ArgumentException("Invalid key defined for option. Key can not be null or empty.");
            }

            string result = null;
            if (optionValueStorageDestination == OptionValueStorageDestination.Registry
                || optionValueStorageDestination == OptionValueStorageDestination.DataBase
                || optionValueStorageDestination == OptionValueStorageDestination.Database
                || optionValueStorageDestination == OptionValueStorageDestination.ObsalinUserEnvironment
                || optionValueStorageDestination == OptionValueStorageDestination.ObsalinCommonEnvironment)
            {
                result = string.Format("{0}.{1}", applicationIdentifier, optionKey);
            }
            else if (optionValueStorageDestination == OptionValueStorageDestination.ConfigurationFile)
            {
                string temporaryOptionKey = optionKey;
                int lastSeparatorIndex = temporaryOptionKey.LastIndexOf(@"\", StringComparison.InvariantCulture);
                string temporaryOptionKeyFirstPart = temporaryOptionKey.Substring(0, lastSeparatorIndex);
                string temporaryOptionKeySecondPart = temporaryOptionKey.Substring(lastSeparatorIndex + 1);
                result = string.Format(@"{0}\{1}\{2}", temporaryOptionKeyFirstPart, applicationIdentifier, temporaryOptionKeySecondPart);
            }

            return result;
        }
    }
}
