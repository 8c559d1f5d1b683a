using AddinExpress.MSO;
using AddinExpress.XL;
using Obsalin.NETClient.Excel2016.Common.Wrapper;
using Obsalin.NETClient.Excel2016.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.OfficeClients.Common.Helpers;
using Obsalin.NETClient.OfficeClients.Interfaces.Clients.PresentationLayer;
using Obsalin.NETClient.OfficeClients.Interfaces.View;
using Obsalin.NETClient.OfficeClients.UserControls;
using System;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using LoggingExtensions = Obsalin.NETClient.Common.Extensions.LoggingExtensions;
using Excel = Microsoft.Office.Interop.Excel;

namespace Obsalin.NETClient.Excel2016.PresentationLayer.Controls
{
   public class MainExcelADXTaskPane : ADXExcelTaskPane, IADXTaskPane
   {
      #region WS_CLIPCHILDREN

      protected const uint WS_CLIPCHILDREN = 0x02000000;

      #endregion WS_CLIPCHILDREN

      #region WS_CLIPSIBLINGS

      protected const uint WS_CLIPSIBLINGS = 0x04000000;

      #endregion WS_CLIPSIBLINGS

      #region Fields

      /// <summary>
      /// The Excel window this task pane belongs to.
      /// </summary>
      private ExcelWindowWrapper _excelWindow;

      /// <summary>
      /// This dummy <see cref="System.Windows.Window"/> object is needed so that the
      /// native C# clipboard (System.Windows.Clipboard) would work. It gets the
      /// foreground window by calling System.Windows.Clipboard.GetOpenClipboardWindow()
      /// that uses the following flow of method calls to get the window:
      ///
      /// System.Windows.Clipboard.GetOpenClipboardWindow()
      ///    System.Windows.Input.InputManager.PrimaryKeyboardDevice.ActiveSource.Handle
      ///    System.Windows.Application.Current.MainWindow.Handle
      ///
      /// where System.Windows.Application.Current returns the current Windows application.
      ///
      /// If this property has not been previously set, look into:
      /// - System.Windows.Application.set_Current(value)
      ///   the application property will be set here.
      ///
      /// - Constructor of System.Window._wpfWindowInit:
      ///   if (application == null)
      ///   {
      ///       application = new Application();
      ///   }
      ///
      /// If we provide a dummy window object, we prohibit the call of:
      /// - System.Windows.Window._wpfWindowInit(bool useVisibility, bool initAsChildWindow)
      ///   if (application == null)
      ///   {
      ///       application = new Application();
      ///   }
      ///
      /// in the the constructor of this very window:
      /// - public MainExcelADXTaskPane(ExcelWindowWrapper excelWindow, System.Windows.Window dummyWpfAppWindow)
      /// </summary>
      private Window _dummyWpfAppWindow;

      /// <summary>
      /// Indicates whether the AddinExpress.XL.ADXExcelTaskPane was initialized with
      /// public MainExcelADXTaskPane(ExcelWindowWrapper excelWindow, System.Windows.Window dummyWpfAppWindow)
      /// </summary>
      private bool _isInitialized;

      /// <summary>
      /// The root UI element of the Obsalin.NETClient.Excel2016.PresentationLayer.Controls.MainExcelADXTaskPane.
      /// </summary>
      private ElementHost wpfElementHost;

      /// <summary>
      /// The main user control of the application.
      /// </summary>
      private NavigationBarUserControl navigationBarUserControl1;

      /// <summary>
      /// The parameters that are used when a Windows Form control is created.
      /// </summary>
      private System.Windows.Forms.CreateParams _createParams;

      #endregion Fields

      #region Constructors

      public MainExcelADXTaskPane()
      {
         this.InitializeComponent();

         this.Activated += this.MainADXTaskPane_Activated;
         this.Shown += this.MainExcelADXTaskPane_Shown;
      }

      #endregion Constructors

      #region public

      /// <summary>
      /// Occurs when the AddinExpress.XL.ADXExcelTaskPane is maximized.
      /// </summary>
      public event EventHandler ADXTaskPaneMaximized;

      /// <summary>
      /// Raises the <see cref="ADXTaskPaneMaximized"/> event.
      /// </summary>
      /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
      protected virtual void OnADXTaskPaneMaximized(EventArgs e)
      {
         this.ADXTaskPaneMaximized?.Invoke(this, e);
      }

      /// <summary>
      /// Returns if this window is minimized.
      /// </summary>
      public bool IsADXTaskPaneMinimized
      {
         get { return this._isInitialized ? this.RegionState == ADXRegionState.Minimized : false; }
      }

      /// <summary>
      /// Minimizes this window.
      /// </summary>
      public void MinimizeADXTaskPane()
      {
         if (this._isInitialized)
         {
            this.RegionState = ADXRegionState.Minimized;
         }
      }

