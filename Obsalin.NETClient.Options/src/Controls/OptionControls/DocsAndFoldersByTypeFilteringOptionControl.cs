/*
 * Template-only control with no code beyond the static constructor, which selects the theme style
 * keyed by this type and stops the control itself from taking keyboard focus.
 */
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Options.ViewModels.OptionControls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
    public class DocsAndFoldersByTypeFilteringOptionControl : Control
    {
        static DocsAndFoldersByTypeFilteringOptionControl()
        {
          DefaultStyleKeyProperty.OverrideMetadata(typeof(DocsAndFoldersByTypeFilteringOptionControl), new FrameworkPropertyMetadata(typeof(DocsAndFoldersByTypeFilteringOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(DocsAndFoldersByTypeFilteringOptionControl), new FrameworkPropertyMetadata(false));
        }
    }
}
