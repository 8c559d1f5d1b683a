/*
 * Lookless control for choosing how duplicate files are saved. Its template is expected to supply
 * the three radio buttons named in its TemplatePart attributes.
 */
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
    /// <summary>
    /// Control enabling to choose how duplicate files are saved
    /// </summary>
    [TemplatePart(Name = "PART_RadioButton_DisplayDubletteDlg", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_RadioButton_CreateDocReference", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_RadioButton_NewDocument", Type = typeof(RadioButton))]
    public class DuplicateFileSavingModeOptionControl : Control
    {
        static DuplicateFileSavingModeOptionControl()
        {
          // Registers the type-keyed default style and disables IsTabStop so keyboard focus lands
          // on the radio buttons, not on the control.
          DefaultStyleKeyProperty.OverrideMetadata(typeof(DuplicateFileSavingModeOptionControl), new FrameworkPropertyMetadata(typeof(DuplicateFileSavingModeOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(DuplicateFileSavingModeOptionControl), new FrameworkPropertyMetadata(false));
        }
    }
}
