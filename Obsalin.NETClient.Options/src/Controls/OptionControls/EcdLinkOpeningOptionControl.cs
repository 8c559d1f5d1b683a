/*
 * A WPF control with no code of its own beyond taking its look from the style keyed to its type
 * and staying out of Tab navigation.
 */
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
  public class EcdLinkOpeningOptionControl : Control
  {
    static EcdLinkOpeningOptionControl()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof (EcdLinkOpeningOptionControl), new FrameworkPropertyMetadata(typeof (EcdLinkOpeningOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(EcdLinkOpeningOptionControl), new FrameworkPropertyMetadata(false));
    }
  }
}
