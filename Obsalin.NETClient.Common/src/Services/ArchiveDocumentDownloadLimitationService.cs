/*
 * Limits automatic loading of archive document files by size, listening to the static
 * FWDocument.FileRequest event between StartDownloadLimitation and StopDownloadLimitation. The
 * handler remembers the last distinct document requested and marks it as blocked when its size in
 * whole MB reaches DoumentDownloadSizeLimit. IsDownloadAllowedOf answers from that remembered
 * document and mark. DownloadArchiveDocument lets the user fetch a document anyway: it records the
 * document as unblocked, downloads it and raises DocumentDownloaded.
 */
using System;
using System.ComponentModel;

using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Common.Services;

namespace Obsalin.NETClient.Common.Services
{
    public class ArchiveDocumentDownloadLimitationService : IArchiveDocumentDownloadLimitationService, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Size limit in whole megabytes; null means no limit, and IsDownloadAllowedOf then allows
        /// every document.
        /// </summary>
        private int? _doumentDownloadSizeLimit;
        /// <summary>
        /// Last distinct document seen by the handler or passed to DownloadArchiveDocument;
        /// _isLastDocFileDownloadingCanceled says whether it was over the limit.
        /// </summary>
        private Common.IndexServerFW.Content.FWDocument _lastDocumentFileRequest; 
        private bool _isLastDocFileDownloadingCanceled;
        private bool _downloadLimitationStarted;

        public ArchiveDocumentDownloadLimitationService()
        { 
            DocumentsDownloadEnabled = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        public event EventHandler<EventArgs> DocumentDownloaded;

        public virtual bool IsDisposed { get; private set; }

        public bool DocumentsDownloadEnabled { get; set; }

        public int? DoumentDownloadSizeLimit
        {
            get { return _doumentDownloadSizeLimit; }
            set
            {
                if (_doumentDownloadSizeLimit != value)
                {
                    _doumentDownloadSizeLimit = value;
                    OnPropertyChanged("DoumentDownloadSizeLimit");
                }
            }
        }
        public void StartDownloadLimitation()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
            _downloadLimitationStarted = true;
            // Removing the handler first keeps repeated Start calls from subscribing twice; the
            // static event keeps a reference to this instance until Stop runs.
            Common.IndexServerFW.Content.FWDocument.FileRequest -= ArchiveDocument_FileRequest;
            Common.IndexServerFW.Content.FWDocument.FileRequest += ArchiveDocument_FileRequest; 
        }

        public void StopDownloadLimitation()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
            _downloadLimitationStarted = false;
            Common.IndexServerFW.Content.FWDocument.FileRequest -= ArchiveDocument_FileRequest;
        }

        public bool IsDownloadAllowedOf(Common.IndexServerFW.Content.FWDocument document)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // Example: started, downloads enabled, limit 50, and the last request was document 7
            // at 80 MB; document 7 gets false, and document 8 also gets false until a FileRequest
            // for it is recorded.
            if (!_downloadLimitationStarted || !DoumentDownloadSizeLimit.HasValue)
            {
                return true;
            }

            if (DocumentsDownloadEnabled)
            {
                if (_lastDocumentFileRequest == null)
                {
                    return false;
                }

                if (_lastDocumentFileRequest.Id != document.Id)
                {
                    return false;
                }

                return _isLastDocFileDownloadingCanceled == false;
            }

            // With downloads disabled, every document is refused while a limit is active.
            return false;
        }

        public void DownloadArchiveDocument(Common.IndexServerFW.Content.FWDocument document)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // The flag is forced on only for the download and restored in finally, even when
            // Download throws; DocumentDownloaded is raised only when Download returns.
            bool oldIsFileDownloadEnabled = DocumentsDownloadEnabled;


            try
            {
                DocumentsDownloadEnabled = true;

                // Recording the document as unblocked makes IsDownloadAllowedOf return true for
                // it, and a FileRequest with the same Id takes the else branch, so its size is not
                // checked again.
                _lastDocumentFileRequest = document;

                _isLastDocFileDownloadingCanceled = false;

                document.Download();
                OnDocumentDownloaded(new EventArgs());
            }
            finally
            {
                DocumentsDownloadEnabled = oldIsFileDownloadEnabled;
            }
        }
        
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void OnDocumentDownloaded(EventArgs e)
        {
            if (DocumentDownloaded != null)
            {
                DocumentDownloaded(this, e);
            }
        }

        protected virtual void ArchiveDocument_FileRequest(object sender, IndexServerFW.Common.EventArgs.FWDocumentEventArgs e)
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                if (!DocumentsDownloadEnabled)
                {
                    return;
                }
                if (e.Document == null)
                {
                    return;
                }
                if (e.Document.Version == null)
                {
                    return;
                }

                if (e.Document.Id == -1)
                {
                    return;
                }

                // Records and measures a document only when a limit is set and the document
                // differs from the last one recorded.
                if ((_lastDocumentFileRequest == null && DoumentDownloadSizeLimit != null) || (_lastDocumentFileRequest != null && e.Document.Id != _lastDocumentFileRequest.Id && DoumentDownloadSizeLimit != null))
                {
                    _lastDocumentFileRequest = e.Document;

                    // Integer division truncates: 52,428,800 bytes gives 50 MB and 53,000,000
                    // bytes also gives 50, so with a limit of 50 both are marked blocked.
                    long docSizeMB = e.Document.Version.Size / 1024 / 1024;

                    if (docSizeMB >= DoumentDownloadSizeLimit)
                    {
                        _isLastDocFileDownloadingCanceled = true;
                    }
                    else
                    {
                        _isLastDocFileDownloadingCanceled = false;
                    }
                }
                else
                {
                    // Only this path changes the event args, setting CancelLoadingDocumentFile to
                    // false for a repeated request or when no limit is set.
                    e.CancelLoadingDocumentFile = false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not passed back to the code that raised FileRequest.
                this.LogError("While handling event FileRequest of class FWDocument an error has occured.", ex);
            }
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing && !IsDisposed)
            {
                // Stop runs before IsDisposed is set, because it throws once the service is
                // disposed; clearing the limit also raises PropertyChanged.
                StopDownloadLimitation();
                DoumentDownloadSizeLimit = null;
                DocumentsDownloadEnabled = true;
                _lastDocumentFileRequest = null;
                _isLastDocFileDownloadingCanceled = false;
            }

            IsDisposed = true;
        }
    }
}
