using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Microsoft.Win32;
using System;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    /// <summary>
    /// Closes the search view
    /// </summary>
    /// <remarks>
    /// <para>This function can only be executed if a search view is visible.</para>
    /// </remarks>
    public class CloseSearchViewFunction : Function
    {
        #region public const fields

        /// <summary>
        /// The function globally unique identifier
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("9C88DF5C-8CDB-41B1-B380-0FD9895548FC");

        #endregion

        #region public ctors

        /// <summary>
        /// Public paramterless constructor for design-time purpose only
        /// </summary>
        public CloseSearchViewFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.DIRECTSEARCH_CLOSE;
            Name = StaticData.Messages.Search_CloseSearch;
            GUID = FUNCTION_GUID;
            ToolTip = StaticData.Messages.ToolTip_Search_CloseSearch;
            Command = Commands.SearchCommands.CloseSearchView;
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
                    Icon = StaticData.Images.Schliessen16;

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
                var isSearchViewCompact = isSearchViewModelAvailable && viewModel.IsCompactView;
                var isDirectSearchAvailable = isSearchViewModelAvailable && viewModel.ActiveDirectSearch != null;

                result = isServerConnectionAvailable && isSearchViewModelAvailable && isSearchViewCompact && isDirectSearchAvailable;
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
                dataProvider.SearchViewModel.CloseSearchView();

                OnExecuted(new FunctionEventArgs(this));
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while opening a new index data search. ", ex);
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
