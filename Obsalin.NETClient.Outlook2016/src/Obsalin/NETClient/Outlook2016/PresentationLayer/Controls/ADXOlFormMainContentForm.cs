/*
 * Hosts the add-in's WPF main content control inside an Add-in Express Outlook form, placing it in
 * a WinForms ElementHost that fills a table layout. The constructor builds the layout, wraps the
 * WPF child in a separate Window, registers theme styles on it once the theme manager is
 * initialized, and subscribes the event handlers. After the form is first shown, it claims the
 * shared MainContentContainer slot in the controls store, or else shows a message in the content
 * control. Paint and resize events redraw the hosted content, and disposal removes the handlers
 * and closes the wrapping Window.
 */
using AddinExpress.MSO;
using AddinExpress.OL;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.UserControls.OBSALINClientForMicrosoftOutlook.ContainerUserControls;
using Obsalin.NETClient.Outlook2016.Common.Wrapper;
using Obsalin.NETClient.StaticData;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Interfaces;

namespace Obsalin.NETClient.Outlook2016.PresentationLayer.Controls
{
  /// <summary>
  ///   Class ADXOlFormMainContentForm.
  /// </summary>
  public class ADXOlFormMainContentForm : ADXOlForm
  {
    private TableLayoutPanel _tableLayoutPanelContainer;
    /// <summary>
    /// Window whose Content is the hosted WPF control; stays null if creating it fails, which the
    /// Disposed handler checks for.
    /// </summary>
    private Window _dummyAppWindow;
    private MainContentContainerUserControl _mainContentContainerUserControl;
    /// <summary>
    /// Its Child is set to _mainContentContainerUserControl in InitializeComponent, so the casts of
    /// Child in this class read that control.
    /// </summary>
    private ElementHost _wpfElementHost;

    /// <summary>
    ///   Initializes a new instance of the ADXOlFormMainContentForm class.
    /// </summary>
    public ADXOlFormMainContentForm()
    {
      try
      {
        this.InitializeComponent();
        this.Text = Messages.OutlookClient;

        // The cast yields null if Child is not a WPF UserControl; then the Loaded handler, the
        // wrapping Window content and the theme registration all skip it.
        var wpfUserControl = this._wpfElementHost.Child as System.Windows.Controls.UserControl;
        if ( wpfUserControl != null )
        {
          // Removing the handler before adding it keeps it attached once, even if this code runs
          // again for the same control.
          wpfUserControl.Loaded -= this.WpfUserControl_Loaded;
          wpfUserControl.Loaded += this.WpfUserControl_Loaded;
        }

        // Any exception from creating the Window is swallowed so the rest of the setup still runs.
        try
        {
          this._dummyAppWindow = new Window() { Content = wpfUserControl };
        }
        catch
        {
        }

        // Each link of the chain is null-checked in order, so styles are registered only when the
        // theme manager exists and reports itself initialized.
        if ( wpfUserControl != null
          && AddinModule.CurrentInstance.ObsalinClientForMicrosoftOutlook.CommonDataLayer.BusinessLayer != null
          && AddinModule.CurrentInstance.ObsalinClientForMicrosoftOutlook.CommonDataLayer.BusinessLayer.ThemeManager != null
          && AddinModule.CurrentInstance.ObsalinClientForMicrosoftOutlook.CommonDataLayer.BusinessLayer.ThemeManager.IsInitialized )
        {
          AddinModule.CurrentInstance.ObsalinClientForMicrosoftOutlook.CommonDataLayer.BusinessLayer.ThemeManager.RegisterResourceDictionaryForStyles( wpfUserControl.Resources );
        }

        this._tableLayoutPanelContainer.Paint += this.TableLayoutPanelContainer_Paint;
        this.ClientSizeChanged += this.ADXOlForm_ClientSizeChanged;

        this.ADXAfterFormShow += this.ADXOlForm_ADXAfterFormShow;
        this.ADXKeyFilter += ADXOlForm_ADXKeyFilter;

        this.Disposed += this.ADXOlForm_Disposed;
      }
      catch ( System.Exception exp )
      {
        // Any failure in setup is logged instead of thrown, so the handlers after the failing step
        // are not attached.
        this.LogError( "While initialization of main content control an error has occured.", exp );
      }
    }

    private void ADXOlForm_ADXAfterFormShow()
    {
      // The handler removes itself first, so this check runs only on the first show of each form
      // instance.
      this.ADXAfterFormShow -= this.ADXOlForm_ADXAfterFormShow;

      try
      {
        var isObsalinFolderActive = OutlookApplicationWrapper.Instance.IsObsalinFolderActive();

        // The folder state is a nullable bool: this form claims the shared slot only when no form
        // holds it and the state is true.
        if ( AddinModule.CurrentInstance.ObsalinClientForMicrosoftOutlook.PresentationLayer.ControlsStore.MainContentContainer == null
          && isObsalinFolderActive == true )
        {
          AddinModule.CurrentInstance.ObsalinClientForMicrosoftOutlook.PresentationLayer.ControlsStore.MainContentContainer = this;

          var presentationLayerControl = this._wpfElementHost.Child as IPresentationLayerControl;
          if ( presentationLayerControl != null )
          {
            presentationLayerControl.PresentationLayerControlUnit = AddinModule.CurrentInstance.ObsalinClientForMicrosoftOutlook.PresentationLayer.ControlsStore;
          }
        }
        else
        {
          var isMainExplorer = OutlookApplicationWrapper.Instance.IsMainExplorer( this.ExplorerObj as Microsoft.Office.Interop.Outlook.Explorer );

          // A non-main explorer gets the multiple-windows message; otherwise a null folder state
          // shows the loading-error message. A false state in the main explorer shows nothing.
          if ( this._mainContentContainerUserControl != null
            && !isMainExplorer )
          {
            this._mainContentContainerUserControl.ShowMessage( Messages.Outlook_MultipleWindows_Title, Messages.Outlook_MultipleWindows_Message );
          }
          else if ( this._mainContentContainerUserControl != null
            && isObsalinFolderActive == null )
          {
            this._mainContentContainerUserControl.ShowMessage( Messages.Outlook_ErrorWhileLoadingOBSALINFolder_Title, Messages.Outlook_ErrorWhileLoadingOBSALINFolder_Message );
          }
        }
      }
      catch ( System.Exception exp )
      {
        this.LogError( "While initialization of main content control an error has occured.", exp );
      }
    }

