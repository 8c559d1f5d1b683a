/*
 * Runs a FindSordSearch in the background, one block per call. BeginLoadNextResults claims
 * IsRunning under a lock and queues LoadNextResults on the thread pool. LoadNextResults fetches at
 * most one block, then on the UI thread appends the block to Results, updates IsFinished and
 * IsRunning, and raises ResultsLoaded. Callers repeat BeginLoadNextResults until IsFinished. Calls
 * made while a load runs or after the search has finished are ignored. Every property change is
 * announced through SetField.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IX;

namespace Obsalin.NETClient.Controls.Common.Worker
{
    /// <summary>
    /// Runs a search on the index server in the background and collects its results block by block (up to a maximum number of results).
    /// </summary>
    public class SearchWorker : INotifyPropertyChanged
    {
        #region private fields

        private readonly FindSordSearch _search;
        private readonly int _maxNumberOfResults;
        private bool _isRunning;
        private bool _isFinished;
        private Exception _error;

        #endregion

        #region c'tors

        public SearchWorker(FWConnection connection, FindInfo findInfo, int blockSize, int maxNumberOfResults)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }
            if (findInfo == null)
            {
                throw new ArgumentNullException(nameof(findInfo));
            }

            // A non-positive block size falls back to 100, and a non-positive maximum means no
            // limit.
            BlockSize = blockSize > 0 ? blockSize : 100;
            _maxNumberOfResults = maxNumberOfResults > 0 ? maxNumberOfResults : int.MaxValue;
            _search = new FindSordSearch(findInfo, BlockSize, connection);
            Results = new ObservableCollection<FWSord>();
        }

        #endregion

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised (on the UI thread) when a block of results has been loaded or the search failed.
        /// </summary>
        public event EventHandler ResultsLoaded;

        #endregion

        #region public properties

        public int BlockSize { get; private set; }

        public ObservableCollection<FWSord> Results { get; private set; }

        public bool IsRunning
        {
            get { return _isRunning; }
            private set { SetField(ref _isRunning, value); }
        }

        /// <summary>
        /// Gets whether all results are loaded (or the maximum is reached, or the search failed).
        /// </summary>
        public bool IsFinished
        {
            get { return _isFinished; }
            private set { SetField(ref _isFinished, value); }
        }

        public Exception Error
        {
            get { return _error; }
            private set { SetField(ref _error, value); }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Loads the next block of results in the background.
        /// </summary>
        public void BeginLoadNextResults()
        {
            // The lock makes the check and the claim of IsRunning one step, so two concurrent
            // callers cannot both queue a load. IsRunning stays true until the UI callback resets
            // it.
            lock (_search)
            {
                if (IsRunning || IsFinished)
                {
                    return;
                }
                IsRunning = true;
            }
            ThreadPool.QueueUserWorkItem(state => LoadNextResults());
        }

        #endregion

        #region private methods

        private void LoadNextResults()
        {
            FWSord[] sords = new FWSord[0];
            try
            {
                // Only the remaining quota is requested. With a block size of 100, a maximum of
                // 250 and 200 results loaded, max is 50. At 250 results, max is 0: the server is
                // not called and the empty block finishes the search.
                var max = Math.Min(BlockSize, _maxNumberOfResults - Results.Count);
                sords = max > 0 ? _search.GetNextSords(max).ToArray() : sords;
            }
            catch (Exception ex)
            {
                this.LogError("While loading search results an error has occured.", ex);
                // The error is kept and sords stays empty, so the UI callback still runs and marks
                // the search finished.
                Error = ex;
            }

            // Results and the flags are changed on the UI thread, so collection and property
            // notifications come from that thread.
            DispatcherHelper.CheckInvokeOnUI(() =>
            {
                foreach (var sord in sords)
                {
                    Results.Add(sord);
                }

                // Any one condition ends loading: an error, the search reporting its end, an empty
                // block, or the maximum reached.
                IsFinished = Error != null || _search.IsFinished || sords.Length == 0 || Results.Count >= _maxNumberOfResults;
                // Both flags are set before ResultsLoaded, so a handler sees the final state and
                // can call BeginLoadNextResults again right away.
                IsRunning = false;
                ResultsLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        private void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Equals works for both value and reference types, so unchanged values raise no
            // PropertyChanged.
            if (!Equals(field, value))
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
