using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Lets the user check files and directories of the file system; OK closes it with DialogResult true.
    /// </summary>
    public class FileSystemBrowserWindow : Window
    {
        private readonly TextBlock _headerTextBlock;

        public FileSystemBrowserWindow()
        {
            Title = Messages.AddFileOrDirectory;
            Width = 500;
            Height = 550;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            _headerTextBlock = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) };
            FileSystemExplorerCtrl = new FileSystemExplorerControl();
            Content = DialogContent.CreateLayout(_headerTextBlock, FileSystemExplorerCtrl, DialogContent.CreateOkCancelButtons(this));
        }

        public IBusinessLayer BusinessLayer { get; set; }

        public string Header
        {
            get { return _headerTextBlock.Text; }
            set { _headerTextBlock.Text = value; }
        }

        public FileSystemExplorerControl FileSystemExplorerCtrl { get; private set; }
    }
}
