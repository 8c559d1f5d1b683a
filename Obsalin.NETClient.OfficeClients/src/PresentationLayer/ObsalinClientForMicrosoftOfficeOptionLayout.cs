/*
 * Builds the option pages of the options window for one user: three pages that every host gets,
 * then a fourth only when the host is Outlook. Each option view model comes from the caller's
 * factory for the given user id, and the pages are plain containers filled in argument order. The
 * Outlook page's folder archiving option is wired to a management view model obtained through the
 * settable delegate, which is called once for each CreatePages call.
 */
using System;
using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Interfaces;
using Obsalin.NETClient.Options.ViewModels.OptionControls;
using Obsalin.NETClient.OutlookStoresManagement.Viewmodel;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.OfficeClients.PresentationLayer
{
    /// <summary>
    /// The pages of the options window of an Office client: general, archive and view options, and for Outlook the mail
    /// options.
    /// </summary>
    public class ObsalinClientForMicrosoftOfficeOptionLayout : IOptionLayout
    {
        /// <summary>
        /// Fixed at construction; it decides whether CreatePages appends the Outlook page.
        /// </summary>
        private readonly OfficeApplication _hostApplication;

        public ObsalinClientForMicrosoftOfficeOptionLayout(OfficeApplication hostApplication)
        {
            this._hostApplication = hostApplication;
        }

        /// <summary>
        /// Gives the option of the automatically archived Outlook folders a management of those folders of its own, which the
        /// option disposes with the options window (null until connected).
        /// </summary>
        public Func<AutomaticallyMailArchivingManagementViewModel> AutomaticallyMailArchivingManagement { get; set; }

        /// <summary>
        /// Each call builds a new list and asks the factory anew for every option, so no page or
        /// option is shared between two calls.
        /// </summary>
        public IList<OptionPage> CreatePages(IOptionViewModelFactory factory, int userId)
        {
            // The order in this initializer is the page order, and within each page the argument
            // order is the order of its Options. Options with their own view model type are
            // created by type; the others are created from an ObsalinOptions entry through the
            // other factory overload.
            List<OptionPage> pages = new List<OptionPage>
            {
                Page(Messages.OptionGroups_GeneralOptionsGroup_Name, Messages.OptionGroups_GeneralOptionsGroup_Description,
                     factory.Create<LoggingOptionViewModel>(userId),
                     factory.Create<CheckedOutDocumentsSourcesOptionViewModel>(userId),
                     factory.Create<CheckedOutDocumentOpeningModeOptionViewModel>(userId),
                     factory.Create<AutomaticDocumentCheckinOptionViewModel>(userId),
                     factory.Create(ObsalinOptions.ShowCommentDialogOnCheckIn, userId),
                     factory.Create(ObsalinOptions.AdjustToToday, userId),
                     factory.Create<DuplicateFileSavingModeOptionViewModel>(userId),
                     factory.Create<DocumentTemplatesFolderOptionViewModel>(userId),
                     factory.Create(ObsalinOptions.OpenDocumentsInReadOnlyModeToView, userId),
                     factory.Create(ObsalinOptions.OpenCheckedOutDocumentsOnLogOffNotification, userId),
                     factory.Create(ObsalinOptions.AllowsShowExpiryWarnings, userId),
                     factory.Create(ObsalinOptions.CachingMaxFileSize, userId),
                     factory.Create<EnabledFunctionsOptionViewModel>(userId)),
                Page(Messages.OptionGroups_Archive, Messages.OptionGroups_Archive_Description,
                     factory.Create<DefaultFolderDocMaskOptionViewModel>(userId),
                     factory.Create<DefaultDocumentDocMaskOptionViewModel>(userId),
                     factory.Create<DefaultSearchDocMaskOptionViewModel>(userId),
                     factory.Create<FileTypeDocMaskMappingsOptionViewModel>(userId),
                     factory.Create<ArchiveEntryCopyPermissionsOptionViewModel>(userId),
                     factory.Create<DragAndDropArchiveEntryActionOptionViewModel>(userId),
                     factory.Create(ObsalinOptions.AllowsShowIndexDialog, userId),
                     factory.Create(ObsalinOptions.IndexAllVersionsOption, userId),
                     factory.Create(ObsalinOptions.DeletedElementsVisibleOption, userId),
                     factory.Create(ObsalinOptions.FormFieldsVisibleOnFolders, userId),
                     factory.Create(ObsalinOptions.MaxHitCountForSearchDownloadsOption, userId)),
                Page(Messages.OptionGroups_View_Name, Messages.OptionGroups_View_Description,
                     factory.Create<UISettingsManagementOptionViewModel>(userId),
                     factory.Create<ArchiveTreeRegionPositionOptionViewModel>(userId),
                     factory.Create<PreviewOrientationOptionViewModel>(userId),
                     factory.Create<ECDLinkOpeningOptionViewModel>(userId),
                     factory.Create(ObsalinOptions.ShowInformationMessageOnOpenToView, userId),
                     factory.Create(ObsalinOptions.SwitchToECDOnArchiveTreeClick, userId),
                     factory.Create(ObsalinOptions.ShowInfoMesssageOnDragAndDropNonOfficeFile, userId)),
            };

            // Every other host value, including Word, Excel and PowerPoint, gets only the three
            // pages above.
            if (this._hostApplication == OfficeApplication.Outlook)
            {
                // Created ahead of the page so that it can be initialized before it is added.
                IOptionViewModel automaticArchivingOfMapiFolders = factory.Create<AutomaticArchivingOfMapiFoldersOptionViewModel>(userId);
                // Called on every build, so each options window gets its own management instance.
                // With no delegate set, or one that returns null, the option is added
                // uninitialized.
                AutomaticallyMailArchivingManagementViewModel automaticallyMailArchivingManagement = this.AutomaticallyMailArchivingManagement?.Invoke();
                // If the factory returns another IOptionViewModel type, the as-cast gives null and
                // Initialize is skipped.
                if (automaticallyMailArchivingManagement != null)
                {
                    (automaticArchivingOfMapiFolders as AutomaticArchivingOfMapiFoldersOptionViewModel)?.Initialize(automaticallyMailArchivingManagement);
                }

                // The Outlook page has no description; null is passed on to the page.
                pages.Add(Page(Messages.Outlook, null,
                               factory.Create<MailArchivingModeOptionViewModel>(userId),
                               factory.Create<ArchiveTypeForMailWithAttachmentOptionViewModel>(userId),
                               automaticArchivingOfMapiFolders,
                               factory.Create(ObsalinOptions.DeleteEMailAfterArchivingInOutlook, userId),
                               factory.Create(ObsalinOptions.ArchiveAttachementsPrefixFilenameWithA, userId),
                               factory.Create(ObsalinOptions.IncludeMailSubjectIntoArchivedMailAttachmentName, userId),
                               factory.Create(ObsalinOptions.ArchivedMailPrefix, userId),
                               factory.Create(ObsalinOptions.ShowFilesAndFoldersInSeparateOutlookListViews, userId),
                               factory.Create(ObsalinOptions.HideInfoDialogMailIsArchivedFromOutlook, userId),
                               factory.Create(ObsalinOptions.HideInfoDialogECDOLinksInMailsOpened, userId)));
            }

            return pages;
        }

        /// <summary>
        /// Adds the options as given, in argument order, without filtering any of them.
        /// </summary>
        private static OptionPage Page(string title, string description, params IOptionViewModel[] options)
        {
            // The typed null selects the constructor overload that takes an ImageSource, so the
            // page has no image.
            OptionPage page = new OptionPage(title, (System.Windows.Media.ImageSource)null, description);
            foreach (IOptionViewModel option in options)
            {
                page.Options.Add(option);
            }

            return page;
        }
    }
}