      /// <summary>
      /// Maximizes this window.
      /// </summary>
      public void MaximizeADXTaskPane()
      {
         if (this._isInitialized)
         {
            this.Activate();
         }
      }

      /// <summary>
      /// Gets the main control of the application.
      /// </summary>
      public NavigationBarUserControl NavigationBarUserControl
      {
         get
         {
            return this.navigationBarUserControl1;
         }
      }

      /// <summary>
      /// Gets the required creation parameters when the control handle is created.
      /// </summary>
      protected override System.Windows.Forms.CreateParams CreateParams
      {
         get
         {
            this._createParams = base.CreateParams;

            if (!this.DesignMode)
            {
               this._createParams.Style |= unchecked((int)(WS_CLIPCHILDREN | WS_CLIPSIBLINGS));
            }

            return this._createParams;
         }
      }

      /// <summary>
      /// Indicates, whether at least one document window is in protected view. If yes, the
      /// custom task pane will not show.
      /// </summary>
      protected bool IsWindowOpenedInProtectedView
      {
         get { return Obsalin.NETClient.Excel2016.Common.Wrapper.ExcelApplicationWrapper.Instance.Application.ActiveProtectedViewWindow != null; }
      }

      #endregion public

      #region protected

      protected virtual void NavigationBar_Loaded(object sender, RoutedEventArgs e)
      {
         HwndSource wpfSource = PresentationSource.FromVisual(this.wpfElementHost.Child) as HwndSource;

         /*
         * https://docs.microsoft.com/de-de/dotnet/api/system.windows.interop.hwndtarget.rendermode?view=netframework-4.7.2
         *
         * Causes all pixels to be rendered on the CPU, regardless of possible composition with hardware rendering. This renderer supports only alpha blending with other HWND instances for compositing.
         */
         wpfSource.CompositionTarget.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
      }

      protected virtual void NavigationBar_PreviewMouseDown(object sender, MouseButtonEventArgs e)
      {
         try
         {
            // https://docs.microsoft.com/de-de/dotnet/api/microsoft.office.interop.excel.application.activate?view=excel-pia
            //
            // Due to backward compatibility with earlier versions of Microsoft Excel, the
            // recommended equivalent of the Activate method in the Visual Studio Tools for Office
            // runtime-based add-in is to call the Activate method on the host object. For
            // example:
            //
            // C#  this.Activate();
            // C#  Globals.ThisAddIn.Application.Activate();

            if (!this._excelWindow.IsActive && !(this._excelWindow.Document is null))
            {
               this._excelWindow.DocumentWindow.Activate();
            }
         }
         catch (Exception ex)
         {
            LoggingExtensions.LogError(this, @"An error occured when activating corresponding excel window after clicking on main task pane: ", ex);
         }
      }

      protected virtual void MainADXTaskPane_Activated(object sender, EventArgs e)
      {
         if (this.wpfElementHost?.Parent != null)
         {
            this.wpfElementHost.Parent.Visible = true;
         }

         if (this._isInitialized && this.RegionState == ADXRegionState.Maximized)
         {
            this.OnADXTaskPaneMaximized(e);
         }
      }

      protected virtual void MainExcelADXTaskPane_HandleDestroyed(object sender, EventArgs e)
      {
         if (!(this._excelWindow is null) && !(this._excelWindow.ObsalinClientForMicrosoftExcelPresentationLayer is null) && !(((IObsalinClientForMicrosoftOfficePresentationLayerAccessor<ADXExcelTaskPane>)this._excelWindow.ObsalinClientForMicrosoftExcelPresentationLayer).ControlsStore is null))
         {
            ((IObsalinClientForMicrosoftOfficePresentationLayerAccessor<ADXExcelTaskPane>)this._excelWindow.ObsalinClientForMicrosoftExcelPresentationLayer).ControlsStore.MainTaskPane = null;
         }
      }

      protected virtual void MainExcelADXTaskPane_Invalidated(object sender, System.Windows.Forms.InvalidateEventArgs e)
      {
         try
         {
            if (this._isInitialized && this._excelWindow != null && this._excelWindow.IsActive && this.IsWindowOpenedInProtectedView)
            {
               if (this._excelWindow.Document == null || object.ReferenceEquals(Obsalin.NETClient.Excel2016.Common.Wrapper.ExcelApplicationWrapper.Instance.Application.ActiveProtectedViewWindow.Workbook, this._excelWindow.Document.ExcelDocument))
               {
                  if (this._excelWindow != null && this._excelWindow.LogInViewModel != null)
                  {
                     this._excelWindow.LogInViewModel.Disconnect();
                  }
                  this.Hide();
               }
            }
         }
         catch
         {
         }
      }

      #endregion protected

      #region private/internal elements

