/*
 * Describes the search table settings option, which is registered under
 * ObsalinOptions.SavedQueries for six desktop clients. Initialize checks the business layer and
 * stores the value in the database under a key made from the application identifier and the name
 * SearchTableSettings. The value is converted with a JsonOptionConverter typed on
 * SearchTableSettings, and the default is an empty string.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Search;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.Options.Common.Converter;
using System;

namespace Obsalin.NETClient.Options.MetaData
{
    [OptionRegistration(
     usedObsalinClients: new[] { DmsDesktopClient.Generic, DmsDesktopClient.HotfolderService, DmsDesktopClient.LinkDms, DmsDesktopClient.MacDms, DmsDesktopClient.PadDms, DmsDesktopClient.WebDms },
     obsalinOption: ObsalinOptions.SavedQueries)
     ]
    public class SearchTableSettingsOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        #region Constructor
        public SearchTableSettingsOptionDescriptor()
        {

        }

        #endregion

        #region Public methods
        public override void Initialize(IBusinessLayer businessLayer)
        {

            // Both checks run before IsInitialized is reset, so invalid input leaves the
            // descriptor's state as it was.
            if (businessLayer == null)
                throw new ArgumentNullException("businessLayer");

            if (businessLayer.DataBase == null)
                throw new ArgumentException("Reference to database layer in business layer is null.");

            this.IsInitialized = false;
            string appIdentifier = businessLayer.DataBase.ApplicationIdentifier;

            this.StorageDestinationOfOptionValue = OptionValueStorageDestination.Database;
            // The key name SearchTableSettings and the enum member SavedQueries are independent,
            // and changing this string changes where the value is read and written.
            this.OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, appIdentifier, "SearchTableSettings");
            this.OptionName = StaticData.Messages.Option_SearchTableSettings;
            // Description and label are null here, while some sibling descriptors use empty
            // strings, so code reading them must accept null.
            this.OptionDescription = null;
            this.OptionTitle = StaticData.Messages.Option_SearchTableSettings;
            this.OptionLabel = null;
            this.DefaultValue = "";
            this.ObsalinOption = ObsalinOptions.SavedQueries;
            this.CanBeExported = true;

            // Every read and write of the option's value goes through this converter, which is
            // typed on SearchTableSettings.
            this.OptionValuesConverter = new JsonOptionConverter<SearchTableSettings>();

            this.IsInitialized = true;
        }

        #endregion
    }
}
