/*
 * Creates and configures the Add-in Express task pane item for the main Excel pane, and exposes it
 * with a flag marking it as the main pane. The pane docks on the right at normal size and can be
 * moved only to the left or right. It can be minimized and restored from that state, but never
 * hidden. After the public settings, the constructor uses reflection to turn off a non-public
 * header option on the library class.
 */
using System.ComponentModel;
using System.Reflection;
using AddinExpress.XL;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;

namespace Obsalin.NETClient.Excel2016.Common.ADXExcelTaskPanesCollectionItems
{
    public class MainTaskPaneADXExcelTaskPanesCollItem : IADXExcelTaskPanesCollectionItem
    {
        private readonly ADXExcelTaskPanesCollectionItem adxTaskPaneToIntegrateItem;

        public MainTaskPaneADXExcelTaskPanesCollItem(IContainer container)
        {
            adxTaskPaneToIntegrateItem = new ADXExcelTaskPanesCollectionItem(container);

            adxTaskPaneToIntegrateItem.TaskPaneClassName = "Obsalin.NETClient.Excel2016.PresentationLayer.Controls.MainExcelADXTaskPane";
            adxTaskPaneToIntegrateItem.AllowedDropPositions = ADXExcelAllowedDropPositions.Left | ADXExcelAllowedDropPositions.Right;
            adxTaskPaneToIntegrateItem.IsHiddenStateAllowed = false;
            adxTaskPaneToIntegrateItem.DefaultRegionState = ADXRegionState.Normal;
            adxTaskPaneToIntegrateItem.Position = ADXExcelTaskPanePosition.Right;
            adxTaskPaneToIntegrateItem.UseOfficeThemeForBackground = true;
            adxTaskPaneToIntegrateItem.IsMinimizedStateAllowed = true;
            adxTaskPaneToIntegrateItem.RestoreFromMinimizedState = true;

            // The field is private to the library class, so it is looked up by name on the
            // instance. If GetField finds no such field it returns null, and the if below then
            // skips the assignment, so construction still succeeds and the header option keeps its
            // default.
            var fi = typeof(ADXExcelTaskPanesCollectionItem).GetField("alwaysShowHeader",
                BindingFlags.Instance | BindingFlags.NonPublic);
            if (fi != null)
            {
                fi.SetValue(adxTaskPaneToIntegrateItem, false);
            }
        }

        public ADXExcelTaskPanesCollectionItem ADXTaskPaneToIntegrateItem
        {
            get
            {
                return adxTaskPaneToIntegrateItem;
            }
        }

        /// <summary>
        /// Always true; this sets the main pane apart from the document notes and links pane, which
        /// returns false.
        /// </summary>
        public bool IsMainTaskPane
        {
            get
            {
                return true;
            }
        }
    }
}