    private void ADXOlForm_ADXKeyFilter( object sender, AddinExpress.OL.ADXOlKeyFilterEventArgs e )
    {
      try
      {
        // Only Enter gets a custom action; every other key keeps the default filter action.
        if ( e.KeyCode == Keys.Enter )
        {
          e.Action = ADXOlKeyFilterAction.NotPropOnControlHelpEsc;
        }
      }
      catch ( System.Exception exp )
      {
        this.LogError( "An error occured while handling adx key filter event.", exp );
      }
    }

    private void TableLayoutPanelContainer_Paint( object sender, PaintEventArgs e )
    {
      try
      {
        DispatcherHelper.CheckInvokeOnUI( () =>
         {
           try
           {
             this._wpfElementHost.Refresh();
             // Switching Visibility to Hidden and back to Visible invalidates the child's layout
             // and rendering. Because this runs on every panel paint, it leaves the child visible
             // each time.
             this._wpfElementHost.Child.Visibility = Visibility.Hidden;
             this._wpfElementHost.Child.Visibility = Visibility.Visible;
           }
           catch
           {
           }
         } );
      }
      catch
      {
      }
    }

    private void ADXOlForm_ClientSizeChanged( object sender, EventArgs e )
    {
      try
      {
        DispatcherHelper.CheckInvokeOnUI( this.Refresh );
      }
      catch
      {
      }
    }

    private void WpfUserControl_Loaded( object sender, RoutedEventArgs e )
    {
    }

    private void ADXOlForm_Disposed( object sender, EventArgs e )
    {
      // Each subscription made in the constructor is removed here, including this handler itself.
      // Removing the after-show handler is harmless if it already removed itself.
      this._tableLayoutPanelContainer.Paint -= this.TableLayoutPanelContainer_Paint;
      this.ClientSizeChanged -= this.ADXOlForm_ClientSizeChanged;

      this.ADXAfterFormShow -= this.ADXOlForm_ADXAfterFormShow;
      this.ADXKeyFilter -= ADXOlForm_ADXKeyFilter;

      this.Disposed -= this.ADXOlForm_Disposed;

      if ( this._dummyAppWindow != null )
      {
        // Closes the wrapping Window and clears the reference, so a second Disposed call would
        // skip this block.
        this._dummyAppWindow.Close();
        this._dummyAppWindow = null;
      }
    }

    #region Component Designer generated code

    /// <summary>
    ///   Required method for Designer support - do not modify
    ///   the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ADXOlFormMainContentForm));
      this._tableLayoutPanelContainer = new System.Windows.Forms.TableLayoutPanel();
      this._wpfElementHost = new System.Windows.Forms.Integration.ElementHost();
      this._mainContentContainerUserControl = new Obsalin.NETClient.OfficeClients.UserControls.OBSALINClientForMicrosoftOutlook.ContainerUserControls.MainContentContainerUserControl();
      this._tableLayoutPanelContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // _tableLayoutPanelContainer
      // 
      this._tableLayoutPanelContainer.AutoSize = true;
      this._tableLayoutPanelContainer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._tableLayoutPanelContainer.BackColor = System.Drawing.Color.White;
      this._tableLayoutPanelContainer.ColumnCount = 2;
      this._tableLayoutPanelContainer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
      this._tableLayoutPanelContainer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanelContainer.Controls.Add(this._wpfElementHost, 1, 0);
      this._tableLayoutPanelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableLayoutPanelContainer.Location = new System.Drawing.Point(0, 0);
      this._tableLayoutPanelContainer.Margin = new System.Windows.Forms.Padding(0);
      this._tableLayoutPanelContainer.Name = "_tableLayoutPanelContainer";
      this._tableLayoutPanelContainer.RowCount = 2;
      this._tableLayoutPanelContainer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanelContainer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
      this._tableLayoutPanelContainer.Size = new System.Drawing.Size(643, 344);
      this._tableLayoutPanelContainer.TabIndex = 1;
      // 
      // _wpfElementHost
      // 
      this._wpfElementHost.BackColor = System.Drawing.Color.White;
      this._wpfElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
      this._wpfElementHost.Location = new System.Drawing.Point(0, 0);
      this._wpfElementHost.Margin = new System.Windows.Forms.Padding(0);
      this._wpfElementHost.Name = "_wpfElementHost";
      this._wpfElementHost.Size = new System.Drawing.Size(643, 344);
      this._wpfElementHost.TabIndex = 0;
      this._wpfElementHost.Text = "elementHost1";
      this._wpfElementHost.Child = this._mainContentContainerUserControl;
      // 
      // ADXOlFormMainContentForm
      // 
      this.AutoSize = true;
      this.BackColor = System.Drawing.Color.White;
      this.ClientSize = new System.Drawing.Size(643, 344);
      this.Controls.Add(this._tableLayoutPanelContainer);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Location = new System.Drawing.Point(0, 0);
      this.Name = "ADXOlFormMainContentForm";
      this.ShowIcon = false;
      this.Text = "OBSALIN";
      this.TopMost = true;
      this._tableLayoutPanelContainer.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
