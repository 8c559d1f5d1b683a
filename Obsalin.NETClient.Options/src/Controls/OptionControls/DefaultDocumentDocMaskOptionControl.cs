/*
 * Style-only control whose template is expected to contain a ComboBox part named
 * PART_Combobox_DocumentDocMasks; the static constructor only registers its default style and opts
 * it out of tab stops.
 */
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Options.ViewModels.OptionControls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
    [TemplatePart(Name = "PART_Combobox_DocumentDocMasks", Type = typeof(ComboBox))]
  public class DefaultDocumentDocMaskOptionControl : Control
    {
        static DefaultDocumentDocMaskOptionControl()
        {
          DefaultStyleKeyProperty.OverrideMetadata(typeof(DefaultDocumentDocMaskOptionControl), new FrameworkPropertyMetadata(typeof(DefaultDocumentDocMaskOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(DefaultDocumentDocMaskOptionControl), new FrameworkPropertyMetadata(false));
        }
    }
}
