/*
 * Declares the shared context that function code reads: the archive, tree and search view models,
 * the business and database layers, the functions manager, the undo/redo database, and the
 * routed-command data of the current command. It also holds a list of archive entries providers
 * with one selected provider, and raises events when that selection is changing, when a provider
 * is selected, and when entry selections change. Property changes are reported through
 * INotifyPropertyChanged.
 */
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Functions
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows.Input;
    using Obsalin.NETClient.Controls.Common.Events;
    using Obsalin.NETClient.Controls.Common.Functions;
    using Obsalin.NETClient.Controls.Common.Interfaces.Manager;
    using Obsalin.NETClient.Controls.Common.Interfaces.View;
    using Obsalin.NETClient.Controls.ViewModels;
    using Obsalin.NETClient.Controls.ViewModels.ArchiveViews;
    using Obsalin.NETClient.Common.Helpers.Generic;
    using Obsalin.NETClient.Common.Interfaces.Business;
    using Obsalin.NETClient.Common.Interfaces.DataBase;
    using Obsalin.NETClient.UndoFramework.Common;

    public interface IFunctionExecutionDataProvider : INotifyPropertyChanged
    {
        /// <summary>
        /// The two selection events share ArchiveEntriesSelectionEventArgs, while the
        /// provider-change and provider-selected events each use their own argument type.
        /// </summary>
        event EventHandler<ArchiveEntriesProviderChangeEventArgs> ChangingSelectedArchiveEntriesProvider;

        event EventHandler<ArchiveEntriesSelectionEventArgs> ArchiveEntriesProviderSelectionChanged;

        event EventHandler<ArchiveEntriesProviderRoutedEventArgs> ArchiveEntriesProviderSelected;

        event EventHandler<ArchiveEntriesSelectionEventArgs> ArchiveEntriesSelectionChangedInArchiveEntriesProvider;

        ArchivManagementViewModel ArchiveManagementViewModel { get; }

        IArchiveTreeView ArchiveTreeViewModel { get; }

        SearchViewModel SearchViewModel { get; }

        IBusinessLayer BusinessLayer { get; }

        IDataBase DataBaseLayer { get; }

        IFunctionsManager FunctionsManager { get; }

        UndoRedoCommonDataBase UndoRedoCommonDataBase { get; }

        /// <summary>
        /// These three members are settable plain properties, so each assignment replaces the
        /// previous value and readers see only the most recently stored command data.
        /// </summary>
        object CommandExecutionSource { get; set; }

        ExecutedRoutedEventArgs CommandExecutedRoutedEventArgs { get; set; }

        CanExecuteRoutedEventArgs CommandCanExecuteRoutedEventArgs { get; set; }

        /// <summary>
        /// Read-only through this interface, so callers cannot switch the selected provider here.
        /// </summary>
        IArchiveEntriesProvider SelectedArchiveEntriesProvider { get; }

        /// <summary>
        /// This is an ObservableCollection, so bound views and handlers receive CollectionChanged
        /// for each addition or removal.
        /// </summary>
        ObservableCollection<IArchiveEntriesProvider> ArchiveEntriesProviderList { get; }

        Properties<object> AdditionalProperties { get; }

        ArchiveTreeMultiViewModel ArchiveMultiViewModel { get; }

        /// <summary>
        /// Only the Function is passed in; the application section it is checked against comes from
        /// the implementer's own state.
        /// </summary>
        bool CanExecuteFunctionInSelectedApplicationSection(Function function);

        /// <summary>
        /// Both methods return void, so callers get no signal when a provider was already
        /// registered or was never present.
        /// </summary>
        void RegisterArchiveEntriesProvider(IArchiveEntriesProvider providerToAdd);
        void UnRegisterArchiveEntriesProvider(IArchiveEntriesProvider providerToRemove);
    }
}
