/*
 * Hosts a WPF navigation bar inside an Add-in Express Outlook form. The bar is built only in the
 * main explorer window, and only for the first such form. The constructor subscribes to Load,
 * after-show and Disposed. Load builds the controls, registers this form in the shared controls
 * store, hands that store to the hosted WPF control, applies theme styles and publishes the form
 * handle. After-show hides forms that belong to other explorers, and Disposed detaches every
 * handler and closes the helper window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Outlook2016.Common.Wrapper;
using Obsalin.NETClient.OfficeClients.Interfaces.Clients.CommonDataBases;
using Obsalin.NETClient.OfficeClients.UserControls.OBSALINClientForMicrosoftOutlook.ContainerUserControls;
using Outlook = Microsoft.Office.Interop.Outlook;
using AddinExpress.OL;

namespace Obsalin.NETClient.Outlook2016.PresentationLayer.Controls
{
	public class ADXOlFormNavigationBarForm : ADXOlForm
	{
		private ElementHost _eHostOBSALINOutlookNavigation;
		private NavigationBarContainerUserControl _obsalinOutlookNavigationBarContainerUControl1;
		private Window _dummyAppWindow;
		private TableLayoutPanel _tLayoutPanelWpfContainer;

		public ADXOlFormNavigationBarForm()
		{
			try
			{
				this.Load += ADXOlFormNavigationBarForm_Load;
				this.ADXAfterFormShow += ADXOlFormNavigationBarForm_ADXAfterFormShow;
				this.Disposed += ADXOlFormNavigationBarForm_Disposed;
			}
			catch (Exception exc) 
			{
				this.LogError("While initialization of obsalin navigation control an error has occured.",exc);
			}
		}

		private void ADXOlFormNavigationBarForm_Load(object sender, EventArgs e)
		{
			try
			{
				// The null check on NavigationSectionContainer lets only the first main-explorer
				// form initialize. Later forms skip InitializeComponent, so their fields stay null
				// and they never get a ClientSizeChanged handler.
				if (OutlookApplicationWrapper.Instance.IsMainExplorer(this.ExplorerObj as Outlook.Explorer) &&
                    AddinModule.CurrentInstance.ObsalinClientForMicrosoftOutlook.PresentationLayer.ControlsStore.NavigationSectionContainer == null)
				{
					InitializeComponent();
					// SectionSelected can only be attached here, because the container control is
					// created inside InitializeComponent.
					this._obsalinOutlookNavigationBarContainerUControl1.SectionSelected += this.NavigationBar_SectionSelected;

					AddinModule.CurrentInstance.ObsalinClientForMicrosoftOutlook.PresentationLayer.ControlsStore.NavigationSectionContainer = this;
					// Child is the container control built in InitializeComponent. If it does not
					// implement the interface, the cast yields null and the store is not assigned.
					var presentationLayerControl = _eHostOBSALINOutlookNavigation.Child as Obsalin.NETClient.Controls.Common.Interfaces.View.IPresentationLayerControl;
					if (presentationLayerControl != null)
					{
						presentationLayerControl.PresentationLayerControlUnit = AddinModule.CurrentInstance.ObsalinClientForMicrosoftOutlook.PresentationLayer.ControlsStore;
					}


					var wpfChildauControl = _eHostOBSALINOutlookNavigation.Child as System.Windows.Controls.UserControl;
					if (wpfChildauControl != null)
					{
						// Detaching before attaching keeps a repeated Load from adding the empty
						// Loaded handler twice.
						wpfChildauControl.Loaded -= WpfUserControl_Loaded;
						wpfChildauControl.Loaded += WpfUserControl_Loaded;
					}

					try
					{
						// Any exception here is swallowed and leaves _dummyAppWindow null, which
						// the Disposed handler allows for.
						this._dummyAppWindow = new Window() { Content = wpfChildauControl };
					}
					catch
					{
					}

					var commonDataLayer = (IObsalinClientForMicrosoftOfficeCommonDataBase)AddinModule.CurrentInstance.ObsalinClientForMicrosoftOutlook.CommonDataLayer;
				    // Theme styles are registered only when the business layer and theme manager
				    // both exist, the manager is initialized, and the child is the container type.
				    // Otherwise styling is skipped without logging.
				    if (commonDataLayer.BusinessLayer != null &&
				        commonDataLayer.BusinessLayer.ThemeManager != null &&
				        commonDataLayer.BusinessLayer.ThemeManager.IsInitialized &&
				        wpfChildauControl is NavigationBarContainerUserControl)
				    {
				        var uc =
				            wpfChildauControl as
				                NavigationBarContainerUserControl;
					    commonDataLayer
						    .BusinessLayer
						    .ThemeManager
						    .RegisterResourceDictionaryForStyles(uc.AutomaticallyLogInBtnContainerGrid.Resources);
					}

					// Reading Handle creates the native window if needed, so interop services get
					// this form's handle as the application main window.
					CommonServiceManager.Instance.InteropWindowServices.ApplicationMainWindowHandle = this.Handle;
				}
			}
			catch (Exception exc) 
			{
				this.LogError("While initialization of obsalin navigation control an error has occured. ", exc);
			}
		}

		private void ADXOlFormNavigationBarForm_ADXAfterFormShow()
		{
			try
			{
				// In a non-main explorer the form is collapsed to zero height, given an empty
				// title and hidden. Errors here are logged only at debug level.
				if (!OutlookApplicationWrapper.Instance.IsMainExplorer(this.ExplorerObj as Outlook.Explorer))
				{
					this.Height = 0;
					this.Text = string.Empty;
					this.Visible = false;
					this.Hide();
				}
			}
			catch (Exception exc) 
			{
				this.LogDebug("An error occured after navigation control was shown: ",exc);
			}
		}

		private void OBSALINNavigationMainForm_ClientSizeChanged(object sender, EventArgs e)
		{
			try
			{
				// Only main-explorer forms refresh, and any exception is ignored.
				if (OutlookApplicationWrapper.Instance.IsMainExplorer(this.ExplorerObj as Outlook.Explorer))
				{
					_eHostOBSALINOutlookNavigation.Refresh();
					this.Refresh();
				}
			}
			catch (Exception)
			{
			}
		}

		private void WpfUserControl_Loaded(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// A section of the navigation pane was selected: the OBSALIN folder, where the archive tree and search live, is shown.
		/// </summary>
		private void NavigationBar_SectionSelected(object sender, RoutedEventArgs e)
		{
			try
			{
				OutlookApplicationWrapper.Instance.ShowObsalinFolder();
			}
			catch (Exception exc)
			{
				this.LogError("While showing the OBSALIN folder an error has occured.", exc);
			}
		}

		private void ADXOlFormNavigationBarForm_Disposed(object sender, EventArgs e)
		{
			this.Load -= ADXOlFormNavigationBarForm_Load;
			this.ADXAfterFormShow -= this.ADXOlFormNavigationBarForm_ADXAfterFormShow;
			this.Disposed -= this.ADXOlFormNavigationBarForm_Disposed;
			// The null check is needed because forms that skipped initialization never created the
			// container control.
			if (this._obsalinOutlookNavigationBarContainerUControl1 != null)
			{
				this._obsalinOutlookNavigationBarContainerUControl1.SectionSelected -= this.NavigationBar_SectionSelected;
			}
			if (_dummyAppWindow != null)
			{
				this._dummyAppWindow.Close();
				this._dummyAppWindow = null;
			}
		}

		/// <summary>
		/// Builds a 2x2 table with a 0-pixel first column and a 1-pixel first row. The host in cell
		/// (1,1) fills the rest, so a 294x326 client area gives it 294x325.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ADXOlFormNavigationBarForm));
			this._tLayoutPanelWpfContainer = new TableLayoutPanel();
			this._eHostOBSALINOutlookNavigation = new ElementHost();
			this._obsalinOutlookNavigationBarContainerUControl1 = new NavigationBarContainerUserControl();
			this._tLayoutPanelWpfContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// _tLayoutPanelWpfContainer
			// 
			this._tLayoutPanelWpfContainer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tLayoutPanelWpfContainer.BackColor = System.Drawing.Color.Transparent;
			this._tLayoutPanelWpfContainer.ColumnCount = 2;
			this._tLayoutPanelWpfContainer.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 0F));
			this._tLayoutPanelWpfContainer.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this._tLayoutPanelWpfContainer.Controls.Add(this._eHostOBSALINOutlookNavigation, 1, 1);
			this._tLayoutPanelWpfContainer.Dock = DockStyle.Fill;
			this._tLayoutPanelWpfContainer.Location = new System.Drawing.Point(0, 0);
			this._tLayoutPanelWpfContainer.Margin = new Padding(0);
			this._tLayoutPanelWpfContainer.Name = "_tLayoutPanelWpfContainer";
			this._tLayoutPanelWpfContainer.RowCount = 2;
			this._tLayoutPanelWpfContainer.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
			this._tLayoutPanelWpfContainer.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this._tLayoutPanelWpfContainer.Size = new System.Drawing.Size(294, 326);
			this._tLayoutPanelWpfContainer.TabIndex = 2;
			// 
			// _eHostOBSALINOutlookNavigation
			// 
			this._eHostOBSALINOutlookNavigation.AutoSize = true;
			this._eHostOBSALINOutlookNavigation.BackColor = System.Drawing.Color.Transparent;
			this._eHostOBSALINOutlookNavigation.Dock = DockStyle.Fill;
			this._eHostOBSALINOutlookNavigation.Location = new System.Drawing.Point(0, 1);
			this._eHostOBSALINOutlookNavigation.Margin = new Padding(0);
			this._eHostOBSALINOutlookNavigation.Name = "_eHostOBSALINOutlookNavigation";
			this._eHostOBSALINOutlookNavigation.Size = new System.Drawing.Size(294, 325);
			this._eHostOBSALINOutlookNavigation.TabIndex = 1;
			this._eHostOBSALINOutlookNavigation.Text = "elementHost2";
			this._eHostOBSALINOutlookNavigation.Child = this._obsalinOutlookNavigationBarContainerUControl1;
			// 
			// ADXOlFormNavigationBarForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(294, 326);
			this.Controls.Add(this._tLayoutPanelWpfContainer);
			this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "ADXOlFormNavigationBarForm";
			this.ShowIcon = false;
			this.SizeGripStyle = SizeGripStyle.Show;
			this.Text = "OBSALIN Archiv";
			this.TopMost = true;
			this.ClientSizeChanged += new EventHandler(this.OBSALINNavigationMainForm_ClientSizeChanged);
			this._tLayoutPanelWpfContainer.ResumeLayout(false);
			this._tLayoutPanelWpfContainer.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
