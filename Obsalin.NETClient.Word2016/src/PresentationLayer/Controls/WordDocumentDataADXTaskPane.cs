using System;
using AddinExpress.WD;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.OfficeClients.UserControls;
using Obsalin.NETClient.Word2016.Common.Wrapper;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Microsoft.Office.Interop.Word;

namespace Obsalin.NETClient.Word2016.PresentationLayer.Controls
{
    /// <summary>
    /// Word user control for document meta data.
    /// </summary>
    public class WordDocumentDataADXTaskPane : ADXWordTaskPane
    {
        #region Fields

        //style for 'Parent'
        protected const uint WS_CLIPCHILDREN = 0x02000000;

        //style for child
        protected const uint WS_CLIPSIBLINGS = 0x04000000;

        private WordWindowWrapper _wordWindow;
        private System.Windows.Window _dummyWpfAppWindow;

        private bool _isInitialized = false;

        private ElementHost wpfElementHost;
        private OfficeDocumentDataUserControl officeDocumentDataUserControl1;

        private CreateParams _createParams = new CreateParams();

        #endregion

        #region Constructors

        public WordDocumentDataADXTaskPane()
        { 
            //initialize with height = 0 to work around height bug in office style task pane
            Height = 0;
            Shown += WordDocumentDataADXTaskPane_Shown;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Wpf User control.
        /// </summary>
        public OfficeDocumentDataUserControl OfficeMetaDataWPFUserControl
        {
            get { return wpfElementHost.Child as OfficeDocumentDataUserControl; }
        }

        /// <summary>
        /// Gets the create params.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                _createParams = base.CreateParams;
                if (!DesignMode)
{
                    _createParams.Style |= (int)(WS_CLIPCHILDREN | WS_CLIPSIBLINGS);
                }

                return _createParams;
            }
        }

        /// <summary>
        /// Gets if Word file is opened inside Protected view (when user opens a file downloaded from internet or email).
        /// </summary>
        protected bool IsWindowOpenedInProtectedView
        {
            get { return WordApplicationWrapper.Instance.Application.ActiveProtectedViewWindow != null; }
        }

        #endregion

        #region Events

        void DocumentDataADXTaskPane_ADXAfterTaskPaneShow(object sender, ADXAfterTaskPaneShowEventArgs e)
        {
            if (!(_wordWindow != null && _wordWindow.BusinessLayer != null && 
                _wordWindow.BusinessLayer.DataBase != null && _wordWindow.BusinessLayer.DataBase.IXConnection != null))
            {
                Height = 0;
            }
        }

        /// <summary>
        /// Event handler if the user control is loaded
        /// This is used as a workaround to prevent a exception
        /// in WindowsFormsHost
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void NavigationBar_Loaded(object sender, RoutedEventArgs e)
        {
            var hw = System.Windows.PresentationSource.FromVisual(wpfElementHost.Child) as System.Windows.Interop.HwndSource;
            hw.CompositionTarget.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
        }
        
