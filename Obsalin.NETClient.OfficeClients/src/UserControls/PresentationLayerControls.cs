using System;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Interfaces;
using Obsalin.NETClient.OfficeClients.PresentationLayer;

namespace Obsalin.NETClient.OfficeClients.UserControls
{
    /// <summary>
    /// What the user controls do alike when their window's controls store is handed to them, and after a log-in.
    /// </summary>
    internal static class PresentationLayerControls
    {
        /// <summary>
        /// Moves the control from the old store to the new one, and gives the presentation layer of the new store's
        /// window.
        /// </summary>
        public static ObsalinClientForMicrosoftOfficePresentationLayer Register(IPresentationLayerControl control, IPresentationLayerControlUnit oldUnit, IPresentationLayerControlUnit newUnit)
        {
            oldUnit?.UnRegisterControl(control);
            newUnit?.RegisterControl(control);
            return newUnit != null ? ObsalinClientForMicrosoftOfficePresentationLayer.Of(newUnit) : null;
        }

        /// <summary>
        /// Runs the presentation layer's step after a log-in: the checked-out documents of the archive.
        /// </summary>
        public static void OnLoggedIn(ObsalinClientForMicrosoftOfficePresentationLayer presentationLayer, IPresentationLayerControl control)
        {
            try
            {
                presentationLayer?.OnLoggedIn();
            }
            catch (Exception ex)
            {
                control.LogError("The checked-out documents of the archive could not be loaded after logging in.", ex);
            }
        }
    }
}
