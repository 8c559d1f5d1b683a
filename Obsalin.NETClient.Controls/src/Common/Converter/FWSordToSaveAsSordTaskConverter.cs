/*
 * Builds a tree of SaveAsSordTask objects from a sequence of archive entries for a one-way
 * binding. Convert makes one top-level task for each non-null entry, aimed at the directory given
 * to the constructor. CreateTask recurses into folders, so each child that is not deleted becomes
 * a sub task linked back through ParentTask. The options from the binding parameter and the
 * business layer are shared by every task in the tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Controls.Common.Tasks;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    /// <summary>
    /// Turns archive entries into tasks that save them into a directory (parameter: the <see cref="SaveEntryAsOptions"/>);
    /// the entries of a folder become sub tasks of the folder's task.
    /// </summary>
    [ValueConversion(typeof(IEnumerable<FWSord>), typeof(ObservableCollection<ITask>))]
    public class FWSordToSaveAsSordTaskConverter : IValueConverter
    {
        /// <param name="destinationDirectory">The directory the entries are saved into.</param>
        /// <param name="nameOfSavedEntry">The name of the saved file when one document is saved; null keeps the names of the entries.</param>
        public FWSordToSaveAsSordTaskConverter(string destinationDirectory, string nameOfSavedEntry, IBusinessLayer businessLayer)
        {
            // The directory and the business layer must be given; the file name may be null.
            DestinationDirectory = destinationDirectory ?? throw new ArgumentNullException(nameof(destinationDirectory));
            NameOfSavedEntry = nameOfSavedEntry;
            BusinessLayer = businessLayer ?? throw new ArgumentNullException(nameof(businessLayer));
        }

        public string DestinationDirectory { get; private set; }

        public string NameOfSavedEntry { get; private set; }

        public IBusinessLayer BusinessLayer { get; private set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var tasks = new ObservableCollection<ITask>();
            var sords = value as IEnumerable<FWSord>;
            if (sords == null)
            {
                return tasks;
            }

            // A parameter that is not a SaveEntryAsOptions value, null included, falls back to
            // SaveEntryAsOptions.None.
            var options = parameter is SaveEntryAsOptions ? (SaveEntryAsOptions)parameter : SaveEntryAsOptions.None;
            // Nulls are dropped first, so the count below covers real entries only. For example,
            // with one entry the chosen name is passed on; with two or more entries null is
            // passed, so each task keeps the name of its own entry.
            List<FWSord> entries = sords.Where(s => s != null).ToList();
            foreach (FWSord sord in entries)
            {
                tasks.Add(CreateTask(sord, DestinationDirectory, entries.Count == 1 ? NameOfSavedEntry : null, options, null));
            }
            return tasks;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private SaveAsSordTask CreateTask(FWSord sord, string directory, string name, SaveEntryAsOptions options, ITask parentTask)
        {
            var task = new SaveAsSordTask(sord, directory, name, options, BusinessLayer) { ParentTask = parentTask };

            var folder = sord as FWFolder;
            if (folder != null)
            {
                // Deleted children and null children are skipped, so they get no sub task.
                foreach (FWSord child in folder.Children.Where(c => c != null && !c.Core.deleted))
                {
                    // Children get a null directory and a null name, so neither the destination
                    // directory nor the chosen file name is handed down; only the options and the
                    // parent link are.
                    task.SubTasks.Add(CreateTask(child, null, null, options, task));
                }
            }
            return task;
        }
    }
}
