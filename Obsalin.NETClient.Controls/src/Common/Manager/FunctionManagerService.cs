/*
 * Builds the function set when constructed: this assembly, the given assemblies and every loaded
 * non-dynamic assembly that references this one are scanned for concrete Function classes with a
 * parameterless constructor. Each class is created and wired by AddFunction, which gives it the
 * data provider, its disable-by-option flag, forwarding of its execution events and a
 * CommandBinding. The business layer of the data provider is observed for the EnabledFunctions
 * option, which marks functions enabled or disabled. Because the layer can change and its options
 * may not be ready yet, BeginValidateCanExecuteOfFunctions observes the layer again and retries
 * the option before requesting a command requery. Dispose detaches handlers, disposes the
 * functions and clears the bindings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Threading;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.AttachedProperties;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.Controls.Common.Functions.Attributes;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.Manager;

namespace Obsalin.NETClient.Controls.Common.Manager
{
    /// <summary>
    /// Creates the functions (every <see cref="Function"/> class of this assembly and of the given or loaded assemblies that add their own),
    /// hands them the data provider, binds their commands and reports their execution.
    /// </summary>
    public class FunctionManagerService : IFunctionsManager
    {
        #region fields

        private readonly ObservableCollection<Function> _functions = new ObservableCollection<Function>();
        /// <summary>
        /// Holds one binding per function that has a command, added in the same order as the
        /// functions.
        /// </summary>
        private readonly List<CommandBinding> _commandBindings = new List<CommandBinding>();
        private readonly IFunctionExecutionDataProvider _functionExecutionDataProvider;
        /// <summary>
        /// The dispatcher of the constructing thread (CurrentDispatcher creates one if the thread
        /// has none); option changes and requeries are posted to it, so the service belongs on the
        /// UI thread.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// Change this only through ObserveOptionsOf, which moves the OptionValueChanged handler
        /// from the old layer to the new one.
        /// </summary>
        private IBusinessLayer _observedBusinessLayer;
        /// <summary>
        /// Reset whenever the observed layer changes; it stays false while the options are not
        /// initialized, so the next validation retries.
        /// </summary>
        private bool _isEnabledFunctionsOptionApplied;

        #endregion

        #region constructor

        public FunctionManagerService(IFunctionExecutionDataProvider functionExecutionDataProvider, params Assembly[] functionAssemblies)
        {
            this._functionExecutionDataProvider = functionExecutionDataProvider;
            this._dispatcher = Dispatcher.CurrentDispatcher;
            Functions = new ReadOnlyObservableCollection<Function>(_functions);
            FunctionsCanExecuteValidationEnabled = true;
            _functions.CollectionChanged += Functions_CollectionChanged;

            foreach (Type functionType in GetFunctionTypes(functionAssemblies))
            {
                // A type whose constructor throws is logged and skipped, and the remaining types
                // are still created.
                try
                {
                    AddFunction((Function)Activator.CreateInstance(functionType));
                }
                catch (Exception ex)
                {
                    this.LogError("The function " + functionType.FullName + " could not be created.", ex);
                }
            }

            // Runs after all functions are added, so the first application of the option covers
            // each of them.
            ObserveOptionsOf(functionExecutionDataProvider != null ? functionExecutionDataProvider.BusinessLayer : null);
        }

        #endregion

        #region events

        public event EventHandler<FunctionEventArgs> FunctionExecuting;

        public event EventHandler<FunctionEventArgs> FunctionExecuted;

        public event EventHandler<NotifyCollectionChangedEventArgs> FunctionsCollectionChanged;

        #endregion

        #region properties

        public bool IsDisposed { get; private set; }

        public ReadOnlyObservableCollection<Function> Functions { get; private set; }

        public bool FunctionsCanExecuteValidationEnabled { get; set; }

        /// <summary>
        /// One binding a function: its command runs <see cref="Function.Execute"/> and asks <see cref="Function.CanExecute"/>
        /// with the data provider. The view hosting the functions adds them to its command bindings.
        /// </summary>
        public IList<CommandBinding> CommandBindings
        {
            get { return _commandBindings; }
        }

        #endregion

        #region methods

        public T GetFunction<T>() where T : Function
        {
            // Returns the first match in collection order; an instance of a class derived from T
            // also matches.
            return _functions.OfType<T>().FirstOrDefault();
        }

        public Function GetFunction(string functionGUID)
        {
            Guid guid;
            // A null or malformed string gives null instead of an exception.
            if (!Guid.TryParse(functionGUID, out guid))
            {
                return null;
            }

            return _functions.FirstOrDefault(f => f.GUID == guid);
        }

        public Function GetFunction(Obsalin.NETClient.Common.Helpers.Functions function, string customFunctionGUID = null)
        {
            // The custom GUID wins only if that function has the same ObsalinFunction; a custom
            // GUID naming a function for a different ObsalinFunction falls back to the first
            // function registered for the requested one.
            if (!string.IsNullOrEmpty(customFunctionGUID))
            {
                Function customFunction = GetFunction(customFunctionGUID);
                if (customFunction != null && customFunction.ObsalinFunction == function)
                {
                    return customFunction;
                }
            }

            return _functions.FirstOrDefault(f => f.ObsalinFunction == function);
        }

        /// <summary>
        /// Lets the commands of the functions ask again whether they can execute.
        /// </summary>
        public void BeginValidateCanExecuteOfFunctions()
        {
            if (IsDisposed || !FunctionsCanExecuteValidationEnabled)
            {
                return;
            }

            // The provider may hold a different business layer than at construction, so the
            // observation is moved to it first.
            ObserveOptionsOf(_functionExecutionDataProvider != null ? _functionExecutionDataProvider.BusinessLayer : null);
            // Retries the option if the options were not ready when it was last tried.
            if (!_isEnabledFunctionsOptionApplied)
            {
                ApplyEnabledFunctionsOption();
            }
            // At Background priority the requery runs after pending higher-priority work; it makes
            // the CommandManager ask every binding's CanExecute handler again.
            _dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(CommandManager.InvalidateRequerySuggested));
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            // Passing null unsubscribes from the option changes of the observed layer.
            ObserveOptionsOf(null);
            foreach (Function function in _functions.ToList())
            {
                function.Executing -= Function_Executing;
                function.Executed -= Function_Executed;
                function.Dispose();
            }

            // The collection is cleared while its handler is still attached, so
            // FunctionsCollectionChanged reports the clearing before the handler is removed.
            _commandBindings.Clear();
            _functions.Clear();
            _functions.CollectionChanged -= Functions_CollectionChanged;
            IsDisposed = true;
        }

        protected virtual void AddFunction(Function function)
        {
            // The provider may be null; the command handlers below check for that before using it.
            function.FunctionExecutionDataProvider = _functionExecutionDataProvider;

            // With inherit false, an attribute on a base class is not taken into account; without
            // an attribute, the attached property keeps its default.
            var attribute = function.GetType().GetCustomAttributes(typeof(FunctionAttribute), false).OfType<FunctionAttribute>().FirstOrDefault();
            if (attribute != null)
            {
                FunctionAttachedProperties.SetIsDisableableByOption(function, attribute.IsDisableableByOption);
            }

            function.Executing += Function_Executing;
            function.Executed += Function_Executed;

            if (function.Command != null)
            {
                // Both handlers store the invoking element and the routed args in the provider
                // before calling the function, so the function can read them; Handled stops the
                // routed command from travelling further.
                _commandBindings.Add(new CommandBinding(function.Command,
                    (sender, e) =>
                    {
                        if (_functionExecutionDataProvider != null)
                        {
                            _functionExecutionDataProvider.CommandExecutionSource = sender;
                            _functionExecutionDataProvider.CommandExecutedRoutedEventArgs = e;
                        }
                        function.Execute(_functionExecutionDataProvider);
                        e.Handled = true;
                    },
                    (sender, e) =>
                    {
                        if (_functionExecutionDataProvider != null)
                        {
                            _functionExecutionDataProvider.CommandExecutionSource = sender;
                            _functionExecutionDataProvider.CommandCanExecuteRoutedEventArgs = e;
                        }
                        e.CanExecute = function.CanExecute(_functionExecutionDataProvider);
                        e.Handled = true;
                    }));
            }

            // Added last, so observers of the collection see a fully wired function.
            _functions.Add(function);
        }

        /// <summary>
        /// Finds the function classes: not abstract, with a public constructor without parameters.
        /// </summary>
        private static IEnumerable<Type> GetFunctionTypes(IEnumerable<Assembly> functionAssemblies)
        {
            Assembly ownAssembly = typeof(Function).Assembly;
            string ownAssemblyName = ownAssembly.GetName().Name;

            var assemblies = new List<Assembly> { ownAssembly };
            // A null array is allowed and adds nothing.
            assemblies.AddRange(functionAssemblies ?? Enumerable.Empty<Assembly>());
            // Only assemblies that reference this one by name are scanned; dynamic assemblies are
            // left out.
            assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == ownAssemblyName)));

            // Distinct matters because the own or passed assemblies are also found among the
            // loaded ones; without it their types would be created twice.
            foreach (Assembly assembly in assemblies.Where(a => a != null).Distinct())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // For an assembly that loads only in part, the types that did load are still
                    // scanned.
                    types = ex.Types.Where(t => t != null).ToArray();
                }

                foreach (Type type in types)
                {
                    // The method is a lazy iterator, so the scan runs while the constructor
                    // enumerates it.
                    if (typeof(Function).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        yield return type;
                    }
                }
            }
        }

        /// <summary>
        /// Switches off the functions the option "EnabledFunctions" disables (only those that can be switched off).
        /// </summary>
        private void ApplyEnabledFunctionsOption()
        {
            IBusinessLayer businessLayer = _observedBusinessLayer;
            // Returns without setting the flag, so a later BeginValidateCanExecuteOfFunctions
            // tries again.
            if (businessLayer == null || businessLayer.OptionsServices == null || !businessLayer.OptionsServices.IsInitialized || businessLayer.OptionsServices.OptionValue == null)
            {
                return;
            }

            // Set before reading, so a failing read is logged once and not retried; the loop then
            // enables every function.
            _isEnabledFunctionsOptionApplied = true;
            Dictionary<Obsalin.NETClient.Common.Helpers.Functions, bool> enabledFunctions = null;
            try
            {
                var optionValue = businessLayer.OptionsServices.OptionValue.GetExtendedOptValue(ObsalinOptions.EnabledFunctions);
                enabledFunctions = optionValue != null ? optionValue.Value as Dictionary<Obsalin.NETClient.Common.Helpers.Functions, bool> : null;
            }
            catch (Exception ex)
            {
                this.LogError("The option of the enabled functions could not be read.", ex);
            }

            foreach (Function function in _functions)
            {
                bool isEnabled;
                // A function counts as enabled unless the option could be read, the function is
                // disableable by option, and the option lists it; for example, with an entry for
                // its ObsalinFunction set to false and IsDisableableByOption true, it gets false,
                // but with IsDisableableByOption false it stays enabled.
                if (enabledFunctions == null || !FunctionAttachedProperties.GetIsDisableableByOption(function) || !enabledFunctions.TryGetValue(function.ObsalinFunction, out isEnabled))
                {
                    isEnabled = true;
                }
                FunctionAttachedProperties.SetIsEnabledByOption(function, isEnabled);
            }
        }

        private void ObserveOptionsOf(IBusinessLayer businessLayer)
        {
            // Observing the same layer again does nothing, so the handler is never attached twice.
            if (_observedBusinessLayer == businessLayer)
            {
                return;
            }

            if (_observedBusinessLayer != null && _observedBusinessLayer.OptionsServices != null)
            {
                _observedBusinessLayer.OptionsServices.OptionValueChanged -= OptionsServices_OptionValueChanged;
            }

            _observedBusinessLayer = businessLayer;
            _isEnabledFunctionsOptionApplied = false;

            if (_observedBusinessLayer != null && _observedBusinessLayer.OptionsServices != null)
            {
                _observedBusinessLayer.OptionsServices.OptionValueChanged += OptionsServices_OptionValueChanged;
                // Applies the option at once for the new layer; if its options are not ready yet,
                // the flag stays false.
                ApplyEnabledFunctionsOption();
            }
        }

        #endregion

        #region event handling

        private void OptionsServices_OptionValueChanged(object sender, OptionEventArgs e)
        {
            // Other options are ignored; the update is posted to the dispatcher so the attached
            // properties are set on the constructing thread.
            if (e != null && e.Option != null && e.Option.OBSALINOption == ObsalinOptions.EnabledFunctions)
            {
                _dispatcher.BeginInvoke(new Action(ApplyEnabledFunctionsOption));
            }
        }

        private void Function_Executing(object sender, FunctionEventArgs e)
        {
            FunctionExecuting?.Invoke(this, e);
        }

        private void Function_Executed(object sender, FunctionEventArgs e)
        {
            FunctionExecuted?.Invoke(this, e);
            // After a function has run, the commands of all functions are asked again whether they
            // can execute.
            BeginValidateCanExecuteOfFunctions();
        }

        private void Functions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            FunctionsCollectionChanged?.Invoke(this, e);
        }

        #endregion
    }
}
