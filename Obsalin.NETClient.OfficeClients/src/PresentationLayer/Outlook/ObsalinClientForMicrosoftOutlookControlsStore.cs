using AddinExpress.OL;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Obsalin.NETClient.OfficeClients.PresentationLayer.Outlook
{
    /// <summary>
    ///   The controls of the outlook client: the form of the OBSALIN folder's main content, the form of the navigation
    ///   section, and the controls registered by them.
    /// </summary>
    public class ObsalinClientForMicrosoftOutlookControlsStore : IPresentationLayerControlUnit
    {
        private readonly List<IPresentationLayerControl> _controls = new List<IPresentationLayerControl>();
        private ADXOlForm _mainContentContainer;
        private ADXOlForm _navigationSectionContainer;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///   Gets or sets the form that shows the OBSALIN folder's main content.
        /// </summary>
        public ADXOlForm MainContentContainer
        {
            get { return _mainContentContainer; }
            set { _mainContentContainer = value; OnPropertyChanged(nameof(MainContentContainer)); }
        }

        /// <summary>
        ///   Gets or sets the form of the navigation section.
        /// </summary>
        public ADXOlForm NavigationSectionContainer
        {
            get { return _navigationSectionContainer; }
            set { _navigationSectionContainer = value; OnPropertyChanged(nameof(NavigationSectionContainer)); }
        }

        public void RegisterControl(IPresentationLayerControl control)
        {
            if (control != null && !_controls.Contains(control))
            {
                _controls.Add(control);
            }
        }

        public void UnRegisterControl(IPresentationLayerControl control)
        {
            _controls.Remove(control);
        }

        public void Dispose()
        {
            _controls.Clear();
            MainContentContainer = null;
            NavigationSectionContainer = null;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
