/*
 * Saves the currently active search as a named search favorite. InternalCanExecute only checks
 * that a business layer, an index server connection and a search favorite manager are available.
 * InternalExecute picks the active direct search or the selected index data search and turns its
 * recent search into a SearchFavorite. The user names it in a modal window on the UI thread. Only
 * when that window closes with a true DialogResult are the values saved and the favorite added to
 * the manager; otherwise the run is reported as an abort.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Search;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.Search;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.StaticData;
using System;
using System.Windows;
using System.Windows.Media;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    public class AddSearchFavoriteFunction : Function
    {
        /// <summary>
        /// Fixed identifier assigned to GUID in the constructor.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("4D8C5CBC-E403-4D17-AD83-5AAF086F8AAA");
        
        /// <summary>
        /// Binds the function to the AddSearchFavorite function key, its tooltip and the
        /// SearchCommands.AddSearchFavorite command.
        /// </summary>
        public AddSearchFavoriteFunction() : base()
        {
            this.ObsalinFunction = global::Obsalin.NETClient.Common.Helpers.Functions.AddSearchFavorite;
            this.Name = Messages.Search_AddSearchFavorite;
            this.GUID = FUNCTION_GUID;
            this.ToolTip = Messages.ToolTip_Search_AddSearchFavorite;
            this.Command = SearchCommands.AddSearchFavorite;
        }

        public override ImageSource Icon
        {
            get
            {
                if (icon == null)
                {
                    // Assigns the favorite image through Icon only on the first read, while icon
                    // is still null.
                    Icon = StaticData.Images.FctIconSaveSearchFavorite16;
                }

                return icon;
            }
        }

        protected override bool InternalCanExecute(object args)
        {
            bool canExecute = false;

            var functionExecutionDataProvider = this.GetFunctionExecutionDataProvider(args);

            // A missing provider leaves canExecute false, and the null-conditional reads also
            // treat a missing database layer or search view model as unavailable.
            if (functionExecutionDataProvider != null)
            {
                bool hasBusinessLayer = functionExecutionDataProvider.BusinessLayer != null;
                bool dbLayerHasIxConnection = functionExecutionDataProvider.DataBaseLayer?.IXConnection != null;
                bool searchFavoriteManagerExists = functionExecutionDataProvider.SearchViewModel?.SearchFavoriteManager != null;

                canExecute = hasBusinessLayer && dbLayerHasIxConnection && searchFavoriteManagerExists;
            }

            return canExecute;
        }

        protected override void InternalExecute(object args)
        {
            var dataProvider = this.GetFunctionExecutionDataProvider(args);
            try
            {
                ISearchExtensionViewModel activeSearch = null;
                // Only DirectSearch and IndexDataSearch are handled; any other type leaves
                // activeSearch null, which throws into the outer catch and shows the error box.
                if (dataProvider.SearchViewModel.ActiveSearchType == SearchType.DirectSearch)
                {
                    activeSearch = dataProvider.SearchViewModel.ActiveDirectSearch;
                }
                else if (dataProvider.SearchViewModel.ActiveSearchType == SearchType.IndexDataSearch)
                {
                    activeSearch = dataProvider.SearchViewModel.SelectedIndexDataSearch;
                }

                if (activeSearch == null)
                {
                    throw  new Exception("Active search could not be determined.");
                }

                var searchFavoriteManager = dataProvider.SearchViewModel.SearchFavoriteManager;

                RecentSearch recentSearch = activeSearch.GetRecentSearch();
                var searchFavorite = new SearchFavorite(recentSearch);
                // The window works on this view model; afterwards SaveValues is called on its
                // SearchFavorite, and the local searchFavorite is the instance that gets added.
                var addSearchFavoriteVM = new AddSearchFavoriteViewModel(searchFavoriteManager, searchFavorite);

                // Set only inside the UI delegate; it stays false on cancel, on a null
                // DialogResult, or when showing the window fails.
                bool isNameFound = false;
				DispatcherHelper.CheckInvokeOnUI(() =>
				{
					try
					{
						var addSearchFavoriteWindow = new AddSearchFavoriteWindow();
						addSearchFavoriteWindow.AddSearchFavoriteViewModel = addSearchFavoriteVM;
						addSearchFavoriteWindow.BusinessLayer = dataProvider.BusinessLayer;

						if (dataProvider.BusinessLayer.WindowStateManager?.IsInitialized ?? false)
						{
							dataProvider.BusinessLayer.WindowStateManager.Register(addSearchFavoriteWindow);
						}

						CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(addSearchFavoriteWindow);
						addSearchFavoriteWindow.ShowDialog();

						if (addSearchFavoriteWindow.DialogResult ?? false)
						{
							isNameFound = true;
						}
					}
					catch (Exception ex)
					{
					    // An error while showing the window is reported and logged here and not
					    // rethrown, so the run continues with isNameFound false and ends as an
					    // abort.
					    CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.Search_AddSearchFavorite, Messages.Search_AddSeachFavorite_Error_Header, Messages.Search_AddSeachFavorite_Error_Message, MessageBoxImage.Error);
						this.LogError($"An error occured while showing dialog to add a new search favorite.", ex);
					}
				});

					if (isNameFound)
                {
                    // SaveValues runs before Add, and the CanNameBeOverwritten choice from the
                    // dialog is passed along with the favorite.
                    addSearchFavoriteVM.SearchFavorite.SaveValues();
                    searchFavoriteManager.Add(searchFavorite, addSearchFavoriteVM.CanNameBeOverwritten);

                    this.OnExecuted(new FunctionEventArgs(this));
                }
                else
                {
                    this.OnExecuted(new FunctionEventArgs(this, true));
                }
            }
            catch (Exception ex)
            {
                // Failures outside the window, such as an undetermined active search or an error
                // in Add, show the same error box, are logged, and raise Executed with the
                // exception.
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.Search_AddSearchFavorite, Messages.Search_AddSeachFavorite_Error_Header, Messages.Search_AddSeachFavorite_Error_Message, MessageBoxImage.Error);
                this.LogError("An error occured while adding a new search favorite: ", ex);
                this.OnExecuted(new FunctionEventArgs(this, ex));
            }
        }

        /// <summary>
        /// Only marks the instance as disposed.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            this.IsDisposed = true;
        }
    }
}
