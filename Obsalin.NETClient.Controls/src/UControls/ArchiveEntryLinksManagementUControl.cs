using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;

namespace Obsalin.NETClient.Controls.UControls
{
    /// <summary>
    /// Links of an archive entry: the entries selected elsewhere (in the archive tree, a list, ...)
    /// can be added, listed links removed. SaveLinks writes the changes to the archive.
    /// </summary>
    public class ArchiveEntryLinksManagementUControl : UserControl, IDisposable
    {
        private readonly TextBlock _sourceTextBlock = new TextBlock { FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 8) };
        private readonly ListBox _linksListBox = new ListBox { DisplayMemberPath = "Name", SelectionMode = SelectionMode.Extended };

        public ArchiveEntryLinksManagementUControl()
        {
            DestinationLinks = new ObservableCollection<FWSord>();
            OriginallyListOfDestinationLinks = new ObservableCollection<FWSord>();
            _linksListBox.ItemsSource = DestinationLinks;

            CommandBindings.Add(new CommandBinding(WindowCommandsBase.Add, (s, e) => AddSelectedArchiveEntries(),
                (s, e) => e.CanExecute = !IsReadOnly && ArchiveEntriesProvider != null && ArchiveEntriesProvider.GetSelectedSords().Count > 0));
            CommandBindings.Add(new CommandBinding(WindowCommandsBase.Remove, (s, e) => RemoveSelectedLinks(),
                (s, e) => e.CanExecute = !IsReadOnly && _linksListBox.SelectedItems.Count > 0));

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 8, 0, 0) };
            buttons.Children.Add(new Button { Command = WindowCommandsBase.Add, Content = WindowCommandsBase.Add.Text, MinWidth = 80, Margin = new Thickness(0, 0, 8, 0) });
            buttons.Children.Add(new Button { Command = WindowCommandsBase.Remove, Content = WindowCommandsBase.Remove.Text, MinWidth = 80 });

            var panel = new DockPanel();
            DockPanel.SetDock(_sourceTextBlock, Dock.Top);
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(_sourceTextBlock);
            panel.Children.Add(buttons);
            panel.Children.Add(_linksListBox);
            Content = panel;
        }

        public IBusinessLayer BusinessLayer { get; private set; }

        public bool IsReadOnly { get; private set; }

        /// <summary>
        /// Provider of the entries that "add" links to the source entry.
        /// </summary>
        public IArchiveEntriesProvider ArchiveEntriesProvider { get; set; }

        public FWSord SourceLinkArchiveEntry { get; private set; }

        public ObservableCollection<FWSord> DestinationLinks { get; }

        public ObservableCollection<FWSord> OriginallyListOfDestinationLinks { get; }

        /// <summary>
        /// Shows the links of the entry as the archive holds them.
        /// </summary>
        public void Initialize(FWSord sourceLinkArchiveEntry, IArchiveEntriesProvider archiveEntriesProvider, bool isReadOnly, IBusinessLayer businessLayer)
        {
            SourceLinkArchiveEntry = sourceLinkArchiveEntry;
            ArchiveEntriesProvider = archiveEntriesProvider;
            IsReadOnly = isReadOnly;
            BusinessLayer = businessLayer;
            _sourceTextBlock.Text = sourceLinkArchiveEntry.Name;

            DestinationLinks.Clear();
            OriginallyListOfDestinationLinks.Clear();
            foreach (var link in sourceLinkArchiveEntry.Core.linksGoOut ?? new SordLink[0])
            {
                var destination = sourceLinkArchiveEntry.Conn.Content.TryGetSord(link.toId.ToString());
                if (destination == null)
                {
                    continue;
                }
                DestinationLinks.Add(destination);
                OriginallyListOfDestinationLinks.Add(destination);
            }
        }

        /// <summary>
        /// Links the added entries to the source entry and unlinks the removed ones.
        /// </summary>
        public void SaveLinks()
        {
            if (IsReadOnly || SourceLinkArchiveEntry == null)
            {
                return;
            }
            var ix = SourceLinkArchiveEntry.Conn.Ix;
            var sourceId = SourceLinkArchiveEntry.Id.ToString();
            var added = DestinationLinks.Where(d => OriginallyListOfDestinationLinks.All(o => o.Id != d.Id)).Select(d => d.Id.ToString()).ToArray();
            var removed = OriginallyListOfDestinationLinks.Where(o => DestinationLinks.All(d => d.Id != o.Id)).Select(o => o.Id.ToString()).ToArray();
            if (added.Length > 0)
            {
                ix.linkSords(sourceId, added, null);
            }
            if (removed.Length > 0)
            {
                ix.unlinkSords(sourceId, removed, null);
            }
        }

        public void Dispose()
        {
            ArchiveEntriesProvider = null;
        }

        private void AddSelectedArchiveEntries()
        {
            foreach (var sord in ArchiveEntriesProvider.GetSelectedSords())
            {
                if (sord.Id != SourceLinkArchiveEntry.Id && DestinationLinks.All(d => d.Id != sord.Id))
                {
                    DestinationLinks.Add(sord);
                }
            }
        }

        private void RemoveSelectedLinks()
        {
            foreach (var sord in _linksListBox.SelectedItems.Cast<FWSord>().ToList())
            {
                DestinationLinks.Remove(sord);
            }
        }
    }
}
