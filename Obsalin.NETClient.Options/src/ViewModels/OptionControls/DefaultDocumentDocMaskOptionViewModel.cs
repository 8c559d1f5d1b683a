/*
 * Lets the user pick the default document mask for check-in, which is stored under
 * ObsalinOptions.DocMaskOnCheckIn. InitializeCore fills the selectable masks through
 * ArchiveServices.LoadDocMasks and takes the group title from the option metadata. LoadValueCore
 * then reads the stored value and selects the list entry with the same id, so it depends on
 * InitializeCore having filled the list first, otherwise nothing gets selected. SaveValueCore
 * writes the selection back and DeleteValueCore removes it, and every change of selection raises
 * NotifyValueChanged.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Common.Extensions;
using EloixClient.IndexServer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    public class DefaultDocumentDocMaskOptionViewModel : OptionViewModel
    {
        #region Private fields
        /// <summary>
        /// Backing list that only this class changes, exposed to bindings only through the
        /// read-only wrapper.
        /// </summary>
        private ObservableCollection<DocMask> _documentDocMasks;
        private ReadOnlyObservableCollection<DocMask> _readOnlyDocumentDocMasks;
        private DocMask _selectedDocumentDocMask;
        private bool _canSelectDocMask;
        private string _watermarkText;
        #endregion

        #region Constructors
        public DefaultDocumentDocMaskOptionViewModel()
        {

            _documentDocMasks = new ObservableCollection<DocMask>();
            // The wrapper follows the same collection, so later Clear and Add calls on
            // _documentDocMasks show up in DocumentDocMasks without recreating it.
            _readOnlyDocumentDocMasks = new ReadOnlyObservableCollection<DocMask>(_documentDocMasks);
            _selectedDocumentDocMask = null;
        }
        #endregion

        #region Properties
        public ReadOnlyObservableCollection<DocMask> DocumentDocMasks
        {
            get { return _readOnlyDocumentDocMasks; }
        }

        public string Label
        {
            // Returns an empty string when the business layer, options services, metadata base or
            // descriptor is missing, so a binding gets no exception.
            get
            {
                if (BusinessLayer != null && BusinessLayer.OptionsServices != null && BusinessLayer.OptionsServices.OptionsMetaDataBase != null)
                {
                    IPredefinedOptionDescriptor opDescr = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(ObsalinOptions.DocMaskOnCheckIn);

                    if (opDescr != null)
                        return opDescr.OptionLabel;
                }

                return "";
            }
        }

        public DocMask SelectedDocumentDocMask
        {
            get { return _selectedDocumentDocMask; }

            set
            {
                // Assigning the value already set raises nothing. Otherwise the view model is
                // first marked as changed and then the property notification follows.
                if (_selectedDocumentDocMask != value)
                {
                    _selectedDocumentDocMask = value;

                    NotifyValueChanged();
                    OnPropertyChanged("SelectedDocumentDocMask");
                }
            }
        }

        public bool CanSelectDocMask
        {
            get { return _canSelectDocMask; }

            protected set
            {
                if (_canSelectDocMask == value)
                    return;

                _canSelectDocMask = value;
                OnPropertyChanged("CanSelectDocMask");
            }
        }

        public string WatermarkText
        {
            get { return _watermarkText; }

            protected set
            {
                if (_watermarkText == value)
                    return;

                _watermarkText = value;
                OnPropertyChanged("WatermarkText");
            }
        }
        #endregion

        #region Public methods
        public override IEnumerable<OptionValuePair> GetCurrentValues()
        {
            // Yields the selected DocMask object itself, which is null while nothing is chosen.
            yield return new OptionValuePair(ObsalinOptions.DocMaskOnCheckIn, SelectedDocumentDocMask);
        }
        #endregion
        #region Protected methods
        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            dataBase.DeleteOptionValue(ObsalinOptions.DocMaskOnCheckIn, UserId);
        }

        protected override void InitializeCore()
        {
            _documentDocMasks.Clear();
            // Clearing goes through the setter, so a previously selected mask also triggers
            // NotifyValueChanged here.
            SelectedDocumentDocMask = null;

            int userid = this.UserId;

            // For a group, the masks are loaded with the logged-in user's id instead of the
            // group's id. Without a current user, UserId is used unchanged.
            if (BusinessLayer.UserService?.CurrentUser != null)
            {
                if (this.IsUserAGroup())
                    userid = BusinessLayer.UserService.CurrentUser.id;
            }


            var loadResult = BusinessLayer.ArchiveServices.LoadDocMasks(true, false, false, userid);

            // A failed load aborts initialization with the load exception's text appended, and the
            // list stays empty.
            if (!loadResult.IsSuccessfullyExecuted)
                throw new InvalidOperationException("Initialization of viewmodel for option 'default docmask for new documents' failed. Loading available docmasks for new documents failed: " + loadResult.Exception);


            foreach (DocMask docMask in loadResult.Result)
            {
                _documentDocMasks.Add(docMask);
            }

            // No masks means selection is disabled and a watermark is shown instead. For example,
            // 0 masks gives CanSelectDocMask false and the no-access message, while 3 masks give
            // true and an empty watermark.
            this.CanSelectDocMask = _documentDocMasks.Count > 0;
            this.WatermarkText = CanSelectDocMask ? String.Empty : StaticData.Messages.UserHasNoAccessToMatchingDocMasks;


            var descr = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(ObsalinOptions.DocMaskOnCheckIn);

            // The list is already filled when this check throws, so a missing descriptor still
            // leaves the masks loaded.
            if (descr == null)
                throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(ObsalinOptions), ObsalinOptions.DocMaskOnCheckIn));

            this.GroupTitle = descr.OptionTitle;

        }

        protected override ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
        {
            ExtendedOptionValue result = provider.GetExtendedOptValue(ObsalinOptions.DocMaskOnCheckIn, false, userId);

            // Only an FWDocMask value is matched, by id against the loaded list, so the selection
            // is always an element of DocumentDocMasks. An id not in the list sets the selection
            // to null. Any other value type leaves the selection untouched.
            if (result.Value is Obsalin.NETClient.Common.IndexServerFW.MasterData.FWDocMask)
            {
                Obsalin.NETClient.Common.IndexServerFW.MasterData.FWDocMask loadedDocMask = result.Value as Obsalin.NETClient.Common.IndexServerFW.MasterData.FWDocMask;

                DocMask found = null;
                foreach (DocMask docMask in DocumentDocMasks)
                {
                    if (docMask.id == loadedDocMask.Id)
                    {
                        found = docMask;
                        break;
                    }
                }
                SelectedDocumentDocMask = found;
            }

            return result;
        }

        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
            // The provider receives the DocMask list instance, whereas LoadValueCore expects the
            // stored value to come back as an FWDocMask.
            provider.SetValue(ObsalinOptions.DocMaskOnCheckIn, SelectedDocumentDocMask, UserId);
        }

        protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
        {
            return dataBase.GetMetaDataOfOption(ObsalinOptions.DocMaskOnCheckIn).Search(text);
        }
        #endregion

    }
}
