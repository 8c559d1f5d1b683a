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
    /// Encapsulates meta data for 'default doc mask for "archive document" doc setting' option.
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
        ObsalinOptions.DefaultDocumentDocMask)]
    public class DefaultArchiveDocumentDocMaskOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        #region Constructor (1)

            /// <summary>
            /// Initializes a new instance of the <see cref="DefaultArchiveDocumentDocMaskOptionDescriptor"/> class.
            /// </summary>
            public DefaultArchiveDocumentDocMaskOptionDescriptor()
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
                this.OptionKey = base.CreateOptionKey(this.StorageDestinationOfOptionValue, lAppIdentifier, "DefaultDocumentDocMask");
                this.OptionName = Messages.Options_DefaultDocumentDocMask;
                this.OptionDescription = Messages.Options_DefaultDocumentDocMask_Description;
                this.OptionTitle = Messages.Options_Title_DefaultDocMasksPreSetting;
                this.OptionLabel = Messages.NewDocuments;
                this.DefaultValue = "0";
                this.ObsalinOption = ObsalinOptions.DefaultDocumentDocMask;
                this.CanBeExported = true;
                this.OptionValuesConverter = new DefaultDocMaskOptionConverter(businessLayer.DataBase);

                // Initializing is already finished.
                this.IsInitialized = true;
            }

        #endregion Public methods (1)
    }
}
