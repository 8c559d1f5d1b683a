namespace Obsalin.NETClient.PowerPoint2016.PresentationLayer.Controls
{
  using System.Windows.Forms;

  partial class PowerPointDocumentDataADXTaskPane : AddinExpress.PP.ADXPowerPointTaskPane
  {
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.wpfElementHost = new System.Windows.Forms.Integration.ElementHost();
      this.officeDocumentDataUserControl1 = new OfficeClients.UserControls.OfficeDocumentDataUserControl();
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
      // PowerPointDocumentDataADXTaskPane
      // 
      this.AutoScroll = false;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ClientSize = new System.Drawing.Size(324, 25);
      this.Controls.Add(this.wpfElementHost);
      this.Location = new System.Drawing.Point(0, 0);
      this.Name = "PowerPointDocumentDataADXTaskPane";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Integration.ElementHost wpfElementHost;
    private OfficeClients.UserControls.OfficeDocumentDataUserControl officeDocumentDataUserControl1;
  }
}
