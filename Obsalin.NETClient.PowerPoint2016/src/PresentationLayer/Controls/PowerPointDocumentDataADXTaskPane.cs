/*
 * Hosts the WPF document-data user control in a PowerPoint task pane and wires it to the
 * PowerPoint window wrapper for the pane's document window. Setup is deferred to the first Shown
 * event, which builds the designer controls, collapses the height to zero and then either stops
 * early or binds or creates a window wrapper and registers this pane in that wrapper's controls
 * store. Afterwards, each Invalidated event checks for protected view or a stale document window.
 * Dispose removes the handlers and closes the helper WPF window only when setup finished.
 */
using System;
using System.Diagnostics;
using AddinExpress.PP;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.OfficeClients.Interfaces.Clients.PresentationLayer;
using Obsalin.NETClient.PowerPoint2016.Common.Wrapper;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using Application = System.Windows.Application; 
using Window = System.Windows.Window;

namespace Obsalin.NETClient.PowerPoint2016.PresentationLayer.Controls
{
  using System.Windows;
  using System.Windows.Interop;
  using System.Windows.Media;

  using Obsalin.NETClient.Common.Interfaces.Business;
  using Obsalin.NETClient.OfficeClients.UserControls;

  public partial class PowerPointDocumentDataADXTaskPane : ADXPowerPointTaskPane
  {
    /// <summary>
    /// Both styles are OR-ed into the window style in CreateParams so this pane's painting leaves
    /// out the areas covered by child and sibling windows.
    /// </summary>
    protected const uint WS_CLIPCHILDREN = 0x02000000;

    protected const uint WS_CLIPSIBLINGS = 0x04000000;

    /// <summary>
    /// Stays null when the pane is in protected view, when another pane already hosts the control
    /// for the same window, or when setup failed.
    /// </summary>
    private PowerPointWindowWrapper _powerPointWindow;

    /// <summary>
    /// Gets the user control as its Content during setup; Dispose clears that Content and closes
    /// it.
    /// </summary>
    private Window _dummyWpfAppWindow;

    /// <summary>
    /// Set only at the end of a successful Shown setup; it gates the Invalidated work and the
    /// Dispose cleanup.
    /// </summary>
    private bool _isInitialized;

    private CreateParams _createParams = new CreateParams();


    public PowerPointDocumentDataADXTaskPane()
    {
      this.Shown += this.PowerPointDocumentDataADXTaskPane_Shown;
    }

    public OfficeDocumentDataUserControl OfficeMetaDataWPFUserControl
    {
      get
      {
        return this.officeDocumentDataUserControl1;
      }
    }

    /// <summary>
    /// A COMException from the ActiveProtectedViewWindow lookup is read as "not in protected view".
    /// </summary>
    protected bool IsWindowOpenedInProtectedView
    {
      get
      {
        bool isProtectedViewOpen = false;

        try
        {
          isProtectedViewOpen = PowerPointApplicationWrapper.Instance.Application.ActiveProtectedViewWindow != null;
        }
        catch (System.Runtime.InteropServices.COMException)
        {
        }

        return isProtectedViewOpen;
      }
    }

    protected override CreateParams CreateParams
    {
      get
      {
        // Rebuilt from the base on every read, so the added bits never pile up across calls.
        this._createParams = base.CreateParams;

        if (!this.DesignMode)
        {
          this._createParams.Style |= (int)(WS_CLIPCHILDREN | WS_CLIPSIBLINGS);
        }

        return this._createParams;
      }
    }

    private void DocumentDataADXTaskPane_ADXAfterTaskPaneShow(object sender, ADXAfterTaskPaneShowEventArgs e)
    {
      // Any missing link from window to database connection collapses the pane to zero height,
      // including the protected-view path where no window is bound.
      if (!(this._powerPointWindow != null && this._powerPointWindow.BusinessLayer != null && this._powerPointWindow.BusinessLayer.DataBase != null && this._powerPointWindow.BusinessLayer.DataBase.IXConnection != null))
      {
        this.Height = 0;
      }
    }

    protected virtual void NavigationBar_Loaded(object sender, RoutedEventArgs e)
    {
      var source = PresentationSource.FromVisual(this.wpfElementHost.Child) as HwndSource;

      // The assert only runs in debug builds; in other builds a null source throws on the next
      // line.
      Debug.Assert(source != null, "source != null");

      source.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
    }

    protected virtual void PowerPointDocumentDataADXTaskPane_Invalidated(object sender, InvalidateEventArgs e)
    {
      try
      {
        // Does nothing until setup has bound an active window.
        if (this._isInitialized && this._powerPointWindow != null && this._powerPointWindow.IsActive)
        {
          if (this.IsWindowOpenedInProtectedView)
          {
            // The pane disconnects and hides when no document is bound or when the protected view
            // window shows this pane's own presentation.
            if (this._powerPointWindow.Document == null
                || PowerPointApplicationWrapper.Instance.Application.ActiveProtectedViewWindow.Presentation
                == this._powerPointWindow.Document.PowerPointDocument)
            {
              if (this._powerPointWindow != null && this._powerPointWindow.LogInViewModel != null)
              {
                this._powerPointWindow.LogInViewModel.Disconnect();
              }

              this.Hide();
              return;
            }
          }

          // If reading HWND fails, the wrapper is re-pointed at the application's current active
          // window.
          try
          {
            // Reading HWND raises a COM exception if the document window is invalid
            var test = this._powerPointWindow.DocumentWindow.HWND;
          }
          catch (System.Runtime.InteropServices.COMException)
          {
            this._powerPointWindow.DocumentWindow = PowerPointApplicationWrapper.Instance.Application.ActiveWindow;
          }
        }
      }
      catch
      {
      }
    }

