/*
 * Builds a tree of roots for browsing: the desktop, the documents folder and every ready drive,
 * each with one level of sub entries read from disk. TypeFilterMode decides whether files appear
 * beside directories, and each change rebuilds the whole tree. SelectedEntries walks the tree for
 * checked entries, stopping at each checked one, and rereads each of them from disk with its full
 * sub tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// Browses the file system (drives and the user's folders) to choose files and directories.
    /// </summary>
    public class FileSystemExplorerViewModel
    {
        /// <summary>
        /// With this default files are shown, because only View and Storage hide them.
        /// </summary>
        private TypeFilterModes _typeFilterMode = TypeFilterModes.DirectoriesAndFiles;

        public FileSystemExplorerViewModel(IBusinessLayer businessLayer)
        {
            BusinessLayer = businessLayer;
            RootEntries = new ObservableCollection<FileSystemEntryViewModel>();
            LoadRootEntries();
        }

        public IBusinessLayer BusinessLayer { get; private set; }

        public ObservableCollection<FileSystemEntryViewModel> RootEntries { get; private set; }

        /// <summary>
        /// Whether files are shown beside the directories.
        /// </summary>
        public TypeFilterModes TypeFilterMode
        {
            get { return _typeFilterMode; }
            set
            {
                _typeFilterMode = value;
                // The tree is rebuilt on every set, even with the same value, so all checks and
                // expansions are lost.
                LoadRootEntries();
            }
        }

        /// <summary>
        /// The checked entries (an entry under a checked directory is not listed again), each with its whole sub tree read from disk.
        /// </summary>
        public IEnumerable<FileSystemEntryViewModel> SelectedEntries
        {
            get
            {
                var selected = new List<FileSystemEntryViewModel>();
                CollectChecked(RootEntries, selected);
                // Every read of this property walks the tree again and rereads each chosen path
                // recursively, so the result reflects the disk at the time of the call, not the
                // loaded tree.
                return selected.Select(e => FileSystemEntryViewModel.FromPath(e.Path, ShowFiles)).ToList();
            }
        }

        private bool ShowFiles
        {
            // Example: DirectoriesAndFiles gives true, while View or Storage gives false.
            get { return TypeFilterMode != TypeFilterModes.View && TypeFilterMode != TypeFilterModes.Storage; }
        }

        private static void CollectChecked(IEnumerable<FileSystemEntryViewModel> entries, List<FileSystemEntryViewModel> selected)
        {
            foreach (FileSystemEntryViewModel entry in entries)
            {
                // A checked entry stands for its whole sub tree, so its children are not visited.
                // Below unchecked entries, only sub entries already loaded are searched.
                if (entry.IsChecked)
                {
                    selected.Add(entry);
                }
                else
                {
                    CollectChecked(entry.SubEntries, selected);
                }
            }
        }

        private void LoadRootEntries()
        {
            RootEntries.Clear();
            var roots = new List<string>
            {
                Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
            };
            // Drives that are not ready are dropped before their root directory is read.
            roots.AddRange(DriveInfo.GetDrives().Where(d => d.IsReady).Select(d => d.RootDirectory.FullName));

            // GetFolderPath returns an empty string for a folder that is not available, so such
            // roots and missing ones are dropped. Distinct compares exact strings, so it removes
            // only duplicates spelled the same way.
            foreach (string root in roots.Where(r => !string.IsNullOrEmpty(r) && Directory.Exists(r)).Distinct())
            {
                // The full path is used as the name, so roots show as their whole path.
                var entry = new FileSystemEntryViewModel { Name = root, Path = root, ShowOnlyDirectories = !ShowFiles };
                // Only the first level is read here; deeper levels are read when an entry is
                // expanded.
                entry.LoadSubEntries(false);
                RootEntries.Add(entry);
            }
        }
    }
}
