/*
 * Registers an always-available function that opens the application information window as a modal
 * dialog owned by the host window, and reports success once that dialog closes.
 */
using System;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.StaticData;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.OfficeClients.Functions
{
    /// <summary>
    /// Shows the Controls assembly's information window of the application.
    /// </summary>
    public class ShowApplicationInfoFunction : OfficeClientFunction
    {
        /// <summary>
        /// Fixed identifier that the constructor assigns to GUID.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("9E6B4C1D-2F83-4A57-B0D9-6C8E1A3F5B72");

        public ShowApplicationInfoFunction()
        {
            ObsalinFunction = FunctionsHelper.ShowApplicationInfo;
            Name = Messages.OfficeInfo;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
        }

        protected override bool InternalCanExecute(object args)
        {
            return true;
        }

        protected override void InternalExecute(object args)
        {
            // Without a data provider the window gets a null business layer rather than throwing.
            var window = new ApplicationInfoWindow { BusinessLayer = GetFunctionExecutionDataProvider(args)?.BusinessLayer };
            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);
            window.ShowDialog();
            // ShowDialog blocks, so the executed event fires only after the user closes the
            // window, and always with true.
            OnExecuted(new FunctionEventArgs(this, true));
        }
    }
}
