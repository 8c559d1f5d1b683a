using System.Windows;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business.Provider;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.OfficeClients.Windows
{
    /// <summary>
    /// Asks for the fields of an index-server profile (name, URL, log-in with the Windows user): a new one, or those of
    /// a profile to edit. The profile is taken once its name and URL are given and no other profile has that name.
    /// </summary>
    public partial class IXServerWindow : Window
    {
        private readonly IIXServerProvider _ixServerProvider;
        private readonly IXServer _ixServerToEdit;

        public IXServerWindow(IIXServerProvider ixServerProvider, IXServer ixServerToEdit)
        {
            InitializeComponent();
            _ixServerProvider = ixServerProvider;
            _ixServerToEdit = ixServerToEdit;
            if (ixServerToEdit != null)
            {
                PART_ArchiveName_TextBox.Text = ixServerToEdit.ArchiveName;
                PART_Url_TextBox.Text = ixServerToEdit.Url;
                PART_UseSSO_CheckBox.IsChecked = ixServerToEdit.UseSsoForLogIn;
            }
        }

        /// <summary>
        /// The profile as entered (with the log-in data of the edited one), once the dialog is confirmed.
        /// </summary>
        public IXServer IXServer { get; private set; }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            string archiveName = PART_ArchiveName_TextBox.Text.Trim();
            string url = PART_Url_TextBox.Text.Trim();
            if (archiveName.Length == 0)
            {
                PART_Message_TextBlock.Text = Messages.NameForIndexServerMustContainMinimumOneCharacter;
                return;
            }
            if (url.Length == 0)
            {
                PART_Message_TextBlock.Text = Messages.UrlOfIndexServerMustContainMinimumOneCharacter;
                return;
            }
            if (archiveName != _ixServerToEdit?.ArchiveName && _ixServerProvider.ExistsIXServer(archiveName))
            {
                PART_Message_TextBlock.Text = Messages.Message_NameExistsAlready;
                return;
            }

            IXServer = new IXServer(archiveName, url) { UseSsoForLogIn = PART_UseSSO_CheckBox.IsChecked == true };
            if (_ixServerToEdit != null)
            {
                IXServer.LastLoggedInUserCredentials = _ixServerToEdit.LastLoggedInUserCredentials;
                foreach (LoginData userCredentials in _ixServerToEdit.UsersLogInCredentials)
                {
                    IXServer.AddUserCredentials(userCredentials);
                }
            }

            DialogResult = true;
        }
    }
}
