using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Obsalin.NETClient.Common.Helpers.Generic;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Controls.Common.AttachedProperties;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.Manager;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.Controls.ViewModels.ArchiveViews;
using Obsalin.NETClient.UndoFramework.Common;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// The view model of the archive management: it holds the archive entries providers (archive tree, lists, search results),
    /// knows the selected one and is the data provider the functions run with. It owns the functions manager.
    /// </summary>
    public class ArchivManagementViewModel : IFunctionExecutionDataProvider, IDisposable
    {
        #region fields

        private readonly ObservableCollection<IArchiveEntriesProvider> _archiveEntriesProviderList = new ObservableCollection<IArchiveEntriesProvider>();
        private IArchiveEntriesProvider _selectedArchiveEntriesProvider;
        private IArchiveTreeView _archiveTreeViewModel;
        private SearchViewModel _searchViewModel;
        private UndoRedoCommonDataBase _undoRedoCommonDataBase;
        private readonly FunctionManagerService _functionManagerService;

        #endregion

        #region constructor

        /// <param name="businessLayer">The business layer the functions work with.</param>
        /// <param name="functionAssemblies">Assemblies of other parts whose functions are created beside the ones of this part.</param>
        public ArchivManagementViewModel(IBusinessLayer businessLayer, params Assembly[] functionAssemblies)
        {
            BusinessLayer = businessLayer;
            AdditionalProperties = new Properties<object>();
            ArchiveMultiViewModel = new ArchiveTreeMultiViewModel(businessLayer);
            _functionManagerService = new FunctionManagerService(this, functionAssemblies);
        }

        #endregion

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<ArchiveEntriesProviderChangeEventArgs> ChangingSelectedArchiveEntriesProvider;

        public event EventHandler<ArchiveEntriesSelectionEventArgs> ArchiveEntriesProviderSelectionChanged;

        public event EventHandler<ArchiveEntriesProviderRoutedEventArgs> ArchiveEntriesProviderSelected;

        public event EventHandler<ArchiveEntriesSelectionEventArgs> ArchiveEntriesSelectionChangedInArchiveEntriesProvider;

        #endregion

        #region properties

        public bool IsDisposed { get; private set; }

        public ArchivManagementViewModel ArchiveManagementViewModel
        {
            get { return this; }
        }

        public IArchiveTreeView ArchiveTreeViewModel
        {
            get { return _archiveTreeViewModel; }
            set
            {
                _archiveTreeViewModel = value;
                OnPropertyChanged(nameof(ArchiveTreeViewModel));
            }
        }

        public SearchViewModel SearchViewModel
        {
            get { return _searchViewModel; }
            set
            {
                _searchViewModel = value;
                OnPropertyChanged(nameof(SearchViewModel));
            }
        }

        public IBusinessLayer BusinessLayer { get; private set; }

        public IDataBase DataBaseLayer
        {
            get { return BusinessLayer != null ? BusinessLayer.DataBase : null; }
        }

        public IFunctionsManager FunctionsManager
        {
            get { return _functionManagerService; }
        }

        /// <summary>
        /// The bindings of the functions' commands; the view showing the archive management adds them to its command bindings.
        /// </summary>
        public IList<CommandBinding> CommandBindings
        {
            get { return _functionManagerService.CommandBindings; }
        }

        public UndoRedoCommonDataBase UndoRedoCommonDataBase
        {
            get { return _undoRedoCommonDataBase; }
            set
            {
                _undoRedoCommonDataBase = value;
                OnPropertyChanged(nameof(UndoRedoCommonDataBase));
            }
        }

        public object CommandExecutionSource { get; set; }

        public ExecutedRoutedEventArgs CommandExecutedRoutedEventArgs { get; set; }

        public CanExecuteRoutedEventArgs CommandCanExecuteRoutedEventArgs { get; set; }

        public IArchiveEntriesProvider SelectedArchiveEntriesProvider
        {
            get { return _selectedArchiveEntriesProvider; }
            private set
            {
                if (_selectedArchiveEntriesProvider == value)
                {
                    return;
                }

                ChangingSelectedArchiveEntriesProvider?.Invoke(this, new ArchiveEntriesProviderChangeEventArgs(_selectedArchiveEntriesProvider, value));
                _selectedArchiveEntriesProvider = value;
                OnPropertyChanged(nameof(SelectedArchiveEntriesProvider));
                ArchiveEntriesProviderSelected?.Invoke(this, new ArchiveEntriesProviderRoutedEventArgs(value));
                ArchiveEntriesProviderSelectionChanged?.Invoke(this, new ArchiveEntriesSelectionEventArgs(value));
                FunctionsManager.BeginValidateCanExecuteOfFunctions();
            }
        }

        public ObservableCollection<IArchiveEntriesProvider> ArchiveEntriesProviderList
        {
            get { return _archiveEntriesProviderList; }
        }

        public Properties<object> AdditionalProperties { get; private set; }

        public ArchiveTreeMultiViewModel ArchiveMultiViewModel { get; private set; }

        #endregion

        #region methods

        /// <summary>
        /// A function can run when it belongs to this archive management and is neither switched off by an option nor by a user right.
        /// </summary>
        public bool CanExecuteFunctionInSelectedApplicationSection(Function function)
        {
            return function != null
                   && FunctionsManager.Functions.Contains(function)
                   && FunctionAttachedProperties.GetIsEnabledByOption(function)
                   && FunctionAttachedProperties.GetIsEnabledByUserRight(function);
        }

        public void RegisterArchiveEntriesProvider(IArchiveEntriesProvider providerToAdd)
        {
            if (providerToAdd == null || _archiveEntriesProviderList.Contains(providerToAdd))
            {
                return;
            }

            providerToAdd.Selected += Provider_Selected;
            providerToAdd.ArchiveEntriesSelectionChanged += Provider_ArchiveEntriesSelectionChanged;
            _archiveEntriesProviderList.Add(providerToAdd);

            if (SelectedArchiveEntriesProvider == null)
            {
                SelectedArchiveEntriesProvider = providerToAdd;
            }
        }

        public void UnRegisterArchiveEntriesProvider(IArchiveEntriesProvider providerToRemove)
        {
            if (providerToRemove == null || !_archiveEntriesProviderList.Contains(providerToRemove))
            {
                return;
            }

            providerToRemove.Selected -= Provider_Selected;
            providerToRemove.ArchiveEntriesSelectionChanged -= Provider_ArchiveEntriesSelectionChanged;
            _archiveEntriesProviderList.Remove(providerToRemove);

            if (SelectedArchiveEntriesProvider == providerToRemove)
            {
                SelectedArchiveEntriesProvider = _archiveEntriesProviderList.FirstOrDefault();
            }
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            foreach (IArchiveEntriesProvider provider in _archiveEntriesProviderList.ToList())
            {
                UnRegisterArchiveEntriesProvider(provider);
            }

            FunctionsManager.Dispose();
            IsDisposed = true;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region event handling

        private void Provider_Selected(object sender, ArchiveEntriesProviderRoutedEventArgs e)
        {
            SelectedArchiveEntriesProvider = sender as IArchiveEntriesProvider ?? (e != null ? e.ArchiveEntriesProvider : null);
        }

        private void Provider_ArchiveEntriesSelectionChanged(object sender, ArchiveEntriesSelectionEventArgs e)
        {
            var provider = sender as IArchiveEntriesProvider ?? (e != null ? e.ProviderOfWithSelectedArchiveEntries : null);
            ArchiveEntriesSelectionChangedInArchiveEntriesProvider?.Invoke(this, new ArchiveEntriesSelectionEventArgs(provider));

            if (provider == SelectedArchiveEntriesProvider)
            {
                ArchiveEntriesProviderSelectionChanged?.Invoke(this, new ArchiveEntriesSelectionEventArgs(provider));
            }

            FunctionsManager.BeginValidateCanExecuteOfFunctions();
        }

        #endregion
    }
}
