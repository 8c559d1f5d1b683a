namespace Obsalin.NETClient.PowerPoint2016.PresentationLayer.Controls
{
    using System;
    using System.Windows.Forms.Integration;
    using Obsalin.NETClient.OfficeClients.UserControls;

    public partial class MainPowerPointADXTaskPane
    {
        #region Events

        public event EventHandler ADXTaskPaneMaximized;
        #endregion   //Events

        #region Methods
        private void InitializeComponent()
        {
            this.wpfElementHost = new ElementHost();
            this.navigationBarUserControl1 = new NavigationBarUserControl();
            this.SuspendLayout();

            // 
            // wpfElementHost
            // 
            this.wpfElementHost.Visible = false;
            this.wpfElementHost.AutoSize = true;
            this.wpfElementHost.BackColor = System.Drawing.Color.White;
            this.wpfElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wpfElementHost.Location = new System.Drawing.Point(0, 0);
            this.wpfElementHost.Name = "wpfElementHost";
            this.wpfElementHost.Size = new System.Drawing.Size(324, 312);
            this.wpfElementHost.TabIndex = 0;
            this.wpfElementHost.Text = "elementHost1";
            this.wpfElementHost.Child = this.navigationBarUserControl1;

            // 
            // MainPowerPointADXTaskPane
            // 
            this.AutoScroll = false;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(324, 312);
            this.Controls.Add(this.wpfElementHost);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "MainPowerPointADXTaskPane";
            this.Text = "DMS Desktop";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion   //Methods

        #region Fields
        private System.Windows.Forms.CreateParams _createParams;
        private ElementHost wpfElementHost;
        private NavigationBarUserControl navigationBarUserControl1;
        #endregion   //Fields
    }
}
