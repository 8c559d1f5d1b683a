using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Asks for the password of an encryption set (key cycle), to encrypt or decrypt a document.
    /// </summary>
    public class EncryptionDocumentWindow : Window
    {
        private readonly PasswordBox _passwordBox;

        public EncryptionDocumentWindow(FWConnection connection, string title, string header, string message, int encryptionSet)
            : this(connection, title, header, message, new EncryptionCycle(encryptionSet, encryptionSet.ToString()))
        {
        }

        public EncryptionDocumentWindow(FWConnection connection, string title, string header, string message, EncryptionCycle encryptionCycle)
        {
            Connection = connection;
            EncryptionCycle = encryptionCycle;
            Title = title;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            _passwordBox = new PasswordBox { Width = 300, Margin = new Thickness(0, 8, 0, 0) };

            var content = new StackPanel();
            content.Children.Add(new TextBlock { Text = header, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 6) });
            content.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 400 });
            content.Children.Add(_passwordBox);

            Content = DialogContent.CreateLayout(null, content, DialogContent.CreateOkCancelButtons(this, () => _passwordBox.Password.Length > 0));
            Loaded += (s, e) => _passwordBox.Focus();
        }

        public IBusinessLayer BusinessLayer { get; set; }

        /// <summary>
        /// The connection to the index server whose encryption set the password belongs to.
        /// </summary>
        public FWConnection Connection { get; private set; }

        public EncryptionCycle EncryptionCycle { get; private set; }

        /// <summary>
        /// The password entered (plain text).
        /// </summary>
        public string Password
        {
            get { return _passwordBox.Password; }
        }
    }
}
