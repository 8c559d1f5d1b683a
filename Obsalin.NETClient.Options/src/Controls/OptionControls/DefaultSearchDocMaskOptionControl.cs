/*
 * Style-only control expecting a PART_Combobox_SearchDocMasks combo box in its template; its only
 * code registers its themed style and removes it from the tab order.
 */
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
    [TemplatePart(Name = "PART_Combobox_SearchDocMasks", Type = typeof(ComboBox))]
    public class DefaultSearchDocMaskOptionControl : Control
    {
        static DefaultSearchDocMaskOptionControl()
        {
          DefaultStyleKeyProperty.OverrideMetadata(typeof(DefaultSearchDocMaskOptionControl), new FrameworkPropertyMetadata(typeof(DefaultSearchDocMaskOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(DefaultSearchDocMaskOptionControl), new FrameworkPropertyMetadata(false));
        }
    }
}
