/*
 * Turns a data object carrying a FileDrop file list into a collection of tasks that add those
 * paths to one archive folder. Convert reads the path list. CreateTasksFor turns each existing
 * directory into a recursive FileSystemEntryViewModel tree and each existing non-.ecd file into a
 * single entry. It then hands the collected entries to
 * FileSystemEntryViewModelToAddFileSystemEntryTaskConverter, along with the business layer and
 * folder id stored by the constructor. Errors at each stage are logged and not rethrown, so a
 * failing entry or stage is left out of the result.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.StaticData;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    [ValueConversion(typeof(IDataObject), typeof(ObservableCollection<ITask>))]
    public class DataObjectToTaskConverter : IValueConverter
    {
        #region Constructors

        /// <summary>
        /// Both arguments are checked eagerly. A null business layer throws ArgumentNullException,
        /// and a folder id below 1 (for example 0, or the property's initializer of -1) throws
        /// ArgumentException. A new instance therefore starts with a layer and a positive folder
        /// id.
        /// </summary>
        public DataObjectToTaskConverter(IBusinessLayer businessLayer, int parentFolderToAddSystemEntries)
        {
            if (businessLayer == null)
                throw new ArgumentNullException(nameof(businessLayer));

            if (parentFolderToAddSystemEntries < 1)
                throw new ArgumentException("Given id of destination archive folder is invalid. Id must be greater or equal 1.");

            BusinessLayer = businessLayer;

            FolderIdToAddSystemEntriesTo = parentFolderToAddSystemEntries;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null when the value is not an IDataObject and when task creation throws. A data
        /// object without a file list yields an empty collection instead.
        /// </summary>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ObservableCollection<ITask> tasks = null;

            if (value is IDataObject)
            {
                try
                {
                    tasks = GetTasksFromDataObject(value as IDataObject);
                }
                catch (Exception ex)
                {
                    this.LogError("While converting data from an instance of class that implements IDataObject into an collection of tasks an error has occured.", ex);
                }
            }

            return tasks;
        }

        /// <summary>
        /// Only one-way conversion is provided; converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Destination folder id handed to the task converter; the -1 initializer is replaced by
        /// the constructor's validated value.
        /// </summary>
        protected int FolderIdToAddSystemEntriesTo { get; set; } = -1;

        protected IBusinessLayer BusinessLayer { get; set; }

        /// <summary>
        /// Shortcut to the business layer's database; null when no business layer is set.
        /// </summary>
        protected IDataBase DataBase
        {
            get
            {
                if (BusinessLayer == null)
                    return null;

                return BusinessLayer.DataBase;
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// A null data object, a missing or empty FileDrop list, or an error while reading it all
        /// leave the empty collection created first as the result.
        /// </summary>
        private ObservableCollection<ITask> GetTasksFromDataObject(IDataObject dataObject)
        {
            ObservableCollection<ITask> tasks = new ObservableCollection<ITask>();

            if (dataObject != null)
            {
                try
                {
                    // With autoConvert false, only data stored in the FileDrop format itself is
                    // returned. The as-cast yields null for any other payload type, which is
                    // handled like having no files.
                    var files = dataObject.GetData(System.Windows.Forms.DataFormats.FileDrop, false) as String[];
                    if (files != null && files.Length > 0)
                    {
                        tasks = CreateTasksFor(files);
                    }
                }
                catch (Exception ex)
                {
                    this.LogError("While loading file paths from an instance of class that implements IDataObject an error has occured.", ex);
                }
            }

            return tasks;
        }

        private ObservableCollection<ITask> CreateTasksFor(string[] filePaths)
        {
            // The inner converter is built per call, so it uses the business layer and destination
            // folder id held at that moment.
            var fileSysEntriesViewModelToTasksConverter = new FileSystemEntryViewModelToAddFileSystemEntryTaskConverter(BusinessLayer, FolderIdToAddSystemEntriesTo);
            ObservableCollection<ITask> tasks = new ObservableCollection<ITask>();

            var fileSystemEntries = new ObservableCollection<FileSystemEntryViewModel>();
            // Each path is sorted into directory or plain file; null, empty or no longer existing
            // paths are skipped without logging.
            if (filePaths != null && filePaths.Length != 0)
            {
                foreach (string filePath in filePaths)
                {
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        if (Directory.Exists(filePath))
                        {
                            FileSystemEntryViewModel directoryFileSystemEntryViewModel = null;

                            // Any exception from the whole recursive load lands in this catch,
                            // including one raised while enumerating a nested subdirectory. The
                            // variable then stays null and the dropped directory is omitted
                            // entirely rather than added in part.
                            DispatcherHelper.CheckInvokeOnUI(() =>
                            {
                                try
                                {
                                    directoryFileSystemEntryViewModel = LoadFileSystemEntryViewModelFromDirectory(null, filePath);
                                }
                                catch (Exception exc)
                                {
                                    this.LogError("An unexpected error has occured.", exc);
                                }
                            });

                            if (directoryFileSystemEntryViewModel != null)
                            {
                                fileSystemEntries.Add(directoryFileSystemEntryViewModel);
                            }
                        }
                        else if (File.Exists(filePath))
                        {
                            string extension = Path.GetExtension(filePath);
                            // The extension comparison ignores case, so report.ecd and REPORT.ECD
                            // are both excluded. The check applies only to files dropped directly,
                            // not to files found inside dropped directories.
                            bool isNotEcdFile = string.IsNullOrEmpty(extension) || string.Compare(extension, ".ecd", true) != 0;
                            if (isNotEcdFile)
                            {
                                FileSystemEntryViewModel fileSystemEntryViewModel = null;

                                DispatcherHelper.CheckInvokeOnUI(() =>
                                {
                                    try
                                    {
                                        // A dropped file becomes a leaf entry named after its file
                                        // name, with the full path kept in Path.
                                        fileSystemEntryViewModel = new FileSystemEntryViewModel() { Name = Path.GetFileName(filePath), Path = filePath };
                                    }
                                    catch (Exception exc)
                                    {
                                        this.LogError("An unexpected error has occured.", exc);
                                    }
                                });

                                if (fileSystemEntryViewModel != null)
                                {
                                    fileSystemEntries.Add(fileSystemEntryViewModel);
                                }
                            }
                        }
                    }
                }

                // All collected entries are converted in one call. If that converter throws, the
                // empty collection created above is returned; if it returns anything other than
                // ObservableCollection<ITask>, the as-cast makes the result null.
                DispatcherHelper.CheckInvokeOnUI(() =>
                {
                    try
                    {
                        tasks = fileSysEntriesViewModelToTasksConverter.Convert(fileSystemEntries, null, null, CultureInfo.CurrentCulture) as ObservableCollection<ITask>;
                    }
                    catch (Exception exc)
                    {
                        this.LogError("An unexpected error has occured.", exc);
                    }
                });
            }

            return tasks;
        }

        /// <summary>
        /// Builds the tree depth-first. When rootDir is null, a node for the directory itself is
        /// created first; each child that passes the filter is then added under it, and
        /// subdirectories are recursed into with their own node as root. Dropping a folder a that
        /// holds b\c.txt thus yields a -&gt; b -&gt; c.txt. An empty or missing directory path with
        /// no root given returns null.
        /// </summary>
        private FileSystemEntryViewModel LoadFileSystemEntryViewModelFromDirectory(FileSystemEntryViewModel rootDir, string directory)
        {
            if (!string.IsNullOrEmpty(directory) && Directory.Exists(directory))
            {
                if (rootDir == null)
                {
                    DispatcherHelper.CheckInvokeOnUI(() =>
                    {
                        try
                        {
                            rootDir = new FileSystemEntryViewModel() { Name = Path.GetFileName(directory), Path = directory };
                        }
                        catch (Exception exc)
                        {
                            this.LogError("An unexpected error has occured.", exc);
                        }
                    });
                }

                // Only the direct children are enumerated here; deeper levels come from the
                // recursive call below.
                foreach (var directoryEntry in Directory.EnumerateFileSystemEntries(directory))
                {
                    if (directoryEntry != null)
                    {
                        bool isDirectory = Directory.Exists(directoryEntry);

                        // Files are filtered only when a filtering service exists and is active.
                        // Directories bypass the filter so their own contents are still checked
                        // entry by entry.
                        bool isNoFilterIsActive = BusinessLayer == null || BusinessLayer.FoldersAndDocumentsFilteringService == null
                         || !BusinessLayer.FoldersAndDocumentsFilteringService.IsActive;

                        bool isDirectoryOrNoFilterIsActiveOrFileFitsFilterConstraints = isDirectory || isNoFilterIsActive || BusinessLayer.FoldersAndDocumentsFilteringService.Filter(directoryEntry, TypeFilterModes.Files);
                        if (isDirectoryOrNoFilterIsActiveOrFileFitsFilterConstraints)
                        {
                            FileSystemEntryViewModel subEntry = null;

                            DispatcherHelper.CheckInvokeOnUI(() =>
                            {
                                try
                                {
                                    subEntry = new FileSystemEntryViewModel() { Name = Path.GetFileName(directoryEntry), Path = directoryEntry };
                                }
                                catch (Exception exc)
                                {
                                    this.LogError("An unexpected error has occured.", exc);
                                }
                            });

                            if (subEntry != null)
                            {
                                rootDir.SubEntries.Add(subEntry);
                            }

                            // The recursive call fills subEntry.SubEntries in place, so its return
                            // value is not needed here.
                            if (isDirectory)
                            {
                                LoadFileSystemEntryViewModelFromDirectory(subEntry, directoryEntry);
                            }
                        }
                    }
                }
            }

            return rootDir;
        }

        #endregion
    }
}
