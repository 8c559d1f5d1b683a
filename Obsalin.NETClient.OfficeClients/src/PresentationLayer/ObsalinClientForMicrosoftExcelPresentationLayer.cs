/*
 * Binds the generic window presentation layer to Excel task panes, so an Excel window's controls
 * store holds ADXExcelTaskPane instances; it adds no behavior of its own.
 */
using System;
using AddinExpress.XL;
using Obsalin.NETClient.Business.Services;

namespace Obsalin.NETClient.OfficeClients.PresentationLayer
{
    /// <summary>
    /// The client of a Microsoft Excel window.
    /// </summary>
    public class ObsalinClientForMicrosoftExcelPresentationLayer : ObsalinClientForMicrosoftOfficePresentationLayer<ADXExcelTaskPane>
    {
        public ObsalinClientForMicrosoftExcelPresentationLayer(IntPtr windowHandle, DocumentService documentServices)
            : base(windowHandle, documentServices)
        {
        }
    }
}
