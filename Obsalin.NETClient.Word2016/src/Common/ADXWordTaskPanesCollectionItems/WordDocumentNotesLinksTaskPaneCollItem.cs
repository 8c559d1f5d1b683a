/*
 * Configures a second Add-in Express Word task pane item in the same pattern as the main pane
 * item, but docked along the top or bottom edge and flagged as not the main pane. All settings are
 * fixed in the constructor, and the item is only read afterwards.
 */
#region Using Directives

using System.Collections.Generic;
using System.ComponentModel;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;


#endregion

namespace Obsalin.NETClient.Word2016.Common.ADXWordTaskPanesCollectionItems
{

public class WordDocumentNotesLinksTaskPaneCollItem : IADXWordTaskPanesCollectionItem, IOfficeTaskPanesCollectionItem
    {

        readonly AddinExpress.WD.ADXWordTaskPanesCollectionItem _adxTaskPaneToIntegrateItem;

        public WordDocumentNotesLinksTaskPaneCollItem(
            IContainer container)
        {
            _adxTaskPaneToIntegrateItem = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(container);
            // No splitter separates this pane. Unlike the main pane item, this one leaves the
            // minimize and header options at the library defaults.
            _adxTaskPaneToIntegrateItem.Splitter = AddinExpress.WD.ADXWordSplitter.None;
            _adxTaskPaneToIntegrateItem.TaskPaneClassName =
                "Obsalin.NETClient.Word2016.PresentationLayer.Controls.WordDocumentDataADXTaskPane";
            _adxTaskPaneToIntegrateItem.AllowedDropPositions =
                AddinExpress.WD.ADXWordAllowedDropPositions.Top | AddinExpress.WD.ADXWordAllowedDropPositions.Bottom;
            _adxTaskPaneToIntegrateItem.IsHiddenStateAllowed = false;
            // Unlike the Active state used for the main pane, Stack lets this pane share its
            // bottom region with other panes.
            _adxTaskPaneToIntegrateItem.DefaultRegionState =
                AddinExpress.WD.ADXRegionState.Stack;
            _adxTaskPaneToIntegrateItem.Position = AddinExpress.WD.ADXWordTaskPanePosition.Bottom;
            _adxTaskPaneToIntegrateItem.UseOfficeThemeForBackground = true;

        }

        public AddinExpress.WD.ADXWordTaskPanesCollectionItem ADXTaskPaneToIntegrateItem
        {
            get { return _adxTaskPaneToIntegrateItem; }
        }

        public bool IsMainTaskPane
        {
            get { return false; }
        }
    }
}
