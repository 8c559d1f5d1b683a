/*
 * Describes the database-stored option for checking in an email separately from its attachments,
 * registered for the six listed desktop clients. A caller constructs the empty descriptor and then
 * calls Initialize with a business layer whose DataBase is set. Initialize rejects missing input,
 * derives the key from the application identifier plus a fixed literal, and fills the display
 * texts, a two-part default value and a dedicated converter before marking itself initialized.
 */
using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.Options.Common.Converter;

namespace Obsalin.NETClient.Options.MetaData
{
    /// <summary>
    /// Provides data of the option separate email and attachment check in.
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
        ObsalinOptions.SeparateEmailAndAttachmentCheckIn)]
    public class MailArchivingModeOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MailArchivingModeOptionDescriptor"/> class. 
        /// </summary>
        public MailArchivingModeOptionDescriptor()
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

            // Checked separately from the null business layer because the application identifier
            // read below comes from DataBase; without this guard that read would fail with a
            // NullReferenceException instead.
            if (businessLayer.DataBase == null)
            {
                throw new ArgumentException("Reference to database layer in business layer is null.");
            }

            // Reset before any assignment so a failure part way through never leaves a true flag
            // on partly filled data.
            this.IsInitialized = false;

            string applicationIdentifier = businessLayer.DataBase.ApplicationIdentifier;
            this.StorageDestinationOfOptionValue = OptionValueStorageDestination.Database;
            this.OptionKey = CreateOptionKey(
                this.StorageDestinationOfOptionValue,
                applicationIdentifier,
                "SeparateEmailAttachmentCheckIn");
            this.OptionName = StaticData.Messages.Options_SeperateCheckInOfEmailsAndAttachments;
            this.OptionDescription = StaticData.Messages.Options_SeperateCheckInOfEmailAndAttachments_Description;
            this.OptionTitle = StaticData.Messages.EmailStorage;
            this.OptionLabel = null;
            // Unlike a plain boolean option, the default packs two settings as key=value pairs
            // joined by a semicolon, both False, which is why the
            // MailArchivingSettingsOptionConverter set below is used instead of a generic one.
            this.DefaultValue = "separateEmailAttCheckIn=False;showQueryDialog=False";
            this.ObsalinOption = ObsalinOptions.SeparateEmailAndAttachmentCheckIn;
            this.CanBeExported = true;
            this.OptionValuesConverter = new MailArchivingSettingsOptionConverter();

            this.IsInitialized = true;
        }
    }
}
