/*
 * Builds trees of AddFileSystemEntryToArchiveTask objects from file system entry view models for a
 * one-way binding. The constructor fixes the business layer and the id of the target archive
 * folder. Convert reads the default folder and document mask ids from the options once and hands
 * them to the recursive CreateTask. CreateTask makes one task for each entry that has a path and
 * nests tasks for its sub entries. Top-level tasks target the fixed folder id, nested ones -1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Controls.Common.Tasks;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    /// <summary>
    /// Turns file system entries into tasks that add them to an archive folder: one task an entry; the tasks of the
    /// sub entries of a directory are sub tasks of the directory's task and go into the folder it creates.
    /// </summary>
    [ValueConversion(typeof(IEnumerable<FileSystemEntryViewModel>), typeof(ObservableCollection<ITask>))]
    public class FileSystemEntryViewModelToAddFileSystemEntryTaskConverter : IValueConverter
    {
        public FileSystemEntryViewModelToAddFileSystemEntryTaskConverter(IBusinessLayer businessLayer, int parentFolderToAddSystemEntries)
        {
            if (businessLayer == null)
            {
                throw new ArgumentNullException(nameof(businessLayer));
            }

            // Folder ids below 1 are rejected here, so top-level tasks always get a positive
            // folder id, while nested tasks use -1.
            if (parentFolderToAddSystemEntries < 1)
            {
                throw new ArgumentException("Given id of destination archive folder is invalid. Id must be greater or equal 1.");
            }

            BusinessLayer = businessLayer;
            FolderIdToAddSystemEntriesTo = parentFolderToAddSystemEntries;
        }

        public IBusinessLayer BusinessLayer { get; private set; }

        public int FolderIdToAddSystemEntriesTo { get; private set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var tasks = new ObservableCollection<ITask>();
            var entries = value as IEnumerable<FileSystemEntryViewModel>;
            if (entries == null)
            {
                return tasks;
            }

            // Missing option services, options or default masks leave a mask id at -1. For
            // example, with no default structure mask set, folderDocMaskId is -1 while
            // documentDocMaskId can still hold a real id.
            var options = BusinessLayer.OptionsServices != null ? BusinessLayer.OptionsServices.OptionValue : null;
            int folderDocMaskId = options != null && options.DefaultStructureDocMask != null ? options.DefaultStructureDocMask.id : -1;
            int documentDocMaskId = options != null && options.DefaultDocumentDocMask != null ? options.DefaultDocumentDocMask.id : -1;

            foreach (FileSystemEntryViewModel entry in entries)
            {
                // Entries that are null or have no path get no task; sub entries follow the same
                // rule below.
                if (entry != null && !string.IsNullOrEmpty(entry.Path))
                {
                    tasks.Add(CreateTask(entry, FolderIdToAddSystemEntriesTo, null, folderDocMaskId, documentDocMaskId));
                }
            }

            return tasks;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private AddFileSystemEntryToArchiveTask CreateTask(FileSystemEntryViewModel entry, int parentFolderId, ITask parentTask, int folderDocMaskId, int documentDocMaskId)
        {
            // Name fills the localized template with the entry name; ParentTask links the task to
            // the task that creates its folder, and is null at the top level.
            var task = new AddFileSystemEntryToArchiveTask(entry.Path, parentFolderId, folderDocMaskId, documentDocMaskId, BusinessLayer)
            {
                Name = string.Format(Messages.AddFileToArchive, entry.Name),
                ParentTask = parentTask
            };

            // The recursion follows sub entries to any depth, and each level passes on the same
            // mask ids.
            foreach (FileSystemEntryViewModel subEntry in entry.SubEntries)
            {
                if (subEntry != null && !string.IsNullOrEmpty(subEntry.Path))
                {
                    // -1: the task takes the id of the folder its parent task has created.
                    task.SubTasks.Add(CreateTask(subEntry, -1, task, folderDocMaskId, documentDocMaskId));
                }
            }

            return task;
        }
    }
}
