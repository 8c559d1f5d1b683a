using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.Windows;
using Microsoft.Win32;
using System;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    /// <summary>
    /// Opens window to change the active iSearch options
    /// </summary>
    public class ChangeSearchOptionsFunction : Function
    {
        #region public const fields

        /// <summary>
        /// The function globally unique identifier
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("AEBBD946-CA69-42A2-B823-F44659D2DDED");

        #endregion

        #region public ctors

        /// <summary>
        /// Public paramterless constructor for design-time purpose only
        /// </summary>
        public ChangeSearchOptionsFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.DIRECTSEARCH_CHANGE_OPTIONS;
            Name = StaticData.Messages.OBSALINSearchOptions;
            GUID = FUNCTION_GUID;
            ToolTip = StaticData.Messages.ToolTip_SearchOptions;
            Command = Commands.SearchCommands.ChangeSearchOptions;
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
                    Icon = StaticData.Images.SuchOptionen16;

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
            var dataProvider = GetFunctionExecutionDataProvider(args);
            if (dataProvider != null)
            {
                var dataBase = dataProvider.DataBaseLayer;
                var viewModel = dataProvider.SearchViewModel;

                var isServerConnectionAvailable = dataBase?.IXConnection != null;
                var isSearchViewModelAvailable = dataProvider.SearchViewModel != null;
                var isDirectSearchActive = isSearchViewModelAvailable && viewModel.ActiveSearchType == Obsalin.NETClient.Common.Helpers.SearchType.DIRECTSEARCH;
                var isValidSearchOptionsAvailable = isSearchViewModelAvailable && viewModel.ActiveDirectSearch != null && viewModel.ActiveDirectSearch.SearchOptions != null;

                result = isServerConnectionAvailable && isDirectSearchActive && isValidSearchOptionsAvailable;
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
                var viewModel = new SearchOptionsViewModel(dataProvider.SearchViewModel.ActiveDirectSearch.SearchOptions);
                var window = new SearchOptionsWindow { DataContext = viewModel };
                if (dataProvider.BusinessLayer.WindowStateManager != null && dataProvider.BusinessLayer.WindowStateManager.IsInitialized)
                {
                    dataProvider.BusinessLayer.WindowStateManager.Register(window);
                }
                Obsalin.NETClient.Common.Services.CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);
                window.ShowDialog();
                dataProvider.SearchViewModel.IsSearchTextBoxKeyboardFocused = true;

                OnExecuted(new FunctionEventArgs(this, dataProvider.SearchViewModel.ActiveDirectSearch.SearchOptions));
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while changing search options. ", ex);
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
