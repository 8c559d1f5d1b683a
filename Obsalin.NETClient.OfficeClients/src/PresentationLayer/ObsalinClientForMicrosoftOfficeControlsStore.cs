/*
 * Holds one window's two task pane references and its list of registered controls. PropertyChanged
 * is raised whenever a pane is assigned, and when the control list really changes. Registering
 * ignores null and duplicates, and unregistering a control that is not listed raises nothing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Interfaces;

namespace Obsalin.NETClient.OfficeClients.PresentationLayer
{
    /// <summary>
    /// The views of a document window: its task panes, and the controls registered by them.
    /// </summary>
    public class ObsalinClientForMicrosoftOfficeControlsStore<TTaskPane> : IPresentationLayerControlUnit
    {
        private readonly List<IPresentationLayerControl> _controls = new List<IPresentationLayerControl>();
        private TTaskPane _mainTaskPane;
        private TTaskPane _officeDocumentMetaDataTaskPane;

        public event PropertyChangedEventHandler PropertyChanged;

        public TTaskPane MainTaskPane
        {
            get { return this._mainTaskPane; }
            set
            {
                // Raises the change even when the same pane is assigned again.
                this._mainTaskPane = value;
                this.OnPropertyChanged();
            }
        }

        public TTaskPane OfficeDocumentMetaDataTaskPane
        {
            get { return this._officeDocumentMetaDataTaskPane; }
            set
            {
                this._officeDocumentMetaDataTaskPane = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each read gives a new read-only wrapper over the live list, so it shows later
        /// registrations but cannot change them.
        /// </summary>
        public IReadOnlyList<IPresentationLayerControl> Controls => this._controls.AsReadOnly();

        public void RegisterControl(IPresentationLayerControl control)
        {
            // Duplicates are found with the list's default equality, so two controls that are
            // equal by Equals count as one.
            if (control != null && !this._controls.Contains(control))
            {
                this._controls.Add(control);
                this.OnPropertyChanged(nameof(this.Controls));
            }
        }

        public void UnRegisterControl(IPresentationLayerControl control)
        {
            if (this._controls.Remove(control))
            {
                this.OnPropertyChanged(nameof(this.Controls));
            }
        }

        /// <summary>
        /// Resets the fields directly instead of through the setters, so disposing raises no
        /// PropertyChanged.
        /// </summary>
        public void Dispose()
        {
            this._controls.Clear();
            this._mainTaskPane = default(TTaskPane);
            this._officeDocumentMetaDataTaskPane = default(TTaskPane);
        }

        /// <summary>
        /// CallerMemberName fills in the name of the calling property, so the setters pass no
        /// argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
