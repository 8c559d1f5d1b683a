using System;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.OfficeClients.PresentationLayer;
using Obsalin.NETClient.PowerPoint2016.Common.Services;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Obsalin.NETClient.PowerPoint2016.Common.Wrapper
{
    /// <summary>
    /// A PowerPoint window of the add-in: it holds the window's presentation layer, and with it the window's business
    /// layer (with the PowerPoint document services) and login.
    /// </summary>
    public class PowerPointWindowWrapper : IDisposable
    {
        public PowerPointWindowWrapper(PowerPoint.DocumentWindow documentWindow, PowerPointDocumentWrapper document)
        {
            DocumentWindow = documentWindow;
            Document = document;
            WindowHandle = new IntPtr(documentWindow.HWND);
            ObsalinClientForMicrosoftPowerPointPresentationLayer = new ObsalinClientForMicrosoftPowerPointPresentationLayer(WindowHandle, new PowerPoint2016DocumentServices());
        }

        public IntPtr WindowHandle { get; }

        /// <summary>
        /// The window's host object; the panes set it anew when the old one is no longer valid.
        /// </summary>
        public PowerPoint.DocumentWindow DocumentWindow { get; set; }

        public PowerPointDocumentWrapper Document { get; }

        public bool IsActive => PowerPointApplicationWrapper.Instance.ActiveWindowHandle == WindowHandle;

        public ObsalinClientForMicrosoftPowerPointPresentationLayer ObsalinClientForMicrosoftPowerPointPresentationLayer { get; }

        public IBusinessLayer BusinessLayer => ObsalinClientForMicrosoftPowerPointPresentationLayer.BusinessLayer;

        public LogInViewModel LogInViewModel => ObsalinClientForMicrosoftPowerPointPresentationLayer.LogInViewModel;

        public void Dispose()
        {
            ObsalinClientForMicrosoftPowerPointPresentationLayer.Dispose();
        }
    }
}
