using System.Windows.Controls;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.UControls
{
    /// <summary>
    /// Asks for the name of the copy of an archive entry.
    /// </summary>
    public class CopyArchiveEntrySettingsQueryUControl : UserControl
    {
        public CopyArchiveEntrySettingsQueryUControl()
        {
            PART_ArchiveEntryToCopyNameTxtBox = new TextBox { MinWidth = 250 };
            var panel = new StackPanel { Margin = new System.Windows.Thickness(8) };
            panel.Children.Add(new TextBlock { Text = Messages.Name });
            panel.Children.Add(PART_ArchiveEntryToCopyNameTxtBox);
            Content = panel;
        }

        public IBusinessLayer BusinessLayer { get; set; }

        public TextBox PART_ArchiveEntryToCopyNameTxtBox { get; }

        public string ArchiveEntryToCopyName
        {
            get { return PART_ArchiveEntryToCopyNameTxtBox.Text; }
            set { PART_ArchiveEntryToCopyNameTxtBox.Text = value; }
        }
    }
}
