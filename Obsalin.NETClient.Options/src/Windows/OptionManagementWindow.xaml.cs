/*
 * Code-behind for the options management window, whose DataContext is expected to be a
 * UserOptionManagementViewModel. Whenever the data context changes, the window removes the old
 * view model's command bindings, close request and closing handler, then attaches those of the new
 * one. This lets the current view model close the window and react to its closing. After the
 * template is applied, a white background is set when none was given.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Options.Controls;
using Obsalin.NETClient.Options.ViewModels;

namespace Obsalin.NETClient.Options.Windows
{
  /// <summary>
  /// Standins for the class component _Obsalin.NETClient.Options/Windows/OptionManagementWindow.xaml.
  /// </summary>
  public partial class OptionManagementWindow : Window
  {
    #region ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="OptionManagementWindow"/> class.
    /// </summary>
    public OptionManagementWindow()
    {
      this.InitializeComponent();

      // Subscribing in the constructor means every later ManagementViewModel assignment, which
      // replaces the DataContext, goes through the rewiring below.
      this.DataContextChanged += new DependencyPropertyChangedEventHandler(OnDataContextChanged);
    }

    #endregion ctor

    #region properties

    /// <summary>
    /// <see cref="OptionManagementWindow"/> has a <see cref="UserOptionManagementViewModel"/> as DataContext.
    /// </summary>
    public UserOptionManagementViewModel ManagementViewModel
    {
      get
      {
        return this.DataContext as UserOptionManagementViewModel;
      }

      set
      {
        this.DataContext = value;
      }
    }

    #endregion properties

    #region methods

    /// <summary>
    /// Overrides the On apply template.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // Initialize runs on every template application and is virtual, so a subclass can add setup
      // at this point.
      this.Initialize();
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    protected virtual void Initialize()
    {
      try
      {
        // Only a missing background is filled in; a background already set by XAML or a style is
        // kept.
        if (this.Background == null)
        {
          this.Background = Brushes.White;
        }
      }
      catch (Exception ex)
      {
        this.LogError("An unexpected exception has occured while initialization.", ex);
      }
    }

    #endregion methods

    #region eventhandling

    /// <summary>
    /// Called when [data context changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Event arguments.</param>
    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      UserOptionManagementViewModel auxOldValue = e.OldValue as UserOptionManagementViewModel;
      UserOptionManagementViewModel auxNewValue = e.NewValue as UserOptionManagementViewModel;

      // The old model is detached first, so a replaced view model can no longer close this window,
      // and its commands stop being routed here.
      if (auxOldValue != null)
      {
        if (auxOldValue.CommandBindings != null)
        {
          foreach (CommandBinding commandBinding in auxOldValue.CommandBindings)
          {
            this.CommandBindings.Remove(commandBinding);
          }
        }

        auxOldValue.RequestClose -= this.ViewModelOnRequestClose;

        this.Closing -= auxOldValue.HandleWindowClosing;
      }

      // A null DataContext, or one of another type, leaves the window with no view model bindings
      // and no close request handler.
      if (auxNewValue != null)
      {
        if (auxNewValue.CommandBindings != null)
        {
          foreach (CommandBinding commandBinding in auxNewValue.CommandBindings)
          {
            this.CommandBindings.Add(commandBinding);
          }
        }

        auxNewValue.RequestClose += this.ViewModelOnRequestClose;

        this.Closing += auxNewValue.HandleWindowClosing;
      }
    }

    /// <summary>
    /// Closing in response to the view model's request also raises Closing, so the model's
    /// HandleWindowClosing still runs.
    /// </summary>
    private void ViewModelOnRequestClose(object sender, EventArgs eventArgs)
    {
      this.Close();
    }

    #endregion eventhandling
  }
}
