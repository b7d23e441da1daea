namespace Solrenor.UnitWindow
{
	partial class NtpTab
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(NtpTab));
			this.cbEnableNTP = new System.Windows.Forms.CheckBox();
			this.MyPanel = new System.Windows.Forms.Panel();
			this.rbAuthentication = new System.Windows.Forms.RadioButton();
			this.rbServer = new System.Windows.Forms.RadioButton();
			this.rbClient = new System.Windows.Forms.RadioButton();
			this.pShortcuts = new System.Windows.Forms.Panel();
			this.layoutControls = new System.Windows.Forms.TableLayoutPanel();
			this.pShortcuts.SuspendLayout();
			this.layoutControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbEnableNTP
			// 
			resources.ApplyResources(this.cbEnableNTP, "cbEnableNTP");
			this.cbEnableNTP.BackColor = System.Drawing.Color.White;
			this.cbEnableNTP.Checked = true;
			this.cbEnableNTP.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbEnableNTP.Name = "cbEnableNTP";
			this.cbEnableNTP.UseVisualStyleBackColor = false;
			this.cbEnableNTP.CheckedChanged += new System.EventHandler(this.cbEnable_CheckedChanged);
			// 
			// MyPanel
			// 
			resources.ApplyResources(this.MyPanel, "MyPanel");
			this.MyPanel.Name = "MyPanel";
			// 
			// rbAuthentication
			// 
			resources.ApplyResources(this.rbAuthentication, "rbAuthentication");
			this.rbAuthentication.Name = "rbAuthentication";
			this.rbAuthentication.UseVisualStyleBackColor = true;
			this.rbAuthentication.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbServer
			// 
			resources.ApplyResources(this.rbServer, "rbServer");
			this.rbServer.Checked = true;
			this.rbServer.Name = "rbServer";
			this.rbServer.TabStop = true;
			this.rbServer.UseVisualStyleBackColor = true;
			this.rbServer.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbClient
			// 
			resources.ApplyResources(this.rbClient, "rbClient");
			this.rbClient.Name = "rbClient";
			this.rbClient.UseVisualStyleBackColor = true;
			this.rbClient.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// pShortcuts
			// 
			resources.ApplyResources(this.pShortcuts, "pShortcuts");
			this.pShortcuts.Controls.Add(this.layoutControls);
			this.pShortcuts.Name = "pShortcuts";
			// 
			// layoutControls
			// 
			resources.ApplyResources(this.layoutControls, "layoutControls");
			this.layoutControls.Controls.Add(this.cbEnableNTP, 0, 0);
			this.layoutControls.Controls.Add(this.rbAuthentication, 0, 3);
			this.layoutControls.Controls.Add(this.rbClient, 0, 2);
			this.layoutControls.Controls.Add(this.rbServer, 0, 1);
			this.layoutControls.Name = "layoutControls";
			// 
			// NtpTab
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.pShortcuts);
			this.Controls.Add(this.MyPanel);
			this.Name = "NtpTab";
			this.Resize += new System.EventHandler(this.NtpTab_Resize);
			this.pShortcuts.ResumeLayout(false);
			this.pShortcuts.PerformLayout();
			this.layoutControls.ResumeLayout(false);
			this.layoutControls.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.CheckBox cbEnableNTP;
		private System.Windows.Forms.Panel MyPanel;
		private System.Windows.Forms.RadioButton rbClient;
		private System.Windows.Forms.RadioButton rbServer;
		private System.Windows.Forms.RadioButton rbAuthentication;
		private System.Windows.Forms.Panel pShortcuts;
		private System.Windows.Forms.TableLayoutPanel layoutControls;
	}
}
