/*
 * Declares a disposable service for hosting preview handlers inside a parent window. It looks up a
 * handler GUID from a file extension, starts a preview of a file within a rectangle, and returns
 * the handler. It can later resize or unload that handler. Each DoPreview also hands back a
 * COMFileStream through an out parameter.
 */
using System;
using System.Windows;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.COM;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services
{
   public interface IWindowsPreviewHandlerServices : IDisposable
   {
      bool IsDisposed { get; }

      Guid GetPreviewHandlerGUID(string fileExtensionWithDot);

      IComPreviewHandler DoPreview(IntPtr previewHandlerParentWindowHandle, string fileToShowPreviewForByPreviewHandler, Rect previewRectangle, out COMFileStream streamPreviewHandlerStreamToFile);

      IComPreviewHandler DoPreview(Guid previewHandlerGUID, IntPtr previewHandlerParentWindowHandle, string fileToShowPreviewForByPreviewHandler, Rect previewRectangle, out COMFileStream streamPreviewHandlerStreamToFile);

      void UpdatePreviewHandlerPreview(IComPreviewHandler previewHandler, IntPtr parentWindowHandleOfPreviewHandler, Rect previewAreaRectangle);

      void UnloadPreviewHandler(IComPreviewHandler previewHandler);
   }
}
