/*
 * Describes the database-stored recent-searches option, registered for the six listed desktop
 * clients but not exportable and without a title or description. A caller creates the empty
 * descriptor and then calls Initialize with a business layer whose DataBase is set. Initialize
 * scopes the option key to the application type except for Outlook, then fills the remaining data
 * and a search-string converter before marking itself initialized.
 */
using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.Options.Common.Converter;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Options.MetaData
{
    /// <summary>
    /// Provides recent searches option data.
    /// </summary>
    [OptionRegistration(
        new[]
             {
                 DmsDesktopClient.WindowsClient,
                 DmsDesktopClient.MobileLoginClient,
                 DmsDesktopClient.ObsalinOutlookAdd,
                 DmsDesktopClient.ObsalinOffice365,
                 DmsDesktopClient.ObsalinLotusAdd,
                 DmsDesktopClient.ObsalinFastLink
             },
        ObsalinOptions.RecentSearches)]
    public class RecentSearchesOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecentSearchesOptionDescriptor"/> class.
        /// </summary>
        public RecentSearchesOptionDescriptor()
        {
        }

        /// <summary>
        /// Initializes the option descriptor
        /// </summary>
        /// <param name="businessLayer">Interface for accessing all clients.</param>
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

            // Reset first so an exception below leaves the descriptor marked uninitialized.
            this.IsInitialized = false;

            string applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;
            // Keeps recent searches apart per host application: any type name other than
            // Messages.Outlook is appended after a dot, so identifier "App" with type "Word" gives
            // "App.Word", while Outlook keeps plain "App".
            if (businessLayer.DataBase.ApplicationTypeName != Messages.Outlook)
            {
                applicationIdentifier = applicationIdentifier + "." + businessLayer.DataBase.ApplicationTypeName;
            }
            
            this.StorageDestinationOfOptionValue = OptionValueStorageDestination.Database;
            this.OptionKey = CreateOptionKey(
                this.StorageDestinationOfOptionValue,
                applicationIdentifier,
                "RecentSearches");
            this.OptionName = Messages.Search_RecentSearches;
            this.OptionDescription = null;
            this.OptionTitle = string.Empty;
            this.OptionLabel = null;
            // Empty default means an unsaved option starts with no recent searches; CanBeExported
            // false below keeps this list out of exports.
            this.DefaultValue = string.Empty;
            this.ObsalinOption = ObsalinOptions.RecentSearches;
            this.CanBeExported = false;
            this.OptionValuesConverter = new SearchStringOptionConverter();

            this.IsInitialized = true;
        }
    }
}
