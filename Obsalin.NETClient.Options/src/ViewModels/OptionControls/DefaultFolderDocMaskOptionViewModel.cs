/*
 * Lets the user pick the default document mask for new folders from the masks the edited user may
 * use, and stores that choice in the DefaultDocMaskNewFolder option. InitializeCore fills the
 * private mask list, sets CanSelectDocMask and WatermarkText from whether that list is empty, and
 * takes the group title from the option metadata. LoadValueCore then maps the stored mask to the
 * list entry with the same id, so InitializeCore must run first; otherwise nothing can match and
 * the selection stays null. SaveValueCore, DeleteValueCore and GetCurrentValues all work on the
 * selected mask under the same option key.
 */
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.MasterData;
using EloixClient.IndexServer;
using Obsalin.NETClient.Options.Common.Extensions;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    public class DefaultFolderDocMaskOptionViewModel : OptionViewModel
    {
        #region Private fields

        /// <summary>
        /// The list of folder docmasks the user has read access on
        /// </summary>
        private ObservableCollection<DocMask> _folderDocMasks = new ObservableCollection<DocMask>();
        /// <summary>
        /// Read-only wrapper built once in the constructor over _folderDocMasks; it reflects later
        /// Clear and Add calls on the inner collection, so a binding to FolderDocMasks stays valid
        /// when the view model is initialized again.
        /// </summary>
        private ReadOnlyObservableCollection<DocMask> _readOnlyFolderDocMasks;

        /// <summary>
        /// Stores the selected folder docmask
        /// </summary>
        private DocMask _selectedFolderDocMask = null;

        /// <summary>
        /// Determines whether any docmask could be selected from user (<see cref="P:FolderDocMasks"/>)
        /// </summary>
        private Boolean _canSelectDocMask;

        /// <summary>
        /// Empty when masks are available, otherwise the no-access message set in InitializeCore.
        /// </summary>
        private String _watermarkText;

        #endregion

        #region Constructors

        public DefaultFolderDocMaskOptionViewModel()
            : base()
        {
            _readOnlyFolderDocMasks = new ReadOnlyObservableCollection<DocMask>(_folderDocMasks);
        }

        #endregion

        #region Public
        
        /// <summary>
        /// List of all always available folder mask options
        /// </summary>
        public ReadOnlyObservableCollection<DocMask> FolderDocMasks
        {
            get { return _readOnlyFolderDocMasks; }
        }
        /// <summary>
        /// Get the name of value
        /// </summary>
        public String Label
        {
            // Falls back to an empty string when the business layer, its options services, the
            // metadata base or the metadata entry is null, so reading the label never depends on
            // initialization.
            get
            {
                if (BusinessLayer != null
                    && BusinessLayer.OptionsServices != null
                    && BusinessLayer.OptionsServices.OptionsMetaDataBase != null)
                {
                    var metaData = (IPredefinedOptionDescriptor)BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultDocMaskNewFolder);

                    if (metaData != null)
                        return metaData.OptionLabel;
                }
                return "";
            }
        }

        /// <summary>
        /// The currently selected folder docmask
        /// </summary>
        public EloixClient.IndexServer.DocMask SelectedFolderDocMask
        {
            get { return _selectedFolderDocMask; }
            set
            {
                // Only a real change marks the option value as changed and raises PropertyChanged;
                // LoadValueCore also sets the selection through here, so loading a different mask
                // raises the same notifications.
                if (_selectedFolderDocMask != value)
                {
                    _selectedFolderDocMask = value;
                    NotifyValueChanged();
                    OnPropertyChanged("SelectedFolderDocMask");
                }
            }
        }

        /// <summary>
        /// Determines whether any docmask could be selected from user
        /// </summary>
        public Boolean CanSelectDocMask
        {
            get { return _canSelectDocMask; }
            protected set
            {
                if (_canSelectDocMask == value)
                {
                    return;
                }
                _canSelectDocMask = value;
                OnPropertyChanged("CanSelectDocMask");
            }
        }

        /// <summary>
        /// The text to show at the combobox control (watermark / tooltip)
        /// </summary>
        public String WatermarkText
        {
            get { return _watermarkText; }
            protected set
            {
                if (_watermarkText == value)
                {
                    return;
                }
                _watermarkText = value;
                OnPropertyChanged("WatermarkText");
            }
        }
        #endregion

        #region Protected (inherited)

        /// <summary>
        /// Removes the stored value of this option for the view model's UserId.
        /// </summary>
        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            dataBase.DeleteOptionValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultDocMaskNewFolder, UserId);
        }

        public override IEnumerable<Common.OptionValuePair> GetCurrentValues()
        {
            // The pair carries the DocMask instance from the list, not the FWDocMask read in
            // LoadValueCore.
            yield return new Common.OptionValuePair(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultDocMaskNewFolder, SelectedFolderDocMask);
        }

        protected override void InitializeCore()
        {
            // Cleared first so a repeated initialization does not add the masks twice.
            _folderDocMasks.Clear();

            // When the edited user is a group and a current user is known, masks are loaded for
            // the current user's id instead of the group's id.
            var userId = UserId;
            if (BusinessLayer.UserService?.CurrentUser != null
                && IsUserAGroup())
            {
                userId = BusinessLayer.UserService.CurrentUser.id;
            }

            // A failed load aborts initialization, and the service exception is put into the
            // message.
            var folderDocMasks = BusinessLayer.ArchiveServices.LoadDocMasks(false, true, false, userId);
            if (!folderDocMasks.IsSuccessfullyExecuted)
                throw new InvalidOperationException("Initialization of viewmodel for option 'default docmask for new folders' failed. Loading default docmask for new folders failed: " + folderDocMasks.Exception);

            foreach (var dm in folderDocMasks.Result)
            {
                _folderDocMasks.Add(dm);
            }

            // Zero masks gives CanSelectDocMask false and the no-access watermark; one or more
            // masks gives true and an empty watermark.
            CanSelectDocMask = _folderDocMasks.Count > 0;
            WatermarkText = CanSelectDocMask ? String.Empty : StaticData.Messages.UserHasNoAccessToMatchingDocMasks;

            // Initialize properties with meta data
            IPredefinedOptionDescriptor metaData = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultDocMaskNewFolder);

            // Unlike Label, missing metadata here is fatal, because the group title comes from it.
            if (metaData == null)
                throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(Obsalin.NETClient.Common.Helpers.ObsalinOptions), Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultDocMaskNewFolder));

            GroupTitle = metaData.OptionTitle;
        }

        protected override Obsalin.NETClient.Common.Helpers.Options.ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, Int32? userId)
        {
            var ret = provider.GetExtendedOptValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultDocMaskNewFolder, false, userId);

            // Any stored value that is not an FWDocMask, including null, clears the selection.
            var docMask = ret.Value as FWDocMask;
            if (docMask != null)
            {
                // Take care about retrieving the docmask wrapped by a layer class to prevent the client from problems
                // while serializing the docmask DTO
                DocMask found = null;
                // Linear search by id: a stored id 7 with list ids 3 and 7 selects the list entry
                // with id 7; with no match, for example when the user has no access to that mask,
                // the selection becomes null.
                foreach (var item in FolderDocMasks)
                {
                    if (item.id == docMask.Id)
                    {
                        found = item;
                        break;
                    }
                }
                SelectedFolderDocMask = found;
            }
            else
            {
                SelectedFolderDocMask = null;
            }

            return ret;
        }

        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
            // The selected mask is written for UserId as it is, so a null selection is passed on
            // unchanged.
            provider.SetValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultDocMaskNewFolder, SelectedFolderDocMask, UserId);
        }

        protected override Boolean SearchTextCore(IOptionsMetaDataBase dataBase, String text)
        {
            // Check meta data of this option (this)
            return dataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultDocMaskNewFolder).Search(text);
        }

        #endregion
    }
}
