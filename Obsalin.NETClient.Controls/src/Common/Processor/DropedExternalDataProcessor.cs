/*
 * Turns data dropped or pasted onto an archive folder into archiving tasks, which then run in a
 * task management window. BeginLoadingDataIntoArchive checks its input and the license and raises
 * LoadingDataIntoArchive so subscribers may cancel. It then looks at the formats in the
 * IDataObject and passes the drop to one HandleDroped method. Each handler builds an
 * IValueConverter and starts a delegate with BeginInvoke, so conversion runs on a pool thread
 * behind a progress window. LoadingTasksAsyncCallBack receives the result and shows the task
 * window on the UI thread. Unsupported drops, empty results, cancellations and conversion errors
 * all end in a LoadingDataIntoArchiveFinished event.
 */
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Validator.License;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Converter;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.Licensing.Exceptions;
using Obsalin.NETClient.StaticData;
using MAPIFolder = Microsoft.Office.Interop.Outlook.MAPIFolder;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

namespace Obsalin.NETClient.Controls.Common.Processor
{
    /// <summary>
    /// Keeps no per-drop state in fields; the destination folder and its path for each drop travel
    /// through the delegate arguments and the returned tuple.
    /// </summary>
    public class DropedExternalDataProcessor : IDisposable
    {
        #region Constructors...

        /// <summary>
        /// The business layer is needed for licensing, path lookup, mail options and the task
        /// window, so it is required here; Dispose later sets it to null.
        /// </summary>
        public DropedExternalDataProcessor(IBusinessLayer businessLayer)
        {
            if (businessLayer == null)
                throw new ArgumentNullException(nameof(businessLayer));

            BusinessLayer = businessLayer;
        }

        #endregion

        #region Eventhandler...

        /// <summary>
        /// Raised through the UI dispatcher before any data format is inspected. A subscriber sets
        /// Cancel on the event args to stop processing, and the drop then ends with a finished
        /// event built from the (null, true) constructor.
        /// </summary>
        public event EventHandler<ArchivingDropedDataRoutedEventArgs> LoadingDataIntoArchive;

        /// <summary>
        /// Raised through the UI dispatcher when a drop has been handled. It carries the
        /// destination folder, its path and the created entries, or the exception that stopped
        /// processing.
        /// </summary>
        public event EventHandler<ArchivingDropedDataCompletedRoutedEventArgs> LoadingDataIntoArchiveFinished;

        #endregion

        #region Common methods...

        /// <summary>
        /// Standard dispose pattern; the finalizer call is suppressed because Dispose(true) has
        /// already done the work.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Entry point for a drop on a tree node. Core is cast to FWFolder, so a Core of another
        /// type gives null and the internal method throws ArgumentNullException. The node's own
        /// Path is passed on, so no path lookup is needed later.
        /// </summary>
        public virtual void BeginLoadingDataIntoArchive(ArchiveEntryFolderViewModel archiveDestinationFolder,
            IDataObject dataObject, bool comesDragAndDropedDataFromCopyPaste = false)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().FullName);

            if (archiveDestinationFolder == null)
                throw new ArgumentNullException(nameof(archiveDestinationFolder));

