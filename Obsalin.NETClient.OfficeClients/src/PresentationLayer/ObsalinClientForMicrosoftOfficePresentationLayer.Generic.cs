/*
 * Specializes the window presentation layer by task pane type: it creates a typed controls store,
 * exposes it both typed and as the base class's control unit, and disposes it before the base
 * class is disposed.
 */
using System;
using Obsalin.NETClient.Business.Services;
using Obsalin.NETClient.Controls.Interfaces;
using Obsalin.NETClient.OfficeClients.Interfaces.Clients.PresentationLayer;

namespace Obsalin.NETClient.OfficeClients.PresentationLayer
{
    /// <summary>
    /// The client of a document window whose views are task panes of the given type.
    /// </summary>
    public class ObsalinClientForMicrosoftOfficePresentationLayer<TTaskPane> : ObsalinClientForMicrosoftOfficePresentationLayer, IObsalinClientForMicrosoftOfficePresentationLayerAccessor<TTaskPane>
    {
        public ObsalinClientForMicrosoftOfficePresentationLayer(IntPtr windowHandle, DocumentService documentServices)
            : base(windowHandle, documentServices)
        {
            // Set only after the base constructor has run, so ControlsUnit is still null while
            // that constructor executes.
            this.ControlsStore = new ObsalinClientForMicrosoftOfficeControlsStore<TTaskPane>();
        }

        public ObsalinClientForMicrosoftOfficeControlsStore<TTaskPane> ControlsStore { get; private set; }

        protected override IPresentationLayerControlUnit ControlsUnit => this.ControlsStore;

        public override void Dispose()
        {
            this.ControlsStore?.Dispose();
            // Set to null before the base disposal, so ControlsUnit returns null from then on.
            this.ControlsStore = null;
            base.Dispose();
        }
    }
}
