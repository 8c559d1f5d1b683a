/*
 * Shows UI settings as editor controls and lets them be edited either for the logged-in user or
 * for another user. For the logged-in user the settings are read from and written back to
 * BusinessLayer.UISettingsManager, whose SettingChanged event keeps the editors in step. For other
 * users they go through the option value provider under ObsalinOptions.UISettingsManagement.
 * _settingControls and _settingControlIDs are parallel lists kept index-aligned by AddSetting and
 * RemoveSetting, and two flags mute the manager's event during loading and saving. InitializeCore
 * must run first because it sets IsCurrentUser, which chooses the path for load, save and delete.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using Obsalin.NETClient.Common.Controls.Settings;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Interfaces.Settings;
using Obsalin.NETClient.Controls.Common.Interfaces.Editors;
using Obsalin.NETClient.Controls.Settings;
using Obsalin.NETClient.Controls.Settings.Editors;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Common.Extensions;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    public class UISettingsManagementOptionViewModel : OptionViewModel
    {
        #region Private fields
        /// <summary>
        /// True only while SaveValueCore runs, so manager events caused by our own SetSetting calls
        /// don't rebuild the editors.
        /// </summary>
        private bool _isSavingSettingsInUISettingsManagerComponent;

        /// <summary>
        /// Setting IDs in the same order as _settingControls, so index i in one list belongs to
        /// index i in the other. AddSetting skips IDs already present, which keeps each ID unique.
        /// </summary>
        private List<string> _settingControlIDs;

        private ObservableCollection<IUISettingsEditor> _settingControls;
        /// <summary>
        /// Sorted view over _settingControls, assigned by ApplySettings and null until settings
        /// have been applied once.
        /// </summary>
        private ICollectionView _settingControlsView;

        /// <summary>
        /// Set for the whole of LoadValueCore so that manager events arriving while the lists are
        /// rebuilt are dropped.
        /// </summary>
        private bool _ignoreSettingChanged;
        #endregion

        #region Constructor
        public UISettingsManagementOptionViewModel()
        {
            _settingControlIDs = new List<string>();

            _settingControls = new ObservableCollection<IUISettingsEditor>();
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Filter of setting IDs to show, where null means every non-null setting. It is applied
        /// when loading and when the manager reports an ID not yet shown.
        /// </summary>
        public IList<string> AllowedVisibleSettingIDs
        {
            get;
            set;
        }

        public ICollectionView SettingControls
        {
            get { return _settingControlsView; }
        }

        /// <summary>
        /// Whether the edited user is the logged-in user. InitializeCore sets it, and it stays
        /// false until then.
        /// </summary>
        public bool IsCurrentUser
        {
            get;
            private set;
        }
        #endregion

        #region Public methods
        public override IEnumerable<OptionValuePair> GetCurrentValues()
        {
            // Returns null, not an empty sequence, because this option's values are written in
            // SaveValueCore rather than as option value pairs.
            return null;
        }
        #endregion

        #region Protected methods
        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            // For the logged-in user, every setting currently shown is removed from the manager,
            // and then both lists are emptied together.
            if (IsCurrentUser)
            {
                foreach (string settingID in _settingControlIDs)
                {
                    ISetting setting = BusinessLayer.UISettingsManager.GetSettingFor(settingID);
                    BusinessLayer.UISettingsManager.RemoveSetting(setting);

                }

                _settingControlIDs.Clear();
                _settingControls.Clear();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        protected override void InitializeCore()
        {
            bool isInitialized = BusinessLayer != null && BusinessLayer.UserService != null && BusinessLayer.UserService.CurrentUser != null;
            // The disposed check comes before the availability check, so a disposed instance
            // reports ObjectDisposedException even when services are missing.
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

            if (!isInitialized)
                throw new InvalidOperationException("Initialization of viewmodel for option 'ui settings manager' failed. User service is not available or reference to current user is not available in user service.");
            else
            {
                var user = BusinessLayer.UserService.CurrentUser;

                // This id comparison decides whether loads, saves and deletes use the UI settings
                // manager or the option value provider.
                IsCurrentUser = user.id == UserId;

                // Removing before adding keeps repeated initialization from subscribing twice. It
                // also detaches the handlers of all current editors.
                RemoveEventHandlers();

                AddEventHandlers();
            }

            var descr = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(ObsalinOptions.UISettingsManagement);

            if (descr == null)
                throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(ObsalinOptions), ObsalinOptions.UISettingsManagement));

            this.GroupTitle = descr.OptionTitle;
        }

        public override void LoadFrom(IBasicOptionsValueProvider valueProvider)
        {
            // Always reads from the provider, whatever IsCurrentUser is, and replaces the editors
            // only when the value is an IList<ISetting>. Otherwise the current editors stay, but
            // SetSourceInfo still records the loaded result.
            var loadedResult = valueProvider.GetExtendedOptValue(ObsalinOptions.UISettingsManagement, false, UserId);

            if (loadedResult != null)
            {

                var loadedSettings = loadedResult.Value as IList<ISetting>;

                if (loadedSettings != null)
                {
                    _settingControls.Clear();
                    _settingControlIDs.Clear();
                    ApplySettings(loadedSettings);
                }

                SetSourceInfo(loadedResult);
            }
        }

        protected override ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
        {
            ExtendedOptionValue loadedResult;
            IList<ISetting> settings;

            // Manager events are ignored until the finally block resets the flag, which also
            // happens when loading fails.
            _ignoreSettingChanged = true;
            try
            {
                _settingControls.Clear();
                _settingControlIDs.Clear();

                // For the logged-in user, the manager's live settings are used and the result is
                // built locally with a null value and the user's name. The provider and userId
                // parameters are not read on this path.
                if (this.IsCurrentUser == true)
                {
                    if (this.BusinessLayer != null && this.BusinessLayer.UISettingsManager != null && this.BusinessLayer.UISettingsManager.Settings != null)
                    {
                        settings = this.BusinessLayer.UISettingsManager.Settings;

                        string username = String.Empty;
                        if (BusinessLayer != null && BusinessLayer.UserService != null && BusinessLayer.UserService.CurrentUser != null)
                            username = BusinessLayer.UserService.CurrentUser.name;

                        loadedResult = new ExtendedOptionValue(null, username, UserId);
                    }
                    else
                        throw new InvalidOperationException("Cannot load option 'ui settings managament' of user. BusinessLayer or UISettingsManager is not available or not yet initialized.");
                }
                else
                {

                    loadedResult = provider.GetExtendedOptValue(ObsalinOptions.UISettingsManagement, false, userId);

                    // A direct cast, so a stored value of another type throws InvalidCastException
                    // and ends in the catch below. A null value yields no settings.
                    settings = (IList<ISetting>)loadedResult.Value;
                }

                ApplySettings(settings);

            }
            catch (Exception ex)
            {
                // Failures are logged and replaced with an empty result, so callers see no
                // exception. Editors added before the failure remain in the lists.
                this.LogError("While loading controls for each ui setting an error has occured.", ex);

                loadedResult = new ExtendedOptionValue(null, "", UserId);
            }
            finally
            {
                _ignoreSettingChanged = false;
            }

            return loadedResult;
        }

        /// <summary>
        /// Adds an editor for each non-null setting that passes the filter and then sorts the view.
        /// For example, with AllowedVisibleSettingIDs = ["A"] and settings A, B and null, only A is
        /// passed to AddSetting, which may still drop it if no editor type matches.
        /// </summary>
        private void ApplySettings(IList<ISetting> settings)
        {
            if (settings != null)
            {
                foreach (ISetting setting in settings)
                {
                    if (setting == null)
                        continue;

                    if (AllowedVisibleSettingIDs == null || AllowedVisibleSettingIDs.Contains(setting.ID))
                    {
                        AddSetting(setting, -1);
                    }
                }
            }

            // The sort uses the WPF default view of the collection, ordered ascending by each
            // editor's Setting.Name, and SettingControls returns this view.
            _settingControlsView = CollectionViewSource.GetDefaultView(_settingControls);
            if (_settingControlsView != null)
            {

                _settingControlsView.SortDescriptions.Add(
                    new SortDescription("Setting.Name", ListSortDirection.Ascending));

            }
        }

        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
            // The manager is required only on the logged-in-user path, because other users are
            // saved through the provider.
            bool isInitialized = this.BusinessLayer != null && this.BusinessLayer.UISettingsManager != null;

            if (IsCurrentUser)
            {
                if (isInitialized == false)
                {
                    throw new InvalidOperationException("Saving value of option 'ui settings management' failed because reference to ui settings manager is not available.");
                }
            }

            try
            {
                // Set before any SetSetting call so that UISettingsManager_SettingChanged ignores
                // the events these saves raise, and cleared in the finally block even on failure.
                _isSavingSettingsInUISettingsManagerComponent = true;

                if (IsCurrentUser)
                {
                    foreach (IUISettingsEditor control in _settingControls)
                    {
                        if (control != null && control.Setting != null)
                        {
                            ISetting setting = control.Setting.Clone();
                            // The manager receives the result of Setting.Clone(), while the
                            // other-user path below passes the editors' Setting objects directly.
                            this.BusinessLayer.UISettingsManager.SetSetting(setting, true);
                        }
                    }
                }
                else
                {

                    List<ISetting> settings = new List<ISetting>();

                    foreach (IUISettingsEditor control in _settingControls)
                    {
                        if (control != null && control.Setting != null)
                        {
                            settings.Add(control.Setting);
                        }
                    }

                    // All editors' settings are written as one list under the option for UserId.
                    provider.SetValue(ObsalinOptions.UISettingsManagement, settings, UserId);
                }
            }
            finally
            {
                _isSavingSettingsInUISettingsManagerComponent = false;
            }
        }

        protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
        {
            return dataBase.GetMetaDataOfOption(ObsalinOptions.UISettingsManagement).Search(text);
        }

        protected virtual void AddEventHandlers()
        {
            if (BusinessLayer != null && BusinessLayer.UISettingsManager != null)
            {
                // Unsubscribing first means repeated calls leave exactly one subscription.
                BusinessLayer.UISettingsManager.SettingChanged -= UISettingsManager_SettingChanged;
                BusinessLayer.UISettingsManager.SettingChanged += UISettingsManager_SettingChanged;
            }
        }

        protected virtual void AddSetting(ISetting setting, int index = -1)
        {
            // Null settings, empty IDs and IDs already listed are skipped, which keeps IDs unique
            // across both lists.
            if (setting == null || string.IsNullOrEmpty(setting.ID) || this._settingControlIDs.Contains(setting.ID))
                return;

            try
            {
                // Settings with no matching editor type give null and are dropped without a log
                // entry.
                IUISettingsEditor editor = GetOptionControlFor(setting);

                if (editor != null)
                {
                    editor.Initialize(this.BusinessLayer, setting.Clone());
                    editor.SettingChanged -= UISettingOptionControl_SettingChanged;
                    editor.SettingChanged += UISettingOptionControl_SettingChanged;

                    // A negative index appends. Otherwise the editor and its ID are inserted at
                    // the same position so the two lists stay aligned.
                    if (index < 0)
                    {
                        _settingControls.Add(editor);
                        _settingControlIDs.Add(setting.ID);
                    }
                    else
                    {
                        _settingControls.Insert(index, editor);
                        _settingControlIDs.Insert(index, setting.ID);
                    }
                }

            }
            catch (Exception ex)
            {
                // Editor failures are only logged, so one failing setting does not stop the others
                // from loading.
                this.LogError("While loading option control for corresponding ui setting an error has occured.", ex);
            }
        }

        protected virtual IUISettingsEditor GetOptionControlFor(ISetting setting)
        {
            IUISettingsEditor editor = null;

            if (setting == null)
                return editor;

            // Because && binds tighter than ||, a list view setting gets an editor when it has at
            // least one grid view column setting or at least one hidden column setting. For
            // example, 0 columns and 2 hidden columns still get an editor.
            if (setting is SfgListViewSetting)
            {
                var sfgListViewSetting = setting as SfgListViewSetting;
                if (sfgListViewSetting.GridViewColumnSettings != null && sfgListViewSetting.GridViewColumnSettings.Count > 0
                 || sfgListViewSetting.HiddenColumnsSettings != null && sfgListViewSetting.HiddenColumnsSettings.Count > 0)
                {
                    editor = new SfgListViewSettingEditorUControl();
                }
            }
            // Checked after the list view case, so if a setting is both types, this editor
            // replaces the other.
            if (setting is OrientationChangeableControlSetting)
            {
                editor = new OrientationChangeableControlSettingEditorUControl();
            }

            return editor;
        }

        protected virtual void RemoveEventHandlers()
        {
            if (BusinessLayer != null && BusinessLayer.UISettingsManager != null)
            {
                BusinessLayer.UISettingsManager.SettingChanged -= UISettingsManager_SettingChanged;
            }

            if (_settingControls != null)
            {
                foreach (IUISettingsEditor control in _settingControls)
                {
                    control.SettingChanged -= UISettingOptionControl_SettingChanged;
                }
            }
        }

        protected virtual void RemoveSetting(ISetting setting)
        {
            if (_settingControlIDs != null && setting != null && !string.IsNullOrEmpty(setting.ID))
            {
                // The ID's index also locates the editor, because the lists are index-aligned. An
                // unknown ID changes nothing.
                int indexControl = _settingControlIDs.IndexOf(setting.ID);
                if (indexControl >= 0)
                {
                    _settingControlIDs.RemoveAt(indexControl);

                    // The editor's handler is detached before the editor leaves the list, so a
                    // removed editor no longer marks the option as changed.
                    _settingControls[indexControl].SettingChanged -= UISettingOptionControl_SettingChanged;
                    _settingControls.RemoveAt(indexControl);
                }
            }
        }

        protected virtual void UISettingOptionControl_SettingChanged(object sender, EventArgs e)
        {
            // Any edit in any editor marks the whole option as changed.
            NotifyValueChanged();
        }

        protected virtual void UISettingsManager_SettingChanged(object sender, SettingChangedEventArgs e)
        {
            if (_ignoreSettingChanged)
                return;

            try
            {
                if (_settingControlIDs == null)
                    return;

                // The manager events raised by our own saves are dropped here, so the editors
                // being saved are not replaced.
                if (_isSavingSettingsInUISettingsManagerComponent)
                    return;

                if (e.SettingID != null)
                {
                    int indexControl = _settingControlIDs.IndexOf(e.SettingID);

                    // An ID already shown is replaced in place and keeps its position. For
                    // example, an ID at index 3 is removed and its new editor is inserted back at
                    // 3. If NewSetting is null, both calls skip it and the old editor stays.
                    if (indexControl >= 0)
                    {
                        RemoveSetting(e.NewSetting);
                        AddSetting(e.NewSetting, indexControl);
                    }
                    else
                    {
                        // A setting not yet shown is appended only if it passes the same filter
                        // used when loading.
                        if (AllowedVisibleSettingIDs == null || AllowedVisibleSettingIDs.Contains(e.SettingID))
                        {
                            AddSetting(e.NewSetting, -1);
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                this.LogError("While handling UISettingsManager SettingChanged event in option control an error has occured.", ex);
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            // Only on explicit disposal are the manager's and the editors' handlers detached, and
            // then the base class finishes.
            if (isDisposing)
            {
                RemoveEventHandlers();
            }

            base.Dispose(isDisposing);
        }
        #endregion
    }
}
