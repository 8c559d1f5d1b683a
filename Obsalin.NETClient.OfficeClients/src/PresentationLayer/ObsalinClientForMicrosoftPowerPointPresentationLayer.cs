/*
 * Binds the generic Office presentation layer to PowerPoint's task pane type and adds nothing of
 * its own.
 */
using System;
using AddinExpress.PP;
using Obsalin.NETClient.Business.Services;

namespace Obsalin.NETClient.OfficeClients.PresentationLayer
{
    /// <summary>
    /// The client of a Microsoft PowerPoint window.
    /// </summary>
    public class ObsalinClientForMicrosoftPowerPointPresentationLayer : ObsalinClientForMicrosoftOfficePresentationLayer<ADXPowerPointTaskPane>
    {
        /// <summary>
        /// Hands the window handle and document services unchanged to the generic Office layer.
        /// </summary>
        public ObsalinClientForMicrosoftPowerPointPresentationLayer(IntPtr windowHandle, DocumentService documentServices)
            : base(windowHandle, documentServices)
        {
        }
    }
}
