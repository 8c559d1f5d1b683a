using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.Windows;
using Microsoft.Win32;
using System;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    /// <summary>
    /// Opens managing window to manage and organize the search favorites.
    /// </summary>
    /// <remarks>
    /// <para>The managed data will be saved after pressing the OK-button.</para>
    /// </remarks>
    public class ManageSearchFavoritesFunction : Function
    {
        #region public const fields

        /// <summary>
        /// The function globally unique identifier
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("9A4A5C41-BF23-43B7-AA7C-05F4877E1DD2");

        #endregion

        #region public ctors

        /// <summary>
        /// Public paramterless constructor for design-time purpose only
        /// </summary>
        public ManageSearchFavoritesFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.SEARCHFAVORITE_MANAGE;
            Name = StaticData.Messages.Search_ManageSearchFavorites;
            GUID = FUNCTION_GUID;
            ToolTip = StaticData.Messages.ToolTip_Search_ManageSearchFavorites;
            Command = SearchCommands.ManageSearchFavorites;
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
                    Icon = StaticData.Images.FctIconManageSearchFavorites16;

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
                var isReadyToOpenSearchFavorite = executionData.BusinessLayer != null;
                var isServerConnectionEstablished = executionData.DataBaseLayer?.IXConnection != null;
                var isFavoriteManagerAvailable = executionData.SearchViewModel?.SearchFavoriteManager != null;
                result = isReadyToOpenSearchFavorite && isServerConnectionEstablished && isFavoriteManagerAvailable;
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
            DispatcherHelper.CheckInvokeOnUI(() =>
            {
                try
                {
                    var viewModel = new SearchFavoriteManagementViewModel(dataProvider.SearchViewModel.SearchFavoriteManager);
                    var window = new SearchFavoriteManagementWindow { SearchFavoriteViewModel = viewModel, BusinessLayer = dataProvider.BusinessLayer };
                    if (dataProvider.BusinessLayer?.WindowStateManager?.IsInitialized == true)
                        dataProvider.BusinessLayer.WindowStateManager.Register(window);
                    Obsalin.NETClient.Common.Services.CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);
                    window.ShowDialog();
                    if (window.DialogResult == true)
                    {
                        // save the search favorites
                        viewModel.SaveValues();
                        OnExecuted(new FunctionEventArgs(this));
                    }
                    else
                        OnExecuted(new FunctionEventArgs(this, true));
                }
                catch (Exception ex)
                {
                    Obsalin.NETClient.Common.Services.CommonServiceManager.Instance.MessageBoxService.Show(null, StaticData.Messages.Search_ManageSearchFavorites, StaticData.Messages.ManageSearchFavoritesFunction_Error_Header, StaticData.Messages.ManageSearchFavoritesFunction_Error_Message, System.Windows.MessageBoxImage.Error, System.Windows.MessageBoxButton.OK, false);
                    this.LogError("An error occured while managing search favorites.", ex);
                    OnExecuted(new FunctionEventArgs(this, ex));
                }
            });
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
