using System;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.StaticData;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.OfficeClients.Functions
{
    /// <summary>
    /// Shows the help of the application through the help services.
    /// </summary>
    public class ShowApplicationHelpFunction : OfficeClientFunction
    {
        public static readonly Guid FUNCTION_GUID = new Guid("5A0C2D3B-8E41-4F6A-9C27-1B3E5D7F9A20");

        public ShowApplicationHelpFunction()
        {
            ObsalinFunction = FunctionsHelper.ShowApplicationHelp;
            Name = Messages.ToolTip_Help;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
        }

        protected override bool InternalCanExecute(object args)
        {
            return CommonServiceManager.Instance.HelpServices?.IsInitialized == true;
        }

        protected override void InternalExecute(object args)
        {
            CommonServiceManager.Instance.HelpServices.ShowHelp();
            OnExecuted(new FunctionEventArgs(this, true));
        }
    }

    /// <summary>
    /// Shows 004's information window of the application.
    /// </summary>
    public class ShowApplicationInfoFunction : OfficeClientFunction
    {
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
            var window = new ApplicationInfoWindow { BusinessLayer = GetFunctionExecutionDataProvider(args)?.BusinessLayer };
            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);
            window.ShowDialog();
            OnExecuted(new FunctionEventArgs(this, true));
        }
    }
}
