/*
 * Template-only control; the static constructor makes WPF use the theme style keyed by this class
 * and keeps focus off the control so it goes to the template's contents.
 */
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Options.ViewModels.OptionControls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
    public class DragAndDropArchiveEntryActionOptionControl : Control
    {
        static DragAndDropArchiveEntryActionOptionControl()
        {
          DefaultStyleKeyProperty.OverrideMetadata(typeof(DragAndDropArchiveEntryActionOptionControl), new FrameworkPropertyMetadata(typeof(DragAndDropArchiveEntryActionOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(DragAndDropArchiveEntryActionOptionControl), new FrameworkPropertyMetadata(false));
        }

    }
}
