using System;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.StaticData;
using Image = System.Windows.Controls.Image;
using ImageSource = System.Windows.Media.ImageSource;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    /// <summary>
    /// The function execute a recent search
    /// </summary>
    public class ExecuteRecentSearchFunction : Function
    {
        #region Fields

        /// <summary>
        /// The GUID.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("DF1A63B1-9517-4ABD-8ACE-447D22C7BE20");

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteRecentSearchFunction"/> class.
        /// </summary>
        public ExecuteRecentSearchFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.SearchDialogRecentSearches;
            Name = Messages.Search_RecentSearches;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = SearchCommands.ExecuteRecentSearch;
        }

        #endregion

        #region Properties    

        /// <summary>
        /// Gets the icon.
        /// </summary>
        /// <value>
        /// The icon.
        /// </value>
        public override ImageSource Icon
        {
            get { return icon ?? (Icon = StaticData.Images.ZuletztVerwendeteSuchvorgaenge16); }
        }

        #endregion

        #region Methods    

        /// <summary>
        /// Determines whether this instance can execute the function with the specified arguments.
        /// MUST BE true to allow execution and triggering the function event!
        /// </summary>
        /// <param name="args"></param>
        /// <returns>
        /// <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        protected override bool InternalCanExecute(object args)
        {
            var result = false;
            IFunctionExecutionDataProvider dataProvider = GetFunctionExecutionDataProvider(args);

            if (dataProvider != null)
            {
                var dataBase = dataProvider.DataBaseLayer;
                var searchViewModel = dataProvider.SearchViewModel;

                var isConnected = dataBase != null && dataBase.IXConnection != null;
                var isViewModelNull = searchViewModel != null;
                var hasRecentSearches = isViewModelNull && searchViewModel.RecentSearches.Count > 0;

                result = hasRecentSearches && isConnected;
            }

            return result;
        }

        /// <summary>
        /// Executes the function with the specified arguments.
        /// </summary>
        /// <param name="args"></param>
        protected override void InternalExecute(object args)
        {
            IFunctionExecutionDataProvider provider = GetFunctionExecutionDataProvider(args);

            try
            {
                int index = -1;
                var executionEventArgs = args as FunctionExecutionEventArgs;
                
                if (executionEventArgs != null && executionEventArgs.Parameter is int)
                {
                    index = (int)(executionEventArgs.Parameter);
                }
                else
                {
                    throw new Exception("Id of recent search to execute is not available.");
                }

                if (0 <= index && index < provider.SearchViewModel.RecentSearches.Count)
                {
                    provider.SearchViewModel.ExecuteRecentSearch(index);
                    provider.DataBaseLayer.SelectedNavigationBarSection = OBSALINOutlookBarSections.Search;
                }
                else
                {
                    throw new Exception($"Recent search id {index} is not valid.");
                }

                OnExecuted(new FunctionEventArgs(this));
            }
            catch (Exception exception)
            {
                this.LogError("An error occured while executing a recent search: ", exception);
                OnExecuted(new FunctionEventArgs(this, exception));
            }
        }

        /// <summary>
        /// Dispose local managed and unmanaged resources
        /// </summary>
        /// <param name="isDisposing">if set to <c>true</c> [is disposing].</param>
        protected override void Dispose(bool isDisposing)
        {
            IsDisposed = true;
        }

        #endregion
    }
}