      private void MainExcelADXTaskPane_Shown(object sender, EventArgs e)
      {
         try
         {
            this.Shown -= this.MainExcelADXTaskPane_Shown;
            this.Visible = false;

            if (this.IsWindowOpenedInProtectedView)
            {
               LoggingExtensions.LogDebug(this, "Document has been openend in protected view. TaskPane will be hidden now.");
               this.Hide();

               return;
            }

            this.Invalidated += this.MainExcelADXTaskPane_Invalidated;

            Excel.Window window = (Excel.Window)this.WindowObj;
            ExcelWindowWrapper existingExcelWindow = ExcelApplicationWrapper.Instance.GetWindow(new IntPtr(window.Hwnd));

            if (existingExcelWindow == null)
            {
               this._excelWindow = ExcelApplicationWrapper.Instance.CreateNewWindow(window);
            }
            else
            {
               if (existingExcelWindow.ObsalinClientForMicrosoftExcelPresentationLayer.ControlsStore.MainTaskPane != null)
               {
                  this.NavigationBarUserControl.Visibility = Visibility.Collapsed;

                  return;
               }

               this._excelWindow = existingExcelWindow;
            }

            this._excelWindow.ObsalinClientForMicrosoftExcelPresentationLayer.ControlsStore.MainTaskPane = this;

            IBusinessLayer businessLayer = this._excelWindow.BusinessLayer;

            try
            {
               this._dummyWpfAppWindow = new Window { Content = this.NavigationBarUserControl };
            }
            catch
            {
            }

            this.NavigationBarUserControl.MainADXTaskPane = this;
            this.NavigationBarUserControl.PresentationLayerControlUnit = this._excelWindow.ObsalinClientForMicrosoftExcelPresentationLayer.ControlsStore;

            this.NavigationBarUserControl.Loaded -= this.NavigationBar_Loaded;
            this.NavigationBarUserControl.Loaded += this.NavigationBar_Loaded;

            this.NavigationBarUserControl.PreviewMouseDown -= this.NavigationBar_PreviewMouseDown;
            this.NavigationBarUserControl.PreviewMouseDown += this.NavigationBar_PreviewMouseDown;

            this.HandleDestroyed -= this.MainExcelADXTaskPane_HandleDestroyed;
            this.HandleDestroyed += this.MainExcelADXTaskPane_HandleDestroyed;

            if (businessLayer?.ThemeManager != null && businessLayer.ThemeManager.IsInitialized)
            {
               businessLayer.ThemeManager.RegisterResourceDictionaryForStyles(this.NavigationBarUserControl.PART_LogIn_Control.Resources);
               businessLayer.ThemeManager.RegisterResourceDictionaryForStyles(this.NavigationBarUserControl.ArchiveTreeContainerUserCtrl.Resources);
               businessLayer.ThemeManager.RegisterResourceDictionaryForStyles(this.NavigationBarUserControl.EditingDocumentsControlContainerUserCtrl.Resources);
               businessLayer.ThemeManager.RegisterResourceDictionaryForStyles(this.NavigationBarUserControl.SearchCtrlContainerUserControl.Resources);
            }

            RenderingHelper.AddDelayedRenderOnMaximize(this);

            this.wpfElementHost.Visible = true;
            this.Visible = true;
            this._isInitialized = true;
         }
         catch (Exception ex)
         {
            LoggingExtensions.LogError(this, "While initialization of " + typeof(MainExcelADXTaskPane).Name + " an error has occured.", ex);
         }
      }

      #region Component Designer generated code

      /// <summary>
      /// Required method for the designer support. Do not modify the contents of
      /// this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainExcelADXTaskPane));
         this.wpfElementHost = new System.Windows.Forms.Integration.ElementHost();
         this.navigationBarUserControl1 = new Obsalin.NETClient.OfficeClients.UserControls.NavigationBarUserControl();
         this.SuspendLayout();
         // 
         // wpfElementHost
         // 
         this.wpfElementHost.Visible = false;
         this.wpfElementHost.AutoSize = true;
         this.wpfElementHost.BackColor = System.Drawing.Color.Transparent;
         this.wpfElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
         this.wpfElementHost.Location = new System.Drawing.Point(0, 0);
         this.wpfElementHost.Name = "wpfElementHost";
         this.wpfElementHost.Size = new System.Drawing.Size(324, 312);
         this.wpfElementHost.TabIndex = 0;
         this.wpfElementHost.Text = "elementHost1";
         this.wpfElementHost.Child = this.navigationBarUserControl1;
         // 
         // MainExcelADXTaskPane
         // 
         this.AutoScroll = false;
         this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.BackColor = System.Drawing.Color.White;
         this.ClientSize = new System.Drawing.Size(324, 312);
         this.Controls.Add(this.wpfElementHost);
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.Location = new System.Drawing.Point(0, 0);
         this.Name = "MainExcelADXTaskPane";
         this.Text = "DMS Desktop";
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      #endregion Component Designer generated code

      #endregion private/internal elements
   }
}
