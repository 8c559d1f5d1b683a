/*
 * Describes the database-stored option holding the visible iSearch filters, registered for the six
 * listed desktop clients but not exportable and without title or description. The empty
 * constructor sets nothing, so Initialize must be called with a business layer whose DataBase is
 * set. Initialize validates that input, builds the key from the plain database application
 * identifier and the literal "VisibleiSearchFilters", sets an empty default and a dedicated
 * converter, then marks itself initialized.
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
    /// Provides visible iSearch filters option data.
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
        ObsalinOptions.VisibleiSearchFilters)]
    public class VisibleISearchFiltersOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VisibleISearchFiltersOptionDescriptor"/> class.
        /// </summary>
        public VisibleISearchFiltersOptionDescriptor()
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

            // Guards the DataBase.ApplicationIdentifier read below, turning a null DataBase into
            // an ArgumentException.
            if (businessLayer.DataBase == null)
            {
                throw new ArgumentException("Reference to database layer in business layer is null.");
            }

            // Set false first so an exception below leaves the descriptor marked uninitialized.
            this.IsInitialized = false;

            string applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;
            this.StorageDestinationOfOptionValue = OptionValueStorageDestination.Database;
            this.OptionKey = CreateOptionKey(
                this.StorageDestinationOfOptionValue,
                applicationIdentifier,
                "VisibleiSearchFilters");
            this.OptionName = Messages.Search_VisibleISearchFilters;
            this.OptionDescription = null;
            this.OptionTitle = string.Empty;
            this.OptionLabel = null;
            // An empty default means no filter list is stored until a value is saved;
            // CanBeExported false keeps this option out of exports.
            this.DefaultValue = string.Empty;
            this.ObsalinOption = ObsalinOptions.VisibleiSearchFilters;
            this.CanBeExported = false;
            // The value is read and written through VisibleISearchFiltersOptionConverter rather
            // than the generic converter.
            this.OptionValuesConverter = new VisibleISearchFiltersOptionConverter();

            this.IsInitialized = true;
        }
    }
}
