using System;
using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Manages the versions of a document; OK stores the changes. Opened modal or not.
    /// </summary>
    public class DocumentVersionsManagementWindow : Window, IDisposable
    {
        public DocumentVersionsManagementWindow()
        {
            Title = Messages.DocumentVersionsManagement;
            Width = 650;
            Height = 400;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            DocVersionsManagementControl = new DocumentVersionsManagementControl();
            Content = DialogContent.CreateLayout(null, DocVersionsManagementControl, DialogContent.CreateOkCancelButtons(this, () =>
            {
                if (DocVersionsManagementControl.DocumentVersionsManagementViewModel != null)
                {
                    DocVersionsManagementControl.DocumentVersionsManagementViewModel.SaveChanges();
                }
                IsClosedByOk = true;
                return true;
            }));
        }

        public DocumentVersionsManagementControl DocVersionsManagementControl { get; private set; }

        /// <summary>
        /// Whether the window was closed with OK (the changes are stored then).
        /// </summary>
        public bool IsClosedByOk { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            DocVersionsManagementControl.DocumentVersionsManagementViewModel = null;
            IsDisposed = true;
        }
    }
}
