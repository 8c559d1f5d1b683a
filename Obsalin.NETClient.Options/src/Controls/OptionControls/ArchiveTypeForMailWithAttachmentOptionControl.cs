/*
 * Template-only control with no behaviour of its own; the static constructor binds it to the theme
 * style keyed by its type and keeps it out of the tab order.
 */
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
  public class ArchiveTypeForMailWithAttachmentOptionControl : Control
    {
      static ArchiveTypeForMailWithAttachmentOptionControl()
      {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ArchiveTypeForMailWithAttachmentOptionControl), new FrameworkPropertyMetadata(typeof(ArchiveTypeForMailWithAttachmentOptionControl)));
        IsTabStopProperty.OverrideMetadata(typeof(ArchiveTypeForMailWithAttachmentOptionControl), new FrameworkPropertyMetadata(false));
      }
    }
}
