/*
 * Keeps one UserOptionsViewModel per user id, created when a user is first selected or handed in
 * through AddOptions, so unsaved changes of several users survive switching between them until
 * they are saved or discarded on closing. Initialize must run first: it sets the business layer,
 * layout and factory that every later load uses and fills Users. Selecting a user picks its
 * options and first page, and Search builds a SearchOptionPage over that user's pages while
 * remembering the page shown before. Failures of selecting, saving, deleting, exporting and
 * importing are logged and shown in a message box rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using EloixClient.IndexServer;
using Microsoft.Win32;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Interfaces;
using Obsalin.NETClient.Options.IO;
using Obsalin.NETClient.StaticData;
using OptionConstants = Obsalin.NETClient.Common.Helpers.Constants.Constants;

namespace Obsalin.NETClient.Options.ViewModels
{
    /// <summary>
    /// View model of the options window: the users, option groups and global values whose options can be edited,
    /// the pages of the selected one, the search over its options, and saving, deleting, exporting and importing them.
    /// Save (Ctrl+S), Delete (the values of the selected user, so that the inherited ones apply), SaveAs (export),
    /// Open (import) and Close are bound to the window through <see cref="CommandBindings"/>.
    /// </summary>
    public class UserOptionManagementViewModel : INotifyPropertyChanged, IDisposable
    {
        #region Fields

        /// <summary>
        /// Keyed by UserInfo.id; HasChanges, SaveChanges, HandleWindowClosing and Dispose go over
        /// every entry, not only the selected user.
        /// </summary>
        private readonly Dictionary<int, UserOptionsViewModel> _userOptions = new Dictionary<int, UserOptionsViewModel>();
        /// <summary>
        /// One format serves both the export and the import dialog, so both offer the same file
        /// filter.
        /// </summary>
        private readonly XmlSettingsFormat _settingsFormat = new XmlSettingsFormat();
        private IOptionLayout _layout;
        private IOptionViewModelFactory _factory;
        private UserInfo _selectedUser;
        private UserOptionsViewModel _selectedUserOptions;
        private OptionPage _selectedPage;
        /// <summary>
        /// Set by the first search of a series and kept until the search is cleared, so later
        /// searches don't replace it with a search page.
        /// </summary>
        private OptionPage _pageBeforeSearch;
        private SearchOptionPage _searchPage;
        private List<CommandBinding> _commandBindings;
        /// <summary>
        /// Each Search call takes the next number; a result is shown only while its number is still
        /// the latest, so a slow asynchronous search can't overwrite a newer search or a cleared
        /// one.
        /// </summary>
        private int _searchCount;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised only by the Close command binding.
        /// </summary>
        public event EventHandler RequestClose;

        /// <summary>
        /// Raised after a search result has become the selected page.
        /// </summary>
        public event EventHandler SearchFinished;

        /// <summary>
        /// Raised when Search gets a blank text or there is no selected user.
        /// </summary>
        public event EventHandler SearchCleared;

        #endregion

        #region Properties

        public IBusinessLayer BusinessLayer { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets the users and groups whose options can be edited; the first entry stands for the global values.
        /// </summary>
        public ObservableCollection<UserInfo> Users { get; } = new ObservableCollection<UserInfo>();

        public UserInfo SelectedUser
        {
            get { return _selectedUser; }
            set
            {
                if (value == null || ReferenceEquals(_selectedUser, value))
                {
                    return;
                }
                try
                {
                    // The listed entry with the same id is preferred, so another UserInfo instance
                    // for a listed id maps to that entry; a user not in the list is kept as
                    // passed.
                    _selectedUser = Users.FirstOrDefault(u => u.id == value.id) ?? value;
                    // Options are created and loaded only on the first selection of an id; later
                    // selections reuse them with their unsaved changes.
                    SelectedUserOptions = EnsureUserOptions(_selectedUser);
                    SelectedPage = SelectedUserOptions.Pages.FirstOrDefault();
                }
                catch (Exception ex)
                {
                    this.LogError($"Loading the options of user {value.id} failed.", ex);
                    ShowMessage(Messages.UserOptionControl_SelectUserFailed_Header, Messages.UserOptionControl_SelectUserFailed_Message, MessageBoxImage.Error);
                }
                // Raised after a failure too, so bindings read the current _selectedUser.
                OnPropertyChanged("SelectedUser");
            }
        }

        public UserOptionsViewModel SelectedUserOptions
        {
            get { return _selectedUserOptions; }
            private set
            {
                // No equality check: every assignment raises PropertyChanged.
                _selectedUserOptions = value;
                OnPropertyChanged("SelectedUserOptions");
            }
        }

        public OptionPage SelectedPage
        {
            get { return _selectedPage; }
            set
            {
                // Compared by reference; a SearchOptionPage is assigned here too, so search
                // results and normal pages share this property.
                if (ReferenceEquals(_selectedPage, value))
                {
                    return;
                }
                _selectedPage = value;
                OnPropertyChanged("SelectedPage");
            }
        }

        /// <summary>
        /// Gets the page holding the options found by the last search.
        /// </summary>
        public SearchOptionPage SearchPage
        {
            get { return _searchPage; }
            private set
            {
                _searchPage = value;
                OnPropertyChanged("SearchPage");
            }
        }

        public IList<CommandBinding> CommandBindings
        {
            get
            {
                if (_commandBindings == null)
                {
                    // Built on first access; later accesses return the same list. Save is enabled
                    // only while some kept user has changes, Delete and Open need selected user
                    // options, SaveAs a selected user, and Close is always enabled. Delete hands
                    // its command parameter on: an option view model deletes just that option,
                    // anything else means all values of the selected user.
                    _commandBindings = new List<CommandBinding>
                    {
                        new CommandBinding(ApplicationCommands.Save, (s, e) => SaveChanges(), (s, e) => e.CanExecute = HasChanges()),
                        new CommandBinding(ApplicationCommands.Delete, (s, e) => DeleteOptions(e.Parameter as IOptionViewModel), (s, e) => e.CanExecute = SelectedUserOptions != null),
                        new CommandBinding(ApplicationCommands.SaveAs, (s, e) => ExportOptions(), (s, e) => e.CanExecute = SelectedUser != null),
                        new CommandBinding(ApplicationCommands.Open, (s, e) => ImportOptions(), (s, e) => e.CanExecute = SelectedUserOptions != null),
                        new CommandBinding(ApplicationCommands.Close, (s, e) => RequestClose?.Invoke(this, EventArgs.Empty))
                    };
                }
                return _commandBindings;
            }
        }

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Initializes the view model with the users and option groups the logged in user may edit.
        /// </summary>
        public void Initialize(IBusinessLayer businessLayer, IOptionLayout layout)
        {
            if (businessLayer == null) throw new ArgumentNullException(nameof(businessLayer));
            if (layout == null) throw new ArgumentNullException(nameof(layout));
            // The options services are used by every later load, save, search and import, so they
            // must be ready before any user is listed.
            if (businessLayer.OptionsServices == null || !businessLayer.OptionsServices.IsInitialized)
            {
                throw new InvalidOperationException("The options service of the business layer is not initialized.");
            }

            BusinessLayer = businessLayer;
            _layout = layout;

            var connection = businessLayer.DataBase.IXConnection;
            var currentUser = connection.Session.User;
            // The factory gets the logged in user's id; the defaults are registered before any
            // page is created from it.
            _factory = new OptionViewModelFactory(currentUser.id);
            _factory.RegisterDefaults();

            Users.Clear();
            // Users[0] is always the global values entry, with type 0 and no groups, and the
            // logged in user always follows at index 1.
            Users.Add(new UserInfo { id = OptionConstants.USER_ID_GLOBAL_OPTION_VALUES, name = Messages.OptionValuesTable_Global, type = 0, groupList = new int[0] });
            Users.Add(currentUser);
            try
            {
                // Only groups that pass IsOptionGroup are listed.
                foreach (var group in connection.Ix.checkoutUsers(null, CheckoutUsersC.ALL_GROUPS, LockC.NO).Where(g => g.IsOptionGroup()))
                {
                    Users.Add(group);
                }
                // The logged in user is skipped here because it was already added at index 1.
                foreach (var user in connection.Ix.checkoutUsers(null, CheckoutUsersC.ALL_USERS, LockC.NO).Where(u => u.id != currentUser.id))
                {
                    Users.Add(user);
                }
            }
            catch (Exception ex)
            {
                // Entries read before the failure stay in the list; the failure is only logged, no
                // message is shown.
                this.LogInfo("Users and option groups could not be read; only the own options can be edited.", ex);
            }
        }

        /// <summary>
        /// Adds options already created for a user (e.g. those of the logged in user).
        /// </summary>
        public void AddOptions(UserOptionsViewModel userOptions)
        {
            // A null argument is ignored.
            if (userOptions == null)
            {
                return;
            }

            // Replaces any view model already kept for the same id.
            _userOptions[userOptions.User.id] = userOptions;
            if (!userOptions.IsLoaded)
            {
                // Loaded with the same layout and factory as EnsureUserOptions, so AddOptions
                // needs Initialize to have run.
                userOptions.Load(BusinessLayer, _layout, _factory, BusinessLayer.OptionsServices.OptionValue);
            }
            // The user is added to Users only if its id isn't listed yet.
            if (Users.All(u => u.id != userOptions.User.id))
            {
                Users.Add(userOptions.User);
            }
        }

        /// <summary>
        /// Searches the text in the options of the selected user; an empty text shows the pages again.
        /// </summary>
        public void Search(string text, bool runAsynchronously)
        {
            // The selection is read once, so a later change of the selected user doesn't affect
            // this search.
            var userOptions = SelectedUserOptions;
            // Numbered before the blank check, so clearing also invalidates a search still
            // running.
            var searchNumber = ++_searchCount;
            if (string.IsNullOrWhiteSpace(text) || userOptions == null)
            {
                // The page before the search is restored only if a search result had been shown.
                if (_pageBeforeSearch != null)
                {
                    SelectedPage = _pageBeforeSearch;
                }
                _pageBeforeSearch = null;
                SearchPage = null;
                SearchCleared?.Invoke(this, EventArgs.Empty);
                return;
            }

            var metaDataBase = BusinessLayer.OptionsServices.OptionsMetaDataBase;
            // The pages are copied on the calling thread, so the background search doesn't
            // enumerate the observable collection.
            var pages = userOptions.Pages.ToList();
            Func<SearchOptionPage> search = () =>
            {
                var found = new SearchOptionPage(text) { FoundPages = new List<OptionPage>() };
                foreach (var page in pages)
                {
                    var matches = page.Options.Where(o => o.SearchText(metaDataBase, text)).ToList();
                    // A page is found if one of its options matches or its title contains the
                    // text, ignoring case in the current culture; for example "mail" finds a page
                    // titled "E-Mail" even without a matching option.
                    if (matches.Count > 0 || (page.Title ?? string.Empty).IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        found.FoundPages.Add(page);
                    }
                    // An option shown on several pages is added to the result only once.
                    foreach (var match in matches.Where(m => !found.Options.Contains(m)))
                    {
                        found.Options.Add(match);
                    }
                }
                return found;
            };
            Action<SearchOptionPage> show = found =>
            {
                if (searchNumber != _searchCount)
                {
                    return;
                }
                // Only the first search of a series stores the page; during later ones
                // SelectedPage already holds a search page.
                if (_pageBeforeSearch == null)
                {
                    _pageBeforeSearch = SelectedPage;
                }
                SearchPage = found;
                SelectedPage = found;
                SearchFinished?.Invoke(this, EventArgs.Empty);
            };

            if (!runAsynchronously)
            {
                // Searches and shows on the calling thread.
                show(search());
                return;
            }
            // Captured before Task.Run, so the result is shown on the dispatcher of the calling
            // thread.
            var dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            Task.Run(search).ContinueWith(t =>
            {
                // A failed background search is only logged: the previous result stays and no
                // event is raised.
                if (t.IsFaulted)
                {
                    this.LogError("Searching in the options failed.", t.Exception);
                }
                else
                {
                    dispatcher.BeginInvoke(new Action(() => show(t.Result)));
                }
            });
        }

        /// <summary>
        /// Asks whether changed options are to be saved when the window closes; a failed saving keeps it open, and closing
        /// without saving discards the changes.
        /// </summary>
        public void HandleWindowClosing(object sender, CancelEventArgs e)
        {
            // Without changes the window closes without asking.
            if (!HasChanges())
            {
                return;
            }

            var answer = CommonServiceManager.Instance.MessageBoxService.Show(sender as Window, Messages.Options_UserSetting,
                Messages.SettingsHaveChanged_DoYouWantToSave, Messages.DoYouWantToSaveChanges, MessageBoxImage.Question, MessageBoxButton.YesNo);
            // Only Yes saves, and a failed save cancels the closing; No or a dialog closed without
            // an answer takes the other branch.
            if (answer == true)
            {
                e.Cancel = !SaveChanges();
            }
            else
            {
                // closed without saving: the options, kept for the next opening, show the stored values again
                foreach (var userOptions in _userOptions.Values.Where(u => u.IsChanged))
                {
                    // LoadValues without the import flag also resets IsImported, so imported
                    // values are discarded as well.
                    userOptions.LoadValues(BusinessLayer.OptionsServices.OptionValue);
                }
            }
        }

        public void Dispose()
        {
            // Disposing each user options view model also disposes its option view models.
            foreach (var userOptions in _userOptions.Values)
            {
                userOptions.Dispose();
            }
            _userOptions.Clear();
            IsDisposed = true;
        }

        #endregion

        #region Private

        private UserOptionsViewModel EnsureUserOptions(UserInfo user)
        {
            UserOptionsViewModel userOptions;
            // Created and loaded only once per id, then reused.
            if (!_userOptions.TryGetValue(user.id, out userOptions))
            {
                userOptions = new UserOptionsViewModel(user);
                userOptions.Load(BusinessLayer, _layout, _factory, BusinessLayer.OptionsServices.OptionValue);
                _userOptions[user.id] = userOptions;
            }
            return userOptions;
        }

        private bool HasChanges()
        {
            // A user counts as changed also when imported values are pending.
            return _userOptions.Values.Any(u => u.IsChanged);
        }

        /// <summary>
        /// Stops at the first failing user: users saved before it stay saved, later ones keep their
        /// changes; false keeps the window open.
        /// </summary>
        private bool SaveChanges()
        {
            var services = BusinessLayer.OptionsServices;
            try
            {
                foreach (var userOptions in _userOptions.Values.Where(u => u.IsChanged))
                {
                    // Writes the changed options, or all of them after an import, and then stores
                    // the option values of that user id.
                    userOptions.Save(services.OptionValue, services.OptionValuesDataBase);
                }
                return true;
            }
            catch (Exception ex)
            {
                this.LogError("Saving the options failed.", ex);
                ShowMessage(Messages.Options_UserSetting, ex.Message, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Deletes the value of one option (the parameter of the command) or, after asking, all values of the selected user.
        /// </summary>
        private void DeleteOptions(IOptionViewModel option)
        {
            var userOptions = SelectedUserOptions;
            if (option != null)
            {
                try
                {
                    // The value is read again after deleting, so the option shows the inherited
                    // value and its source.
                    option.Delete(BusinessLayer.OptionsServices.OptionValuesDataBase);
                    option.LoadFrom(BusinessLayer.OptionsServices.OptionValue);
                }
                catch (Exception ex)
                {
                    this.LogError($"Deleting the value of option view model {option.GetType().Name} failed.", ex);
                    ShowMessage(Messages.Options_RemoveIndividualSettings_Header, ex.Message, MessageBoxImage.Error);
                }
                return;
            }

            // The question names the level being emptied: everyone for the global id, the option
            // group for a group, else the user.
            var message = userOptions.User.id == OptionConstants.USER_ID_GLOBAL_OPTION_VALUES ? Messages.Options_DeleteAllOptions_Message_Everyone
                : userOptions.User.IsGroup() ? Messages.Options_DeleteAllOptions_Message_OptionGroup : Messages.Options_DeleteAllOptions_Message_User;
            // Any result but true from the message box aborts without deleting.
            if (ShowMessage(Messages.Options_DeleteAllOptions_Header, message, MessageBoxImage.Question) != true)
            {
                return;
            }

            var services = BusinessLayer.OptionsServices;
            try
            {
                userOptions.Delete(services.OptionValuesDataBase);
                // Reloading shows the values inherited from the higher levels.
                userOptions.LoadValues(services.OptionValue);
            }
            catch (Exception ex)
            {
                this.LogError($"Deleting the options of user {userOptions.User.id} failed.", ex);
                ShowMessage(Messages.Options_DeleteAllOptions_Header, ex.Message, MessageBoxImage.Error);
            }
        }

        private void ExportOptions()
        {
            // The filter lists every extension of the format; with extensions E1 and E2 it reads
            // Name|*E1;*E2, and the first extension is the default.
            var dialog = new SaveFileDialog { Filter = _settingsFormat.Name + "|*" + string.Join(";*", _settingsFormat.FileExtensions), DefaultExt = _settingsFormat.FileExtensions.First() };
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            var services = BusinessLayer.OptionsServices;
            try
            {
                // Exports the exportable options with the stored option table of SelectedUser, not
                // the unsaved values on screen.
                using (var stream = File.Create(dialog.FileName))
                    _settingsFormat.ExportOptions(stream, services.OptionsMetaDataBase.GetExportableOptions(), services.OptionValuesDataBase.GetOptionTableOf(SelectedUser.id), BusinessLayer);
            }
            catch (Exception ex)
            {
                this.LogError($"Exporting the options into {dialog.FileName} failed.", ex);
                ShowMessage(Messages.OptionControl_ExportFailed_Header, Messages.OptionControl_ExportFailed_Message, MessageBoxImage.Error);
            }
        }

        private void ImportOptions()
        {
            var dialog = new OpenFileDialog { Filter = _settingsFormat.Name + "|*" + string.Join(";*", _settingsFormat.FileExtensions), CheckFileExists = true };
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            var services = BusinessLayer.OptionsServices;
            try
            {
                OptionImportResult result;
                using (var stream = File.OpenRead(dialog.FileName))
                    result = _settingsFormat.ImportOptions(stream, services.OptionsMetaDataBase.GetExportableOptions());

                // The imported values are loaded for the selected user but not saved; Save stores
                // them later.
                var importedProvider = new ImportedOptionsValuesProvider(services.OptionValue, BusinessLayer) { ImportUserId = SelectedUserOptions.User.id };
                foreach (var imported in result.ImportedOptions)
                {
                    var converter = services.OptionsMetaDataBase.GetMetaDataOfOption(imported.Key)?.OptionValuesConverter;
                    // Options without meta data or converter keep their raw imported value.
                    importedProvider.ImportedOptions[imported.Key] = converter == null ? imported.Value
                        : converter.Convert(imported.Value, typeof(object), null, CultureInfo.CurrentCulture);
                }
                // The import flag marks the whole user as changed, so the next save writes all its
                // options.
                SelectedUserOptions.LoadValues(importedProvider, true);
                ShowMessage(Messages.OptionControl_ImportSuccessful_Header, Messages.OptionControl_ImportSuccessful_Message, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                this.LogError($"Importing the options from {dialog.FileName} failed.", ex);
                ShowMessage(Messages.OptionControl_ImportFailed_Header, Messages.OptionControl_ImportFailed_Message, MessageBoxImage.Error);
            }
        }

        private bool? ShowMessage(string header, string message, MessageBoxImage image)
        {
            // Shown without an owner window, always under the options title.
            return CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.Options_UserSetting, header, message, image);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #endregion

    }
}
