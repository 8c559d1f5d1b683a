/*
 * Lookless control whose template supplies the two radio-button parts named in its TemplatePart
 * attributes; it has no code beyond style registration.
 */
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
    [TemplatePart(Name = "PART_TakePermissionsOfDestinationFolderRadioBtn", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_KeepPermissionsOfArchiveEntryCopyRadioBtn", Type = typeof(RadioButton))]
    public class ArchiveEntryCopyPermissionsOptionControl : Control
    {
        static ArchiveEntryCopyPermissionsOptionControl()
        {
          // Keying the default style by this type makes WPF take the template from the theme style
          // for this class. Setting IsTabStop to false lets focus skip the container and reach the
          // radio buttons.
          DefaultStyleKeyProperty.OverrideMetadata(typeof(ArchiveEntryCopyPermissionsOptionControl), new FrameworkPropertyMetadata(typeof(ArchiveEntryCopyPermissionsOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(ArchiveEntryCopyPermissionsOptionControl), new FrameworkPropertyMetadata(false));
        }
    }
}
