/*
 * Shows the disableable application functions as a sorted list of toggles and stores their on or
 * off states as a dictionary in the EnabledFunctions option. LoadValueCore rebuilds the list from
 * ObsalinFunctions and subscribes to each item's change event. The handler writes each new state
 * into the same dictionary object that was read from the option, so SaveValueCore and
 * GetCurrentValues see every edit. Two routed commands exposed through CommandBindings switch all
 * items at once, and _dontNotify folds their many change notifications into one. InitializeCore
 * only reads the group title from metadata.
 */
using Obsalin.NETClient.Controls.Common.AttachedProperties;
using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Options.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Obsalin.NETClient.Options.Common.Commands;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    using Functions = Obsalin.NETClient.Common.Helpers.Functions;
    public class EnabledFunctionsOptionViewModel : OptionViewModel
    {
        #region Private fields
        /// <summary>
        /// Contains all bindings of commands. That commands are used to set the command "enable / disable all functions"
        /// </summary>
        private List<CommandBinding> _commandBindings;

        /// <summary>
        /// Contains the stored enabled state of each function
        /// </summary>
        private Dictionary<Functions, Boolean> _functionIsEnabledDictionary = null;

        /// <summary>
        /// Collection of enableable functions view model
        /// </summary>
        private readonly ObservableCollection<EnableableFunctionViewModel> _functions = new ObservableCollection<EnableableFunctionViewModel>();
        
        /// <summary>
        /// ReadOnly collection of enableable functions view models
        /// </summary>
        private readonly ReadOnlyObservableCollection<EnableableFunctionViewModel> _readOnlyFunctions;

        /// <summary>
        /// Determines whether _functions.CollectionChanged should be notified
        /// </summary>
        private Boolean _dontNotify = false;

        #endregion

        #region Constructors

        public EnabledFunctionsOptionViewModel()
            : base()
        {
            _readOnlyFunctions = new ReadOnlyObservableCollection<EnableableFunctionViewModel>(_functions);
        }

        #endregion

        #region Public

        /// <summary>
        /// The bindings for the UI.
        /// </summary>
        public IEnumerable<CommandBinding> CommandBindings
        {
            get
            {
                // The bindings are created on the first read and reused later, so every reader
                // gets the same list and handlers.
                if (_commandBindings != null)
                    return _commandBindings;

                _commandBindings = new List<CommandBinding>();

                // Both commands end in SetIsEnabledOfAllFunctions, with true for enable-all and
                // false for disable-all.
                _commandBindings.Add(new CommandBinding(EnabledFunctionsCommands.EnableAllFunctions,
                    EnableAllFunctions_Executed));
                _commandBindings.Add(new CommandBinding(EnabledFunctionsCommands.DisableAllFunctions,
                    DisableAllFunctions_Executed));

                return _commandBindings;
            }
        }

        /// <summary>
        /// All obsalin functions in application to change value for
        /// </summary>
        public ICollection<Obsalin.NETClient.Controls.Common.Functions.Function> ObsalinFunctions
        {
            // Source for LoadValueCore, which copies it into a new list; it has to be assigned
            // before a value is loaded.
            get;
            set;
        }
        public ReadOnlyObservableCollection<EnableableFunctionViewModel> Functions
        {
            get { return _readOnlyFunctions; }
        }

        #endregion

        #region Protected (inherited)

        public override IEnumerable<Common.OptionValuePair> GetCurrentValues()
        {
            // Yields the dictionary object itself, so it includes every toggle made since the last
            // load; it is null when the stored value was not a dictionary.
            yield return new Common.OptionValuePair(Obsalin.NETClient.Common.Helpers.ObsalinOptions.EnabledFunctions, _functionIsEnabledDictionary);
        }

        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            dataBase.DeleteOptionValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.EnabledFunctions, this.UserId);
        }

        protected override void InitializeCore()
        {
            IPredefinedOptionDescriptor metaData = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.EnabledFunctions);

            if (metaData == null)
            {
                throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(Obsalin.NETClient.Common.Helpers.ObsalinOptions), Obsalin.NETClient.Common.Helpers.ObsalinOptions.EnabledFunctions));
            }

            GroupTitle = metaData.OptionTitle;
        }

        protected override Obsalin.NETClient.Common.Helpers.Options.ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, Int32? userId)
        {
            // Cleared before reading, so each load replaces the list; if the value turns out not
            // to be a dictionary, the list stays empty.
            _functions.Clear();

            var ret = provider.GetExtendedOptValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.EnabledFunctions, false, userId);


            // The cast keeps a reference to the loaded dictionary; the change handler later writes
            // into this same object.
            _functionIsEnabledDictionary = ret.Value as Dictionary<Functions, Boolean>;

            if (_functionIsEnabledDictionary == null)
            {
                return ret;
            }

            // The copy is sorted, so ObsalinFunctions keeps its order; names compare
            // case-insensitively with the invariant culture, e.g. "export" and "Archive" become
            // "Archive", "export".
            var functions = new List<Function>(ObsalinFunctions);
            functions.Sort((Function a, Function b) =>
                String.Compare(a.Name, b.Name, StringComparison.InvariantCultureIgnoreCase));

            foreach (var function in functions)
            {
                // A toggle is created only for a non-null function that is neither None nor
                // Export, is allowed by user right and is marked disableable by option.
                if (function != null
                    && function.ObsalinFunction != Obsalin.NETClient.Common.Helpers.Functions.None
                    && function.ObsalinFunction != Obsalin.NETClient.Common.Helpers.Functions.Export
                    && FunctionAttachedProperties.GetIsEnabledByUserRight(function)
                    && FunctionAttachedProperties.GetIsDisableableByOption(function))
                {
                    bool isEnabled;
                    // A function missing from the stored dictionary is shown as enabled; it enters
                    // the dictionary only once its toggle changes.
                    if (!_functionIsEnabledDictionary.TryGetValue(function.ObsalinFunction, out isEnabled))
                    {
                        isEnabled = true;
                    }

                    var isCabinetSearch = (function.ObsalinFunction == Obsalin.NETClient.Common.Helpers.Functions.CabinetSearch);

                    var efvm = new EnableableFunctionViewModel(function, isEnabled);
                    // Cabinet search cannot be switched off for the user who is logged in: with
                    // current id 5 and UserId 5 IsDisableable is false, with UserId 9 it is true;
                    // an unknown current user, or no business layer or user service, leaves it
                    // disableable.
                    if (isCabinetSearch
                        && BusinessLayer != null
                        && BusinessLayer.UserService != null)
                    {
                        var currentUser = BusinessLayer.UserService.CurrentUser;
                        if (currentUser == null || currentUser.id != UserId)
                        {
                            efvm.IsDisableable = true;
                        }
                        else
                        {
                            efvm.IsDisableable = false;
                        }

                    }
                    else
                    {
                        efvm.IsDisableable = true;
                    }

                    _functions.Add(efvm);

                    // Obtain change events
                    efvm.IsEnabledChanged -= EnableableFunctionViewModel_IsEnabled_Changed;
                    // The removal just before keeps this handler subscribed at most once on the
                    // item.
                    efvm.IsEnabledChanged += EnableableFunctionViewModel_IsEnabled_Changed;
                }
            }
            return ret;
        }

        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
            provider.SetValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.EnabledFunctions, _functionIsEnabledDictionary, UserId);
        }

        protected override Boolean SearchTextCore(IOptionsMetaDataBase dataBase, String text)
        {
            return dataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.EnabledFunctions).Search(text);
        }

        #endregion

        #region Private

        /// <summary>
        /// COmmand handler of command <see cref="EnabledFunctionsCommands.DisableAllFunctions"/>
        /// </summary>
        private void DisableAllFunctions_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Exceptions from the bulk change are logged instead of leaving the command handler.
            try
            {
                // Disables all functions
                SetIsEnabledOfAllFunctions(false);
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while disabling all functions: ", ex);
            }
        }
        /// <summary>
        /// COmmand handler of command <see cref="EnabledFunctionsCommands.EnableAllFunctions"/>
        /// </summary>
        private void EnableAllFunctions_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Enables all functions
                SetIsEnabledOfAllFunctions(true);
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while enabling all functions: ", ex);
            }
        }

        /// <summary>
        /// The method reacts on a state change of one of the enabled function view models and updates the option value
        /// </summary>
        private void EnableableFunctionViewModel_IsEnabled_Changed(object sender, EventArgs e)
        {
            // Every change that reaches here updates the dictionary; _dontNotify only holds back
            // NotifyValueChanged.
            var senderVm = sender as EnableableFunctionViewModel;
            if (senderVm != null)
            {
                if (!_dontNotify)
                {
                    NotifyValueChanged();
                }

                try
                {
                    // Without a loaded dictionary, the new state exists only in the item.
                    if (_functionIsEnabledDictionary != null)
                        _functionIsEnabledDictionary[senderVm.ObsalinFunction] = senderVm.IsEnabled;
                }
                catch (Exception exc)
                {
                    // Write errors are logged instead of propagating back to whatever raised the
                    // change.
                    this.LogError("Saving updated option value of \"enabled functions option\" in options service layer failed.", exc);
                }
            }
        }

        /// <summary>
        /// Sets "isEnabled" property value of all functions in view model
        /// </summary>
        private void SetIsEnabledOfAllFunctions(Boolean isEnabled)
        {
            // Holds back the per-item NotifyValueChanged calls from the change handler, so the
            // bulk change reports once, after the loop.
            _dontNotify = true;

            try
            {
                foreach (var item in Functions)
                {
                    // Enabling sets every item; disabling skips items that are not disableable,
                    // e.g. three items with one non-disableable cabinet search toggle leave two
                    // switched off and one on.
                    if (isEnabled || item.IsDisableable)
                    {
                        item.IsEnabled = isEnabled;
                    }
                }

                // A single notification for the whole bulk change, sent even when no item actually
                // changed.
                NotifyValueChanged();
            }
            finally
            {
                // Reset in finally so an exception in the loop does not leave later single toggles
                // silenced.
                _dontNotify = false;
            }
        }
        #endregion
    }
}
