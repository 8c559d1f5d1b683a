using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Microsoft.Win32;
using System;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    /// <summary>
    /// Changes the search scope of an active direct search.
    /// </summary>
    /// <remarks>
    /// <para>Before executing this function the search scope to change must be set in the <see cref="FunctionExecutionEventArgs.Parameter"/> property of the argument.</para>
    /// <para>This function can only be executed if the active search type is set to <see cref="Obsalin.NETClient.Common.Helpers.SearchType.DIRECTSEARCH"/> and an active search is available.</para>
    /// </remarks>
    public class ChangeSearchScopeFunction : Function
    {
        #region public const fields

        /// <summary>
        /// The function globally unique identifier
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("3B25EB28-6382-4004-9500-91FEE4C62446");

        #endregion

        #region public ctors

        /// <summary>
        /// Public paramterless constructor for design-time purpose only
        /// </summary>
        public ChangeSearchScopeFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.DIRECTSEARCH_SEARCHPATH;
            Name = StaticData.Messages.Functions_ChangeSearchScope;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = Commands.SearchCommands.ChangeSearchScope;
        }
        #endregion

        #region public overrides properties

        /// <summary>
        /// Represents the icon bound to this function.
        /// </summary>
        public override System.Windows.Media.ImageSource Icon
        {
            get
            {
                if (icon == null)
                    Icon = StaticData.Images.DmsElosuchegrpBereich16;

                return icon;
            }
        }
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
                var isSearchViewModelAvailable = executionData.SearchViewModel != null;
                var isSearchAvailable = isSearchViewModelAvailable && viewModel.SearchDataProvider != null && viewModel.SearchDataProvider.IsISearchAvailable;
                var isDirectSearchActive = isSearchViewModelAvailable && viewModel.ActiveSearchType == Obsalin.NETClient.Common.Helpers.SearchType.DIRECTSEARCH;
                var isDirectSearchAvailable = isSearchViewModelAvailable && viewModel.ActiveDirectSearch != null;

                result = isServerConnectionAvailable && isSearchViewModelAvailable && isSearchAvailable && isDirectSearchActive && isDirectSearchAvailable;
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
                SearchScope scope = SearchScope.Archive;
                if (args is FunctionExecutionEventArgs && (args as FunctionExecutionEventArgs).Parameter is SearchScope)
                {
                    scope = (SearchScope)(args as FunctionExecutionEventArgs).Parameter;
                }
                else
                {
                    throw new Exception("Search scope to change is not available.");
                }

                dataProvider.SearchViewModel.ChangeSearchScopeOfActiveDirectSearch(scope);
                dataProvider.SearchViewModel.IsSearchTextBoxKeyboardFocused = true;
                OnExecuted(new FunctionEventArgs(this));
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while changing the search scope of an iSearch. Error: ", ex);
                OnExecuted(new FunctionEventArgs(this, ex));
            }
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
