/*
 * Describes the checked-out documents sources management option for four desktop clients.
 * Initialize checks the business layer and then sets the descriptor properties. The value lives in
 * the registry under a fixed path instead of the database, and its default, description and label
 * are empty strings. The option is excluded from export, and no value converter is assigned.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.StaticData;
using System;

namespace Obsalin.NETClient.Options.MetaData
{
    [OptionRegistration(
       usedObsalinClients: new[] { DmsDesktopClient.Generic, DmsDesktopClient.HotfolderService, DmsDesktopClient.PadDms, DmsDesktopClient.WebDms },
       obsalinOption: ObsalinOptions.CheckedOutDocumentsSourcesManagement)
      ]
    public class CheckedOutDocumentsSourcesManagementOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        #region Constructor
        public CheckedOutDocumentsSourcesManagementOptionDescriptor()
        {
            
        }

        #endregion

        #region Public methods
        public override void Initialize(IBusinessLayer businessLayer)
        {

            if (businessLayer == null)
                throw new ArgumentNullException("businessLayer");

            // The database layer must exist even though this method never reads from it, because
            // the option is stored in the registry.
            if (businessLayer.DataBase == null)
                throw new ArgumentException("Reference to database layer in business layer is null.");

            IsInitialized = false;

            StorageDestinationOfOptionValue = OptionValueStorageDestination.Registry;
            // A literal path, not built with CreateOptionKey, so it is the same for every
            // application identifier.
            OptionKey = "Software\\OBSALIN Digital\\ELOoutl\\Checkedout Documents Sources Settings";
            OptionName = Messages.CheckOutDirectoriesManagement;
            OptionDescription = string.Empty;
            OptionTitle = Messages.WorkWithOtherClients;
            OptionLabel = string.Empty;
            DefaultValue = string.Empty;
            ObsalinOption = ObsalinOptions.CheckedOutDocumentsSourcesManagement;
            // This option is kept out of exports, unlike the database-stored options beside it.
            CanBeExported = false;

            IsInitialized = true;
        }
        #endregion
    }
}
