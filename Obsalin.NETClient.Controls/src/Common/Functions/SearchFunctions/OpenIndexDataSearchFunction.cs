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
    /// The function opens a new tab for an index data search from iSearch.
    /// </summary>
    public class OpenIndexDataSearchFunction : Function
    {
        #region Fields

        /// <summary>
        /// The GUID.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("1B123C6E-CA3A-4DAA-90EF-E5E0BBCC8AFB");

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenIndexDataSearchFunction"/> class.
        /// </summary>
        public OpenIndexDataSearchFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.SearchDialogIndexData;
            Name = Messages.SearchInIndexData;
            GUID = FUNCTION_GUID;
            ToolTip = Messages.ToolTip_SearchInIndexData;
            Command = SearchCommands.StartIndexDataSearch;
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
            get { return icon ?? (Icon = StaticData.Images.SuchtoolsVerschlagwortungDurchsuchen16); }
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

                result = isConnected && isViewModelNull;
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
                provider.SearchViewModel.OpenNewIndexDataSearch();
                provider.DataBaseLayer.SelectedNavigationBarSection = OBSALINOutlookBarSections.Search;
                OnExecuted(new FunctionEventArgs(this));
            }
            catch (Exception exception)
            {
                this.LogError("An error occured while opening a new index data search. ", exception);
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
