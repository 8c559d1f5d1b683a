/*
 * Lets the option view model in DataContext supply the command bindings this control handles. On
 * each DataContext change, the old view model's bindings are removed and the new one's are added,
 * so commands raised inside the control reach the current view model.
 */
using Obsalin.NETClient.Options.ViewModels.OptionControls;
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
  public class FileTypeDocMaskMappingsOptionControl : Control
  {
    static FileTypeDocMaskMappingsOptionControl()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(FileTypeDocMaskMappingsOptionControl), new FrameworkPropertyMetadata(typeof(FileTypeDocMaskMappingsOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof (FileTypeDocMaskMappingsOptionControl), new FrameworkPropertyMetadata(false));
    }

    public FileTypeDocMaskMappingsOptionControl()
    {
      DataContextChanged += OnDataContextChanged;
    }
    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      FileTypeDocMaskMappingsOptionViewModel oldViewModel = e.OldValue as FileTypeDocMaskMappingsOptionViewModel;
      FileTypeDocMaskMappingsOptionViewModel newViewModel = e.NewValue as FileTypeDocMaskMappingsOptionViewModel;

      // Removing first stops a replaced view model's bindings from still handling commands; a new
      // DataContext that is null or of another type simply leaves none.
      if (oldViewModel != null)
      {
        foreach (var commandBinding in oldViewModel.CommandBindings)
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