            BeginLoadingDataIntoArchiveInternal((archiveDestinationFolder.Core as FWFolder), dataObject, archiveDestinationFolder.Path, comesDragAndDropedDataFromCopyPaste);
        }

        /// <summary>
        /// Entry point when only the folder is known. An empty path makes the internal method look
        /// the path up through DocumentServices after the start event. This overload leaves the
        /// disposed check to the internal method.
        /// </summary>
        public virtual void BeginLoadingDataIntoArchive(FWFolder destinationFolder,
            IDataObject dataObject, bool comesDragAndDropedDataFromCopyPaste = false)
        {
            BeginLoadingDataIntoArchiveInternal(destinationFolder, dataObject, string.Empty, comesDragAndDropedDataFromCopyPaste);
        }

        protected virtual void BeginLoadingDataIntoArchiveInternal(FWFolder destinationFolder, IDataObject dataObject, string pathToDestinationFolder, bool comesDragAndDropedDataFromCopyPaste)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().FullName);

            if (destinationFolder == null)
                throw new ArgumentNullException(nameof(destinationFolder));
            // A folder Id of 0 or below is rejected before the license check and before any event
            // is raised.
            if (destinationFolder.Id < 1)
                throw new ArgumentException("Loading droped data into archive failed. Id of destination folder for droped data is invalid. Id must be greater than 0.");

            if (dataObject == null)
                throw new ArgumentNullException(nameof(dataObject));

            if (BusinessLayer == null)
                throw new InvalidOperationException("Loading droped data into archive failed. Reference to business layer is null.");

            //LICENSING PART....
            bool isLicenseValid = true;
            // Without a license manager, validation is skipped and loading goes ahead. Only a
            // LicenseException marks the license as invalid; any other exception from the
            // validator leaves this method. When the license is invalid the method returns without
            // raising either event, and the reason is only logged.
            if (BusinessLayer.LicenseManager != null)
            {
                try
                {
                    var licenseValidator = BusinessLayer.LicenseManager.GetLicenseValidator<IDropedExternalDataProcessorLicenseValidator>();
                    if (licenseValidator != null)
                        licenseValidator.Validate(dataObject, this.BusinessLayer);
                }
                catch (LicenseException exc)
                {
                    isLicenseValid = false;
                    this.LogInfo($"License validation result: {exc.Message}", exc);
                }
            }
            //LICENSING PART....
            if (isLicenseValid)
            {
                // Cancel is read right after the handlers have run. A handler that throws is
                // logged by the invoker and does not cancel the drop.
                ArchivingDropedDataRoutedEventArgs eventArgs = new ArchivingDropedDataRoutedEventArgs(destinationFolder, dataObject);
                this.OnLoadingDataIntoArchive(eventArgs);
                if (!eventArgs.Cancel)
                {
                    // The path is looked up only when the caller gave none. Formats are then
                    // tested in a fixed order: FileDrop, then UniformResourceLocator, then
                    // FileGroupDescriptorW. Data that offers several formats, e.g. files plus a
                    // URL, is handled as files only.
                    if (string.IsNullOrEmpty(pathToDestinationFolder))
                        pathToDestinationFolder = this.BusinessLayer.DocumentServices.GetFromSordGoToPathWithSectionIds(destinationFolder);

                    //FILES DROPED...
                    if (dataObject.GetDataPresent(DataFormats.FileDrop))
                        this.HandleDropedFiles(dataObject, destinationFolder, pathToDestinationFolder);
                    //FILES DROPED...

                    //OBJECTS DROPED -> URI or MAPIFOlDER...
                    else if (dataObject.GetDataPresent("UniformResourceLocator"))
                    {
                        // A missing payload, or one that is not a MemoryStream, ends with an empty
                        // result instead of an exception.
                        MemoryStream urlStream = dataObject.GetData("UniformResourceLocator") as MemoryStream;
                        if (urlStream == null)
                        {
                            this.OnLoadingDataIntoArchiveFinished(new ArchivingDropedDataCompletedRoutedEventArgs(destinationFolder, pathToDestinationFolder, new List<FWSord>(0), null, false));
                            return;
                        }

                        StreamReader sr = new StreamReader(urlStream, Encoding.Default);
                        // Only the first line is read here, and the null coalescing turns an empty
                        // stream into "". Trailing NUL characters are trimmed because padding in
                        // the stream would make both the prefix test and IsWellFormedUriString
                        // fail.
                        string firstLine = (sr.ReadLine() ?? "").TrimEnd('\0');

                        // Outlook folder (e.g. "Outlook:{2DA93AC2-17B0-47B8-B53C-388BB48F39BC}")...
                        if (firstLine.StartsWith("Outlook:", StringComparison.OrdinalIgnoreCase))
                            this.HandleDropedMAPIFolder(dataObject, destinationFolder, pathToDestinationFolder, comesDragAndDropedDataFromCopyPaste);
                        // Internet media...  
                        else if (Uri.IsWellFormedUriString(firstLine, UriKind.Absolute))
                        {
                            // Only http and https URIs go on to conversion. Another absolute
                            // scheme, such as ftp, or text that is not an absolute URI, ends with
                            // an empty result.
                            Uri sourceUri = new Uri(firstLine, UriKind.Absolute);
                            if (string.Equals(sourceUri.Scheme, "http", StringComparison.OrdinalIgnoreCase) ||
                                string.Equals(sourceUri.Scheme, "https", StringComparison.OrdinalIgnoreCase))
                            {
                                this.HandleDropedUrl(sourceUri, destinationFolder, pathToDestinationFolder, comesDragAndDropedDataFromCopyPaste);
                            }
                            else
                                this.OnLoadingDataIntoArchiveFinished(new ArchivingDropedDataCompletedRoutedEventArgs(destinationFolder, pathToDestinationFolder, new List<FWSord>(0), null, false));
                        }
                        else
                            this.OnLoadingDataIntoArchiveFinished(new ArchivingDropedDataCompletedRoutedEventArgs(destinationFolder, pathToDestinationFolder, new List<FWSord>(0), null, false));
                    }
                    //OBJECTS DROPED -> URI or MAPIFOlDER...

                    //MAILS DROPED...
                    else if (dataObject.GetDataPresent("FileGroupDescriptorW"))
                        this.HandleDropedMails(dataObject, destinationFolder, pathToDestinationFolder, comesDragAndDropedDataFromCopyPaste);
                    //MAILS DROPED...
                    else
                        this.OnLoadingDataIntoArchiveFinished(new ArchivingDropedDataCompletedRoutedEventArgs(destinationFolder, pathToDestinationFolder, new List<FWSord>(0), null, false));
                }
                else
                    this.OnLoadingDataIntoArchiveFinished(new ArchivingDropedDataCompletedRoutedEventArgs(null, true));
            }
        }

        #endregion

        #region Delegates...

        /// <summary>
        /// Each delegate matches one Convert...Async method, so it can be started with BeginInvoke.
        /// The returned tuple carries folder, path and tasks into LoadingTasksAsyncCallBack, which
        /// has no other way to reach them.
        /// </summary>
        protected delegate Tuple<FWFolder, string, ObservableCollection<ITask>> TasksLoaderFromIDataObjectDelegate(IValueConverter converter, object dataObject, FWFolder destinationFolder, string pathToDestinationFolder);
        protected delegate Tuple<FWFolder, string, ObservableCollection<ITask>> TasksLoaderFromMAPIFolderEntryIDsDelegate(IValueConverter converter, string entryIDOfMAPIFolderToArchive, FWFolder destinationFolder, string pathToDestinationFolder);
        protected delegate Tuple<FWFolder, string, ObservableCollection<ITask>> TasksLoaderFromUriDelegate(IValueConverter converter, Uri uri, FWFolder destinationFolder, string pathToDestinationFolder);

        #endregion

        #region Task loader methods...

        /// <summary>
        /// Runs on the pool thread that BeginInvoke chose. ExecuteActionWithProgressWindow runs the
        /// action inline, so tuple is set before the return. An exception from Convert passes on to
        /// EndInvoke in the callback. A result that is not an ObservableCollection&lt;ITask&gt;
        /// gives null tasks, which the callback treats like an empty drop.
        /// </summary>
        protected virtual Tuple<FWFolder, string, ObservableCollection<ITask>> ConvertUriIntoArchivingTasksAsync(IValueConverter converter,
            Uri uri, FWFolder destinationFolder, string pathToDestinationFolder)
        {
            Tuple<FWFolder, string, ObservableCollection<ITask>> tuple = null;
            this.ExecuteActionWithProgressWindow(() =>
            {
                ObservableCollection<ITask> loadedTasks = (converter.Convert(uri, null, null, CultureInfo.CurrentCulture) as ObservableCollection<ITask>);
                tuple = new Tuple<FWFolder, string, ObservableCollection<ITask>>(destinationFolder, pathToDestinationFolder, loadedTasks);
            });
            return tuple;
        }

        /// <summary>
        /// Same pattern as the URI variant, used for both file drops and mail drops. The converter
        /// passed in decides how the IDataObject is read.
        /// </summary>
        protected virtual Tuple<FWFolder, string, ObservableCollection<ITask>> ConvertIDataObjectIntoArchivingTasksAsync(IValueConverter converter,
            object dataObject, FWFolder destinationFolder, string pathToDestinationFolder)
        {
            Tuple<FWFolder, string, ObservableCollection<ITask>> tuple = null;
            this.ExecuteActionWithProgressWindow(() =>
            {
                ObservableCollection<ITask> loadedTasks = (converter.Convert(dataObject, null, null,
                    CultureInfo.CurrentCulture) as ObservableCollection<ITask>);
                tuple = new Tuple<FWFolder, string, ObservableCollection<ITask>>(destinationFolder, pathToDestinationFolder, loadedTasks);
            });
            return tuple;
        }

        /// <summary>
        /// Same pattern, but only the folder's EntryID string is converted. The converter therefore
        /// does not depend on the MAPIFolder COM object, which HandleDropedMAPIFolder releases
        /// right after starting the conversion.
        /// </summary>
        protected virtual Tuple<FWFolder, string, ObservableCollection<ITask>> ConvertMAPIFolderDataIntoArchivingTasksAsync(IValueConverter converter,
            string mapiFolderToArchiveEntryID, FWFolder destinationFolder, string pathToDestinationFolder)
        {
            Tuple<FWFolder, string, ObservableCollection<ITask>> tuple = null;
            this.ExecuteActionWithProgressWindow(() =>
            {
                ObservableCollection<ITask> loadedTasks = (converter.Convert(mapiFolderToArchiveEntryID, null, null,
                    CultureInfo.CurrentCulture) as ObservableCollection<ITask>);
                tuple = new Tuple<FWFolder, string, ObservableCollection<ITask>>(destinationFolder, pathToDestinationFolder, loadedTasks);
            });
            return tuple;
        }

        /// <summary>
        /// Runs on a pool thread when a conversion finishes. AsyncState is the delegate itself,
        /// passed as the last BeginInvoke argument, so exactly one of the three casts matches.
        /// EndInvoke on that delegate returns the tuple or rethrows the conversion error.
        /// </summary>
        protected virtual void LoadingTasksAsyncCallBack(IAsyncResult aResult)
        {
            ObservableCollection<ITask> loadedTasks = null;
            FWFolder destinationArchiveFolderForNewData = null;
            string pathToDestinationFolder = string.Empty;
            try
            {
                var asyncFromIDataObjectDelegate = aResult.AsyncState as TasksLoaderFromIDataObjectDelegate;
                var asyncFromMAPIFolderEntryIDsDelegate = aResult.AsyncState as TasksLoaderFromMAPIFolderEntryIDsDelegate;
                var asyncFromUriDelegate = aResult.AsyncState as TasksLoaderFromUriDelegate;

                Tuple<FWFolder, string, ObservableCollection<ITask>> convertResult = null;
                if (asyncFromIDataObjectDelegate != null)
                    convertResult = asyncFromIDataObjectDelegate.EndInvoke(aResult);
                else if(asyncFromMAPIFolderEntryIDsDelegate != null)
                    convertResult = asyncFromMAPIFolderEntryIDsDelegate.EndInvoke(aResult);
                else if(asyncFromUriDelegate != null)
                    convertResult = asyncFromUriDelegate.EndInvoke(aResult);

                if (convertResult != null)
                {
                    destinationArchiveFolderForNewData = convertResult.Item1;
                    pathToDestinationFolder = convertResult.Item2;
                    loadedTasks = convertResult.Item3;
                }
                
                // When there are no tasks (null, an empty collection or a value of another type),
                // the drop ends like a cancelled one, with the (null, true) arguments.
                if (loadedTasks != null && loadedTasks.Count > 0)
                {
                    // The window must be created on the UI thread. ShowDialog blocks until the
                    // user closes it, so the loop below reads the final state of each task.
                    DispatcherHelper.CheckInvokeOnUI(DispatcherPriority.Background, () =>
                    {
                        try
                        {
                            TaskExecutionMangementWindow win = new TaskExecutionMangementWindow()
                            {
                                BusinessLayer = this.BusinessLayer
                            };
                            win.PART_TaskExecutionManagementControl.TaskManager = new TasksExecutionManager(loadedTasks, this.BusinessLayer);
                            win.Start();
                            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(win);
                            win.ShowDialog();

                            //OK --> Issue OnLoadingDataIntoArchiveFinished event...
                            List<FWSord> createdEntries = new List<FWSord>();
                            // Only tasks in state Done whose result is an FWSord count as created
                            // entries. For example, five tasks with three done, one failed and one
                            // done without an FWSord result report three entries.
                            foreach (ITask task in loadedTasks)
                            {
                                if (task.ExecutionState == ExecutionState.Done && (task.ExecutionResult is FWSord))
                                    createdEntries.Add(task.ExecutionResult as FWSord);
                            }
                            this.OnLoadingDataIntoArchiveFinished(new ArchivingDropedDataCompletedRoutedEventArgs(
                                destinationArchiveFolderForNewData, pathToDestinationFolder, createdEntries, null, false));
                        }
                        catch (Exception exc)
                        {
                            // Errors in the dialog or in collecting results are reported from
                            // here, so the UI part still ends in a finished event that carries the
                            // exception.
                            this.LogError("While loading data into archive an error has occured.", exc);
                            this.OnLoadingDataIntoArchiveFinished(new ArchivingDropedDataCompletedRoutedEventArgs(exc, false));
                        }
                    });
                }
                else
                    this.OnLoadingDataIntoArchiveFinished(new ArchivingDropedDataCompletedRoutedEventArgs(null, true));
            }
            catch (Exception exc)
            {
                // Covers EndInvoke rethrowing a conversion error and failures while dispatching to
                // the UI.
                this.LogError("An unexpected error has occured.", exc);
                this.OnLoadingDataIntoArchiveFinished(new ArchivingDropedDataCompletedRoutedEventArgs(exc, false));
            }
        }

        #endregion

        #region Check for entry type methods...

        /// <summary>
        /// Starts the conversion and returns at once; the result arrives later in
        /// LoadingTasksAsyncCallBack. The converter gets only the folder id, while the folder
        /// object and its path travel with the delegate call.
        /// </summary>
        protected virtual void HandleDropedFiles(IDataObject dataObject, FWFolder destinationArchiveFolder, string pathToDestinationFolder)
        {
            //DATA DROPED IS FILE(S)...
            if (dataObject == null)
                throw new ArgumentNullException(nameof(dataObject));
            if (destinationArchiveFolder == null)
                throw new ArgumentNullException(nameof(destinationArchiveFolder));

            IValueConverter converter = new DataObjectToTaskConverter(this.BusinessLayer, destinationArchiveFolder.Id);
            TasksLoaderFromIDataObjectDelegate asyncConversion = new TasksLoaderFromIDataObjectDelegate(this.ConvertIDataObjectIntoArchivingTasksAsync);
            asyncConversion.BeginInvoke(converter, dataObject, destinationArchiveFolder, pathToDestinationFolder, this.LoadingTasksAsyncCallBack, asyncConversion);
        }

        /// <summary>
        /// Resolves the dropped Outlook folder to a MAPIFolder and converts its EntryID into tasks.
        /// Any exception inside, including from option lookup, is logged and ends in a finished
        /// event, so nothing leaves this method.
        /// </summary>
        protected virtual void HandleDropedMAPIFolder(IDataObject dataObject, FWFolder destinationArchiveFolder, string pathToDestinationFolder, bool comesDragAndDropedDataFromCopyPaste = false)
        {
            //MAPI FOLDER...
            if (dataObject == null)
                throw new ArgumentNullException(nameof(dataObject));
            if (destinationArchiveFolder == null)
                throw new ArgumentNullException(nameof(destinationArchiveFolder));

            MemoryStream urlStream = null;
            StreamReader sr = null;
            MAPIFolder mapiFolderToArchive = null;
            this.LogDebug("Processing dropped MAPI Folder...", null);
            try
            {
                // The stream is fetched from the data object again and read to the end, because
                // the caller has already read past the first line of its own copy.
                urlStream = dataObject.GetData("UniformResourceLocator") as MemoryStream;
                this.LogDebug("Is memory stream with data about mapi folder available: " + (urlStream != null), null);

                // If urlStream is null, the StreamReader constructor throws ArgumentNullException,
                // and the catch turns that into a finished event carrying the exception.
                sr = new StreamReader(urlStream, Encoding.Default);
                this.LogDebug("Reading mapi folder name from memorystrea...", null);
                // Each %20 becomes a space before the lookup, e.g. a%20b becomes a b; other escape
                // sequences are left unchanged.
                string mapiFolderName = sr.ReadToEnd().Replace("%20", " ");
                this.LogDebug("Name of droped MAPI Folder is: " + mapiFolderName, null);

                mapiFolderToArchive = this.BusinessLayer.MailServices.GetMAPIFolderFromPath(mapiFolderName);

                if (mapiFolderToArchive != null)
                {
                    this.LogDebug("Loading reference to corresponding com object of droped mapi folder done successfully...", null);
                    // GetActionsToApplyOnMailsWhileArchiving throws InvalidOperationException when
                    // options are not initialized. Here the catch below handles it, unlike in
                    // HandleDropedMails.
                    ActionsOnArchivedMail actionsToApplyOnMails = this.GetActionsToApplyOnMailsWhileArchiving(comesDragAndDropedDataFromCopyPaste);
                    IValueConverter converter = new MailDataToTasksConverter(this.BusinessLayer, destinationArchiveFolder.Id, actionsToApplyOnMails);
                    // The EntryID is read while the COM object is still alive. The finally block
                    // releases the object as soon as BeginInvoke returns, which may be before the
                    // conversion starts.
                    string mapiFolderToArchiveEntryID = mapiFolderToArchive.EntryID;
                    TasksLoaderFromMAPIFolderEntryIDsDelegate asyncConversion = new TasksLoaderFromMAPIFolderEntryIDsDelegate(this.ConvertMAPIFolderDataIntoArchivingTasksAsync);
                    this.LogDebug("Converting droped mapi folder into processing tasks...", null);
                    this.LogDebug("Droped mapi folder has the entryid: " + mapiFolderToArchiveEntryID, null);
                    asyncConversion.BeginInvoke(converter, mapiFolderToArchiveEntryID, destinationArchiveFolder, pathToDestinationFolder, this.LoadingTasksAsyncCallBack, asyncConversion);
                }
                else
                {
                    this.LogDebug("Loading reference to corresponding com object of droped mapi folder coult not be done. Returned reference is null.", null);
                    this.OnLoadingDataIntoArchiveFinished(new ArchivingDropedDataCompletedRoutedEventArgs(destinationArchiveFolder, pathToDestinationFolder, new List<FWSord>(0), null, false));
                }
            }
            catch (Exception exc)
            {
                this.LogError("While processing drag and droped data an error has occured.", exc);
                this.OnLoadingDataIntoArchiveFinished(new ArchivingDropedDataCompletedRoutedEventArgs(exc, false));
            }
            finally
            {
                // Runs on success and on failure: the reader, the stream and the COM reference are
                // freed on every path through the try.
                if (sr != null)
                    sr.Dispose();
                if (urlStream != null)
                    urlStream.Dispose();
                if (mapiFolderToArchive != null)
                    ComHelper.Release(mapiFolderToArchive);
            }
        }

        /// <summary>
        /// Converts FileGroupDescriptorW drops with MailDataToTasksConverter. The mail actions are
        /// worked out on the calling thread before conversion starts. An InvalidOperationException
        /// from that step leaves BeginLoadingDataIntoArchive, and no finished event is raised.
        /// </summary>
        protected virtual void HandleDropedMails(IDataObject dataObject, FWFolder destinationArchiveFolder, string pathToDestinationFolder, bool comesDragAndDropedDataFromCopyPaste = false)
        {
            //MAIL...
            if (dataObject == null)
                throw new ArgumentNullException(nameof(dataObject));
            if (destinationArchiveFolder == null)
                throw new ArgumentNullException(nameof(destinationArchiveFolder));

            ActionsOnArchivedMail actionsToApplyOnMails = this.GetActionsToApplyOnMailsWhileArchiving(comesDragAndDropedDataFromCopyPaste);

            IValueConverter converter = new MailDataToTasksConverter(this.BusinessLayer, destinationArchiveFolder.Id, actionsToApplyOnMails);
            TasksLoaderFromIDataObjectDelegate delGetTasks = new TasksLoaderFromIDataObjectDelegate(this.ConvertIDataObjectIntoArchivingTasksAsync);
            delGetTasks.BeginInvoke(converter, dataObject, destinationArchiveFolder, pathToDestinationFolder, this.LoadingTasksAsyncCallBack, delGetTasks);
        }

        /// <summary>
        /// UriToTasksConverter gets only the folder id; the folder and its path travel in the
        /// delegate arguments to the callback.
        /// </summary>
        protected virtual void HandleDropedUrl(Uri uri, FWFolder destinationFolder,
            string pathToDestinationFolder, bool comesDragAndDropedDataFromCopyPaste)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            if (destinationFolder == null)
                throw new ArgumentNullException(nameof(destinationFolder));

            IValueConverter converter = new UriToTasksConverter(this.BusinessLayer, destinationFolder.Id);
            TasksLoaderFromUriDelegate delGetTasks = new TasksLoaderFromUriDelegate(this.ConvertUriIntoArchivingTasksAsync);
            delGetTasks.BeginInvoke(converter, uri, destinationFolder, pathToDestinationFolder, this.LoadingTasksAsyncCallBack, delGetTasks);
        }

        #endregion

        #region Helper methods...

        /// <summary>
        /// Must run on the UI thread. A failure is logged and returns null or a window that was
        /// created but not shown, so a progress window problem does not stop archiving.
        /// </summary>
        protected virtual ProgressWindow ShowProgressWindow()
        {
            ProgressWindow window = null;
            try
            {
                window = new ProgressWindow();
                window.Message = Messages.PreparingEntriesForArchiving;
                CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);
                window.Show();
            }
            catch (Exception exc)
            {
                this.LogError("An unexpected error has occured.", exc);
            }
            return window;
        }

        /// <summary>
        /// Queues the progress window to be shown on the UI thread without waiting, then runs the
        /// action on the current thread. Closing is queued in finally whether or not the action
        /// failed. The close lambda reads progWin when it runs, so it sees the window stored by the
        /// show request queued before it. Errors from the action are logged and rethrown so that
        /// EndInvoke surfaces them.
        /// </summary>
        protected virtual void ExecuteActionWithProgressWindow(Action action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            ProgressWindow progWin = null;
            try
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    { progWin = this.ShowProgressWindow(); });
                action.Invoke();
            }
            catch(Exception exc)
            {
                this.LogError("While loading droped data into archive an error has ocured..", exc);
                throw;
            }
            finally
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    try
                    {
                        if (progWin != null)
                            progWin.Close();
                        progWin = null;
                    }
                    catch (Exception exc)
                    {
                        this.LogError("While closing progress window an error has occured.", exc);
                    }
                });
            }
        }

        /// <summary>
        /// Requires initialized options. It throws InvalidOperationException otherwise, and each
        /// caller decides whether that is caught.
        /// </summary>
        protected virtual ActionsOnArchivedMail GetActionsToApplyOnMailsWhileArchiving(bool comeMailsFromCopyPaste)
        {
            if (this.BusinessLayer == null || this.BusinessLayer.OptionsServices == null ||
                this.BusinessLayer.OptionsServices.IsInitialized == false)
                throw new InvalidOperationException("Detecting actions which have to be applied on mails that have to be archived failed.");

            // An option that is missing or not a bool counts as false.
            bool deleteMailsAfterArchiving = this.BusinessLayer.OptionsServices
                .OptionValue.GetValue(ObsalinOptions.DeleteMailsAfterArchivingPerDragAndDrop, false) as bool? ?? false;

            ActionsOnArchivedMail actionsToApplyOnMails = ActionsOnArchivedMail.None;
            // Without an Outlook application, no action is applied even if the option asks for
            // deletion. Copy-paste never marks or deletes mails, while a drag always marks them
            // and deletes them only when the option is set. For example, option true and drag
            // gives MarkMailAsArchived | DeleteAfterArchiving, while option true and paste gives
            // None.
            if (this.BusinessLayer.DataBase.OutlookApp != null)
            {
                if (comeMailsFromCopyPaste)
                    deleteMailsAfterArchiving = false;
                else
                    actionsToApplyOnMails |= ActionsOnArchivedMail.MarkMailAsArchived;

                if (deleteMailsAfterArchiving)
                    actionsToApplyOnMails |= ActionsOnArchivedMail.DeleteAfterArchiving;
            }
            return actionsToApplyOnMails;
        }

        #endregion

        #region Event invokers...

        /// <summary>
        /// Handlers are called through the UI dispatcher, and the caller reads Cancel right after
        /// this call. An exception from a handler is logged and swallowed, so it neither cancels
        /// loading nor reaches the caller.
        /// </summary>
        protected virtual void OnLoadingDataIntoArchive(ArchivingDropedDataRoutedEventArgs e)
        {
            DispatcherHelper.CheckInvokeOnUI(() =>
            {
                try
                {
                    if (this.LoadingDataIntoArchive != null)
                        this.LoadingDataIntoArchive(this, e);
                }
                catch (Exception exc)
                {
                    this.LogError("While issue of LoadingDataIntoArchive event an error has occured.", exc);
                }
            });
        }

        /// <summary>
        /// Called from pool threads (the callback and the MAPI catch) as well as from the calling
        /// thread, so it always goes through the UI dispatcher. Handler exceptions are logged and
        /// swallowed.
        /// </summary>
        protected virtual void OnLoadingDataIntoArchiveFinished(ArchivingDropedDataCompletedRoutedEventArgs e)
        {
            DispatcherHelper.CheckInvokeOnUI(() =>
            {
                try
                {
                    if (this.LoadingDataIntoArchiveFinished != null)
                        this.LoadingDataIntoArchiveFinished(this, e);
                }
                catch (Exception exc)
                {
                    this.LogError("While issue of LoadingDataIntoArchiveFinished event an error has occured.", exc);
                }
            });
        }
        #endregion

        #region Getter/setter...

        /// <summary>
        /// Set only in the constructor and cleared in Dispose; the private setter keeps other code
        /// from replacing it.
        /// </summary>
        private IBusinessLayer _businessLayer;
        public IBusinessLayer BusinessLayer
        {
            get { return this._businessLayer; }
            private set { this._businessLayer = value; }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Read at the start of both entry points, through the internal method for the FWFolder
        /// overload. Once it is true, new drops throw ObjectDisposedException.
        /// </summary>
        public virtual bool IsDisposed { get; private set; }

        /// <summary>
        /// Drops the business layer only on explicit disposal, but marks the object as disposed in
        /// both cases. Repeated calls are harmless because the reference is cleared only once.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing && !this.IsDisposed)
            {
                this.BusinessLayer = null;
            }
            this.IsDisposed = true;
        }

        #endregion
    }
}
