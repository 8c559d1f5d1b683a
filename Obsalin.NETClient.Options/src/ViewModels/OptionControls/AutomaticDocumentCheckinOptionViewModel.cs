/*
 * Backs an options page where the user picks which document types are checked in automatically,
 * sets a check-in interval and turns the feature on or off. InitializeCore builds a fixed
 * catalogue of file types, and LoadValueCore then splits that catalogue into active and available
 * lists using the stored extension list. It also restores the interval and on/off flag from a
 * dictionary stored under a second option. SaveValueCore and GetCurrentValues write both options
 * back in exactly that shape. Two routed commands move selected entries between the lists, and
 * switching the feature starts or stops the check-in service only when the options belong to the
 * signed-in user.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Common.Extensions;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    /// <summary>
    /// After a load, each catalogue entry sits in exactly one of ActiveFileTypes and
    /// AvailableFileTypes. The commands move entries rather than copy them, so that split holds.
    /// </summary>
    public class AutomaticDocumentCheckinOptionViewModel : OptionViewModel
    {
        #region Constructors

        public AutomaticDocumentCheckinOptionViewModel()
            : base()
        {
            AvailableFileTypes = new ObservableCollection<FileType>();
            ActiveFileTypes = new ObservableCollection<FileType>();
            AllFileTypes = new List<FileType>();

            // Every add or remove in the active list marks the option as changed, including the
            // Clear and Add calls LoadValueCore makes while loading.
            ActiveFileTypes.CollectionChanged += (sender, args) => NotifyValueChanged();
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Key of the on/off flag inside the dictionary stored under
        /// AutomaticDocumentCheckinIsActive.
        /// </summary>
        private static string AutomaticCheckinActiveKey { get { return OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.AutomaticDocumentCheckinIsActive); } }

        /// <summary>
        /// Key of the interval in that same dictionary; load and save both reach it only through
        /// this property, so they always agree on it.
        /// </summary>
        private static string CheckinIntervalKey { get { return OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.ShowRestoreNotification); } }

        #endregion

        #region Public Properties

        public ObservableCollection<FileType> ActiveFileTypes { get; private set; }

        public ObservableCollection<FileType> AvailableFileTypes { get; private set; }

        /// <summary>
        /// True when at least one file type is active; recomputed after loading and after each add
        /// or remove. Unlike the other setters it does not call NotifyValueChanged, so it never
        /// marks the option as changed.
        /// </summary>
        public bool CanEnableService
        {
            get
            {
                return _canEnableService;
            }
            set
            {

                if (_canEnableService == value)
                {
                    return;
                }

                _canEnableService = value;
                OnPropertyChanged("CanEnableService");
            }
        }

        /// <summary>
        /// Interval in minutes: StartStopService multiplies it by 60000, so 5 becomes 300000 ms.
        /// The setter does not restart a running service by itself.
        /// </summary>
        public int CheckinInterval
        {
            get
            {
                return _checkinInterval;
            }
            set
            {
                if (_checkinInterval == value)
                {
                    return;
                }

                _checkinInterval = value;
                NotifyValueChanged();
                OnPropertyChanged("CheckinInterval");
            }
        }

        /// <summary>
        /// Built on first read and cached, so every later read returns the same list of two
        /// bindings.
        /// </summary>
        public IEnumerable<CommandBinding> CommandBindings
        {
            get
            {
                if (_commandBindings != null)
                {
                    return _commandBindings;
                }

                _commandBindings = new List<CommandBinding>();

                _commandBindings.Add(new CommandBinding(FileTypeAutomaticallyCheckInSettingsCommands.AddFileType, AddFileTypeExecuted, AddFileTypeCanExecute));
                _commandBindings.Add(new CommandBinding(FileTypeAutomaticallyCheckInSettingsCommands.RemoveFileType, RemoveFileTypeExecuted, RemoveFileTypeCanExecute));

                return _commandBindings;
            }
        }

        /// <summary>
        /// After the change is reported the service is started or stopped at once. This also
        /// happens when LoadValueCore assigns the stored flag.
        /// </summary>
        public bool IsAutomaticCheckinEnabled
        {
            get
            {
                return _isAutomaticCheckinEnabled;
            }
            set
            {
                if (_isAutomaticCheckinEnabled == value)
                {
                    return;
                }

                _isAutomaticCheckinEnabled = value;
                NotifyValueChanged();
                OnPropertyChanged("IsAutomaticCheckinEnabled");

                StartStopService();
            }
        }

        public IList SelectedActiveFileTypes
        {
            get
            {
                return _selectedActiveFileTypes;
            }
            set
            {
                // For ArrayList this is a reference comparison, so any newly created list counts
                // as a change even if its items are the same.
                if (Equals(_selectedActiveFileTypes, value))
                {
                    return;
                }

                _selectedActiveFileTypes = value;
                // A non-empty selection here clears the other list's selection, so at most one
                // list has selected items. The empty ArrayList assigned there has Count 0, so it
                // does not bounce back and clear this one.
                if (_selectedActiveFileTypes != null && _selectedActiveFileTypes.Count > 0)
                {
                    SelectedAvailableFileTypes = new ArrayList();
                }
                
                OnPropertyChanged("SelectedActiveFileTypes");
            }
        }

        public IList SelectedAvailableFileTypes
        {
            get
            {
                return _selectedAvailableFileTypes;
            }
            set
            {
                if (Equals(_selectedAvailableFileTypes, value))
                {
                    return;
                }

                _selectedAvailableFileTypes = value;
                // Mirrors SelectedActiveFileTypes: a non-empty selection here empties the
                // selection in the active list.
                if (_selectedAvailableFileTypes != null && _selectedAvailableFileTypes.Count > 0)
                {
                    SelectedActiveFileTypes = new ArrayList();
                }

                OnPropertyChanged("SelectedAvailableFileTypes");
            }
        }
        
        /// <summary>
        /// Catalogue filled by InitializeCore; LoadValueCore walks it in order, so both observable
        /// lists keep this order. LoadValueCore depends on it being filled first.
        /// </summary>
        protected IList<FileType> AllFileTypes { get; private set; }
        
        #endregion

        #region Protected Methods

        /// <summary>
        /// Yields the same two values SaveValueCore stores: the active extensions as strings, and a
        /// dictionary with the on/off flag and interval.
        /// </summary>
        public override IEnumerable<OptionValuePair> GetCurrentValues()
        {
            var currentFileTypes = new ObservableCollection<string>();
            foreach (var fileType in ActiveFileTypes)
            {
                currentFileTypes.Add(fileType.Extension);
            }
            yield return new OptionValuePair(ObsalinOptions._DocumentExtensionsToBeChecked, currentFileTypes);
            

            var autoCheckinInfo = new Dictionary<string, object>();
            autoCheckinInfo[AutomaticCheckinActiveKey] = IsAutomaticCheckinEnabled;
            autoCheckinInfo[CheckinIntervalKey] = CheckinInterval;
            yield return new OptionValuePair(ObsalinOptions.AutomaticDocumentCheckinIsActive, autoCheckinInfo);
        }

        /// <summary>
        /// Removes both stored options for this UserId, the extension list and the on/off/interval
        /// dictionary.
        /// </summary>
        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            dataBase.DeleteOptionValue(ObsalinOptions._DocumentExtensionsToBeChecked, UserId);
            dataBase.DeleteOptionValue(ObsalinOptions.AutomaticDocumentCheckinIsActive, UserId);
        }

        protected override void InitializeCore()
        {
            // Cleared first so a repeated initialization does not duplicate entries. The Extension
            // strings are what gets stored, and LoadValueCore matches them with case-sensitive
            // string equality, so renaming one drops that type from saved lists.
            AllFileTypes.Clear();
            AllFileTypes.Add(new FileType { Extension = "Pdf", Name = Messages.PdfExtension });
            AllFileTypes.Add(new FileType { Extension = "Doc", Name = Messages.DocExtension });
            AllFileTypes.Add(new FileType { Extension = "Docx", Name = Messages.DocxExtension });
            AllFileTypes.Add(new FileType { Extension = "Ppt", Name = Messages.PptExtension });
            AllFileTypes.Add(new FileType { Extension = "Pptx", Name = Messages.PptxExtension });
            AllFileTypes.Add(new FileType { Extension = "Xls", Name = Messages.XlsExtension });
            AllFileTypes.Add(new FileType { Extension = "Xlsx", Name = Messages.XlsxExtension });

            // Unter dem value für GroupTitle ist der Text zu hinterlegen, der bei den Einstellungen (hier bzw.
            // auf der OverviewPage) angezeigt wird. Dabei muss eine Option aus der ObsalinOptions Enum angegeben werden.
            // Anhand dieser wird dann der Wert für GroupTitle aus den Ressourcen extrahiert und gesetzt
            var metadata = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(ObsalinOptions._DocumentExtensionsToBeChecked);
            // Without metadata no group title can be set, so initialization fails instead of
            // showing an untitled group.
            if (metadata == null)
            {
                throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(ObsalinOptions), ObsalinOptions._DocumentExtensionsToBeChecked));
            }
            GroupTitle = metadata.OptionTitle;
        }

        protected override ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
        {
            // The extension list is read as a plain value. The on/off state is read as an extended
            // value, and that extended value is what this method returns.
            var autoCheckinFileTypes = provider.GetValue(ObsalinOptions._DocumentExtensionsToBeChecked, false, userId);
            var autoCheckinState = provider.GetExtendedOptValue(ObsalinOptions.AutomaticDocumentCheckinIsActive, false, userId);


            AvailableFileTypes.Clear();
            ActiveFileTypes.Clear();

            // Both casts expect the shapes SaveValueCore writes, an ObservableCollection<string>
            // and a Dictionary<string, object>; a stored value of any other type throws here.
            var fileTypeExtensions = (ObservableCollection<string>)autoCheckinFileTypes;
            var autoCheckinProperties = (Dictionary<string, object>)autoCheckinState.Value;

            // A catalogue type is active when its extension is in the stored list. Stored
            // extensions with no catalogue entry are ignored.
            foreach (var fileType in AllFileTypes)
            {
                if (fileTypeExtensions.Contains(fileType.Extension))
                {
                    ActiveFileTypes.Add(fileType);
                }
                else
                {
                    AvailableFileTypes.Add(fileType);
                }
            }

            // Preselects the first available type, or the first active one when all are active, so
            // one command has an item to act on.
            if (AvailableFileTypes.Count > 0)
            {
                SelectedAvailableFileTypes = new ArrayList { AvailableFileTypes[0] };
            }
            else if (ActiveFileTypes.Count > 0)
            {
                SelectedActiveFileTypes = new ArrayList { ActiveFileTypes[0] };
            }

            // A missing or non-int interval falls back to 1; a stored long or string, for example,
            // also gives 1.
            object checkinInterval;
            if (autoCheckinProperties.TryGetValue(CheckinIntervalKey, out checkinInterval))
            {
                if (checkinInterval is int)
                {
                    CheckinInterval = (int)checkinInterval;
                }
                else
                {
                    CheckinInterval = 1;
                }
            }
            else
            {
                CheckinInterval = 1;
            }

            object isAutomaticCheckinActive;
            if (autoCheckinProperties.TryGetValue(AutomaticCheckinActiveKey, out isAutomaticCheckinActive)
                && isAutomaticCheckinActive is bool)
            {
                // A stored on with no active types is forced to off, so the feature is never
                // enabled with nothing to check in.
                if ((bool)isAutomaticCheckinActive && ActiveFileTypes.Count == 0)
                {
                    isAutomaticCheckinActive = false;
                }
                // Runs after CheckinInterval is set, so if this starts the service it uses the
                // loaded interval, not the old one.
                IsAutomaticCheckinEnabled = (bool)isAutomaticCheckinActive;
            }
            else
            {
                IsAutomaticCheckinEnabled = false;
            }

            CanEnableService = ActiveFileTypes.Count != 0;

            return autoCheckinState;
        }

        /// <summary>
        /// Writes the same two values GetCurrentValues yields, in the shapes LoadValueCore casts
        /// to.
        /// </summary>
        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
            var currentFileTypes = new ObservableCollection<string>();
            foreach (var fileType in ActiveFileTypes)
            {
                currentFileTypes.Add(fileType.Extension);
            }
            provider.SetValue(ObsalinOptions._DocumentExtensionsToBeChecked, currentFileTypes, UserId);

            var autoCheckinInfo = new Dictionary<string, object>();
            autoCheckinInfo[AutomaticCheckinActiveKey] = IsAutomaticCheckinEnabled;
            autoCheckinInfo[CheckinIntervalKey] = CheckinInterval;

            provider.SetValue(ObsalinOptions.AutomaticDocumentCheckinIsActive, autoCheckinInfo, UserId);
        }

        protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
        {
            // The option matches a search if either of its two options' metadata matches.
            if (dataBase.GetMetaDataOfOption(ObsalinOptions._DocumentExtensionsToBeChecked).Search(text))
            {
                return true;
            }

            return dataBase.GetMetaDataOfOption(ObsalinOptions.AutomaticDocumentCheckinIsActive).Search(text);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// An item is added to the target only if it was actually removed from the source, so items
        /// missing from the source are skipped. Passing the same collection twice returns early
        /// instead of removing and re-adding each item.
        /// </summary>
        private void MoveItems<T>(IEnumerable<T> items, ICollection<T> sourceColl, ICollection<T> targetColl)
        {
            if (ReferenceEquals(sourceColl, targetColl))
            {
                return;
            }

            foreach (var item in items)
            {
                if (sourceColl.Remove(item))
                {
                    targetColl.Add(item);
                }
            }
        }

        #endregion

        #region Command Handling

        private void AddFileTypeCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // Adding is only allowed while automatic check-in is off and something is selected
                // in the available list. Any exception here reads as not executable.
                e.CanExecute = !IsAutomaticCheckinEnabled && SelectedAvailableFileTypes != null && SelectedAvailableFileTypes.Count > 0;
            }
            catch (Exception exception)
            {
                this.LogDebug("An error occured while checking if add file type command can be executed: ", exception);
                e.CanExecute = false;
            }
        }

        private void AddFileTypeExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                var selectedItems = new List<FileType>();
                if (SelectedAvailableFileTypes != null)
                {
                    foreach (var item in SelectedAvailableFileTypes)
                    {
                        if (item is FileType)
                        {
                            selectedItems.Add(item as FileType);
                        }
                    }
                }
                // Remembers where the first selected item stood so the selection stays at that
                // position after the move. Example: with five available types and the one at index
                // 4 moved, four remain, so the index is clamped to 3.
                var availableFileTypesIndex = 0;
                if (selectedItems.Count > 0)
                {
                    availableFileTypesIndex = AvailableFileTypes.IndexOf(selectedItems[0]);
                }

                MoveItems(selectedItems, AvailableFileTypes, ActiveFileTypes);

                if (AvailableFileTypes.Count > 0)
                {
                    if (AvailableFileTypes.Count <= availableFileTypesIndex)
                    {
                        availableFileTypesIndex = AvailableFileTypes.Count - 1;
                    }
                    SelectedAvailableFileTypes = new ArrayList { AvailableFileTypes[availableFileTypesIndex] };
                }
                else
                {
                    SelectedAvailableFileTypes = new ArrayList();
                }

                // Any active type now exists, so enabling the service becomes possible.
                CanEnableService = ActiveFileTypes.Count > 0;
            }
            catch (Exception exception)
            {
                this.LogError("Couldn't add file types to the active list because an exception has been thrown", exception);
            }
        }

        private void RemoveFileTypeCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // Removing is only allowed while automatic check-in is off and something is
                // selected in the active list.
                e.CanExecute = !IsAutomaticCheckinEnabled && SelectedActiveFileTypes != null && SelectedActiveFileTypes.Count > 0;
            }
            catch (Exception exception)
            {
                this.LogDebug("An error occured while checking if remove file type command can be executed: ", exception);
                e.CanExecute = false;
            }
        }

        private void RemoveFileTypeExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                var selectedItems = new List<FileType>();
                foreach (var item in SelectedActiveFileTypes)
                {                    
                    if (item is FileType)
                    {
                        selectedItems.Add(item as FileType);
                    }
                }
                // Same position-keeping as in AddFileTypeExecuted, applied to the active list.
                var activeFileTypesIndex = 0;
                if (selectedItems.Count > 0)
                {
                    activeFileTypesIndex = ActiveFileTypes.IndexOf(selectedItems[0]);
                }
                MoveItems(selectedItems, ActiveFileTypes, AvailableFileTypes);

                if(ActiveFileTypes.Count > 0)
                {
                    if (ActiveFileTypes.Count <= activeFileTypesIndex)
                    {
                        activeFileTypesIndex = ActiveFileTypes.Count - 1;
                    }
                    SelectedActiveFileTypes = new ArrayList() { ActiveFileTypes[activeFileTypesIndex] };
                }
                else
                {
                    SelectedActiveFileTypes = new ArrayList();
                }

                CanEnableService = ActiveFileTypes.Count > 0;

                // Keeps the rule LoadValueCore also enforces, that check-in is never on with no
                // active types. The setter stops the service.
                if (ActiveFileTypes.Count == 0)
                {
                    IsAutomaticCheckinEnabled = false;
                }
            }
            catch (Exception exception)
            {
                this.LogError("Couldn't add file types to the active list because an exception has been thrown", exception);
            }
        }

        #endregion

        /// <summary>
        /// Only touches the service when the edited options belong to the signed-in user, that is
        /// when UserId equals the current user's id. For anyone else the flag is just stored.
        /// Errors from Start or Stop are logged, not thrown, so the property setter always
        /// completes.
        /// </summary>
        private void StartStopService()
        {
            if (BusinessLayer == null || BusinessLayer.UserService == null || BusinessLayer.UserService.CurrentUser == null || BusinessLayer.UserService.CurrentUser.id != UserId)
            {
                return;
            }

            try
            {
                if (IsAutomaticCheckinEnabled)
                {
                    BusinessLayer.AutomaticallyCheckInService.Start(CheckinInterval * 60000);
                }
                else
                {
                    BusinessLayer.AutomaticallyCheckInService.Stop();
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while starting or stopping automatic document checkin service: ", ex);
            }
        }

        #region Private Fields

        private bool _canEnableService;
        private int _checkinInterval;
        private List<CommandBinding> _commandBindings;
        private bool _isAutomaticCheckinEnabled;
        private IList _selectedActiveFileTypes;
        private IList _selectedAvailableFileTypes;

        #endregion
    }
}
