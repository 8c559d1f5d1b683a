/*
 * Checks in, at a fixed interval, the checked-out documents of the option's file types whose file
 * was changed and is no longer open in an application, and reports each one through DocumentCheckedIn.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Timers;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Wrapper;

namespace Obsalin.NETClient.Business.Services
{
    /// <summary>
    /// Restarting through Start replaces any running timer, and Dispose stops the timer for good.
    /// Each tick runs CheckInModifiedDocuments on the timer's thread, not on the thread that called
    /// Start.
    /// </summary>
    public class AutomaticallyCheckInService : IAutomaticallyCheckInService
    {
        /// <summary>
        /// Created only by Start and cleared only by Stop, so a non-null timer is exactly what
        /// IsRunning reports.
        /// </summary>
        private Timer _timer;

        public IBusinessLayer BusinessLayer { get; set; }
        public bool IsDisposed { get; private set; }
        public bool IsRunning => _timer != null;

        public event EventHandler<AutomaticallyCheckInServiceEventArgs> DocumentCheckedIn;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The interval is in milliseconds and is passed to the timer. Stop runs first, so a second
        /// Start replaces the old timer instead of adding a second one. PropertyChanged is raised
        /// so that bindings re-read IsRunning.
        /// </summary>
        public void Start(int interval)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
            Stop();
            _timer = new Timer(interval) { AutoReset = true };
            _timer.Elapsed += (s, e) => CheckInModifiedDocuments();
            _timer.Start();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRunning)));
        }

        public void Stop()
        {
            // Without a running timer nothing changes, so no PropertyChanged is raised.
            if (_timer == null)
            {
                return;
            }
            _timer.Dispose();
            _timer = null;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRunning)));
        }

        protected virtual void CheckInModifiedDocuments()
        {
            var manager = BusinessLayer?.CheckedOutDocumentsManager;
            var documentService = BusinessLayer?.DocumentServices;
            // A tick does nothing until the manager is initialized and both services are
            // reachable. The timer keeps running, so a later tick retries.
            if (manager == null || documentService == null || !manager.IsInitialized)
            {
                return;
            }

            // the file types of the option ("Docx", "Pdf", ...) decide which documents are checked in automatically
            var fileTypes = BusinessLayer.OptionsServices?.OptionValue?.AutomaticDocumentCheckInFileTypes;
            // A snapshot is iterated, so changes that CheckIn makes to the manager's list cannot
            // break the enumeration.
            foreach (var checkedOut in manager.CheckedOutDocuments.ToList())
            {
                try
                {
                    var document = checkedOut.Core;
                    // Only CheckedOutDocument instances get their flag recomputed from the current
                    // option; other entries keep their own flag. Example: with types {"Docx"} and
                    // file "a.DOCX", ".Docx" equals ".DOCX" ignoring case, so the flag is true;
                    // with no option value it is false.
                    if (checkedOut is CheckedOutDocument checkedOutDocument)
                    {
                        checkedOutDocument.IsAutomaticCheckinAllowed = fileTypes != null
                            && fileTypes.Any(fileType => string.Equals("." + fileType, Path.GetExtension(checkedOut.File), StringComparison.OrdinalIgnoreCase));
                    }
                    if (!checkedOut.IsAutomaticCheckinAllowed || documentService.IsDocumentInUse(checkedOut.File) || !documentService.IsCheckedOutFileModified(document))
                    {
                        continue;
                    }

                    var properties = new CheckInProperties { IsAutomaticallyCheckIn = true, IsDocumentFileModified = true };
                    // DocumentCheckedIn is raised only when the manager reports success.
                    if (manager.CheckIn(properties, checkedOut))
                    {
                        DocumentCheckedIn?.Invoke(this, new AutomaticallyCheckInServiceEventArgs(document));
                    }
                }
                catch (Exception ex)
                {
                    // Each document has its own catch, so one failure is logged and the loop goes
                    // on with the rest.
                    this.LogError("Automatic check-in of a document failed.", ex);
                }
            }
        }

        public void Dispose()
        {
            Stop();
            IsDisposed = true;
        }
    }
}
