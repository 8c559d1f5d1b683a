/*
 * A WPF control with no behaviour of its own: it takes its look from the style keyed to its type
 * and is skipped by Tab navigation.
 */
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
  public class PreviewOrientationOptionControl : Control
  {
    static PreviewOrientationOptionControl()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof (PreviewOrientationOptionControl), new FrameworkPropertyMetadata(typeof (PreviewOrientationOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(PreviewOrientationOptionControl), new FrameworkPropertyMetadata(false));
    }
  }
}
