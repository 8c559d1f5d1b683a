using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Microsoft.Win32;
using System;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    /// <summary>
    /// Toggles the IsOutlookSearchEnabled option.
    /// </summary>
    public class ToggleIsOutlookSearchEnabledFunction : Function
    {
        #region public const fields

        /// <summary>
        /// The function globally unique identifier
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("CEEB9153-6142-43E1-9A68-E60D1B06BA68");

        #endregion

        #region public ctors

        /// <summary>
        /// Public paramterless constructor for design-time purpose only
        /// </summary>
        public ToggleIsOutlookSearchEnabledFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.DIRECTSEARCH_TOGGLE_OUTLOOK;
            Name = StaticData.Messages.SearchInOutlook;
            GUID = FUNCTION_GUID;
            ToolTip = StaticData.Messages.ToolTip_SearchInOutlook;
            Command = Commands.SearchCommands.ToggleIsOutlookSearchEnabled;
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
                    Icon = StaticData.Images.DmsSuchtoolsOutlookDurchsuchen16;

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

            if (dataProvider?.SearchViewModel != null)
            {
                var dataBase = dataProvider.DataBaseLayer;
                var viewModel = dataProvider.SearchViewModel;

                var isServerConnectionAvailable = dataBase != null && dataBase.IXConnection != null;
                var isDirectSearchActive = viewModel.ActiveSearchType == Obsalin.NETClient.Common.Helpers.SearchType.DIRECTSEARCH;
                var isDirectSearchAvailable = viewModel.ActiveDirectSearch != null;

                result = isServerConnectionAvailable && isDirectSearchActive && isDirectSearchAvailable;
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
                // get the new value
                dataProvider.SearchViewModel.SetIsOutlookInstantSearchActivatedForActiveDirectSearch(!dataProvider.SearchViewModel.IsOutlookInstantSearchActivated);

                OnExecuted(new FunctionEventArgs(this));
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while setting whether the outlook search is executed. ", ex);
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
