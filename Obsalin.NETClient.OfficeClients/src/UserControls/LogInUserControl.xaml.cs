/*
 * Binds six log-in and profile commands. All six are enabled only while a business layer is set
 * and no log-in is running, and the edit, delete and test commands also need a selected profile.
 * That profile comes from the command parameter when it is an IEditingIXServerDataProvider, and
 * from this control otherwise. Setting BusinessLayer moves the database subscription to the new
 * layer, fills the profile combo box and preselects a profile. A log-in reads its data from the
 * parameter's ILogInDataProvider or from this control, awaits the log-in service and then raises
 * LoggedIn. Database connection changes are queued on the dispatcher and switch between the log-in
 * panel and the connected panel in UpdateState.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.OfficeClients.Windows;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.OfficeClients.UserControls
{
    /// <summary>
    /// Log-in of a window: the user chooses one of the index-server profiles of the configuration (which the control
    /// adds, edits and removes through the business layer's profiles provider) and logs in with a user name and
    /// password, or with the Windows user; the log-in service connects the window's business layer. Once connected,
    /// the control shows the archive and disconnects from it. The control is the data provider of its commands.
    /// </summary>
    public partial class LogInUserControl : ILogInControl, ILogInDataProvider, IEditingIXServerDataProvider
    {
        /// <summary>
        /// Set only through BusinessLayer, which keeps the database subscription in step with it.
        /// </summary>
        private IBusinessLayer _businessLayer;
        /// <summary>
        /// True while a log-in awaits the service; the CanExecute handlers disable every command
        /// meanwhile, and LogIn resets it in its finally block.
        /// </summary>
        private bool _isLoggingIn;

        public LogInUserControl()
        {
            InitializeComponent();
            // Adding a profile needs only a business layer; the edit, delete and test commands
            // also need a selected profile.
            CommandBindings.Add(new CommandBinding(UserLogInDataManagementCommands.AddIXServer, AddIXServer_Executed, BusinessLayer_CanExecute));
            CommandBindings.Add(new CommandBinding(UserLogInDataManagementCommands.EditIXServer, EditIXServer_Executed, SelectedIXServer_CanExecute));
            CommandBindings.Add(new CommandBinding(UserLogInDataManagementCommands.DeleteIXServer, DeleteIXServer_Executed, SelectedIXServer_CanExecute));
            CommandBindings.Add(new CommandBinding(UserLogInDataManagementCommands.TestServerAccessibility, TestServerAccessibility_Executed, SelectedIXServer_CanExecute));
            CommandBindings.Add(new CommandBinding(UserLogInDataManagementCommands.LogIn, LogIn_Executed, BusinessLayer_CanExecute));
            CommandBindings.Add(new CommandBinding(UserLogInDataManagementCommands.SSOLogIn, SSOLogIn_Executed, BusinessLayer_CanExecute));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised on the UI thread once the log-in service has connected the business layer.
        /// </summary>
        public event EventHandler LoggedIn;

        /// <summary>
        /// Set by the owning pane; Disconnect goes through it and skips the disconnect while it is
        /// null.
        /// </summary>
        public LogInViewModel LogInViewModel { get; set; }

        public IBusinessLayer BusinessLayer
        {
            get { return _businessLayer; }
            set
            {
                // Unsubscribes from the old database before replacing the layer, so a replaced
                // layer's connection changes no longer reach UpdateState.
                if (_businessLayer?.DataBase != null)
                {
                    _businessLayer.DataBase.PropertyChanged -= DataBase_PropertyChanged;
                }

                _businessLayer = value;
                if (_businessLayer?.DataBase != null)
                {
                    _businessLayer.DataBase.PropertyChanged += DataBase_PropertyChanged;
                }

                var provider = _businessLayer?.IXServerProvider;
                PART_IXServers_ComboBox.ItemsSource = provider?.IXServers;
                // Prefers the last connected profile, else the first one. With no profiles the
                // selection is null, and a log-in then reports that no archive is defined. A
                // changed selection runs IXServers_SelectionChanged, which fills SelectedIXServer.
                PART_IXServers_ComboBox.SelectedItem = provider?.LastConnectedIXServer ?? provider?.IXServers?.FirstOrDefault();
                UpdateState();
            }
        }

        public string UserName => PART_UserName_TextBox.Text;

        public SecureString Password => PART_Password_PasswordBox.SecurePassword;

        public IXServer IXServerToConnect => PART_IXServers_ComboBox.SelectedItem as IXServer;

        /// <summary>
        /// The control keeps no password.
        /// </summary>
        public bool SavePassword => false;

        /// <summary>
        /// Holds at most one profile, the combo box's selection, kept in step by
        /// IXServers_SelectionChanged. The profile commands use it when their parameter supplies
        /// none.
        /// </summary>
        public ObservableCollection<IXServer> SelectedIXServer { get; } = new ObservableCollection<IXServer>();

        public void Disconnect()
        {
            LogInViewModel?.Disconnect();
            // Refreshes the panels at once instead of waiting for the connection change queued
            // from the database.
            UpdateState();
        }

        private void BusinessLayer_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = BusinessLayer != null && !_isLoggingIn;
        }

        private void SelectedIXServer_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = BusinessLayer != null && !_isLoggingIn && GetSelectedIXServer(e.Parameter) != null;
        }

        private void AddIXServer_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var ixServerProvider = BusinessLayer.IXServerProvider;
            // A null profile opens the dialog for a new profile.
            var ixServerWindow = new IXServerWindow(ixServerProvider, null) { Title = Messages.Command_Text_AddNewIXServer };
            if (ShowDialog(ixServerWindow))
            {
                // Saves only when the dialog returns true; the profile the provider returns from
                // Save becomes the selection.
                ManageIXServers(() => PART_IXServers_ComboBox.SelectedItem = ixServerProvider.Save(ixServerWindow.IXServer));
            }
        }

        private void EditIXServer_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var ixServerProvider = BusinessLayer.IXServerProvider;
            var ixServer = GetSelectedIXServer(e.Parameter);
            var ixServerWindow = new IXServerWindow(ixServerProvider, ixServer) { Title = Messages.Command_Text_EditIXServer };
            if (ShowDialog(ixServerWindow))
            {
                ManageIXServers(() =>
                {
                    // The dialog's profile takes the old profile's place in the provider and is
                    // then selected.
                    ixServerProvider.OverWrite(ixServer, ixServerWindow.IXServer);
                    PART_IXServers_ComboBox.SelectedItem = ixServerWindow.IXServer;
                });
            }
        }

        private void DeleteIXServer_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var ixServerProvider = BusinessLayer.IXServerProvider;
            var ixServer = GetSelectedIXServer(e.Parameter);
            // Removes the profile without a dialog; afterwards the first remaining profile is
            // selected, or none when the list is empty.
            ManageIXServers(() =>
            {
                ixServerProvider.RemoveIXServer(ixServer);
                PART_IXServers_ComboBox.SelectedItem = ixServerProvider.IXServers.FirstOrDefault();
            });
        }

        private async void TestServerAccessibility_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var ixServer = GetSelectedIXServer(e.Parameter);
            PART_Message_TextBlock.Text = Messages.VerifingAccessibility;
            // The "verifying" text stays until the check completes and is then replaced by the
            // result.
            var isReachable = await BusinessLayer.LogInServices.IsReachableAsync(ixServer, CancellationToken.None);
            PART_Message_TextBlock.Text = isReachable ? Messages.IXServerAccessible : Messages.IXServerNotAccessible;
        }

        private void LogIn_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A parameter that implements ILogInDataProvider supplies the user name, password and
            // profile; any other parameter, null included, falls back to this control.
            LogIn(e.Parameter as ILogInDataProvider ?? this, false);
        }

        private void SSOLogIn_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            LogIn(e.Parameter as ILogInDataProvider ?? this, true);
        }

        private IXServer GetSelectedIXServer(object parameter)
        {
            // The first profile in the provider's collection; an empty collection gives null,
            // which disables the command.
            return (parameter as IEditingIXServerDataProvider ?? this).SelectedIXServer.FirstOrDefault();
        }

        private bool ShowDialog(Window window)
        {
            // The owner keeps the dialog tied to the host window; a false or null dialog result
            // both count as cancelled.
            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Runs a change of the profiles; what the provider refuses is shown.
        /// </summary>
        private void ManageIXServers(Action action)
        {
            // The old message is cleared first, so any message shown afterwards belongs to this
            // change.
            PART_Message_TextBlock.Text = string.Empty;
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // A refused change is logged and its message shown; the exception does not leave
                // the command handler.
                this.LogError("Changing the index-server profiles failed.", ex);
                PART_Message_TextBlock.Text = ex.Message;
            }
        }

        private async void LogIn(ILogInDataProvider logInData, bool useSso)
        {
            var ixServer = logInData.IXServerToConnect;
            // The message is cleared even on the early returns below.
            PART_Message_TextBlock.Text = string.Empty;
            if (BusinessLayer == null)
            {
                return;
            }

            if (ixServer == null)
            {
                PART_Message_TextBlock.Text = Messages.LogInNotPossibleNoArchiveIsDefined;
                return;
            }

            var logInService = BusinessLayer.LogInServices;
            var userName = logInData.UserName;
            // NetworkCredential turns the SecureString into the plain string that LogInAsync
            // takes.
            var password = new NetworkCredential(string.Empty, logInData.Password).Password;
            // Set before the first await, so the CanExecute handlers disable the commands for the
            // whole log-in.
            _isLoggingIn = true;
            try
            {
                if (useSso)
                {
                    // The Windows user logs in; the user name and password read above are not
                    // passed, and no user name is saved.
                    await logInService.SSOLogInAsync(ixServer, CancellationToken.None);
                }
                else
                {
                    await logInService.LogInAsync(ixServer, userName, password, CancellationToken.None);
                    logInService.SaveLastLoggedUserData(userName);
                }

                // Runs only after a successful log-in: the password box is cleared and the panels
                // updated before LoggedIn is raised.
                PART_Password_PasswordBox.Clear();
                UpdateState();
                LoggedIn?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                this.LogError("Logging in to the index server failed.", ex);
                // The shown text is the exception message run through the business layer's
                // ParseIXException.
                PART_Message_TextBlock.Text = Messages.LogInFailed + ": " + BusinessLayer.ParseIXException(ex.Message);
            }
            finally
            {
                _isLoggingIn = false;
                // Asks WPF to re-query CanExecute now, so the commands become available again
                // right after the log-in ends.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        private void Disconnect_Click(object sender, RoutedEventArgs e)
        {
            Disconnect();
        }

        private void IXServers_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var ixServer = PART_IXServers_ComboBox.SelectedItem as IXServer;
            // Cleared first, so a null selection, or an item that is not a profile, leaves
            // SelectedIXServer empty.
            SelectedIXServer.Clear();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IXServerToConnect)));
            if (ixServer == null)
            {
                return;
            }
            SelectedIXServer.Add(ixServer);
            // Choosing a profile loads its SSO choice and last user name, replacing what was
            // typed; the password box is left as it is.
            PART_UseSSO_CheckBox.IsChecked = ixServer.UseSsoForLogIn;
            PART_UserName_TextBox.Text = ixServer.LastLoggedInUserCredentials?.Username ?? string.Empty;
        }

        private void DataBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BusinessLayer.DataBase.IXConnection))
            {
                // The database may raise this off the UI thread, so UpdateState is queued on the
                // dispatcher.
                Dispatcher.BeginInvoke(new Action(UpdateState));
            }
        }

        private void UpdateState()
        {
            // Connected means the database holds an IX connection; the connected panel then names
            // the provider's last connected profile.
            var isConnected = BusinessLayer?.DataBase?.IXConnection != null;
            PART_LogIn_Panel.Visibility = isConnected ? Visibility.Collapsed : Visibility.Visible;
            PART_Connected_Panel.Visibility = isConnected ? Visibility.Visible : Visibility.Collapsed;
            PART_ConnectedIXServer_TextBlock.Text = isConnected ? BusinessLayer.IXServerProvider?.LastConnectedIXServer?.ToString() : string.Empty;
        }
    }
}
