/*
 * Wraps an Add-in Express PowerPoint task pane item so that the hosting code can pick it up
 * through the shared task pane item interface. The constructor sets up the pane so that it opens
 * on the left in its normal state, with no splitter. It can only be docked left or right and it
 * cannot be hidden.
 */
using System.ComponentModel;
using AddinExpress.PP;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;

namespace Obsalin.NETClient.PowerPoint2016.Common.ADXPowerPointTaskPanesCollectionItems
{
    public class PowerPointDocumentNotesLinksTaskPaneCollItem : IADXPowerPointTaskPanesCollectionItem
    {
        private readonly ADXPowerPointTaskPanesCollectionItem _adxTaskPaneToIntegrateItem;

        public PowerPointDocumentNotesLinksTaskPaneCollItem(IContainer container)
        {
            // The item is created once, here, with the container that was passed in, and the
            // read-only field then keeps that same instance for the life of this object.
            _adxTaskPaneToIntegrateItem = new ADXPowerPointTaskPanesCollectionItem(container)
            {
                Splitter = ADXPowerPointSplitter.None,
                TaskPaneClassName = "Obsalin.NETClient.PowerPoint2016.PresentationLayer.Controls.PowerPointDocumentDataADXTaskPane",
                AllowedDropPositions = ADXPowerPointAllowedDropPositions.Left | ADXPowerPointAllowedDropPositions.Right,
                IsHiddenStateAllowed = false,
                DefaultRegionState = ADXRegionState.Normal,
                Position = ADXPowerPointTaskPanePosition.Left,
                UseOfficeThemeForBackground = true
            };
        }

        #region public members

        public ADXPowerPointTaskPanesCollectionItem ADXTaskPaneToIntegrateItem
        {
            get { return _adxTaskPaneToIntegrateItem; }
        }

        /// <summary>
        /// This pane always reports false, so any code that treats the main pane differently
        /// handles this one as a secondary pane.
        /// </summary>
        public bool IsMainTaskPane
        {
            get { return false; }
        }

        #endregion
    }
}
