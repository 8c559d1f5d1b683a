/*
 * Style-only control whose template is expected to hold the PART_Combobox_FolderDocMasks combo
 * box; its only code points WPF at its themed style and removes it from the tab order.
 */
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
    [TemplatePart(Name = "PART_Combobox_FolderDocMasks", Type = typeof(ComboBox))]
    public class DefaultFolderDocMaskOptionControl : Control
    {
        static DefaultFolderDocMaskOptionControl()
        {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(DefaultFolderDocMaskOptionControl), new FrameworkPropertyMetadata(typeof(DefaultFolderDocMaskOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(DefaultFolderDocMaskOptionControl), new FrameworkPropertyMetadata(false));
        }
    }
}
