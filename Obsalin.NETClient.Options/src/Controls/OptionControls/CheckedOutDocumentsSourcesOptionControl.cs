/*
 * Hosts a management control from its template and hands it the management view model taken from
 * the option view model in DataContext. The hand-off happens in two places because their order is
 * not fixed: when the template is applied, for a DataContext set before the part existed, and on
 * every later DataContext change. A DataContext that is null or of any other type clears the
 * part's view model.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Controls;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Options.ViewModels.OptionControls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
  [TemplatePart(Name = "PART_ManagementControl", Type = typeof(CheckedOutDocumentsSourcesManagementControl))]
  public class CheckedOutDocumentsSourcesOptionControl : Control
  {
    static CheckedOutDocumentsSourcesOptionControl()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckedOutDocumentsSourcesOptionControl), new FrameworkPropertyMetadata(typeof(CheckedOutDocumentsSourcesOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(CheckedOutDocumentsSourcesOptionControl), new FrameworkPropertyMetadata(false));
    }

    public CheckedOutDocumentsSourcesOptionControl()
    {
      DataContextChanged += OnDataContextChanged;
    }

    public override void OnApplyTemplate()
    {
      try
      {
        base.OnApplyTemplate();

        Initialize();
      }
      catch (Exception ex)
      {
        this.LogError("An error occured while initializing checked out documents sources option control: ", ex);
      }
    }

    private void Initialize()
    {
      _managementControl = Template.FindName("PART_ManagementControl", this) as CheckedOutDocumentsSourcesManagementControl;

      // A part whose DataContext is already a management view model is left as it is; otherwise it
      // receives the one held by the current option view model.
      if ((_managementControl != null) &&
          !(_managementControl.DataContext is CheckedOutDocumentsSourcesManagementViewModel) &&
          (DataContext is CheckedOutDocumentsSourcesOptionViewModel)
          )
      {
        _managementControl.CheckedOutDocumentsSourcesManagementViewModel = (DataContext as CheckedOutDocumentsSourcesOptionViewModel).ManagementViewModel;
      }
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      CheckedOutDocumentsSourcesOptionViewModel newDataContext = e.NewValue as CheckedOutDocumentsSourcesOptionViewModel;

      if (newDataContext != null)
      {
        // Attach the page to the option view model
        if (_managementControl != null)
          _managementControl.CheckedOutDocumentsSourcesManagementViewModel = newDataContext.ManagementViewModel;
      }
      else
      {
        if (_managementControl != null)
          _managementControl.CheckedOutDocumentsSourcesManagementViewModel = null;
      }
    }

    /// <summary>
    /// Null until OnApplyTemplate finds the part, so DataContext changes that arrive earlier have
    /// no effect here and are caught up by Initialize.
    /// </summary>
    private CheckedOutDocumentsSourcesManagementControl _managementControl;
  }
}
