/*
 * Lookless control that keeps its command bindings in step with a
 * DocumentTemplatesFolderOptionViewModel used as DataContext. On every DataContext change, the old
 * view model's bindings are removed from the control and the new one's are added, so commands
 * raised in the template are handled by the current view model.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Options.ViewModels.OptionControls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
  public class DocumentTemplatesFolderOptionControl : Control
  {
    static DocumentTemplatesFolderOptionControl()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(DocumentTemplatesFolderOptionControl), new FrameworkPropertyMetadata(typeof(DocumentTemplatesFolderOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(DocumentTemplatesFolderOptionControl), new FrameworkPropertyMetadata(false));
    }


    public DocumentTemplatesFolderOptionControl()
    {
        DataContextChanged += OnDataContextChanged;
    }

    /// <summary>
    /// Removal comes first so no binding of a replaced view model survives. A value of another type
    /// on either side is skipped.
    /// </summary>
    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      var viewModel = e.OldValue as DocumentTemplatesFolderOptionViewModel;
      var newViewModel = e.NewValue as DocumentTemplatesFolderOptionViewModel;
      if (viewModel != null)
      {
        foreach (var commandBinding in viewModel.CommandBindings)
        {
          CommandBindings.Remove(commandBinding);
        }
      }

      if (newViewModel != null)
      {
        foreach (var commandBinding in newViewModel.CommandBindings)
        {
          CommandBindings.Add(commandBinding);
        }
      }
    }
  }
}
