/*
 * Describes the archive views option for six desktop clients, and the registration attribute ties
 * the class to ObsalinOptions.ArchiveViews. Initialize fills the inherited descriptor properties.
 * The value is stored in the database under a key built from the database's application
 * identifier, defaults to the text "[]", and is converted by ArchiveViewsOptionConverter.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.Options.Common.Converter;
using System;

namespace Obsalin.NETClient.Options.MetaData
{
    [OptionRegistration(
     usedObsalinClients: new[] { DmsDesktopClient.Generic, DmsDesktopClient.HotfolderService, DmsDesktopClient.LinkDms, DmsDesktopClient.MacDms, DmsDesktopClient.PadDms, DmsDesktopClient.WebDms },
     obsalinOption: ObsalinOptions.ArchiveViews)
    ]
    public class ArchiveViewsOptionDescriptor : Options.MetaData.OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        #region Constructor
        public ArchiveViewsOptionDescriptor()
        {

        }

        #endregion

        #region Public methods
        public override void Initialize(IBusinessLayer businessLayer)
        {

            // Both checks run before IsInitialized is touched, so a null business layer or
            // database layer leaves the descriptor's state as it was.
            if (businessLayer == null)
                throw new ArgumentNullException("businessLayer");

            if (businessLayer.DataBase == null)
                throw new ArgumentException("Reference to database layer in business layer is null.");

            // IsInitialized stays false while the properties are assigned and turns true only
            // after the converter is set, so an exception midway leaves it false.
            this.IsInitialized = false;
            string appIdentifier = businessLayer.DataBase.ApplicationIdentifier;

            this.StorageDestinationOfOptionValue = OptionValueStorageDestination.Database;
            // The key combines the storage destination, the application identifier and a fixed
            // name, so each application identifier gets its own stored value.
            this.OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, appIdentifier, "ArchiveViews");
            this.OptionName = "Archivansichten";
            this.OptionDescription = "Einstellungen zu den Archivansichten";
            this.OptionTitle = "Archivansichten";
            this.OptionLabel = null;
            this.DefaultValue = "[]"; // Description of Default Views
            this.ObsalinOption = ObsalinOptions.ArchiveViews;
            this.CanBeExported = true;

            this.OptionValuesConverter = new ArchiveViewsOptionConverter();

            this.IsInitialized = true;
        }
        #endregion
    }
}
