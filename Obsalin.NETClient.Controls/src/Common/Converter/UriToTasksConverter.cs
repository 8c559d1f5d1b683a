/*
 * Turns one dropped web address into at most one task that adds a downloaded copy to a fixed
 * archive folder. Convert downloads the resource synchronously, inside the binding call, into a
 * new subdirectory of the application's temporary files directory. It then creates an
 * AddFileSystemEntryToArchiveTask for the file with the document mask from the options. Any
 * failure along the way is logged, and the result is then an empty collection instead of an
 * exception.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Data;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Controls.Common.Tasks;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    /// <summary>
    /// Turns a droped web address into a task that archives what it points to: the resource is downloaded into the
    /// temporary directory of the application and added to the archive folder as a file.
    /// </summary>
    [ValueConversion(typeof(Uri), typeof(ObservableCollection<ITask>))]
    public class UriToTasksConverter : IValueConverter
    {
        public UriToTasksConverter(IBusinessLayer businessLayer, int parentFolderToAddSystemEntries)
        {
            BusinessLayer = businessLayer ?? throw new ArgumentNullException(nameof(businessLayer));
            if (parentFolderToAddSystemEntries < 1)
            {
                throw new ArgumentException("Given id of destination archive folder is invalid. Id must be greater or equal 1.");
            }

            FolderIdToAddSystemEntriesTo = parentFolderToAddSystemEntries;
        }

        public IBusinessLayer BusinessLayer { get; private set; }

        public int FolderIdToAddSystemEntriesTo { get; private set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var tasks = new ObservableCollection<ITask>();
            var uri = value as Uri;
            if (uri == null)
            {
                return tasks;
            }

            try
            {
                // Each call gets a new directory named by a GUID in N format (32 hex digits, no
                // hyphens), which keeps files with the same name from different drops apart.
                string directory = Path.Combine(BusinessLayer.DataBase.ApplicationTempFilesDirectory, Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(directory);

                string fileName = Path.GetFileName(uri.LocalPath);
                if (string.IsNullOrEmpty(fileName))
                {
                    // An address with no file name in its path, such as a bare host address, gets
                    // the host name plus .html as its file name.
                    fileName = uri.Host + ".html";
                }
                char[] invalidChars = Path.GetInvalidFileNameChars();
                // Each character that is not allowed in file names is replaced by an underscore.
                fileName = new string(fileName.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());

                string file = Path.Combine(directory, fileName);
                using (var webClient = new WebClient())
                {
                    webClient.DownloadFile(uri, file);
                }

                var options = BusinessLayer.OptionsServices != null ? BusinessLayer.OptionsServices.OptionValue : null;
                int documentDocMaskId = options != null && options.DefaultDocumentDocMask != null ? options.DefaultDocumentDocMask.id : -1;
                // The folder mask id is -1 here; the document mask id is -1 when the options or
                // their default document mask are missing.
                tasks.Add(new AddFileSystemEntryToArchiveTask(file, FolderIdToAddSystemEntriesTo, -1, documentDocMaskId, BusinessLayer)
                {
                    Name = string.Format(Messages.AddFileToArchive, fileName)
                });
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller gets the empty
                // collection.
                this.LogError("Loading the droped web address " + uri + " failed.", ex);
            }

            return tasks;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
