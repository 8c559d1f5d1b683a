using System.Collections.Generic;
using System;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Options.Common.Converter;



namespace Obsalin.NETClient.Options.MetaData
{
    /// <summary>
    /// Encapsulates meta data for 'archive entry type assigned to mails that are archived with all their attachments'
    /// option.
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
        ObsalinOptions.ArchiveEntryTypeAssignedToMailsThatAreArchivedWithAttachments)]
    public class ArchiveEntryTypeToUseForMailsAreArchivedWithAttachmentsOptionDescriptor : OptionDescriptorBase,
                                                                                           IPredefinedOptionDescriptor
    {
        #region Constructor (1)

            /// <summary>
            /// Initializes a new instance of the <see cref="ArchiveEntryTypeToUseForMailsAreArchivedWithAttachmentsOptionDescriptor"/> class.
            /// </summary>
            public ArchiveEntryTypeToUseForMailsAreArchivedWithAttachmentsOptionDescriptor()
                : base()
            {
                // Initialize default archive entry type identifier:
                this.DefaultArchiveEntryTypeIdToUseForMailsArchivedWithAttachments = 254;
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
                else if (businessLayer.ArchiveServices == null)
                {
                    throw new ArgumentException("Given reference to business layer does not contain reference to archive services layer.");
                }


                // Remember that initializing isn't finished yet.
                this.IsInitialized = false;


                // Query all archive entry types that may be used by user in any way.
                // We only consider those ones explicitly:
                List<SordType> lVisibleArchiveEntryTypes = new List<SordType>();
                lVisibleArchiveEntryTypes = businessLayer.ArchiveServices.GetArchiveEntryTypes(null, null, false, true);


                // Initialize factory default archive entry type id:
                this.DefaultArchiveEntryTypeIdToUseForMailsArchivedWithAttachments = 254;

                // Prefer the first archive entry type mapped to '.msg' files.
                List<SordType> lArchiveEntryTypesByFileExtension = null;
                if (lVisibleArchiveEntryTypes != null)
                {
                    lArchiveEntryTypesByFileExtension = businessLayer.ArchiveServices.GetArchiveEntryTypeOf(
                                                                                              ".msg", lVisibleArchiveEntryTypes);
                }
                if ((lArchiveEntryTypesByFileExtension != null) &&
                    (lArchiveEntryTypesByFileExtension.Count > 0))
                {
                    this.DefaultArchiveEntryTypeIdToUseForMailsArchivedWithAttachments =
                                        lArchiveEntryTypesByFileExtension[0].id;
                }

                // Load current application identifier from business layer:
                string lAppIdentifier = businessLayer.DataBase.ApplicationIdentifier;


                // Set up rest of the option meta data.
                this.StorageDestinationOfOptionValue = OptionValueStorageDestination.Registry;
                this.OptionKey =
                        base.CreateOptionKey(
                                    this.StorageDestinationOfOptionValue,
                                    lAppIdentifier,
                                    "DefaultArchiveEntryTypeIdToUseForMailsArchivedWithAttachments");
                this.OptionName = Messages.AssigningArchiveEntryTypeToMailsArchivedWithAttachments;
                this.OptionDescription = String.Empty;
                this.OptionTitle = Messages.AssigningArchiveEntryTypeToMailsArchivedWithAttachments;
                this.OptionLabel = null;
                this.DefaultValue =
                        this.DefaultArchiveEntryTypeIdToUseForMailsArchivedWithAttachments.ToString(
                                                                        System.Globalization.CultureInfo.InvariantCulture);
                this.ObsalinOption = ObsalinOptions.ArchiveEntryTypeAssignedToMailsThatAreArchivedWithAttachments;
                this.CanBeExported = true;
                this.OptionValuesConverter = new GenericOptionConverter();

                // Initializing is already finished.
                this.IsInitialized = true;
            }

        #endregion Public methods (1)

        #region Properties (1)

            /// <summary>
            /// Gets or sets default archive entry type identifier to use for mails archived with attachments.
            /// </summary>
            protected int DefaultArchiveEntryTypeIdToUseForMailsArchivedWithAttachments
            {
                get;
                set;
            }

        #endregion Properties (1)
    }
}
