using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.ViewModels;
using Microsoft.Win32;
using System;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    /// <summary>
    /// Represents the base functionality for adding search of a specific type to the active direct search.
    /// </summary>
    /// <remarks>
    /// <para>Before executing this function the filter type must be set in the <see cref="SearchFilterType"/> property.</para>
    /// <para>The filter or adding type must be set in the <see cref="FunctionExecutionEventArgs.Parameter"/> property of the argument.</para>
    /// <para>Possible parameter types are: <see cref="DirectSearchFilterAddingType"/></para>
    /// </remarks>
    public abstract class AbstractAddFilterFunction : Function
    {
        #region public properties

        /// <summary>
        /// Gets or sets the type of the search filter.
        /// </summary>
        /// <value>
        /// The type of the search filter.
        /// </value>
        public DirectSearchFilterType SearchFilterType { get; protected set; }
        #endregion

        #region protected functions

        /// <summary>
        /// Internal method used for checking if the current function can be executed. This method is intended to be overridden in subclasses of <see cref="Function"/>.
        /// </summary>
        /// <param name="args">The execution arguments</param>
        /// <returns>Indicating whether the given function can be executed with the passed args. Returns true, if the function can be executed, otherwise false</returns>
        protected override bool InternalCanExecute(object args)
        {
            var result = false;
            var executionData = GetFunctionExecutionDataProvider(args);

            if (executionData != null)
            {
                var dataBase = executionData.DataBaseLayer;
                var viewModel = executionData.SearchViewModel;

                var isServerConnectionAvailable = dataBase != null && dataBase.IXConnection != null;
                var isSearchViewModelAvailable = viewModel != null;
                var isSearchAvailable = isSearchViewModelAvailable && viewModel.SearchDataProvider != null && viewModel.SearchDataProvider.IsISearchAvailable;
                var isDirectSearchActive = isSearchViewModelAvailable && viewModel.ActiveSearchType == Obsalin.NETClient.Common.Helpers.SearchType.DIRECTSEARCH;
                var isDirectSearchAvailable = isSearchViewModelAvailable && viewModel.ActiveDirectSearch != null;
                var isMaxNumberOfAudittrailFilterReached = isSearchViewModelAvailable && viewModel.IsMaxNumberOfFiltersReachedFor(SearchFilterType);

                result = isServerConnectionAvailable && isSearchViewModelAvailable && isSearchAvailable && isDirectSearchActive && isDirectSearchAvailable && !isMaxNumberOfAudittrailFilterReached;

            }

            return result;
        }

        /// <summary>
        /// Method which will be called by <see cref="Function.Execute()"/>. This method is intended to be overridden in subclasses of <see cref="Function"/>. The integrity of function has been tested before by a call of CanExecute.
        /// </summary>
        /// <param name="args">The execution arguments</param>
        protected override void InternalExecute(object args)
        {
            var dataProvider = GetFunctionExecutionDataProvider(args);
            try
            {
                var evArgs = args as FunctionExecutionEventArgs;
                if (evArgs != null && evArgs.Parameter is DirectSearchFilterAddingType && (DirectSearchFilterAddingType)evArgs.Parameter != DirectSearchFilterAddingType.Undefined)
                {
                    var adingType = (DirectSearchFilterAddingType)evArgs.Parameter;
                    if (adingType == DirectSearchFilterAddingType.AddStandardFilterWithSearchTerm)
                    {
                        AddTermFilter(dataProvider);
                    }
                    else if (adingType == DirectSearchFilterAddingType.AddFilterViaWindow)
                    {
                        AddUIFilter(dataProvider);
                    }
                    dataProvider.DataBaseLayer.SelectedNavigationBarSection = OBSALINOutlookBarSections.Search;
                }
                else
                {
                    throw new Exception($"Search filter of type {SearchFilterType} could not be added because no adding type was defined.");
                }

                OnExecuted(new FunctionEventArgs(this));
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while adding a search filter for " + SearchFilterType + " to iSearch: ", ex);
                OnExecuted(new FunctionEventArgs(this, ex));
            }
        }

        /// <summary>
        /// Adds a term filter to the active direct search
        /// </summary>
        /// <remarks>
        /// <para>This method is intended to be overridden in subclasses of <see cref="AbstractAddFilterFunction"/>. The integrity of function has been tested before by a call of InternalCanExecute.</para>
        /// </remarks>
        /// <param name="dataProvider">The data provider.</param>
        protected virtual void AddTermFilter(IFunctionExecutionDataProvider dataProvider)
        {
            dataProvider.SearchViewModel.AddTermFilterToActiveDirectSearch(SearchFilterType, null);
        }

        /// <summary>
        /// Adds the ui filter to the active direct search
        /// </summary>
        /// <remarks>
        /// <para>This method is intended to be overridden in subclasses of <see cref="AbstractAddFilterFunction"/>. The integrity of function has been tested before by a call of InternalCanExecute.</para>
        /// </remarks>
        /// <param name="dataProvider">The data provider.</param>
        protected virtual void AddUIFilter(IFunctionExecutionDataProvider dataProvider)
        {
            dataProvider.SearchViewModel.AddUIFilter(SearchFilterType, null);
        }

        /// <summary>
        /// Called by this.Dispose
        /// </summary>
        /// <param name="isDisposing">Indicator that method is called by dispose. That means, all references, maintained by this class must be set to null.</param>
        protected override void Dispose(bool isDisposing)
        {
            IsDisposed = true;
        }
        #endregion
    }
}
