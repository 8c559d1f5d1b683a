/*
 * Hosts a Windows Forms panel inside a WPF ContentControl through WindowsFormsHost, so that a
 * native preview handler can draw into the panel's window handle. CanShowPreviewFor accepts only
 * listed extensions that have a registered handler GUID. ShowPreviewFor first closes any earlier
 * preview, makes sure a temporary file exists, then has WindowsPreviewHandlerServices load the
 * handler into the panel. The returned handler and stream are the shared state: ClosePreview
 * releases both, and panel resizes pass the new bounds to a loaded handler.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.COM;
using Obsalin.NETClient.Controls.Common.Interfaces.Containers;
using Obsalin.NETClient.Controls.Common.Interfaces.Handler;
using Obsalin.NETClient.Controls.Common.Interfaces.Wrapper;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Preview.Handler.Controls
{
    /// <summary>
    /// Shows Office documents (and mails) through the preview handler Windows registers for their file type.
    /// The functions close it before they open, check out or print such a document, since the preview holds the file.
    /// </summary>
    public class OfficeDocumentsPreviewHandler : IPreviewHandler
    {
        /// <summary>
        /// Lowercase with a leading dot, because the lookup compares exactly against the lowered
        /// result of Path.GetExtension; ".msg" covers mails.
        /// </summary>
        private static readonly string[] _officeFileExtensions =
        {
            ".doc", ".docx", ".docm", ".dot", ".dotx", ".dotm", ".rtf",
            ".xls", ".xlsx", ".xlsm", ".xlsb", ".xlt", ".xltx", ".xltm",
            ".ppt", ".pptx", ".pptm", ".pps", ".ppsx", ".pot", ".potx", ".msg"
        };

        private readonly System.Windows.Forms.Panel _previewPanel;
        private readonly ContentControl _control;
        /// <summary>
        /// Set by ShowPreviewFor and cleared only by ClosePreview; when it is not null, a preview
        /// is loaded and resizes are forwarded to it.
        /// </summary>
        private IComPreviewHandler _comPreviewHandler;
        /// <summary>
        /// Filled through the out parameter of DoPreview and kept so that ClosePreview can dispose
        /// it.
        /// </summary>
        private COMFileStream _previewStream;

        public OfficeDocumentsPreviewHandler()
        {
            _previewPanel = new System.Windows.Forms.Panel { Dock = System.Windows.Forms.DockStyle.Fill };
            // Keeps the native preview sized to the panel; Dispose removes this subscription.
            _previewPanel.Resize += PreviewPanel_Resize;
            _control = new ContentControl { Content = new WindowsFormsHost { Child = _previewPanel } };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get { return Messages.OfficeDocuments; }
        }

        public ImageSource Icon
        {
            get { return null; }
        }

        public IPreviewContainer PreviewContainer { get; set; }

        public Control Control
        {
            get { return _control; }
        }

        public IBusinessLayer BusinessLayer { get; set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Office documents whose file type has a registered preview handler.
        /// </summary>
        public bool CanShowPreviewFor(IPreviewDataWrapper previewData)
        {
            // Encrypted is a nullable flag, so an unknown value (null) does not block the preview.
            if (previewData == null || !previewData.IsDocument || previewData.Encrypted == true || BusinessLayer == null || BusinessLayer.WindowsPreviewHandlerServices == null)
            {
                return false;
            }

            // A missing file name becomes "", whose extension "" is not in the list, so the result
            // is false; "Report.DOCX" becomes ".docx".
            string extension = Path.GetExtension(previewData.TemporaryDocumentPreviewFile ?? string.Empty).ToLowerInvariant();
            // Guid.Empty means Windows has no preview handler registered for the extension.
            return _officeFileExtensions.Contains(extension)
                   && BusinessLayer.WindowsPreviewHandlerServices.GetPreviewHandlerGUID(extension) != Guid.Empty;
        }

        public void ShowPreviewFor(IPreviewDataWrapper previewData)
        {
            // Closing first releases the earlier handler and stream even when the new data turns
            // out not to be shown.
            ClosePreview();
            if (previewData == null || BusinessLayer == null || BusinessLayer.WindowsPreviewHandlerServices == null)
            {
                return;
            }

            string file = previewData.TemporaryDocumentPreviewFile;
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                previewData.CreateTemporaryPreviewDocumentFile();
                file = previewData.TemporaryDocumentPreviewFile;
            }

            // Checked again because creating the temporary file may still leave no file.
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
            {
                // The rectangle is the panel's current client area; the stream comes back through
                // the out parameter.
                _comPreviewHandler = BusinessLayer.WindowsPreviewHandlerServices.DoPreview(_previewPanel.Handle, file, GetPreviewRectangle(), out _previewStream);
                OnPropertyChanged(nameof(Control));
            }
        }

        public string GetPreviewDataInformation(IPreviewDataWrapper previewData)
        {
            return previewData != null ? Path.GetFileName(previewData.TemporaryDocumentPreviewFile ?? string.Empty) : string.Empty;
        }

        /// <summary>
        /// Unloads the preview handler and releases the file it shows.
        /// </summary>
        public void ClosePreview()
        {
            if (_comPreviewHandler != null)
            {
                if (BusinessLayer != null && BusinessLayer.WindowsPreviewHandlerServices != null)
                {
                    // The handler is unloaded before its stream is disposed below.
                    BusinessLayer.WindowsPreviewHandlerServices.UnloadPreviewHandler(_comPreviewHandler);
                }
                // Cleared even when the services are missing, so a later call does not unload it
                // again.
                _comPreviewHandler = null;
            }

            if (_previewStream != null)
            {
                _previewStream.Dispose();
                _previewStream = null;
            }
        }

        public void Dispose()
        {
            // Makes a repeated Dispose do nothing.
            if (!IsDisposed)
            {
                ClosePreview();
                _previewPanel.Resize -= PreviewPanel_Resize;
                _previewPanel.Dispose();
                IsDisposed = true;
            }
        }

        private Rect GetPreviewRectangle()
        {
            // Bounds start at the panel's origin; an 800 by 600 client area gives Rect(0, 0, 800,
            // 600).
            return new Rect(0, 0, _previewPanel.ClientSize.Width, _previewPanel.ClientSize.Height);
        }

        private void PreviewPanel_Resize(object sender, EventArgs e)
        {
            if (_comPreviewHandler != null && BusinessLayer != null && BusinessLayer.WindowsPreviewHandlerServices != null)
            {
                BusinessLayer.WindowsPreviewHandlerServices.UpdatePreviewHandlerPreview(_comPreviewHandler, _previewPanel.Handle, GetPreviewRectangle());
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
