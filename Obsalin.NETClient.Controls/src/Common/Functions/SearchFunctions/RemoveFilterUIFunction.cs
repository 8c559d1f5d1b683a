using System;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Common.Search.Filters;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.StaticData;
using Image = System.Windows.Controls.Image;
using ImageSource = System.Windows.Media.ImageSource;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    /// <summary>
    /// The function removes a search filter symbol from the search filter UI
    /// </summary>
    public class RemoveFilterUIFunction : Function
    {
        #region Fields 

        /// <summary>
        /// The GUID.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("B8CA1143-2FFA-4437-AFB9-85A32ABA6C1D");

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveFilterUIFunction"/> class.
        /// </summary>
        public RemoveFilterUIFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.RemoveFilterSymbol;
            Name = Messages.SearchFilter_Remove;
            GUID = FUNCTION_GUID;
            ToolTip = Messages.SearchFilter_Remove;
            Command = SearchCommands.RemoveFilterUI;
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
            get { return icon ?? (Icon = StaticData.Images.Loeschen16); }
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

                var isConnected = dataBase?.IXConnection != null;
                var isViewModelNull = dataProvider.SearchViewModel != null;
                var isRoutedEventArgsNull = dataProvider.CommandCanExecuteRoutedEventArgs != null;
                var isRoutedEventValid = isRoutedEventArgsNull
                                         && dataProvider.CommandCanExecuteRoutedEventArgs.Parameter is DirectSearchFilterViewModel;

                if (isConnected && isViewModelNull && isRoutedEventValid)
                {
                    var filter = dataProvider.CommandCanExecuteRoutedEventArgs.Parameter as DirectSearchFilterViewModel;
                    var isDirectSearch = searchViewModel.ActiveSearchType == Obsalin.NETClient.Common.Helpers.SearchType.DirectSearch;
                    var viewModelNonNull = searchViewModel.ActiveDirectSearch != null;
                    var containsFilterType = searchViewModel.IsFilterVisible(filter.FilterType);

                    result = isDirectSearch && viewModelNonNull && containsFilterType;
                }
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
                SearchViewModel searchViewModel = provider.SearchViewModel;
                DirectSearchFilterViewModel filter = provider.CommandExecutedRoutedEventArgs?.Parameter as DirectSearchFilterViewModel;

                if (filter != null && filter.IsUIFilterRemovable)
                {
                    searchViewModel.RemoveUIFilter(filter);
                }
                else
                {
                    searchViewModel.ResetUIFilter(filter);
                }

                OnExecuted(new FunctionEventArgs(this));
            }
            catch (Exception exception)
            {
                this.LogError("An error occured while removing iSearch filter ui: ", exception);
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
