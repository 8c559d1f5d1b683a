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
            _adxTaskPaneToIntegrateItem = new ADXPowerPointTaskPanesCollectionItem(container)
            {
                Splitter = ADXPowerPointSplitter.dxspNone,
                TaskPaneClassName = "Obsalin.NETClient.PowerPoint2016.PresentationLayer.Controls.PowerPointDocumentDataADXTaskPane",
                AllowedDropPositions = ADXPowerPointAllowedDropPositions.dxarLeft | ADXPowerPointAllowedDropPositions.dxarRight,
                IsHiddenStateAllowed = false,
                DefaultRegionState = ADXRegionState.dxrsDocked,
                Position = ADXPowerPointTaskPanePosition.dxarLeft,
                UseOfficeThemeForBackground = true
            };
        }

        #region public members

        public ADXPowerPointTaskPanesCollectionItem ADXTaskPaneToIntegrateItem
        {
            get { return _adxTaskPaneToIntegrateItem; }
        }

        public bool IsMainTaskPane
        {
            get { return false; }
        }

        #endregion
    }
}
