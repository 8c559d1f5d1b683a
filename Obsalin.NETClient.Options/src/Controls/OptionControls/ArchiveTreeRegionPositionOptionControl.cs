/*
 * A lookless WPF control whose look comes entirely from the default style keyed to its type, and
 * which keyboard Tab navigation passes over.
 */
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
  public class ArchiveTreeRegionPositionOptionControl : Control
  {
    static ArchiveTreeRegionPositionOptionControl()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof (ArchiveTreeRegionPositionOptionControl), new FrameworkPropertyMetadata(typeof (ArchiveTreeRegionPositionOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(ArchiveTreeRegionPositionOptionControl), new FrameworkPropertyMetadata(false));
    }
  }
}
