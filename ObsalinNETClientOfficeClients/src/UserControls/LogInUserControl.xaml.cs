using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.OfficeClients.UserControls
{
    /// <summary>
    /// Log-in of a window: the user chooses one of the index-server profiles of the configuration and logs in with
    /// a user name and password, or with the Windows user; the log-in service connects the window's business layer.
    /// Once connected, the control shows the archive and disconnects from it.
    /// </summary>
    public partial class LogInUserControl : ILogInControl
    {
        private IBusinessLayer _businessLayer;

        public LogInUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised on the UI thread once the log-in service has connected the business layer.
        /// </summary>
        public event EventHandler LoggedIn;

        public LogInViewModel LogInViewModel { get; set; }

        public IBusinessLayer BusinessLayer
        {
            get { return _businessLayer; }
            set
            {
                if (_businessLayer?.DataBase != null)
                    _businessLayer.DataBase.PropertyChanged -= DataBase_PropertyChanged;
                _businessLayer = value;
                if (_businessLayer?.DataBase != null)
                    _businessLayer.DataBase.PropertyChanged += DataBase_PropertyChanged;

                var provider = _businessLayer?.IXServerProvider;
                PART_IXServers_ComboBox.ItemsSource = provider?.IXServers;
                PART_IXServers_ComboBox.SelectedItem = provider?.LastConnectedIXServer ?? provider?.IXServers?.FirstOrDefault();
                UpdateState();
            }
        }

        public void Disconnect()
        {
            LogInViewModel?.Disconnect();
            UpdateState();
        }

        private async void LogIn_Click(object sender, RoutedEventArgs e)
        {
            var ixServer = PART_IXServers_ComboBox.SelectedItem as IXServer;
            PART_Message_TextBlock.Text = string.Empty;
            if (BusinessLayer == null)
                return;
            if (ixServer == null)
            {
                PART_Message_TextBlock.Text = Messages.LogInNotPossibleNoArchiveIsDefined;
                return;
            }

            var logInService = BusinessLayer.LogInServices;
            var useSso = PART_UseSSO_CheckBox.IsChecked == true;
            var userName = PART_UserName_TextBox.Text;
            var password = PART_Password_PasswordBox.Password;
            PART_LogIn_Button.IsEnabled = false;
            try
            {
                if (useSso)
                {
                    await logInService.SSOLogInAsync(ixServer, CancellationToken.None);
                }
                else
                {
                    await logInService.LogInAsync(ixServer, userName, password, CancellationToken.None);
                    logInService.SaveLastLoggedUserData(userName);
                }

                PART_Password_PasswordBox.Clear();
                UpdateState();
                LoggedIn?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                this.LogError("Logging in to the index server failed.", ex);
                PART_Message_TextBlock.Text = Messages.LogInFailed + ": " + BusinessLayer.ParseIXException(ex.Message);
            }
            finally
            {
                PART_LogIn_Button.IsEnabled = true;
            }
        }

        private void Disconnect_Click(object sender, RoutedEventArgs e)
        {
            Disconnect();
        }

        private void IXServers_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var ixServer = PART_IXServers_ComboBox.SelectedItem as IXServer;
            if (ixServer == null)
                return;
            PART_UseSSO_CheckBox.IsChecked = ixServer.UseSsoForLogIn;
            PART_UserName_TextBox.Text = ixServer.LastLoggedInUserCredentials?.Username ?? string.Empty;
        }

        private void DataBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BusinessLayer.DataBase.IXConnection))
                Dispatcher.BeginInvoke(new Action(UpdateState));
        }

        private void UpdateState()
        {
            var isConnected = BusinessLayer?.DataBase?.IXConnection != null;
            PART_LogIn_Panel.Visibility = isConnected ? Visibility.Collapsed : Visibility.Visible;
            PART_Connected_Panel.Visibility = isConnected ? Visibility.Visible : Visibility.Collapsed;
            PART_ConnectedIXServer_TextBlock.Text = isConnected ? BusinessLayer.IXServerProvider?.LastConnectedIXServer?.ToString() : string.Empty;
        }
    }
}
