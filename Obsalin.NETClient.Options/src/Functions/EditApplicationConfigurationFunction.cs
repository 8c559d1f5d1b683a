/*
 * Opens the user option management window as a command-driven function, with the window kept in a
 * static field that all instances share. CanExecute requires a Layout, a function data provider
 * and an initialized options service. Execute builds a UserOptionManagementViewModel from the
 * business layer, Layout and CurrentUserOptions, places it in a new window, registers the window
 * with the window state manager when one is ready, and shows it modal or modeless according to
 * ShowDialogModal. While that window is still open, later executions reuse it instead of building
 * a new one. Closing the window clears the shared field and raises OnExecuted, and disposal closes
 * a window that is still open.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Options.Interfaces;
using Obsalin.NETClient.Options.ViewModels;
using Obsalin.NETClient.Options.Windows;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Options.Functions
{
  /// <summary>
  /// Function to open the application configuration.
  /// </summary>
  public class EditApplicationConfigurationFunction : Function
  {
    #region fields

    /// <summary>
    /// <see cref="OptionManagementWindow"/>
    /// </summary>
    protected static OptionManagementWindow optionManagementWindow;

    #endregion

    #region constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="EditApplicationConfigurationFunction"/> class.
    /// </summary>
    public EditApplicationConfigurationFunction()
    {
      // These values bind the instance to the application's show-configuration command and helper
      // entry. ShowDialogModal starts as true, so the window blocks its owner unless a caller sets
      // it to false.
      this.ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.ShowApplicationConfiguration;
      this.Name = Messages.Configuration;
      this.GUID = FUNCTION_GUID;
      this.ToolTip = string.Empty;
      this.Command = Obsalin.NETClient.Controls.Common.Commands.ApplicationCommands.ShowApplicationConfiguration;
      this.ShowDialogModal = true;
    }

    #endregion

    #region static - fields and consts

    /// <summary>
    /// Id of this function to register and search this function in the <see cref="FunctionManagerService"/>
    /// </summary>
    public static readonly Guid FUNCTION_GUID = new Guid("A78B183F-94A6-4057-B0EF-0405BD7BFB8F");

    #endregion static - fields and consts

    #region properties

    /// <summary>
    /// The <see cref="UserOptionsViewModel"/> that holds the current application configurations.
    /// </summary>
    public UserOptionsViewModel CurrentUserOptions { get; set; }

    /// <summary>
    /// The icon of the configuration function.
    /// </summary>
    public override ImageSource Icon
    {
      get
      {
        // The icon is loaded on the first read and assigned through the Icon property rather than
        // the field; the value returned is whatever that assignment left in icon.
        if (this.icon == null)
        {
          this.Icon = Images.Configuration16;
        }

        return this.icon;
      }
    }

    /// <summary>
    /// Gets or sets <see cref="IOptionLayout"/>
    /// </summary>
    public IOptionLayout Layout { get; set; }

    /// <summary>
    /// Defines if the <see cref="OptionManagementWindow"/> to show configurations should be opened modal or not.
    /// </summary>
    public bool ShowDialogModal { get; set; }

    #endregion properties

    #region methods

    /// <summary>
    /// ICommand.CanExecute
    /// </summary>
    protected override bool InternalCanExecute(object args)
    {
      return this.ShowApplicationConfigurationFunction_CanExecute(args);
    }

    /// <summary>
    /// ICommand.Execute
    /// </summary>
    protected override void InternalExecute(object args)
    {
      this.ShowApplicationConfigurationFunction_Execute(args);
    }

    #endregion methods

    #region eventhandling

    /// <summary>
    /// Can execute function for showing application configuration.
    /// </summary>
    /// <param name="args">Should be a <see cref="IFunctionExecutionDataProvider"/> (e.g. <see cref="MainWindowViewModel"/>).</param>
    /// <returns></returns>
    protected virtual bool ShowApplicationConfigurationFunction_CanExecute(object args)
    {
      // The argument may be the data provider itself; any other argument, including null, falls
      // back to the provider held by the function.
      IFunctionExecutionDataProvider functionProvider = args as IFunctionExecutionDataProvider;

      // A Layout is checked first because the view model is initialized with it, so a missing
      // Layout disables the command whatever the provider state.
      if (this.Layout == null)
      {
        return false;
      }

      if (functionProvider == null)
      {
        functionProvider = this.FunctionExecutionDataProvider;  //Take service provider from command provider...
      }

      if (functionProvider == null)
      {
        return false;
      }

      IBusinessLayer businessLayer = functionProvider.BusinessLayer;

      if (businessLayer == null)
      {
        return false;
      }

      // The options service must be both present and initialized, which is the same condition
      // Execute checks before opening anything.
      if (businessLayer.OptionsServices == null || !businessLayer.OptionsServices.IsInitialized)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Shows the application configuration.
    /// </summary>
    protected virtual void ShowApplicationConfigurationFunction_Execute(object args)
    {
      // The readiness checks are repeated here because Execute can be reached without a prior
      // CanExecute call.
      IFunctionExecutionDataProvider functionProvider = this.GetFunctionExecutionDataProvider(args);

      bool isFunctionProviderAndBusinessLayerNotNull = functionProvider != null && functionProvider.BusinessLayer != null;
      bool isOptionsServiceInitialized               = functionProvider != null && functionProvider.BusinessLayer != null && functionProvider.BusinessLayer.OptionsServices != null && functionProvider.BusinessLayer.OptionsServices.IsInitialized;
      
      if (isFunctionProviderAndBusinessLayerNotNull && isOptionsServiceInitialized)
      {
        try
        {
          // Only the first execution, or the first one after the window closed, builds the view
          // model and window.
          if (optionManagementWindow == null)
          {
            UserOptionManagementViewModel optionManagementViewModel = new UserOptionManagementViewModel();
            optionManagementViewModel.Initialize(functionProvider.BusinessLayer, this.Layout);
            optionManagementViewModel.AddOptions(this.CurrentUserOptions);
            // CurrentUserOptions must be set before execution; if it is null, reading User throws
            // and the outer catch reports the failure.
            optionManagementViewModel.SelectedUser = this.CurrentUserOptions.User;

            optionManagementWindow = new OptionManagementWindow();
            optionManagementWindow.ManagementViewModel = optionManagementViewModel;
            optionManagementWindow.ShowInTaskbar = true;
            
            // Removing the handler before adding it leaves exactly one subscription, so a single
            // close raises OnExecuted once.
            optionManagementWindow.Closed -= this.OptionManagementWindow_Closed;
            optionManagementWindow.Closed += this.OptionManagementWindow_Closed;

            if (functionProvider.BusinessLayer.WindowStateManager != null && functionProvider.BusinessLayer.WindowStateManager.IsInitialized)
            {
              functionProvider.BusinessLayer.WindowStateManager.Register(optionManagementWindow);
            }

            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(optionManagementWindow);

            FunctionExecutionEventArgs eventArgs = args as FunctionExecutionEventArgs;

            string searchText = string.Empty;

            // Search text comes only from a FunctionExecutionEventArgs whose Parameter is a
            // string; for example, Parameter "proxy" searches for "proxy", while any other
            // argument leaves the text empty and no search is queued.
            if (eventArgs != null && eventArgs.Parameter is string)
            {
              searchText = eventArgs.Parameter as string;
            }

            if (!string.IsNullOrEmpty(searchText) && optionManagementWindow.ManagementViewModel != null)
            {
              //Wait until the bindings of the service are bound to the options management controls latest UserOptions!
              DispatcherHelper.CheckBeginInvokeOnUI(() =>
              {
                // The queued callback can run after the outer try block has finished, so its
                // failures are caught and logged here instead.
                try
                {
                  // The static field is read when the callback runs, so a window that has already
                  // closed and been cleared is skipped.
                  if (optionManagementWindow.OptionsManagementControl != null)
                  {
                    //Run through all options to find match!
                    optionManagementWindow.OptionsManagementControl.SetSearchText(searchText);
                  }
                }
                catch (Exception ex)
                {
                  this.LogError("An error occured while setting search text of options control: ", ex);
                }
              });
            }

            // ShowDialog returns only after the window closes, and by then the Closed handler has
            // already reset the shared field to null.
            if (this.ShowDialogModal)
            {
              optionManagementWindow.ShowDialog();
            }
            else
            {
              optionManagementWindow.Show();
            }
          }
          else
          {
            if (this.ShowDialogModal)
            {
              optionManagementWindow.ShowDialog();
            }
            else
            {
              optionManagementWindow.Show();

              // Show alone does not restore a minimized window, so a reused modeless window is
              // brought back to normal size.
              if (optionManagementWindow.WindowState == WindowState.Minimized)
              {
                optionManagementWindow.WindowState = WindowState.Normal;
              }
            }
          }
        }
        catch (Exception ex)
        {
          // Any failure while building or showing the window is logged, shown to the user with the
          // exception message, and reported through OnExecuted with the exception.
          this.LogError("While showing configuration of application an error has occured.", ex);

          CommonServiceManager.Instance.MessageBoxService.Show(null,
                                                               Messages.InfoMessage_Title,
                                                               Messages.ShowConfigurationFailed,
                                                               string.Format(Messages.DisplayOfConfigurationFailedBecauseOfThisError, ex.Message),
                                                               MessageBoxImage.Error);

          this.OnExecuted(new FunctionEventArgs(this, ex));
        }

      }
      else
      {
        this.LogError("Configuration could not be opened because BusinessLayer or Optionsservice is not available or initialized.");
        // When the business layer or options service is unavailable, nothing is shown; the failure
        // is only logged and OnExecuted is raised with the boolean form of FunctionEventArgs.
        this.OnExecuted(new FunctionEventArgs(this, true));
      }
    }

    /// <summary>
    /// Manages the event for optionManagementWindow closed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected virtual void OptionManagementWindow_Closed(object sender, EventArgs e)
    {
      // Clearing the shared field makes the next execution build a fresh view model from the
      // current Layout and CurrentUserOptions.
      if (optionManagementWindow != null)
      {
        optionManagementWindow.Closed -= this.OptionManagementWindow_Closed;
        optionManagementWindow = null;
      }

      // OnExecuted is raised here rather than after Show, so a modeless run reports completion
      // only when the user closes the window.
      this.OnExecuted(new FunctionEventArgs(this));
    }

    /// <summary>
    /// Dispose managed objects.
    /// </summary>
    /// <param name="isDisposing">Param.</param>
    protected override void Dispose(bool isDisposing)
    {
      // The handler is detached before Close, so closing during disposal does not raise
      // OnExecuted. Because the field is static, disposing any instance closes the shared window,
      // and IsDisposed is set whether or not a window existed.
      if (isDisposing)
      {
        if (!this.IsDisposed)
        {
          if (optionManagementWindow != null)
          {
            optionManagementWindow.Closed -= this.OptionManagementWindow_Closed;
            optionManagementWindow.Close();
            optionManagementWindow = null;
          }
        }

        this.IsDisposed = true;
      }
    }
    #endregion eventhandling
  }
}
