/*
 * Lists the folders that documents are checked out to and lets the user add a folder of their own,
 * remove one, or activate or deactivate one, all through an injected sources manager. Sources
 * mirrors the manager's list and is rebuilt on every SourcesListChanged. The four routed commands
 * are bound lazily in CommandBindings, and each one runs its manager call through Execute, which
 * clears the new-source inputs on success and logs and shows the error on failure. Initialize
 * supplies the manager, and Dispose unsubscribes from it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers.Descriptor;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Manager;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    /// <summary>
    /// Manages the folders documents are checked out to (the checked out documents sources):
    /// lists them, adds a folder of the user's own, removes it, and activates or deactivates a source.
    /// </summary>
    public class CheckedOutDocumentsSourcesManagementViewModel : INotifyPropertyChanged, IDisposable
    {
        #region Commands

        /// <summary>
        /// Static commands shared by every instance; each instance connects them to its own
        /// handlers through CommandBindings, which take effect once added to an element's command
        /// bindings.
        /// </summary>
        public static readonly RoutedUICommand AddSource = new RoutedUICommand("Add", "AddSource", typeof(CheckedOutDocumentsSourcesManagementViewModel));

        public static readonly RoutedUICommand RemoveSource = new RoutedUICommand("Remove", "RemoveSource", typeof(CheckedOutDocumentsSourcesManagementViewModel));

        public static readonly RoutedUICommand ActivateSource = new RoutedUICommand("Activate", "ActivateSource", typeof(CheckedOutDocumentsSourcesManagementViewModel));

        public static readonly RoutedUICommand DeActivateSource = new RoutedUICommand("Deactivate", "DeActivateSource", typeof(CheckedOutDocumentsSourcesManagementViewModel));

        #endregion

        #region Fields

        /// <summary>
        /// Null until Initialize runs; the AddSource check tests for this.
        /// </summary>
        private ICheckedOutDocumentsSourcesManager _sourcesManager;
        private CheckedOutDocumentsSourceDescriptor _selectedSource;
        private string _newSourceName;
        private string _newSourcePath;
        private List<CommandBinding> _commandBindings;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public IBusinessLayer BusinessLayer { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Rebuilt in full from the manager on every change instead of being updated item by item.
        /// </summary>
        public ObservableCollection<CheckedOutDocumentsSourceDescriptor> Sources { get; } = new ObservableCollection<CheckedOutDocumentsSourceDescriptor>();

        public CheckedOutDocumentsSourceDescriptor SelectedSource
        {
            get { return _selectedSource; }
            set
            {
                // Compares by reference, so a different descriptor object with equal content still
                // counts as a change.
                if (ReferenceEquals(_selectedSource, value))
                {
                    return;
                }
                _selectedSource = value;
                OnPropertyChanged("SelectedSource");
            }
        }

        public string NewSourceName
        {
            get { return _newSourceName; }
            set
            {
                if (_newSourceName == value)
                {
                    return;
                }
                _newSourceName = value;
                OnPropertyChanged("NewSourceName");
            }
        }

        public string NewSourcePath
        {
            get { return _newSourcePath; }
            set
            {
                if (_newSourcePath == value)
                {
                    return;
                }
                _newSourcePath = value;
                OnPropertyChanged("NewSourcePath");
            }
        }

        public IList<CommandBinding> CommandBindings
        {
            get
            {
                if (_commandBindings == null)
                {
                    // Built once, on first access. The lambdas read the fields when they run, so a
                    // manager that Initialize sets later is still used. AddSource creates a
                    // descriptor with a new Guid and needs a manager plus a name and a path that
                    // are not blank, RemoveSource is offered only for a custom source, and
                    // activating or deactivating needs only a selection.
                    _commandBindings = new List<CommandBinding>
                    {
                        new CommandBinding(AddSource, (s, e) => Execute(() => _sourcesManager.AddSource(new CustomCheckedOutDocumentsSourceDescriptor(Guid.NewGuid(), NewSourceName, NewSourcePath))),
                            (s, e) => e.CanExecute = _sourcesManager != null && !string.IsNullOrWhiteSpace(NewSourceName) && !string.IsNullOrWhiteSpace(NewSourcePath)),
                        new CommandBinding(RemoveSource, (s, e) => Execute(() => _sourcesManager.RemoveSource(SelectedSource)),
                            (s, e) => e.CanExecute = SelectedSource is CustomCheckedOutDocumentsSourceDescriptor),
                        new CommandBinding(ActivateSource, (s, e) => Execute(() => _sourcesManager.ActivateSource(SelectedSource)), (s, e) => e.CanExecute = SelectedSource != null),
                        new CommandBinding(DeActivateSource, (s, e) => Execute(() => _sourcesManager.DeActivateSource(SelectedSource)), (s, e) => e.CanExecute = SelectedSource != null)
                    };
                }
                return _commandBindings;
            }
        }

        #endregion

        #region Methods

        public void Initialize(IBusinessLayer businessLayer, ICheckedOutDocumentsSourcesManager sourcesManager)
        {
            // businessLayer is stored without a null check.
            if (sourcesManager == null) throw new ArgumentNullException(nameof(sourcesManager));

            BusinessLayer = businessLayer;
            // When Initialize runs again, the handler is detached from the previous manager so
            // that it is not subscribed twice.
            if (_sourcesManager != null)
            {
                _sourcesManager.SourcesListChanged -= SourcesManager_SourcesListChanged;
            }
            _sourcesManager = sourcesManager;
            _sourcesManager.SourcesListChanged += SourcesManager_SourcesListChanged;
            // Fills Sources from the new manager right away instead of waiting for the first
            // change event.
            RefreshSources();
        }

        public void Dispose()
        {
            if (_sourcesManager != null)
            {
                // Sources is left as it is and only the subscription is dropped.
                _sourcesManager.SourcesListChanged -= SourcesManager_SourcesListChanged;
            }
            IsDisposed = true;
        }

        private void SourcesManager_SourcesListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshSources();
        }

        private void RefreshSources()
        {
            // Clears and refills the collection; SelectedSource is not changed here.
            Sources.Clear();
            foreach (var source in _sourcesManager.Sources)
            {
                Sources.Add(source);
            }
        }

        private void Execute(Action action)
        {
            try
            {
                action();
                // The inputs are cleared after any successful command, including ones that do not
                // use them.
                NewSourceName = null;
                NewSourcePath = null;
            }
            catch (Exception ex)
            {
                this.LogError("Changing the checked out documents sources failed.", ex);
                // The exception is handled here: it is logged and its message is shown in a
                // warning box, so the command does not throw further.
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.CheckOutDirectoriesManagement, Messages.CheckOutDirectoriesManagement, ex.Message, MessageBoxImage.Warning);
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
