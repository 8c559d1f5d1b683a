/*
 * Hosts a WPF navigation bar inside a WinForms ElementHost as a Word task pane tied to one Word
 * window wrapper. Setup runs once, on the first Shown event. In protected view it only hides
 * itself. Otherwise it finds or creates the wrapper for its Word window, registers itself as that
 * window's main task pane, wires the WPF handlers and theme resources, then shows the host and
 * sets _isInitialized. Minimize, maximize and the minimized check do nothing until that flag is
 * set, and HandleDestroyed clears the registration made during setup.
 */
using AddinExpress.WD;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.OfficeClients.Common.Helpers;
using Obsalin.NETClient.OfficeClients.Interfaces.View;
using Obsalin.NETClient.OfficeClients.UserControls;
using Obsalin.NETClient.Word2016.Common.Wrapper;
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Window = System.Windows.Window;

namespace Obsalin.NETClient.Word2016.PresentationLayer.Controls
{
    /// <summary>
    /// Implements IADXTaskPane so other code can minimize, maximize and watch for maximizing
    /// without knowing the Add-in Express region API.
    /// </summary>
    public class MainWordADXTaskPane : ADXWordTaskPane, IADXTaskPane
    {
        /// <summary>
        /// Win32 window style bits that stop the pane from painting over its child and sibling
        /// windows, OR'd into the style in CreateParams.
        /// </summary>
        protected const uint WS_CLIPCHILDREN = 0x02000000;
        protected const uint WS_CLIPSIBLINGS = 0x04000000;

        /// <summary>
        /// Assigned only in the Shown handler and stays null if setup returns early, so handlers
        /// that can run before then check it or the init flag.
        /// </summary>
        private WordWindowWrapper _wordWindow;
        /// <summary>
        /// Holds a WPF Window whose Content is the navigation bar. The field keeps it referenced
        /// after setup.
        /// </summary>
        private Window _dummyWpfAppWindow;

        /// <summary>
        /// Becomes true only as the last step of a Shown handler that succeeds, so a failed or
        /// skipped setup leaves every guarded member inert.
        /// </summary>
        private bool _isInitialized;

        private System.Windows.Forms.Integration.ElementHost wpfElementHost;
        private CreateParams _createParams;

        public MainWordADXTaskPane()
        {
            InitializeComponent();

            // Activated drives the maximize notification, and Shown performs the one-time setup.
            Activated += MainADXTaskPane_Activated;
            Shown += MainWordADXTaskPane_Shown;
        }

        public event EventHandler ADXTaskPaneMaximized;

        public bool IsADXTaskPaneMinimized
        {
            get
            {
                // Returns false before setup even if Word reports the region as minimized.
                return _isInitialized && RegionState == ADXRegionState.rsRegionDockedMinimized;
            }
        }

        public void MinimizeADXTaskPane()
        {
            if (_isInitialized)
            {
                // Ignored before setup, because the wrapper and registration may not exist yet.
                RegionState = ADXRegionState.rsRegionDockedMinimized;
            }
        }

        public void MaximizeADXTaskPane()
        {
            if (_isInitialized)
            {
                // Activating the pane raises Activated, whose handler fires ADXTaskPaneMaximized
                // when the region is docked normal.
                Activate();
            }
        }

        public NavigationBarUserControl NavigationBarUserControl
        {
            get { return navigationBarUserControl1; }
        }

        protected bool IsWindowOpenedInProtectedView
        {
            // Checks the application-wide active protected view window, not this pane's window, so
            // callers compare documents when they need a match.
            get { return WordApplicationWrapper.Instance.Application.ActiveProtectedViewWindow != null; }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // Rebuilt from the base value on each read, and the clipping bits are skipped in
                // the designer.
                _createParams = base.CreateParams;

                if (!DesignMode)
                {
                    _createParams.Style |= (int)(WS_CLIPSIBLINGS | WS_CLIPCHILDREN);
                }

                return _createParams;
            }
        }

