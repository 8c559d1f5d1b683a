using System;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.Options.Common.Converter;
using Obsalin.NETClient.StaticData;



namespace Obsalin.NETClient.Options.MetaData
{
    /// <summary>
    /// Encapsulates meta data for 'direct search settings' option.
    /// </summary>
    [OptionRegistration(
        new DmsDesktopClient[]
        {
            DmsDesktopClient.DMSDesktopClient,
            DmsDesktopClient.DMSGateway,
            DmsDesktopClient.DMSSCWord,
            DmsDesktopClient.DMSSCOutlook,
            DmsDesktopClient.PSSCOutlook,
            DmsDesktopClient.ObsalinOutlookLogWatchdog
        },
        ObsalinOptions.DirectSearchSettings)]
    public class DirectSearchSettingsOptionDescriptor : OptionDescriptorBase,
                                                        IPredefinedOptionDescriptor
    {
        #region Constructor (1)

            /// <summary>
            /// Initializes a new instance of the <see cref="DirectSearchSettingsOptionDescriptor"/> class.
            /// </summary>
            public DirectSearchSettingsOptionDescriptor()
                : base()
            {
                ;
            }

        #endregion Constructor (1)

        #region Public methods (1)

            /// <summary>
            /// Initializes this option metadata.
            /// </summary>
            /// <param name="businessLayer">References to business layer to use for this intitialization.</param>
            public override void Initialize(IBusinessLayer businessLayer)
            {
				if (businessLayer == null)
                {
                    throw new ArgumentNullException("businessLayer");
                }
                else if (businessLayer.DataBase == null)
                {
                    throw new ArgumentException("Reference to database layer in business layer is null.");
                }


                // Remember that initializing isn't finished yet.
                this.IsInitialized = false;

                // Load current application identifier from business layer:
                string lAppIdentifier = businessLayer.DataBase.ApplicationIdentifier;

                // Set up rest of the option meta data.
                this.StorageDestinationOfOptionValue = OptionValueStorageDestination.Registry;
                this.OptionKey = base.CreateOptionKey(
                                                this.StorageDestinationOfOptionValue,
                                                lAppIdentifier,
                                                "DirectSearchSettings");
                this.OptionName = Messages.Options_DirectSearch;
                this.OptionDescription = null;
                this.OptionTitle = String.Empty;
                this.OptionLabel = null;
                this.DefaultValue = this.DefaultOptionValueAsString;
                this.ObsalinOption = ObsalinOptions.DirectSearchSettings;
                this.CanBeExported = false;
                this.OptionValuesConverter = new DirectSearchSettingsOptionConverter();

                // Initializing is already finished.
                this.IsInitialized = true;
            }

        #endregion Public methods (1)

        #region Properties (1)

            /// <summary>
            /// Gets this option's default value as a string.
            /// </summary>
            protected String DefaultOptionValueAsString
            {
                get
                {
                    return "d=1;f=1;m=1;i=1;n=0;v=0#" +
                           "u=1;l10d=0;l100d=0;" +
                           "fromto=0";
                }
            }

        #endregion Properties (1)
    }
}