    protected override void Dispose(bool disposing)
    {
      // The finally block closes the helper window even if removing a handler throws.
      base.Dispose(disposing);

      if (this._isInitialized)
      {
        try
        {
          this._isInitialized = false;

          this.ADXAfterTaskPaneShow -= new ADXAfterTaskPaneShowEventHandler(this.DocumentDataADXTaskPane_ADXAfterTaskPaneShow);

          this.Shown -= this.PowerPointDocumentDataADXTaskPane_Shown;

          if (this.OfficeMetaDataWPFUserControl != null)
          {
            this.OfficeMetaDataWPFUserControl.Loaded -= new RoutedEventHandler(this.NavigationBar_Loaded);
          }
        }
        finally
        {
          if (this._dummyWpfAppWindow != null)
          {
            // Content is cleared before Close so the user control is detached from the helper
            // window.
            this._dummyWpfAppWindow.Content = null;
            this._dummyWpfAppWindow.Close();
            this._dummyWpfAppWindow = null;
          }
        }
      }

    }

    private void PowerPointDocumentDataADXTaskPane_Shown(object sender, EventArgs e)
    {
      try
      {
        // Unhooking first makes this setup run once per pane.
        this.Shown -= this.PowerPointDocumentDataADXTaskPane_Shown;

        this.InitializeComponent();

        // Starts collapsed; the after-show handler keeps it at zero until a database connection
        // exists.
        this.Height = 0;

        if (this.IsWindowOpenedInProtectedView)
        {
          this.LogDebug("Document has been openend in protected view. TaskPane will be hidden now.");

          // Only the after-show handler is attached here and _isInitialized stays false, so
          // Invalidated and the Dispose cleanup do nothing for this pane.
          this.ADXAfterTaskPaneShow += new ADXAfterTaskPaneShowEventHandler(this.DocumentDataADXTaskPane_ADXAfterTaskPaneShow);
          return;
        }

        // Register for event to get notified on activated document
        this.Invalidated += new InvalidateEventHandler(this.PowerPointDocumentDataADXTaskPane_Invalidated);

        var documentWindow = (DocumentWindow)this.WindowObj;

        // The window is looked up by its HWND so panes on the same PowerPoint window share one
        // wrapper.
        var wrapper = PowerPointApplicationWrapper.Instance.GetWindow(new IntPtr(documentWindow.HWND));

        if (wrapper == null)
        {
          this._powerPointWindow = PowerPointApplicationWrapper.Instance.CreateNewWindow(documentWindow);
        }
        else if (wrapper.ObsalinClientForMicrosoftPowerPointPresentationLayer.ControlsStore.OfficeDocumentMetaDataTaskPane != null)
        {
          // Wpf usercontrol already hosted by another taskpane
          this.OfficeMetaDataWPFUserControl.Visibility = Visibility.Collapsed;
          // Returns before registering or initializing, so the first pane keeps ownership of the
          // control.
          return;
        }
        else
        {
          this._powerPointWindow = wrapper;
        }

        // Registering here is what makes later panes for the same window collapse their control.
        this._powerPointWindow.ObsalinClientForMicrosoftPowerPointPresentationLayer.ControlsStore.OfficeDocumentMetaDataTaskPane = this;

        IBusinessLayer businessLayer = this._powerPointWindow.BusinessLayer;

        try
        {
          // If this fails, the field stays null and Dispose skips the close.
          this._dummyWpfAppWindow = new Window();
          this._dummyWpfAppWindow.Content = this.OfficeMetaDataWPFUserControl;
        }
        catch
        {
        }

        this.OfficeMetaDataWPFUserControl.PresentationLayerControlUnit = this._powerPointWindow.ObsalinClientForMicrosoftPowerPointPresentationLayer.ControlsStore;

        // unregister
        this.OfficeMetaDataWPFUserControl.Loaded -= new RoutedEventHandler(this.NavigationBar_Loaded);

        // register
        this.OfficeMetaDataWPFUserControl.Loaded += new RoutedEventHandler(this.NavigationBar_Loaded);

        // Removing before adding keeps a single subscription even if this code runs again.
        this.ADXAfterTaskPaneShow -= new ADXAfterTaskPaneShowEventHandler(this.DocumentDataADXTaskPane_ADXAfterTaskPaneShow);

        this.ADXAfterTaskPaneShow += new ADXAfterTaskPaneShowEventHandler(this.DocumentDataADXTaskPane_ADXAfterTaskPaneShow);

        // Manage theme
        if (businessLayer != null && businessLayer.ThemeManager != null && businessLayer.ThemeManager.IsInitialized)
        {
          // Register styles
          businessLayer.ThemeManager.RegisterResourceDictionaryForStyles(this.OfficeMetaDataWPFUserControl.Resources);
        }

        // Reached only when every earlier step succeeded.
        this._isInitialized = true;
      }
      catch (Exception exception)
      {
        // Errors are logged and swallowed, so the pane stays visible but uninitialized.
        this.LogError($"While initialization of {typeof(PowerPointDocumentDataADXTaskPane).Name} an eror has occured.", exception);
      }
    }
  }
}
