using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Microsoft.Win32;
using System;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    /// <summary>
    /// Takes the <see cref="SearchFavorite"/> and runs it as the active search.
    /// </summary>
    /// <remarks>
    /// <para>Before executing this function the serach favorite id must be set in the <see cref="FunctionExecutionEventArgs.Parameter"/> property of the argument.</para>
    /// </remarks>
    public class ExecuteSearchFavoriteFunction : Function
    {
        #region public const fields

        /// <summary>
        /// The function globally unique identifier
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("6548C816-95BE-47C7-855F-D1B4EC647BEB");

        #endregion

        #region public ctors

        /// <summary>
        /// Public paramterless constructor for design-time purpose only
        /// </summary>
        public ExecuteSearchFavoriteFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.SEARCHFAVORITE_EXECUTE;
            Name = StaticData.Messages.Search_Favorites;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = Commands.SearchCommands.ExecuteSearchFavorite;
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
                    Icon = StaticData.Images.FctIconFavorite16;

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
                var isServerConnectionEstablished = executionData?.DataBaseLayer?.IXConnection != null;
                var isFavoriteManagerAvailable = executionData?.SearchViewModel?.SearchFavoriteManager != null;
                result = isServerConnectionEstablished && isFavoriteManagerAvailable;
            }

            return result;
        }

        /// <summary>
        /// Method which will be called by <see cref="Function.Execute()"/>. This method is intended to be overridden in subclasses of <see cref="Function"/>. The integrity of function has been tested before by a call of CanExecute.
        /// </summary>
        /// <param name="args">The execution arguments</param>
        protected override void InternalExecute(object args)
        {
            var executionData = GetFunctionExecutionDataProvider(args);
            try
            {
                int eventASearchSearchFavoriteId = -1;
                var eventArgs = args as FunctionExecutionEventArgs;
                if (eventArgs?.Parameter is int)
                    eventASearchSearchFavoriteId = (int)eventArgs.Parameter;
                else
                {
                    var e = new ArgumentException("Passed argument was not of type " + typeof(FunctionExecutionEventArgs).Name + " or did not provide the search favorite id.");
                    throw e;
                }

                if (0 <= eventASearchSearchFavoriteId && eventASearchSearchFavoriteId < executionData.SearchViewModel.SearchFavoriteManager.SearchFavorites.Count)
                {
                    executionData.SearchViewModel.PrepareSearchFavorite(eventASearchSearchFavoriteId);
                    executionData.SearchViewModel.ExecuteActiveSearch();
                    executionData.DataBaseLayer.SelectedNavigationBarSection = OBSALINOutlookBarSections.Search;
                }
                else
                {
                    throw new Exception($"Search favorite id {eventASearchSearchFavoriteId} is not valid.");
                }

                OnExecuted(new FunctionEventArgs(this));
            }
            catch (Exception ex)
            {
                Obsalin.NETClient.Common.Services.CommonServiceManager.Instance.MessageBoxService.Show(null, StaticData.Messages.ExecuteSearchFavoriteFunction_Error_Title, StaticData.Messages.ExecuteSearchFavoriteFunction_Error_Header, StaticData.Messages.ExecuteSearchFavoriteFunction_Error_Message, System.Windows.MessageBoxImage.Error, System.Windows.MessageBoxButton.OK, false);
                this.LogError("An error occured while executing a search favorite: ", ex);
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
