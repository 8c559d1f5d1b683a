/*
 * Wraps one Add-in Express Word task pane item. The constructor sets every option once, and
 * ADXTaskPaneToIntegrateItem then exposes it read-only, so callers using either interface can add
 * it to the add-in's pane collection. IsMainTaskPane lets them tell it apart from the other pane
 * items.
 */
#region Using Directives

using System.ComponentModel;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;

#endregion

namespace Obsalin.NETClient.Word2016.Common.ADXWordTaskPanesCollectionItems
{
public class MainTaskPaneADXWordTaskPanesCollItem : IADXWordTaskPanesCollectionItem, IOfficeTaskPanesCollectionItem
    {

        readonly AddinExpress.WD.ADXWordTaskPanesCollectionItem _adxTaskPaneToIntegrateItem;

        public MainTaskPaneADXWordTaskPanesCollItem(
            IContainer container)
        {
            _adxTaskPaneToIntegrateItem = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(container);
            // The pane control is resolved by this full type name, so renaming or moving that
            // class without changing the string leaves the pane without its control.
            _adxTaskPaneToIntegrateItem.TaskPaneClassName =
                "Obsalin.NETClient.Word2016.PresentationLayer.Controls.MainWordADXTaskPane";
            _adxTaskPaneToIntegrateItem.AllowedDropPositions =
                AddinExpress.WD.ADXWordAllowedDropPositions.Left | AddinExpress.WD.ADXWordAllowedDropPositions.Right;
            // Hiding is refused while minimizing and restoring are allowed, so the pane can shrink
            // but always stays reachable.
            _adxTaskPaneToIntegrateItem.IsHiddenStateAllowed = false;
            _adxTaskPaneToIntegrateItem.DefaultRegionState =
                AddinExpress.WD.ADXRegionState.Active;
            _adxTaskPaneToIntegrateItem.Position = AddinExpress.WD.ADXWordTaskPanePosition.Right;
            _adxTaskPaneToIntegrateItem.UseOfficeThemeForBackground = true;
            _adxTaskPaneToIntegrateItem.IsMinimizedStateAllowed = true;
            _adxTaskPaneToIntegrateItem.AlwaysShowHeader = false;
            _adxTaskPaneToIntegrateItem.RestoreFromMinimizedState = true;
        }

        public AddinExpress.WD.ADXWordTaskPanesCollectionItem ADXTaskPaneToIntegrateItem
        {
            get { return _adxTaskPaneToIntegrateItem; }
        }

        public bool IsMainTaskPane
        {
            get { return true; }
        }
    }
}
