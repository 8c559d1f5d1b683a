/*
 * Hosts a WPF document-data user control inside an Add-in Express Excel task pane through a
 * WinForms ElementHost. The pane stays at zero height and builds its controls on its first Shown
 * event, closing itself if Excel has a protected-view window open; otherwise it binds to the
 * wrapper for its Excel window and registers itself in that window's controls store. A later pane
 * for a window that already has one collapses its control and stays uninitialized. After each show
 * it keeps zero height unless the window's business layer has a database connection. On
 * invalidation it disconnects and hides when the protected-view workbook is its own document, and
 * Dispose removes its handlers and closes the helper WPF window.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using AddinExpress.XL;
using Obsalin.NETClient.Controls.Interfaces;
using Obsalin.NETClient.Excel2016.Common.Wrapper;
using Obsalin.NETClient.OfficeClients.UserControls;
using WindowsFormsIntegration = System.Windows.Forms.Integration;
using Windows = System.Windows;
using WinForms = System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Obsalin.NETClient.Common.Extensions;

namespace Obsalin.NETClient.Excel2016.PresentationLayer.Controls
{
    public class ExcelDocumentDataADXTaskPane : ADXExcelTaskPane
    {
        #region Constants

        /// <summary>
        /// Win32 window style flags, OR-ed into CreateParams so the pane does not paint over its
        /// child and sibling windows.
        /// </summary>
        protected const uint WS_CLIPCHILDREN = 33554432;
        protected const uint WS_CLIPSIBLINGS = 67108864;

        #endregion

        /// <summary>
        /// Zero height keeps the pane from taking space before initialization; the real setup waits
        /// for the first Shown event.
        /// </summary>
        public ExcelDocumentDataADXTaskPane()
        {
            this.Height = 0;
            this.Shown += this.DocumentDataADXTaskPane_Shown;
        }

        /// <summary>
        /// Valid only after InitializeComponent has created the host, because the host field is
        /// null until then.
        /// </summary>
        public OfficeDocumentDataUserControl OfficeMetaDataWPFUserControl => this.wpfElementHost.Child as OfficeDocumentDataUserControl;

        #region Private Fields

        private WinForms.CreateParams _createParams = new WinForms.CreateParams();

        private ExcelWindowWrapper _excelWindow;
        private Windows.Window _dummyWpfAppWindow;

        private bool _isInitialized;

        private WindowsFormsIntegration.ElementHost wpfElementHost;
        private OfficeDocumentDataUserControl officeDocumentDataUserControl1;

        #endregion

        #region Protected Fields

        protected override WinForms.CreateParams CreateParams
        {
            get
            {
                // Base params are re-read on each call, so the clip flags are always applied to
                // fresh values; in the designer they are left off.
                this._createParams = base.CreateParams;
                if (!this.DesignMode)
                {
                    this._createParams.Style |= (int)(WS_CLIPCHILDREN | WS_CLIPSIBLINGS);
                }

                return this._createParams;
            }
        }

        /// <summary>
        /// True when Excel has any active protected-view window, not only this pane's own, which is
        /// why Invalidated also compares workbooks.
        /// </summary>
        protected bool IsWindowOpenedInProtectedView => ExcelApplicationWrapper.Instance.Application.ActiveProtectedViewWindow != null;

        #endregion

        #region Private Methods

        /// <summary>
        /// Zero height is set if any link from the window wrapper down to the database connection
        /// is missing.
        /// </summary>
        private void DocumentDataADXTaskPane_ADXAfterTaskPaneShow(object sender, ADXAfterTaskPaneShowEventArgs e)
        {
            if (!(this._excelWindow != null && this._excelWindow.BusinessLayer != null &&
                this._excelWindow.BusinessLayer.DataBase != null && this._excelWindow.BusinessLayer.DataBase.IXConnection != null))
            {
                this.Height = 0;
            }
        }

        /// <summary>
        /// Switches the HwndSource that shows the hosted control to software-only rendering once
        /// the control has loaded.
        /// </summary>
        protected virtual void NavigationBar_Loaded(object sender, RoutedEventArgs e)
        {
            (PresentationSource.FromVisual(
                this.wpfElementHost.Child) as HwndSource)
                .CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
        }

        #endregion

        #region Event handler

        protected virtual void ExcelDocumentDataADXTaskPane_Invalidated(object sender, WinForms.InvalidateEventArgs e)
        {
            try
            {
                // Runs only for an initialized pane on the active window while a protected-view
                // window exists; any exception is swallowed.
                if (this._isInitialized && this._excelWindow != null && this._excelWindow.IsActive && this.IsWindowOpenedInProtectedView)
                {
                    // A window with no document counts as a match as well.
                    if (this._excelWindow.Document == null ||
                        ExcelApplicationWrapper.Instance.Application.ActiveProtectedViewWindow.Workbook == this._excelWindow.Document.ExcelDocument)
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
            { }
        }

        private void DocumentDataADXTaskPane_Shown(object sender, EventArgs eventArgs)
        {
            try
            {
                // Unsubscribing first makes this setup run only once per pane.
                this.Shown -= this.DocumentDataADXTaskPane_Shown;

                this.InitializeComponent();
                // InitializeComponent sets a 25-pixel client height, so the height is reset to
                // zero afterwards.
                this.Height = 0;

                if (this.IsWindowOpenedInProtectedView)
                {
                    this.LogDebug("Document has been openend in protected view. TaskPane will be closed now.");
                    this.Close();

                    return;
                }

                this.Invalidated += this.ExcelDocumentDataADXTaskPane_Invalidated;

                Excel.Window excelWindow = (Excel.Window)this.WindowObj;
                // The wrapper is looked up by the window handle and created when none exists yet.
                ExcelWindowWrapper window = ExcelApplicationWrapper.Instance.GetWindow(new IntPtr(excelWindow.Hwnd));

                if (window == null)
                {
                    this._excelWindow = ExcelApplicationWrapper.Instance.CreateNewWindow(excelWindow);
                }
                else
                {
                    // When the window already has a registered pane, this one hides its control
                    // and returns without setting the initialized flag, so Invalidated and Dispose
                    // cleanup skip it.
                    if (window.ObsalinClientForMicrosoftExcelPresentationLayer.ControlsStore.OfficeDocumentMetaDataTaskPane != null)
                    {
                        this.OfficeMetaDataWPFUserControl.Visibility = Visibility.Collapsed;

                        return;
                    }
                    else
                    {
                        this._excelWindow = window;
                    }
                }

                this._excelWindow.ObsalinClientForMicrosoftExcelPresentationLayer.ControlsStore.OfficeDocumentMetaDataTaskPane = this;

                var themeManager = this._excelWindow.BusinessLayer;

                try
                {
                    // If creating this window fails, the failure is ignored and setup continues;
                    // Dispose clears its content and closes it.
                    this._dummyWpfAppWindow = new Windows.Window()
                    {
                        Content = this.OfficeMetaDataWPFUserControl,
                    };
                }
                catch
                { }

                this.OfficeMetaDataWPFUserControl.PresentationLayerControlUnit = this._excelWindow.ObsalinClientForMicrosoftExcelPresentationLayer.ControlsStore;

                // Removing before adding keeps a second call from attaching the handler twice.
                this.OfficeMetaDataWPFUserControl.Loaded -= this.NavigationBar_Loaded;
                this.OfficeMetaDataWPFUserControl.Loaded += this.NavigationBar_Loaded;

                this.ADXAfterTaskPaneShow -= this.DocumentDataADXTaskPane_ADXAfterTaskPaneShow;
                this.ADXAfterTaskPaneShow += this.DocumentDataADXTaskPane_ADXAfterTaskPaneShow;

                // Styles are registered only when the business layer has a theme manager that
                // reports itself initialized.
                if (themeManager != null)
                {
                    if (themeManager.ThemeManager != null && themeManager.ThemeManager.IsInitialized)
                    {
                        themeManager.ThemeManager.RegisterResourceDictionaryForStyles(this.OfficeMetaDataWPFUserControl.Resources);
                    }
                }

                // The flag is set last, so an exception earlier leaves it false.
                this._isInitialized = true;
            }
            catch (Exception exception)
            {
                this.LogError("While initialization of " + typeof(ExcelDocumentDataADXTaskPane).Name + " an error has occured.", exception);
            }
        }

        #endregion

        #region Protected methods

        protected override void Dispose(bool disposing)
        {
            // Handler cleanup below runs only for a pane that finished initialization; the finally
            // block closes the helper window even if unsubscribing throws.
            base.Dispose(disposing);

            if (this._isInitialized)
            {
                try
                {
                    this._isInitialized = false;

                    this.Shown -= this.DocumentDataADXTaskPane_Shown;

                    this.ADXAfterTaskPaneShow -= this.DocumentDataADXTaskPane_ADXAfterTaskPaneShow;

                    if (this.OfficeMetaDataWPFUserControl != null)
                    {
                        this.OfficeMetaDataWPFUserControl.Loaded -= this.NavigationBar_Loaded;
                    }
                }
                finally
                {
                    if (this._dummyWpfAppWindow != null)
                    {
                        this._dummyWpfAppWindow.Content = null;
                        this._dummyWpfAppWindow.Close();

                        this._dummyWpfAppWindow = null;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds the host at 324 by 25 pixels, docked to fill the pane, with the user control as
        /// its child.
        /// </summary>
        private void InitializeComponent()
        {
            this.wpfElementHost = new WindowsFormsIntegration.ElementHost();
            this.officeDocumentDataUserControl1 = new Obsalin.NETClient.OfficeClients.UserControls.OfficeDocumentDataUserControl();
            this.SuspendLayout();
            // 
            // wpfElementHost
            // 
            this.wpfElementHost.AutoSize = true;
            this.wpfElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wpfElementHost.Location = new System.Drawing.Point(0, 0);
            this.wpfElementHost.Name = "wpfElementHost";
            this.wpfElementHost.Size = new System.Drawing.Size(324, 25);
            this.wpfElementHost.TabIndex = 0;
            this.wpfElementHost.Text = "elementHost1";
            this.wpfElementHost.Child = this.officeDocumentDataUserControl1;
            // 
            // documentDataADXTaskPane
            // 
            this.AutoScroll = false;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(324, 25);
            this.Controls.Add(this.wpfElementHost);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ExcelDocumentDataADXTaskPane";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
