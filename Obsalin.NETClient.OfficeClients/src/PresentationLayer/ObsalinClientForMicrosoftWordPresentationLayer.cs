/*
 * Binds the generic Office presentation layer to Word's task pane type and adds nothing of its
 * own.
 */
using System;
using AddinExpress.WD;
using Obsalin.NETClient.Business.Services;

namespace Obsalin.NETClient.OfficeClients.PresentationLayer
{
    /// <summary>
    /// The client of a Microsoft Word window.
    /// </summary>
    public class ObsalinClientForMicrosoftWordPresentationLayer : ObsalinClientForMicrosoftOfficePresentationLayer<ADXWordTaskPane>
    {
        /// <summary>
        /// Hands the window handle and document services unchanged to the generic Office layer.
        /// </summary>
        public ObsalinClientForMicrosoftWordPresentationLayer(IntPtr windowHandle, DocumentService documentServices)
            : base(windowHandle, documentServices)
        {
        }
    }
}
