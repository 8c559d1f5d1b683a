/*
 * Style-only control for managing UI settings; its template is expected to hold an ItemsControl
 * named PART_UISettingItemsControl, and the static constructor only registers its style and opts
 * it out of tab stops.
 */
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
    /// <summary>
    /// Control enabling to manage UI settings
    /// </summary>
    [TemplatePart(Name = "PART_UISettingItemsControl", Type = typeof(ItemsControl))]
    public class UISettingsManagementOptionControl : Control
    {
        static UISettingsManagementOptionControl()
        {
          DefaultStyleKeyProperty.OverrideMetadata(typeof(UISettingsManagementOptionControl), new FrameworkPropertyMetadata(typeof(UISettingsManagementOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(UISettingsManagementOptionControl), new FrameworkPropertyMetadata(false));
        }
    }
}
