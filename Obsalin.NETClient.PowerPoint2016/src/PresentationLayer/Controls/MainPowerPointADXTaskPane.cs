/*
 * Hosts a WPF navigation bar inside a PowerPoint task pane and binds the pane to one PowerPoint
 * document window. On its first Shown event the pane hides itself, stays hidden for protected-view
 * documents, looks up or creates the window wrapper for its document window, and registers itself
 * as that window's main task pane unless another pane already holds that slot. After setup it
 * wires the load, mouse, handle-destroyed and invalidate handlers, then shows itself. The
 * _isInitialized flag gates minimizing, maximizing and the maximized event, so none of them act
 * before setup has finished.
 */
namespace Obsalin.NETClient.PowerPoint2016.PresentationLayer.Controls
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Interop;
    using AddinExpress.PP;
    using Microsoft.Office.Interop.PowerPoint;
    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.OfficeClients.Common.Helpers;
    using Obsalin.NETClient.OfficeClients.UserControls;
    using Obsalin.NETClient.OfficeClients.Interfaces.View;
    using Obsalin.NETClient.PowerPoint2016.Common.Wrapper;
    using Office = Microsoft.Office.Core;

    public partial class MainPowerPointADXTaskPane : ADXPowerPointTaskPane, IADXTaskPane
    {
        #region Fields
        /// <summary>
        /// Style bits OR-ed into CreateParams so the pane's window does not paint over its child or
        /// sibling windows.
        /// </summary>
        protected const uint WS_CLIPCHILDREN = 0x02000000;
        protected const uint WS_CLIPSIBLINGS = 0x04000000;
        private PowerPointWindowWrapper _powerPointWindow;
        private Window _dummyWpfAppWindow;
        /// <summary>
        /// Becomes true only at the very end of a successful Shown setup; it stays false if the
        /// pane hid for protected view, found another main pane already registered, or setup threw.
        /// </summary>
        private bool _isInitialized = false;
        #endregion   //Fields

        #region Constructors
        public MainPowerPointADXTaskPane()
        {
            InitializeComponent();

            Activated += MainADXTaskPane_Activated;
            Shown += MainPowerPointADXTaskPane_Shown;
        }
        #endregion   //Constructors

        #region Properties
        /// <summary>
        /// Returns false before initialization even when the region state is already minimized.
        /// </summary>
        public bool IsADXTaskPaneMinimized { get { return (this._isInitialized && (RegionState == ADXRegionState.adxrsMinimized)); } }

        public NavigationBarUserControl NavigationBarUserControl { get { return this.navigationBarUserControl1; } }

        protected override CreateParams CreateParams
        {
            get
            {
                // Rebuilt from the base value on each read, so the style flags are added once per
                // read and never pile up.
                _createParams = base.CreateParams;

                if (!DesignMode)
                {
                    // The unchecked cast converts the uint constants to the int Style field; the
                    // flags are skipped in the designer.
                    this._createParams.Style |= unchecked((int)(WS_CLIPSIBLINGS | WS_CLIPCHILDREN));
                }

                return _createParams;
            }
        }

        protected bool IsWindowOpenedInProtectedView
        {
            get
            {
                var _ret = false;
                try
                {
                    // A COMException while querying the protected view window counts as not being
                    // in protected view.
                    _ret = (PowerPointApplicationWrapper.Instance.Application.ActiveProtectedViewWindow != null);
                }
                catch(COMException)
                {
                }
                return _ret;
            }
        }

        #endregion   //Properties

        #region Methods
        public void MinimizeADXTaskPane()
        {
            if (this._isInitialized)
            {
                this.RegionState = ADXRegionState.adxrsMinimized;
            }
        }

        public void MaximizeADXTaskPane()
        {
            if (this._isInitialized)
            {
                // Maximizing is done by activating the pane; the Activated handler then raises
                // ADXTaskPaneMaximized if the region state is maximized.
                Activate();
            }
        }

        protected virtual void MainADXTaskPane_Activated(object sender, EventArgs e)
        {
            if (this.wpfElementHost?.Parent != null)
            {
                this.wpfElementHost.Parent.Visible = true;
            }
            // The event is raised only after setup and only when the pane is in the maximized
            // region state.
            if (this._isInitialized && (RegionState == ADXRegionState.adxrsMaximized))
            {
                this.OnADXTaskPaneMaximized(e);
            }
        }

        protected virtual void OnADXTaskPaneMaximized(EventArgs e)
        {
            if (this.ADXTaskPaneMaximized != null)
            {
                this.ADXTaskPaneMaximized(this, e);
            }
        }
        #region EventHandlers

        protected virtual void NavigationBar_Loaded(object sender, RoutedEventArgs e)
        {
            (PresentationSource.FromVisual(wpfElementHost.Child) as HwndSource).CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
        }
        
        protected virtual void NavigationBar_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clicking the pane activates its document window when that window is not already
                // active, so later actions target the matching presentation.
                if (!this._powerPointWindow.IsActive && this._powerPointWindow.Document != null)
                {
                    this._powerPointWindow.DocumentWindow.Activate();
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while activating corresponding powerpoint window after clicking on main task pane: ", ex);
            }
        }

        protected virtual void MainPowerPointADXTaskPane_HandleDestroyed(object sender, EventArgs e)
        {
            if (this._powerPointWindow?.ObsalinClientForMicrosoftPowerPointPresentationLayer?.ControlsStore != null)
            {
                // Clears the registration so that a later pane for the same window is not turned
                // away by the MainTaskPane check in the Shown handler.
                this._powerPointWindow.ObsalinClientForMicrosoftPowerPointPresentationLayer.ControlsStore.MainTaskPane = null;
            }
        }

        protected void MainPowerPointADXTaskPane_Invalidated(object sender, InvalidateEventArgs e)
        {
            try
            {
                if (this._isInitialized && (this._powerPointWindow != null) && this._powerPointWindow.IsActive)
                {
                    if (IsWindowOpenedInProtectedView)
                    {
                        // Hides the pane and disconnects the login when the window has no document
                        // or when its presentation is the one now open in protected view.
                        if (this._powerPointWindow.Document == null || PowerPointApplicationWrapper.Instance.Application.ActiveProtectedViewWindow.Presentation == this._powerPointWindow.Document.PowerPointDocument)
                        {
                            if (this._powerPointWindow?.LogInViewModel != null)
                            {
                                this._powerPointWindow.LogInViewModel.Disconnect();
                            }

                            this.Hide();
                            return;
                        }
                    }

                    try
                    {
                        // Reading HWND checks whether the COM document window is still usable; if
                        // this throws, the reference is replaced with the application's active
                        // window.
                        var _hwnd = this._powerPointWindow.DocumentWindow.HWND;
                    }
                    catch (COMException )
                    {
                        this._powerPointWindow.DocumentWindow = PowerPointApplicationWrapper.Instance.Application.ActiveWindow;
                    }
                }
            }
            catch
            {
            }
        }

        private void MainPowerPointADXTaskPane_Shown(object sender, EventArgs e)
        {
            try
            {
                // Unsubscribed first, so setup runs at most once for each pane.
                this.Shown -= MainPowerPointADXTaskPane_Shown;
                // Kept hidden while setup runs; the pane is shown again only at the end of a
                // successful setup.
                Visible = false;

                if (IsWindowOpenedInProtectedView)
                {
                    this.LogDebug("Document has been openend in protected view. TaskPane will be hidden now.");
                    this.Hide();
                }
                else
                {
                    this.Invalidated += MainPowerPointADXTaskPane_Invalidated;

                    // The document window's HWND is the key used to find an existing wrapper for
                    // this window.
                    var _dw = (DocumentWindow)WindowObj;
                    var _existingPowerPointWindow = PowerPointApplicationWrapper.Instance.GetWindow(new IntPtr(_dw.HWND));

                    if (_existingPowerPointWindow == null)
                    {
                        this._powerPointWindow = PowerPointApplicationWrapper.Instance.CreateNewWindow(_dw);
                    }
                    else
                    {
                        // Another pane already serves this window: the navigation bar is hidden
                        // and setup stops, leaving _isInitialized false.
                        if (_existingPowerPointWindow.ObsalinClientForMicrosoftPowerPointPresentationLayer.ControlsStore.MainTaskPane != null)
                        {
                            NavigationBarUserControl.Visibility = Visibility.Hidden;
                            return;
                        }

                        this._powerPointWindow = _existingPowerPointWindow;
                    }

                    this._powerPointWindow.ObsalinClientForMicrosoftPowerPointPresentationLayer.ControlsStore.MainTaskPane = this;

                    var _netClientAspectsCollection = this._powerPointWindow.BusinessLayer;

                    try
                    {
                        // The navigation bar becomes the content of a WPF Window that is never
                        // shown here; any failure in creating it is ignored.
                        this._dummyWpfAppWindow = new Window()
                        {
                            Content = this.NavigationBarUserControl
                        };
                    }
                    catch
                    {
                    }

                    this.NavigationBarUserControl.PresentationLayerControlUnit = this._powerPointWindow.ObsalinClientForMicrosoftPowerPointPresentationLayer.ControlsStore;
                    // Removing each handler before adding it prevents double subscription.
                    this.NavigationBarUserControl.Loaded -= NavigationBar_Loaded;
                    this.NavigationBarUserControl.Loaded += NavigationBar_Loaded;
                    this.NavigationBarUserControl.PreviewMouseDown -= NavigationBar_PreviewMouseDown;
                    this.NavigationBarUserControl.PreviewMouseDown += NavigationBar_PreviewMouseDown;

                    this.NavigationBarUserControl.MainADXTaskPane = this;

                    this.HandleDestroyed -= MainPowerPointADXTaskPane_HandleDestroyed;
                    this.HandleDestroyed += MainPowerPointADXTaskPane_HandleDestroyed;

                    // Theme styles are registered only when the window's business layer has a
                    // theme manager that reports it is initialized; a null layer or manager skips
                    // this step.
                    if ((_netClientAspectsCollection?.ThemeManager?.IsInitialized) ?? false)
                    {
                        _netClientAspectsCollection.ThemeManager.RegisterResourceDictionaryForStyles(this.NavigationBarUserControl.PART_LogIn_Control.Resources);
                        _netClientAspectsCollection.ThemeManager.RegisterResourceDictionaryForStyles(this.NavigationBarUserControl.ArchiveTreeContainerUserCtrl.Resources);
                        _netClientAspectsCollection.ThemeManager.RegisterResourceDictionaryForStyles(this.NavigationBarUserControl.EditingDocumentsControlContainerUserCtrl.Resources);
                        _netClientAspectsCollection.ThemeManager.RegisterResourceDictionaryForStyles(this.NavigationBarUserControl.SearchCtrlContainerUserControl.Resources);
                    }

                    RenderingHelper.AddDelayedRenderOnMaximize(this);

                    this.wpfElementHost.Visible = true;
                    Visible = true;
                    // Set last, so an exception anywhere above leaves the pane uninitialized and
                    // hidden, and the catch block only logs the error.
                    this._isInitialized = true;
                }
            }            
            catch (Exception ex)
            {
                this.LogError("While initialization of " + typeof(MainPowerPointADXTaskPane).Name +" an eror has occured.", ex);
            }
        }

        #endregion   //EventHandlers
        #endregion   //Methods 
    }
}
