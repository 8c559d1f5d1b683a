using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Worker;
using Obsalin.NETClient.Controls.Common.Events;

namespace Obsalin.NETClient.Controls.Common.Manager
{
    /// <summary>
    /// Keeps the archive entries the user copied and pastes them into a folder: each entry is copied with all its sub entries
    /// by an index server copy job (see <see cref="CopyArchiveEntryWorker"/>). PasteDone is raised when all copies are done.
    /// </summary>
    public class CopyPasteArchiveEntriesManager
    {
        #region private fields

        private static readonly Lazy<CopyPasteArchiveEntriesManager> _instance = new Lazy<CopyPasteArchiveEntriesManager>(() => new CopyPasteArchiveEntriesManager());

        private readonly object _syncRoot = new object();
        private List<FWSord> _copiedArchiveEntries = new List<FWSord>();
        private IBusinessLayer _sourceBusinessLayer;
        private bool _canBeCopiedFromForeignDataBase;

        #endregion

        #region c'tors

        protected CopyPasteArchiveEntriesManager()
        {
        }

        #endregion

        #region public properties

        public static CopyPasteArchiveEntriesManager Instance
        {
            get { return _instance.Value; }
        }

        #endregion

        #region events

        /// <summary>
        /// Raised (on the UI thread) when the copied entries have been pasted into the destination folder.
        /// </summary>
        public event EventHandler<ArchiveEntryPasteEventArgs> PasteDone;

        #endregion

        #region public methods

        /// <summary>
        /// Remembers the given archive entries for pasting.
        /// </summary>
        /// <param name="archiveEntries">the copied entries</param>
        /// <param name="businessLayer">the business layer of the archive the entries come from</param>
        /// <param name="canBeCopiedFromForeignDataBase">whether the entries may be pasted into a folder of another connection</param>
        public void Copy(ObservableCollection<FWSord> archiveEntries, IBusinessLayer businessLayer, bool canBeCopiedFromForeignDataBase)
        {
            if (archiveEntries == null)
            {
                throw new ArgumentNullException(nameof(archiveEntries));
            }

            lock (_syncRoot)
            {
                _copiedArchiveEntries = archiveEntries.Where(s => s != null).ToList();
                _sourceBusinessLayer = businessLayer;
                _canBeCopiedFromForeignDataBase = canBeCopiedFromForeignDataBase;
            }
        }

        public bool ContainsDataForPaste()
        {
            lock (_syncRoot)
            {
                return _copiedArchiveEntries.Count > 0;
            }
        }

        /// <summary>
        /// Copies the remembered entries into the destination folder.
        /// </summary>
        public void Paste(FWFolder destinationFolder, IBusinessLayer businessLayer)
        {
            if (destinationFolder == null)
            {
                throw new ArgumentNullException(nameof(destinationFolder));
            }

            var connection = businessLayer?.DataBase?.IXConnection ?? destinationFolder.Conn;
            List<FWSord> entriesToPaste;
            lock (_syncRoot)
            {
                var isSameDataBase = _sourceBusinessLayer == null || _sourceBusinessLayer == businessLayer
                                     || _copiedArchiveEntries.All(s => s.Conn == null || s.Conn == destinationFolder.Conn);
                if (!isSameDataBase && !_canBeCopiedFromForeignDataBase)
                {
                    throw new InvalidOperationException("The copied archive entries belong to another archive and can not be pasted here.");
                }

                entriesToPaste = new List<FWSord>(_copiedArchiveEntries);
            }

            var workers = entriesToPaste.Select(sord => new CopyArchiveEntryWorker(destinationFolder, sord, connection,
                new NavigationInfo { startIDs = new[] { sord.Id.ToString() } },
                new ProcessInfo { procCopyElements = new ProcessCopyElements { targetParentId = destinationFolder.Id.ToString(), copyOnlyBaseElement = false } })).ToList();

            if (workers.Count == 0)
            {
                OnPasteDone(new ArchiveEntryPasteEventArgs(destinationFolder));
                return;
            }

            var pending = workers.Count;
            foreach (var worker in workers)
            {
                worker.Finished += (sender, e) =>
                {
                    var copyWorker = (CopyArchiveEntryWorker)sender;
                    if (!copyWorker.IsSuccessFully)
                    {
                        this.LogError("Pasting a copied archive entry failed: " + copyWorker.ExceptionMessage);
                    }

                    if (System.Threading.Interlocked.Decrement(ref pending) == 0)
                    {
                        OnPasteDone(new ArchiveEntryPasteEventArgs(destinationFolder));
                    }
                };
                worker.Start();
            }
        }

        #endregion

        #region protected methods

        protected virtual void OnPasteDone(ArchiveEntryPasteEventArgs e)
        {
            PasteDone?.Invoke(this, e);
        }

        #endregion
    }
}
