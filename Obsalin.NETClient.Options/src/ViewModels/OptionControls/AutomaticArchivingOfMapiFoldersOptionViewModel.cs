using System;
using System.Collections.Generic;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Helpers.Outlook;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.OutlookStoresManagement;
using Obsalin.NETClient.OutlookStoresManagement.EventArgs;
using Obsalin.NETClient.OutlookStoresManagement.Viewmodel;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Common.Extensions;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    /// <summary>
    /// Viewmodel for automatically mails archving management
    /// </summary>
    public class AutomaticArchivingOfMapiFoldersOptionViewModel : OptionViewModel
    {
        /// <summary>
        /// Stores the assoziated management viewmodel
        /// </summary>
        private AutomaticallyMailArchivingManagementViewModel _automaticallyMailsArchivingManagementViewModel;
        /// <summary>
        /// Backing field
        /// </summary>
        private bool _createArchiveEntryReferencesForOtherRecipientsOfMail;

        public AutomaticArchivingOfMapiFoldersOptionViewModel()
        {
        }

        /// <summary>
        /// Gets the automatically mails archiving management viewmodel
        /// </summary>
        public AutomaticallyMailArchivingManagementViewModel AutomaticallyMailsArchivingManagementViewModel
        {
            get { return _automaticallyMailsArchivingManagementViewModel; }
            private set
            {
                if (_automaticallyMailsArchivingManagementViewModel != value)
                {
                    _automaticallyMailsArchivingManagementViewModel = value;
                    OnPropertyChanged(nameof(AutomaticallyMailsArchivingManagementViewModel));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether archive entry references should be created for other recipients of the same mail or not.
        /// </summary>
        public bool CreateArchiveEntryReferencesForOtherRecipientsOfMail
        {
            get { return _createArchiveEntryReferencesForOtherRecipientsOfMail; }
            set
            {
                if (_createArchiveEntryReferencesForOtherRecipientsOfMail == value)
                    return;
                _createArchiveEntryReferencesForOtherRecipientsOfMail = value;
                NotifyValueChanged();

                OnPropertyChanged(nameof(CreateArchiveEntryReferencesForOtherRecipientsOfMail));
            }
        }


        public override bool OnlyEditableForCurrentUser
        {
            get { return true; }
        }

        /// <summary>
        /// Does the actual deletion of the current instance of <see cref="OptionViewModel" /> from the <see cref="IOptionValuesDataBase" />.
        /// </summary>
        /// <param name="dataBase">The option values.</param>
        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            if (dataBase == null)
                throw new ArgumentNullException(nameof(dataBase));

            dataBase.DeleteOptionValue(ObsalinOptions.MapiFolderAutomaticallyMailsArchivingSettings, UserId);
            dataBase.DeleteOptionValue(ObsalinOptions.CreateArchiveEntryRefForOtherRecipientsOfMail, UserId);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (IsDisposed)
                return;
            if (isDisposing)
            {
                if (AutomaticallyMailsArchivingManagementViewModel != null)
                {
                    AutomaticallyMailsArchivingManagementViewModel.MapiFolderAutomaticallyMailsArchivingActivated -=
                        AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingActivated;
                    AutomaticallyMailsArchivingManagementViewModel.MapiFolderAutomaticallyMailsArchivingDeactivated -=
                        AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingDeactivated;
                    AutomaticallyMailsArchivingManagementViewModel.MapiFolderAutomaticallyMailsArchivingStarted -=
                        AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingStarted;
                    AutomaticallyMailsArchivingManagementViewModel.MapiFolderAutomaticallyMailsArchivingStopped -=
                        AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingStopped;
                    AutomaticallyMailsArchivingManagementViewModel.Dispose();
                }

                AutomaticallyMailsArchivingManagementViewModel = null;
            }

            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Gets the current values of the <see cref="OptionViewModel" />.
        /// </summary>
        public override IEnumerable<OptionValuePair> GetCurrentValues()
        {
            yield return new OptionValuePair(ObsalinOptions.CreateArchiveEntryRefForOtherRecipientsOfMail, CreateArchiveEntryReferencesForOtherRecipientsOfMail);
        }
        /// <summary>
        /// Initializes the current viewmodel.
        /// </summary>
        protected override void InitializeCore()
        {
            if (BusinessLayer == null)
                throw new InvalidOperationException("Initialization of optionviewmodel failed. Reference to business layer is null.");
            if (BusinessLayer.OptionsServices == null || !BusinessLayer.OptionsServices.IsInitialized)
                throw new InvalidOperationException("Initialization of optionviewmodel failed. Reference to optionservice in business layer is not available or option service is not initialized.");

            var metaData = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(ObsalinOptions.MapiFolderAutomaticallyMailsArchivingSettings);
            if (metaData == null)
                throw new InvalidOperationException("No option meta data could be loaded for " + Enum.GetName(typeof(ObsalinOptions), ObsalinOptions.MapiFolderAutomaticallyMailsArchivingSettings));

            GroupTitle = metaData.OptionTitle;
        }
        /// <summary>
        /// Checks if the specified text is contained in the option properties of the option.
        /// </summary>
        /// <param name="dataBase">The <see cref="T:Obsalin.NETClient.Common.Interfaces.Options.IOptionsMetaDataBase" /> containing the <see cref="T:Obsalin.NETClient.Common.Interfaces.Options.IOptionsMetaDataBase" />.</param>
        /// <param name="text">The search text.</param>
        /// <returns></returns>
        protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
        {
            var metaData = dataBase.GetMetaDataOfOption(ObsalinOptions.MapiFolderAutomaticallyMailsArchivingSettings);
            return metaData.Search(text);
        }

        /// <summary>
        /// Does the actual loading of the value of the respective option.
        /// </summary>
        /// <param name="provider">The <see cref="IBasicOptionsValueProvider" /> which should be used for loading the option value;
        /// in this case the value will be loaded for the current user.</param>
        /// <param name="userId">The user id for which the option value should be loaded (Attention: If none could be found, the value of the d.c. option will be taken).</param>
        /// <returns>The <see cref="ExtendedOptionValue" /> of the loaded option.</returns>
        protected override ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
        {

            if (provider == null)
                throw new ArgumentNullException(nameof(provider));

            var extOptValue = provider.GetExtendedOptValue(ObsalinOptions.CreateArchiveEntryRefForOtherRecipientsOfMail, false, UserId);
            CreateArchiveEntryReferencesForOtherRecipientsOfMail = (bool)extOptValue.Value;

            return extOptValue;
        }

        /// <summary>
        /// Does the actual storing of the option value using the specified <see cref="IOptionsValueProvider" />.
        /// </summary>
        /// <param name="provider">The option provider used for getting the option values.</param>
        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));

            provider.SetValue(ObsalinOptions.CreateArchiveEntryRefForOtherRecipientsOfMail, CreateArchiveEntryReferencesForOtherRecipientsOfMail, UserId);
        }

        /// <summary>
        /// Intializes the current instance.
        /// </summary>
        /// <param name="automaticallyMapiFolderMailsArchivingManagementViewModel"></param>
        /// <exception cref="System.ArgumentNullException">automaticallyMapiFolderMailsArchivingManagementViewModel is null</exception>
        public virtual void Initialize(AutomaticallyMailArchivingManagementViewModel automaticallyMapiFolderMailsArchivingManagementViewModel)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().FullName);

            if (automaticallyMapiFolderMailsArchivingManagementViewModel == null)
                throw new ArgumentNullException(nameof(automaticallyMapiFolderMailsArchivingManagementViewModel));


            AutomaticallyMailsArchivingManagementViewModel = automaticallyMapiFolderMailsArchivingManagementViewModel;

            AutomaticallyMailsArchivingManagementViewModel.MapiFolderAutomaticallyMailsArchivingActivated -= AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingActivated;
            AutomaticallyMailsArchivingManagementViewModel.MapiFolderAutomaticallyMailsArchivingActivated += AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingActivated;

            AutomaticallyMailsArchivingManagementViewModel.MapiFolderAutomaticallyMailsArchivingDeactivated -= AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingDeactivated;
            AutomaticallyMailsArchivingManagementViewModel.MapiFolderAutomaticallyMailsArchivingDeactivated += AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingDeactivated;

            AutomaticallyMailsArchivingManagementViewModel.MapiFolderAutomaticallyMailsArchivingStarted -= AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingStarted;
            AutomaticallyMailsArchivingManagementViewModel.MapiFolderAutomaticallyMailsArchivingStarted += AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingStarted;

            AutomaticallyMailsArchivingManagementViewModel.MapiFolderAutomaticallyMailsArchivingStopped -= AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingStopped;
            AutomaticallyMailsArchivingManagementViewModel.MapiFolderAutomaticallyMailsArchivingStopped += AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingStopped;
        }

        /// <summary>
        /// Event occured when a Mapi Folder archiving has been activated
        /// </summary>
        /// <param name="e"></param>
        protected virtual void AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingActivated(object sender, AutomaticallyMailsArchivingMapiFolderEventArgs e)
        {
            SetAutomaticallyMailsArchivingSettingsIntoOption();
        }
        /// <summary>
        /// Event occured when a Mapi Folder archiving has been deactivated
        /// </summary>
        /// <param name="e"></param>
        protected virtual void AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingDeactivated(object sender, AutomaticallyMailsArchivingMapiFolderEventArgs e)
        {
            SetAutomaticallyMailsArchivingSettingsIntoOption();
        }
        /// <summary>
        /// Event occured when a Mapi Folder archiving has been started
        /// </summary>
        /// <param name="e"></param>
        protected virtual void AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingStarted(object sender, AutomaticallyMailsArchivingMapiFolderEventArgs e)
        {
            SetAutomaticallyMailsArchivingSettingsIntoOption();
        }
        /// <summary>
        /// Event occured when a Mapi Folder archiving has been stopped
        /// </summary>
        /// <param name="e"></param>
        protected virtual void AutomaticallyMailsArchivingManagementViewModel_MapiFolderAutomaticallyMailsArchivingStopped(object sender, AutomaticallyMailsArchivingMapiFolderEventArgs e)
        {
            SetAutomaticallyMailsArchivingSettingsIntoOption();
        }
        /// <summary>
        /// Writes the current <see cref="AutomaticallyMailsArchivingManagementViewModel"/> settings into the corresponding option.
        /// </summary>
        protected virtual void SetAutomaticallyMailsArchivingSettingsIntoOption()
        {
            try
            {
                if (IsDisposed || AutomaticallyMailsArchivingManagementViewModel == null || AutomaticallyMailsArchivingManagementViewModel.IsDisposed)
                    return;


                List<MapiFolderAutomaticallyMailsArchivingSettingsMetaData> metaData = AutomaticallyMailsArchivingManagementViewModel.GetMailsArchivingSettingsMetaData();
                BusinessLayer.OptionsServices.OptionValue.SetValue(ObsalinOptions.MapiFolderAutomaticallyMailsArchivingSettings, metaData, UserId);
            }
            catch (Exception ex)
            {
                this.LogError("While saving automatically mails archiving settings in corresponding option an error has occured.", ex);
                return;
            }
        }
    }
}
