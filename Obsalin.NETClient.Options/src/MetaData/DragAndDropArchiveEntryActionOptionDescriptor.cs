/*
 * Describes a database-stored option whose value is a drag-and-drop archive entry action,
 * registered through the attribute for the six listed desktop clients. The parameterless
 * constructor sets nothing, so Initialize must run with a business layer that has a DataBase
 * before the descriptor is read. Initialize checks that input, builds the option key from the
 * database application identifier, fills the texts, default and converter, and sets the
 * initialized flag last.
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
    /// Provides data of the drag and drop archive entry action.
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
        ObsalinOptions.DragAndDropArchiveEntryAction)]
    public class DragAndDropArchiveEntryActionOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DragAndDropArchiveEntryActionOptionDescriptor"/> class.
        /// </summary>
        public DragAndDropArchiveEntryActionOptionDescriptor()
            : base()
        {
        }

        /// <summary>
        /// Initializes the option descriptor
        /// </summary>
        /// <param name="businessLayer">Interface for accessing all clients.</param>
        public override void Initialize(IBusinessLayer businessLayer)
        {
            // Both checks run before any property is touched, so a null business layer or DataBase
            // throws and leaves the descriptor exactly as it was.
            if (businessLayer == null)
            {
                throw new ArgumentNullException("businessLayer");
            }

            if (businessLayer.DataBase == null)
            {
                throw new ArgumentException("Reference to database layer in business layer is null.");
            }

            // Cleared first so that an exception while the key or converter is built leaves the
            // descriptor marked uninitialized rather than half filled; a repeated call overwrites
            // every property set below.
            this.IsInitialized = false;

            string applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;
            this.StorageDestinationOfOptionValue = OptionValueStorageDestination.Database;
            this.OptionKey = CreateOptionKey(
                this.StorageDestinationOfOptionValue,
                applicationIdentifier,
                "ShowMoveCopyArchiveEntriesQueryDlgOnMovingEntriesInArchive");
            this.OptionName = Messages.Options_DialogAtDragAndDropInArchive;
            this.OptionDescription = Messages.Options_DemandDlgOnDragDrop_Description;
            this.OptionTitle = Messages.Options_Title_DragAndDropInArchive;
            this.OptionLabel = null;
            // ToString on the enum member yields its name, so the stored default is the text
            // "Copy".
            this.DefaultValue = DragAndDropArchiveEntryAction.Copy.ToString();
            this.ObsalinOption = ObsalinOptions.DragAndDropArchiveEntryAction;
            this.CanBeExported = true;
            this.OptionValuesConverter = new DragAndDropArchiveEntryActionOptionConverter();

            this.IsInitialized = true;
        }
    }
}
