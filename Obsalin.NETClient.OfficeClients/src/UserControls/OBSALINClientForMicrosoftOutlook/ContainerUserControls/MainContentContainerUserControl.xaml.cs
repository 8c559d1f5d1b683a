using System.Windows;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Interfaces;

namespace Obsalin.NETClient.OfficeClients.UserControls.OBSALINClientForMicrosoftOutlook.ContainerUserControls
{
    /// <summary>
    /// The view of the OBSALIN folder in Outlook: the client's main pane, or a message where the folder can't show it.
    /// </summary>
    public partial class MainContentContainerUserControl : IPresentationLayerControl
    {
        public MainContentContainerUserControl()
        {
            InitializeComponent();
        }

        public IPresentationLayerControlUnit PresentationLayerControlUnit
        {
            set { PART_NavigationBar.PresentationLayerControlUnit = value; }
        }

        /// <summary>
        /// Shows the message in place of the main pane.
        /// </summary>
        public void ShowMessage(string title, string message)
        {
            PART_MessageTitle_TextBlock.Text = title;
            PART_Message_TextBlock.Text = message;
            PART_Message_Panel.Visibility = Visibility.Visible;
            PART_NavigationBar.Visibility = Visibility.Collapsed;
        }

        void IPresentationLayerControl.Focus()
        {
            ((IPresentationLayerControl)PART_NavigationBar).Focus();
        }
    }
}
