/*
 * Builds and configures the Add-in Express PowerPoint task pane item that hosts the main pane
 * control, docked on the right by default, draggable only to the left or right edge, never hidden
 * but able to minimize and restore. All configuration happens in the constructor, including one
 * reflection write to a private field. The properties then expose the configured item and mark it
 * as the main pane.
 */
using AddinExpress.PP;

using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;

namespace Obsalin.NETClient.PowerPoint2016.Common.ADXPowerPointTaskPanesCollectionItems
{
	public class MainTaskPaneADXPowerPointTaskPanesCollItem : IADXPowerPointTaskPanesCollectionItem
	{
		private readonly ADXPowerPointTaskPanesCollectionItem _adxTaskPaneToIntegrateItem;

		public MainTaskPaneADXPowerPointTaskPanesCollItem(System.ComponentModel.IContainer container)
		{
			_adxTaskPaneToIntegrateItem = new ADXPowerPointTaskPanesCollectionItem(container);

			// The control type is named by string, so renaming or moving that class breaks the
			// link without a compile error.
			_adxTaskPaneToIntegrateItem.TaskPaneClassName = "Obsalin.NETClient.PowerPoint2016.PresentationLayer.Controls.MainPowerPointADXTaskPane";
			_adxTaskPaneToIntegrateItem.AllowedDropPositions = ADXPowerPointAllowedDropPositions.Left |
				ADXPowerPointAllowedDropPositions.Right;
			_adxTaskPaneToIntegrateItem.IsHiddenStateAllowed = false;
			_adxTaskPaneToIntegrateItem.DefaultRegionState = ADXRegionState.Normal;

			_adxTaskPaneToIntegrateItem.Position = ADXPowerPointTaskPanePosition.Right;
			_adxTaskPaneToIntegrateItem.UseOfficeThemeForBackground = true;
			_adxTaskPaneToIntegrateItem.IsMinimizedStateAllowed = true;
			_adxTaskPaneToIntegrateItem.RestoreFromMinimizedState = true;

			// Sets the non-public alwaysShowHeader instance field to false; if that field is
			// absent, GetField returns null and the step is skipped silently.
			var dummyAlwaysShowHeaderField = typeof(ADXPowerPointTaskPanesCollectionItem).GetField("alwaysShowHeader", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			if(dummyAlwaysShowHeaderField != null) dummyAlwaysShowHeaderField.SetValue(_adxTaskPaneToIntegrateItem, false);
		}

		public ADXPowerPointTaskPanesCollectionItem ADXTaskPaneToIntegrateItem
		{
			get
			{
				return _adxTaskPaneToIntegrateItem;
			}
		}

		public bool IsMainTaskPane
		{
			get
			{
				return true;
			}
		}
	}
}
