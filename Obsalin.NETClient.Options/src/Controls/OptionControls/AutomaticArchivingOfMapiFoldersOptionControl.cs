/*
 * A template-only WPF control: overriding the default style key makes WPF apply the style keyed to
 * this type, and turning off IsTabStop keeps it out of Tab navigation.
 */
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
  public class AutomaticArchivingOfMapiFoldersOptionControl : Control
  {
    static AutomaticArchivingOfMapiFoldersOptionControl()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof (AutomaticArchivingOfMapiFoldersOptionControl), new FrameworkPropertyMetadata(typeof (AutomaticArchivingOfMapiFoldersOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(AutomaticArchivingOfMapiFoldersOptionControl), new FrameworkPropertyMetadata(false));
    }
  }
}
