using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// A file or directory of the file system; the sub entries of a directory are loaded when it is expanded
    /// (or filled by the caller, e.g. for droped directories).
    /// </summary>
    public class FileSystemEntryViewModel : INotifyPropertyChanged
    {
        private bool _isChecked;
        private bool _isExpanded;
        private bool _areSubEntriesLoaded;

        public FileSystemEntryViewModel()
        {
            SubEntries = new ObservableCollection<FileSystemEntryViewModel>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }

        public string Path { get; set; }

        public ObservableCollection<FileSystemEntryViewModel> SubEntries { get; private set; }

        public bool IsDirectory
        {
            get { return !string.IsNullOrEmpty(Path) && Directory.Exists(Path); }
        }

        /// <summary>
        /// Whether the entry is chosen to be loaded into the archive.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    OnPropertyChanged(nameof(IsChecked));
                }
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    if (value)
                    {
                        // Sub entries are read one level ahead, so that the tree knows which of them can be expanded.
                        LoadSubEntries(false);
                        foreach (FileSystemEntryViewModel subEntry in SubEntries)
                        {
                            subEntry.LoadSubEntries(false);
                        }
                    }
                    OnPropertyChanged(nameof(IsExpanded));
                }
            }
        }

        /// <summary>
        /// Whether only directories are shown as sub entries.
        /// </summary>
        public bool ShowOnlyDirectories { get; set; }

        /// <summary>
        /// Creates the entry of the given path with all its sub entries read from disk.
        /// </summary>
        public static FileSystemEntryViewModel FromPath(string path, bool withFiles)
        {
            var entry = new FileSystemEntryViewModel { Name = GetName(path), Path = path, ShowOnlyDirectories = !withFiles };
            if (entry.IsDirectory)
            {
                entry.LoadSubEntries(true);
            }
            return entry;
        }

        /// <summary>
        /// Reads the sub entries of the directory; recursive loads the whole tree.
        /// </summary>
        public void LoadSubEntries(bool recursive)
        {
            if (_areSubEntriesLoaded || !IsDirectory)
            {
                return;
            }

            _areSubEntriesLoaded = true;
            SubEntries.Clear();
            try
            {
                var paths = Directory.GetDirectories(Path).OrderBy(p => p, StringComparer.CurrentCultureIgnoreCase).ToList();
                if (!ShowOnlyDirectories)
                {
                    paths.AddRange(Directory.GetFiles(Path).OrderBy(p => p, StringComparer.CurrentCultureIgnoreCase));
                }

                foreach (string path in paths)
                {
                    var subEntry = new FileSystemEntryViewModel { Name = GetName(path), Path = path, ShowOnlyDirectories = ShowOnlyDirectories };
                    if (recursive)
                    {
                        subEntry.LoadSubEntries(true);
                    }
                    SubEntries.Add(subEntry);
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Directories without read access show no sub entries.
            }
            catch (IOException)
            {
                // Directories that vanished or drives that are not ready show no sub entries.
            }
        }

        private static string GetName(string path)
        {
            string name = System.IO.Path.GetFileName(path.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar));
            return string.IsNullOrEmpty(name) ? path : name;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
