/*
 * Lets the user pick the default document mask for the indexing search from the masks the edited
 * user may use, and keeps the choice in the DefaultFindDocMask option. InitializeCore loads the
 * list, derives CanSelectDocMask and WatermarkText from its size and reads the group title from
 * metadata. LoadValueCore resolves the stored mask by id against that list, so it depends on
 * InitializeCore having run; without a matching entry the selection is null. Saving, deleting and
 * GetCurrentValues use the selected list entry under the same key.
 */
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Helpers;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW.MasterData;
using Obsalin.NETClient.Options.Common.Extensions;
using System.Linq;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    public class DefaultSearchDocMaskOptionViewModel : OptionViewModel
    {
        #region Private fields

        /// <summary>
        /// The list of docmasks the user has read access on
        /// </summary>
        private readonly ReadOnlyObservableCollection<DocMask> _readOnlySearchDocMasks;

        /// <summary>
        /// Inner collection filled by InitializeCore; only the read-only wrapper created in the
        /// constructor is exposed.
        /// </summary>
        private readonly ObservableCollection<DocMask> _searchDocMasks = new ObservableCollection<DocMask>();

        /// <summary>
        /// Stores the selected docmask
        /// </summary>
        private DocMask _selectedSearchDocMask = null;

        /// <summary>
        /// Determines whether any docmask could be selected from user (<see cref="P:SearchDocMasks"/>)
        /// </summary>
        private Boolean _canSelectDocMask;

        /// <summary>
        /// Empty when masks exist, otherwise the no-access message from InitializeCore.
        /// </summary>
        private String _watermarkText;
        #endregion

        #region Constructors

        public DefaultSearchDocMaskOptionViewModel()
            : base()
        {
            _readOnlySearchDocMasks = new ReadOnlyObservableCollection<DocMask>(_searchDocMasks);
        }
        #endregion

        #region Public
        /// <summary>
        /// Get the name of value
        /// </summary>
        public String Label
        {
            // Returns an empty string when any link from the business layer to the metadata entry
            // is null.
            get
            {
                if (BusinessLayer != null
                    && BusinessLayer.OptionsServices != null
                    && BusinessLayer.OptionsServices.OptionsMetaDataBase != null)
                {
                    var metaData = (IPredefinedOptionDescriptor)BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultFindDocMask);

                    if (metaData != null)
                        return metaData.OptionLabel;
                }
                return "";
            }
        }

        public ReadOnlyObservableCollection<DocMask> SearchDocMasks
        {
            get { return _readOnlySearchDocMasks; }
        }

        public EloixClient.IndexServer.DocMask SelectedSearchDocMask
        {
            get { return _selectedSearchDocMask; }
            set
            {
                // Only a real change marks the option value as changed; LoadValueCore goes through
                // this setter too, so a load that changes the selection notifies as well.
                if (_selectedSearchDocMask != value)
                {
                    _selectedSearchDocMask = value;
                    NotifyValueChanged();
                    OnPropertyChanged("SelectedSearchDocMask");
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

        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            // Deletes the stored value of this option for UserId.
            dataBase.DeleteOptionValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultFindDocMask, UserId);
        }

        public override IEnumerable<Common.OptionValuePair> GetCurrentValues()
        {
            // Returns the DocMask taken from the list, not the FWDocMask stored in the option.
            yield return new Common.OptionValuePair(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultFindDocMask, SelectedSearchDocMask);
        }

        protected override void InitializeCore()
        {
            // Emptied first so repeated initialization does not duplicate masks.
            _searchDocMasks.Clear();

            var userId = UserId;
            // For a group as edited user, masks are loaded with the current user's id, provided a
            // current user is known.
            if (BusinessLayer.UserService?.CurrentUser != null
                && IsUserAGroup())
            {
                userId = BusinessLayer.UserService.CurrentUser.id;
            }

            // This call uses a different flag combination than the folder variant; failure aborts
            // initialization with the service exception in the message.
            var searchDocMasks = BusinessLayer.ArchiveServices.LoadDocMasks(false, false, true, userId);
            if (!searchDocMasks.IsSuccessfullyExecuted)
                throw new InvalidOperationException("Initialization of viewmodel for option 'default docmask for indexing search' failed. Loaded docmasks for indexing search from options service failed: " + searchDocMasks.Exception);

            foreach (var dm in searchDocMasks.Result)
            {
                _searchDocMasks.Add(dm);
            }
            // An empty list disables selection and shows the no-access message; a non-empty list
            // enables it with an empty watermark.
            CanSelectDocMask = _searchDocMasks.Count > 0;
            WatermarkText = CanSelectDocMask ? String.Empty : StaticData.Messages.UserHasNoAccessToMatchingDocMasks;

            // Initialize properties with meta data
            IPredefinedOptionDescriptor metaData = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultFindDocMask);

            // Initialization fails without metadata, because the group title is read from it.
            if (metaData == null)
                throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(Obsalin.NETClient.Common.Helpers.ObsalinOptions), Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultFindDocMask));

            GroupTitle = metaData.OptionTitle;
        }

        protected override Obsalin.NETClient.Common.Helpers.Options.ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, Int32? userId)
        {
            var ret = provider.GetExtendedOptValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultFindDocMask, false, userId);

            // Null or any value that is not an FWDocMask clears the selection.
            var docMask = ret.Value as FWDocMask;
            if (docMask != null)
            {
                // Take care about retrieving the docmask wrapped by a layer class to prevent the client from problems
                // while serializing the docmask DTO
                DocMask found = null;
                // Matches by id only: stored id 12 with list ids 4 and 12 selects the entry with
                // id 12; no match leaves the selection null.
                foreach (var item in SearchDocMasks)
                {
                    if (item.id == docMask.Id)
                    {
                        found = item;
                        break;
                    }
                }
                SelectedSearchDocMask = found;
            }
            else
            {
                SelectedSearchDocMask = null;
            }
            return ret;
        }

        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
            // Writes the selected mask for UserId, null included.
            provider.SetValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultFindDocMask, SelectedSearchDocMask, UserId);
        }

        protected override Boolean SearchTextCore(IOptionsMetaDataBase dataBase, String text)
        {
            // Check meta data of this option (this)
            return dataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultFindDocMask).Search(text);
        }

        #endregion
    }
}