        /// <summary>
        /// Event if TaskPane in invalidated (e.g. when user navigates forward or back in Word when document is changed).
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="invalidateEventArgs">Event arguments.</param>
        protected virtual void WordDocumentDataADXTaskPane_Invalidated(object sender, InvalidateEventArgs invalidateEventArgs)
        {
            try
            {
                if (_isInitialized && _wordWindow != null && _wordWindow.IsActive && IsWindowOpenedInProtectedView)
                {
                    if (_wordWindow.Document == null ||
                        WordApplicationWrapper.Instance.Application.ActiveProtectedViewWindow.Document == _wordWindow.Document.WordDocument)
                    {
                        if (_wordWindow != null && _wordWindow.LogInViewModel != null)
                        {
                            _wordWindow.LogInViewModel.Disconnect();
                        }

                        Hide();
                    }
                }
            }
            catch
            {
                //if proteced view is open its event args cannot be read so it fails. This is okay and we do not need these arguments.
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (_isInitialized)
            {
                try
                {
                    _isInitialized = false;
                    Shown -= WordDocumentDataADXTaskPane_Shown;
                    ADXAfterTaskPaneShow -= DocumentDataADXTaskPane_ADXAfterTaskPaneShow;
                    if (OfficeMetaDataWPFUserControl != null)
                    {
                        OfficeMetaDataWPFUserControl.Loaded -= NavigationBar_Loaded;
                    }
                }
                finally
                {
                    if (_dummyWpfAppWindow != null)
                    {
                        _dummyWpfAppWindow.Content = null;
                        _dummyWpfAppWindow.Close();
                        _dummyWpfAppWindow = null;
                    }
                }
            }
        }

        private void WordDocumentDataADXTaskPane_Shown(object sender, EventArgs eventArgs)
        {
            try
            {
                Shown -= WordDocumentDataADXTaskPane_Shown;
                InitializeComponent();
                Height = 0;

                if (IsWindowOpenedInProtectedView)
                {
                    this.LogDebug("Document has been openend in protected view. TaskPane will be hidden now.");
                    ADXAfterTaskPaneShow += DocumentDataADXTaskPane_ADXAfterTaskPaneShow;
                }
                else
                {
                    Invalidated += WordDocumentDataADXTaskPane_Invalidated;
                    var wordWindow = (Microsoft.Office.Interop.Word.Window)WindowObj;
                    
                    //try to use the window if we already know the object. We do not want to create a new object every time when the task pane is opened again.
                    WordWindowWrapper existingWindow = WordApplicationWrapper.Instance.GetWindow(new IntPtr(wordWindow.Hwnd));
                    if (existingWindow == null)
                    {
                        _wordWindow = WordApplicationWrapper.Instance.CreateNewWindow(wordWindow);
                    }
                    else
                    {
                        if (existingWindow.ObsalinClientForMicrosoftWordPresentationLayer.ControlsStore.OfficeDocumentMetaDataTaskPane != null)
                        {
                            //if a task pane has been already bonded to the presentation layer of this window, collapse the user control of this task pane.
                            OfficeMetaDataWPFUserControl.Visibility = System.Windows.Visibility.Collapsed;
                            return;
                        }

                        //otherwise use the word window.
                        _wordWindow = existingWindow;
                    }

                    _wordWindow.ObsalinClientForMicrosoftWordPresentationLayer.ControlsStore.OfficeDocumentMetaDataTaskPane = this;

                    var businessLayer = _wordWindow.BusinessLayer;

                    try
                    {
                        //insert the user control into dummy window so that in themes any ComboBox is correctly initialized and visualized
                        _dummyWpfAppWindow = new System.Windows.Window()
                        {
                            Content = OfficeMetaDataWPFUserControl
                        };
                    }
                    catch
                    {
                        //ignore exceptions
                    }

                    OfficeMetaDataWPFUserControl.PresentationLayerControlUnit = _wordWindow.ObsalinClientForMicrosoftWordPresentationLayer.ControlsStore;

                    #region Workaround

                    // workaround to fix json webview problem
                    // clear previous "loaded" event and set with a new instance 
                    OfficeMetaDataWPFUserControl.Loaded -= NavigationBar_Loaded;
                    OfficeMetaDataWPFUserControl.Loaded += NavigationBar_Loaded;

                    #endregion

                    ADXAfterTaskPaneShow -= DocumentDataADXTaskPane_ADXAfterTaskPaneShow;
                    ADXAfterTaskPaneShow += DocumentDataADXTaskPane_ADXAfterTaskPaneShow;

                    // Apply Theming if it is initialized
                    if (businessLayer != null && businessLayer.ThemeManager != null && businessLayer.ThemeManager.IsInitialized)
                    {
                        businessLayer.ThemeManager.RegisterResourceDictionaryForStyles(OfficeMetaDataWPFUserControl.Resources);
                    }
                    _isInitialized = true;
                }
            }
            catch (Exception e)
            {
                this.LogError("While initialization of " + typeof(WordDocumentDataADXTaskPane).Name + " an error has occured.", e);
            }
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            this.wpfElementHost = new ElementHost();
            this.officeDocumentDataUserControl1 = new OfficeDocumentDataUserControl();
            this.SuspendLayout();
            // 
            // wpfElementHost
            // 
            this.wpfElementHost.AutoSize = true;
            this.wpfElementHost.Dock = DockStyle.Fill;
            this.wpfElementHost.Location = new System.Drawing.Point(0, 0);
            this.wpfElementHost.Name = "wpfElementHost";
            this.wpfElementHost.Size = new System.Drawing.Size(324, 25);
            this.wpfElementHost.TabIndex = 0;
            this.wpfElementHost.Text = "elementHost1";
            this.wpfElementHost.Child = this.officeDocumentDataUserControl1;
            // 
            // WordDocumentDataADXTaskPane
            // 
            this.AutoScroll = false;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(324, 25);
            this.Controls.Add(this.wpfElementHost);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "WordDocumentDataADXTaskPane";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
