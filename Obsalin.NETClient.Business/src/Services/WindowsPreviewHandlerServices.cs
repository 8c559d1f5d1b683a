/*
 * Shows a file through the Windows shell preview handler registered for its extension: the
 * handler's COM class is read from the registry, created, given the file (as a stream or by path)
 * and placed into the parent window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using Microsoft.Win32;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Interfaces.COM;

namespace Obsalin.NETClient.Business.Services
{
    /// <summary>
    /// Finds a file's preview handler through the registry, creates it as a COM object, initializes
    /// it with the file and shows it in a parent window. It also resizes and unloads the handler
    /// later.
    /// </summary>
    public class WindowsPreviewHandlerServices : IWindowsPreviewHandlerServices
    {
        /// <summary>
        /// The shellex subkey whose default value holds the class id of a preview handler;
        /// ReadHandlerClsid reads it.
        /// </summary>
        private const string PREVIEW_HANDLER_SHELLEX_KEY = "shellex\\{8895b1c6-b41f-4c1c-a562-0d564250836f}";

        public IBusinessLayer BusinessLayer { get; set; }
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Checks the extension's key first, for example ".pdf". If that key has no handler entry,
        /// it follows the extension's default value, the ProgID, and checks that key. A missing key
        /// or unparsable value yields Guid.Empty.
        /// </summary>
        public Guid GetPreviewHandlerGUID(string fileExtensionWithDot)
        {
            using (var extensionKey = Registry.ClassesRoot.OpenSubKey(fileExtensionWithDot ?? string.Empty))
            {
                if (extensionKey == null)
                {
                    return Guid.Empty;
                }

                string clsid = ReadHandlerClsid(extensionKey);
                if (clsid == null && extensionKey.GetValue(null) is string progId)
                {
                    using (var progIdKey = Registry.ClassesRoot.OpenSubKey(progId))
                        clsid = progIdKey == null ? null : ReadHandlerClsid(progIdKey);
                }
                return Guid.TryParse(clsid, out var guid) ? guid : Guid.Empty;
            }
        }

        public IComPreviewHandler DoPreview(IntPtr previewHandlerParentWindowHandle, string fileToShowPreviewForByPreviewHandler, Rect previewRectangle, out COMFileStream streamPreviewHandlerStreamToFile)
        {
            var guid = GetPreviewHandlerGUID(System.IO.Path.GetExtension(fileToShowPreviewForByPreviewHandler));
            return DoPreview(guid, previewHandlerParentWindowHandle, fileToShowPreviewForByPreviewHandler, previewRectangle, out streamPreviewHandlerStreamToFile);
        }

        public IComPreviewHandler DoPreview(Guid previewHandlerGUID, IntPtr previewHandlerParentWindowHandle, string fileToShowPreviewForByPreviewHandler, Rect previewRectangle, out COMFileStream streamPreviewHandlerStreamToFile)
        {
            // The out stream stays null unless the handler takes a stream; it is returned so that
            // the caller keeps it.
            streamPreviewHandlerStreamToFile = null;
            if (previewHandlerGUID == Guid.Empty)
            {
                return null;
            }

            // COM creation errors propagate to the caller.
            var handlerType = Type.GetTypeFromCLSID(previewHandlerGUID);
            object handler = Activator.CreateInstance(handlerType);

            // Initialization by path is preferred; the stream is used only for handlers that
            // cannot take a path.
            if (handler is IInitializeWithFile withFile)
            {
                withFile.Initialize(fileToShowPreviewForByPreviewHandler, 0);
            }
            else if (handler is IInitializeWithStream withStream)
            {
                streamPreviewHandlerStreamToFile = new COMFileStream(fileToShowPreviewForByPreviewHandler);
                withStream.Initialize(streamPreviewHandlerStreamToFile, 0);
            }

            // Returns null when the created object is not a preview handler.
            var previewHandler = handler as IComPreviewHandler;
            if (previewHandler != null)
            {
                // The window and rectangle are set before DoPreview is called.
                RECT rect = ToRect(previewRectangle);
                previewHandler.SetWindow(previewHandlerParentWindowHandle, ref rect);
                previewHandler.DoPreview();
            }
            return previewHandler;
        }

        public void UpdatePreviewHandlerPreview(IComPreviewHandler previewHandler, IntPtr parentWindowHandleOfPreviewHandler, Rect previewAreaRectangle)
        {
            if (previewHandler == null)
            {
                return;
            }
            // The same rectangle goes to SetWindow and to SetRect.
            RECT rect = ToRect(previewAreaRectangle);
            previewHandler.SetWindow(parentWindowHandleOfPreviewHandler, ref rect);
            previewHandler.SetRect(ref rect);
        }

        public void UnloadPreviewHandler(IComPreviewHandler previewHandler)
        {
            if (previewHandler == null)
            {
                return;
            }
            // Unload runs first, then every runtime reference to the COM object is released, so
            // the handler must not be used after this call.
            previewHandler.Unload();
            if (Marshal.IsComObject(previewHandler))
            {
                Marshal.FinalReleaseComObject(previewHandler);
            }
        }

        public void Dispose()
        {
            IsDisposed = true;
        }

        private static string ReadHandlerClsid(RegistryKey key)
        {
            using (var handlerKey = key.OpenSubKey(PREVIEW_HANDLER_SHELLEX_KEY))
                return handlerKey?.GetValue(null) as string;
        }

        /// <summary>
        /// Coordinates are truncated toward zero, for example 10.7 becomes 10, and are passed on
        /// without unit conversion.
        /// </summary>
        private static RECT ToRect(Rect rect)
        {
            return new RECT((int)rect.Left, (int)rect.Top, (int)rect.Right, (int)rect.Bottom);
        }
    }
}
