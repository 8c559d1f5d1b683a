/*
 * Wraps one Excel window and builds a single presentation layer for it. The window's business
 * layer and login view model are reached through that layer, and disposing the wrapper disposes
 * only the layer.
 */
using System;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Excel2016.Common.Services;
using Obsalin.NETClient.OfficeClients.PresentationLayer;
using Excel = Microsoft.Office.Interop.Excel;

namespace Obsalin.NETClient.Excel2016.Common.Wrapper
{
    /// <summary>
    /// An Excel window of the add-in: it holds the window's presentation layer, and with it the window's business layer
    /// (with the Excel document services) and login.
    /// </summary>
    public class ExcelWindowWrapper : IDisposable
    {
        public ExcelWindowWrapper(Excel.Window documentWindow, ExcelDocumentWrapper document)
        {
            DocumentWindow = documentWindow;
            Document = document;
            // This handle is the key under which ExcelApplicationWrapper stores the wrapper and
            // against which it compares the active window.
            WindowHandle = new IntPtr(documentWindow.Hwnd);
            ObsalinClientForMicrosoftExcelPresentationLayer = new ObsalinClientForMicrosoftExcelPresentationLayer(WindowHandle, new Excel2016DocumentServices());
        }

        public IntPtr WindowHandle { get; }

        public Excel.Window DocumentWindow { get; }

        public ExcelDocumentWrapper Document { get; }

        public bool IsActive => ExcelApplicationWrapper.Instance.IsActive(this);

        public ObsalinClientForMicrosoftExcelPresentationLayer ObsalinClientForMicrosoftExcelPresentationLayer { get; }

        public IBusinessLayer BusinessLayer => ObsalinClientForMicrosoftExcelPresentationLayer.BusinessLayer;

        public LogInViewModel LogInViewModel => ObsalinClientForMicrosoftExcelPresentationLayer.LogInViewModel;

        public void Dispose()
        {
            ObsalinClientForMicrosoftExcelPresentationLayer.Dispose();
        }
    }
}