        protected virtual void MainADXTaskPane_Activated(object sender, EventArgs e)
        {
            // Re-shows the host's parent control whenever the pane is activated.
            if (wpfElementHost?.Parent != null)
            {
                wpfElementHost.Parent.Visible = true;
            }

            // Raises the event only after setup and only in the normal docked state, not when
            // minimized.
            if (_isInitialized && RegionState == ADXRegionState.rsRegionDockedNormal)
            {
                OnADXTaskPaneMaximized(e);
            }
        }

        private Obsalin.NETClient.OfficeClients.UserControls.NavigationBarUserControl navigationBarUserControl1;

        /// <summary>
        /// Forces software rendering for the HwndSource that hosts the navigation bar once it has
        /// loaded.
        /// </summary>
        protected virtual void NavigationBar_Loaded(object sender, RoutedEventArgs e)
        {
            (PresentationSource.FromVisual(wpfElementHost.Child) as HwndSource).CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
        }

        protected virtual void NavigationBar_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clicking the pane while its Word window is inactive moves focus back to that
                // window's document window, but only when a document is open.
                if (!_wordWindow.IsActive)
                {
                    if (_wordWindow.Document != null)
                    {
                        _wordWindow.DocumentWindow.Activate();
                    }
                }
            }
            catch (Exception exception)
            {
                // Activation failures are logged so the mouse event is not disrupted.
                this.LogError("An error occured while activating corresponding word window after clicking on main task pane: ", exception);
            }
        }

        protected virtual void MainWordADXTaskPane_HandleDestroyed(object sender, EventArgs e)
        {
            // Clears the registration so the controls store no longer points at a destroyed pane,
            // which lets a later pane register for the same window.
            if (_wordWindow != null && _wordWindow.ObsalinClientForMicrosoftWordPresentationLayer != null && _wordWindow.ObsalinClientForMicrosoftWordPresentationLayer.ControlsStore != null)
            {
                _wordWindow.ObsalinClientForMicrosoftWordPresentationLayer.ControlsStore.MainTaskPane = null;
            }
        }

        protected virtual void MainWordADXTaskPane_Invalidated(object sender, InvalidateEventArgs e)
        {
            try
            {
                // Subscribed only after Shown passed its protected-view check, and it reacts only
                // while this pane's window is active.
                if (_isInitialized && _wordWindow != null && _wordWindow.IsActive && IsWindowOpenedInProtectedView)
                {
                    // Treats a window with no document as matching, too. Otherwise it requires
                    // that the protected view document be this window's document.
                    if (_wordWindow.Document == null || WordApplicationWrapper.Instance.Application.ActiveProtectedViewWindow.Document == _wordWindow.Document.WordDocument)
                    {
                        if (_wordWindow != null && _wordWindow.LogInViewModel != null)
                        {
                            _wordWindow.LogInViewModel.Disconnect();
                        }

                        // Any exception in this handler is swallowed.
                        this.Hide();
                    }
                }
            }
            catch
            {
            }
        }

        protected virtual void OnADXTaskPaneMaximized(EventArgs e)
        {
            ADXTaskPaneMaximized?.Invoke(this, e);
        }

        private void MainWordADXTaskPane_Shown(object sender, EventArgs eventArgs)
        {
            try
            {
                // Unsubscribing first makes setup run at most once, even if Shown fires again.
                Shown -= MainWordADXTaskPane_Shown;

                // The pane stays hidden until setup completes, and an exception leaves it hidden.
                Visible = false;

                if (IsWindowOpenedInProtectedView)
                {
                    this.LogDebug("Document has been openend in protected view. TaskPane will be hidden now.");
                    Hide();

                    return;
                }

                Invalidated += MainWordADXTaskPane_Invalidated;

                // Word windows are matched to wrappers by their window handle.
                var window = (Microsoft.Office.Interop.Word.Window)WindowObj;
                var existingWindow = WordApplicationWrapper.Instance.GetWindow(new System.IntPtr(window.Hwnd));
                if (existingWindow == null)
                {
                    // If the existing window is null then this main task pane was not activated. So we force the 
                    // creation of a new one. The word window will be initialized within the constructor.
                    // If we don't do this then we will get binding errors because of missing window wrapper.
                    _wordWindow = WordApplicationWrapper.Instance.CreateNewWindow(window);
                }
                else
                {
                    // Another pane is already registered for this window, so this one collapses
                    // its content and stays uninitialized.
                    if (existingWindow.ObsalinClientForMicrosoftWordPresentationLayer.ControlsStore.MainTaskPane != null)
                    {
                        // We cannot create a new instance for this main task pane. So we need to hide the content.
                        NavigationBarUserControl.Visibility = System.Windows.Visibility.Collapsed;

                        // In this case we would have the scenario that the wpf window is not registered but the wpf 
                        // user control would be bound to a corresponding view model of the existing window. So we 
                        // cannot finalize here we will get an exception. Furthermore we don't need this new task
                        // pane because it should be closed instantly from Word.
                        return;
                    }
                    else
                    {
                        // Reuses the wrapper when no main task pane is registered for it yet.
                        _wordWindow = existingWindow;
                    }
                }

                // Register the main task pane as main task pane within the controls store of the window wrapper instance.
                _wordWindow.ObsalinClientForMicrosoftWordPresentationLayer.ControlsStore.MainTaskPane = this;

                // May be null, in which case theme registration is skipped.
                var businessLayer = _wordWindow.BusinessLayer;

                // Any failure while building the dummy window is ignored, and setup continues.
                try
                {
                    // If we would not use a dummy window then the ELOeasy files would throw exceptions.
                    _dummyWpfAppWindow = new Window { Content = NavigationBarUserControl };
                }
                catch
                {
                }

                // Gives the navigation bar a back reference to this pane and the window's controls
                // store.
                NavigationBarUserControl.MainADXTaskPane = this;
                NavigationBarUserControl.PresentationLayerControlUnit = _wordWindow.ObsalinClientForMicrosoftWordPresentationLayer.ControlsStore;

                // Removing each handler before adding it keeps a single subscription per event.
                NavigationBarUserControl.Loaded -= NavigationBar_Loaded;
                NavigationBarUserControl.Loaded += NavigationBar_Loaded;

                NavigationBarUserControl.PreviewMouseDown -= NavigationBar_PreviewMouseDown;
                NavigationBarUserControl.PreviewMouseDown += NavigationBar_PreviewMouseDown;

                HandleDestroyed -= MainWordADXTaskPane_HandleDestroyed;
                HandleDestroyed += MainWordADXTaskPane_HandleDestroyed;

                // Registers the style dictionaries of the login, archive tree, editing documents
                // and search containers with the theme manager.
                if (businessLayer != null && businessLayer.ThemeManager != null)
                {
                    // If we would not register the resources of the user controls that are used in linked user interface, then we would get exceptions.
                    businessLayer.ThemeManager.RegisterResourceDictionaryForStyles(NavigationBarUserControl.PART_LogIn_Control.Resources);
                    businessLayer.ThemeManager.RegisterResourceDictionaryForStyles(NavigationBarUserControl.ArchiveTreeContainerUserCtrl.Resources);
                    businessLayer.ThemeManager.RegisterResourceDictionaryForStyles(NavigationBarUserControl.EditingDocumentsControlContainerUserCtrl.Resources);
                    businessLayer.ThemeManager.RegisterResourceDictionaryForStyles(NavigationBarUserControl.SearchCtrlContainerUserControl.Resources);
                }

                // If the first resize event is handled, no (re)rendering of this task pane has priority.
                RenderingHelper.AddDelayedRenderOnMaximize(this);

                // The host was created hidden in InitializeComponent and is shown here only after
                // all wiring is done.
                wpfElementHost.Visible = true;
                Visible = true;
                _isInitialized = true;
            }
            catch (Exception exception)
            {
                // Setup errors are logged, not rethrown, so the pane stays hidden and
                // uninitialized.
                this.LogError("While initialization of " + typeof(MainWordADXTaskPane).Name + " an eror has occured.", exception);
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWordADXTaskPane));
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
            // MainWordADXTaskPane
            // 
            this.AutoScroll = false;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(324, 312);
            this.Controls.Add(this.wpfElementHost);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "MainWordADXTaskPane";
            this.Text = "DMS Desktop";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
