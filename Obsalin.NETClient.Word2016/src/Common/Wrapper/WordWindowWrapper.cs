/*
 * Binds a Word window to its shared document wrapper and to a presentation layer of its own, built
 * from the window's handle and new Word document services. The business layer and the login view
 * model are read through that layer. Dispose disposes only the presentation layer and leaves the
 * document wrapper to its other windows.
 */
using System;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.OfficeClients.PresentationLayer;
using Obsalin.NETClient.OfficeClients.Services.Document;
using Word = Microsoft.Office.Interop.Word;

namespace Obsalin.NETClient.Word2016.Common.Wrapper
{
    /// <summary>
    /// A Word window of the add-in: it holds the window's presentation layer, and with it the window's business layer
    /// (with the Word document services) and login.
    /// </summary>
    public class WordWindowWrapper : IDisposable
    {
        public WordWindowWrapper(Word.Window documentWindow, WordDocumentWrapper document)
        {
            DocumentWindow = documentWindow;
            Document = document;
            // The handle is read once at construction and is the key under which
            // WordApplicationWrapper stores this wrapper.
            WindowHandle = new IntPtr(documentWindow.Hwnd);
            ObsalinClientForMicrosoftWordPresentationLayer = new ObsalinClientForMicrosoftWordPresentationLayer(WindowHandle, new WordDocumentServices());
        }

        public IntPtr WindowHandle { get; }

        public Word.Window DocumentWindow { get; }

        public WordDocumentWrapper Document { get; }

        /// <summary>
        /// Compared with the application's active handle on every read, so it is false while Word
        /// has no windows.
        /// </summary>
        public bool IsActive => WordApplicationWrapper.Instance.ActiveWindowHandle == WindowHandle;

        public ObsalinClientForMicrosoftWordPresentationLayer ObsalinClientForMicrosoftWordPresentationLayer { get; }

        public IBusinessLayer BusinessLayer => ObsalinClientForMicrosoftWordPresentationLayer.BusinessLayer;

        public LogInViewModel LogInViewModel => ObsalinClientForMicrosoftWordPresentationLayer.LogInViewModel;

        public void Dispose()
        {
            ObsalinClientForMicrosoftWordPresentationLayer.Dispose();
        }
    }
}
