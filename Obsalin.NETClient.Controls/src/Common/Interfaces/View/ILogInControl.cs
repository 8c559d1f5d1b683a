/*
 * Declares a login control with a settable LogInViewModel and business layer, plus a Disconnect
 * method.
 */
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
    public interface ILogInControl
    {
        LogInViewModel LogInViewModel { get; set; }

        IBusinessLayer BusinessLayer { get; set; }

        void Disconnect();
    }
}
