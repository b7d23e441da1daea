namespace Solrenor.UnitWindow
{
	partial class PtpTab
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(PtpTab));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.MyPanel = new System.Windows.Forms.Panel();
			this.panelSections = new System.Windows.Forms.Panel();
			this.layoutSubtabControls = new System.Windows.Forms.FlowLayoutPanel();
			this.rbConfig = new System.Windows.Forms.RadioButton();
			this.rbTLV = new System.Windows.Forms.RadioButton();
			this.rbTelecom = new System.Windows.Forms.RadioButton();
			this.rbG8275 = new System.Windows.Forms.RadioButton();
			this.rbview = new System.Windows.Forms.RadioButton();
			this.cbEnablePTP = new System.Windows.Forms.CheckBox();
			this.gbProfiles = new System.Windows.Forms.GroupBox();
			this.cbBoxProfiles = new System.Windows.Forms.ComboBox();
			this.tableLayoutPanel1.SuspendLayout();
			this.panelSections.SuspendLayout();
			this.layoutSubtabControls.SuspendLayout();
			this.gbProfiles.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.MyPanel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.panelSections, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.cbEnablePTP, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.gbProfiles, 1, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel1_Paint);
			// 
			// MyPanel
			// 
			resources.ApplyResources(this.MyPanel, "MyPanel");
			this.MyPanel.Name = "MyPanel";
			this.tableLayoutPanel1.SetRowSpan(this.MyPanel, 5);
			// 
			// panelSections
			// 
			resources.ApplyResources(this.panelSections, "panelSections");
			this.panelSections.Controls.Add(this.layoutSubtabControls);
			this.panelSections.Name = "panelSections";
			// 
			// layoutSubtabControls
			// 
			resources.ApplyResources(this.layoutSubtabControls, "layoutSubtabControls");
			this.layoutSubtabControls.Controls.Add(this.rbConfig);
			this.layoutSubtabControls.Controls.Add(this.rbTLV);
			this.layoutSubtabControls.Controls.Add(this.rbTelecom);
			this.layoutSubtabControls.Controls.Add(this.rbG8275);
			this.layoutSubtabControls.Controls.Add(this.rbview);
			this.layoutSubtabControls.Name = "layoutSubtabControls";
			// 
			// rbConfig
			// 
			resources.ApplyResources(this.rbConfig, "rbConfig");
			this.rbConfig.Checked = true;
			this.rbConfig.Name = "rbConfig";
			this.rbConfig.TabStop = true;
			this.rbConfig.UseVisualStyleBackColor = true;
			this.rbConfig.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbTLV
			// 
			resources.ApplyResources(this.rbTLV, "rbTLV");
			this.rbTLV.Name = "rbTLV";
			this.rbTLV.UseVisualStyleBackColor = true;
			this.rbTLV.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbTelecom
			// 
			resources.ApplyResources(this.rbTelecom, "rbTelecom");
			this.rbTelecom.Name = "rbTelecom";
			this.rbTelecom.UseVisualStyleBackColor = true;
			this.rbTelecom.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbG8275
			// 
			resources.ApplyResources(this.rbG8275, "rbG8275");
			this.rbG8275.Name = "rbG8275";
			this.rbG8275.TabStop = true;
			this.rbG8275.UseVisualStyleBackColor = true;
			this.rbG8275.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbview
			// 
			resources.ApplyResources(this.rbview, "rbview");
			this.rbview.Name = "rbview";
			this.rbview.UseVisualStyleBackColor = true;
			this.rbview.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// cbEnablePTP
			// 
			resources.ApplyResources(this.cbEnablePTP, "cbEnablePTP");
			this.cbEnablePTP.Checked = true;
			this.cbEnablePTP.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbEnablePTP.Name = "cbEnablePTP";
			this.cbEnablePTP.UseVisualStyleBackColor = true;
			this.cbEnablePTP.CheckedChanged += new System.EventHandler(this.cbEnable_CheckedChanged);
			// 
			// gbProfiles
			// 
			resources.ApplyResources(this.gbProfiles, "gbProfiles");
			this.gbProfiles.Controls.Add(this.cbBoxProfiles);
			this.gbProfiles.Name = "gbProfiles";
			this.gbProfiles.TabStop = false;
			// 
			// cbBoxProfiles
			// 
			this.cbBoxProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBoxProfiles.FormattingEnabled = true;
			resources.ApplyResources(this.cbBoxProfiles, "cbBoxProfiles");
			this.cbBoxProfiles.Name = "cbBoxProfiles";
			this.cbBoxProfiles.SelectedIndexChanged += new System.EventHandler(this.cbBoxProfiles_SelectedIndexChanged);
			// 
			// PtpTab
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "PtpTab";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panelSections.ResumeLayout(false);
			this.panelSections.PerformLayout();
			this.layoutSubtabControls.ResumeLayout(false);
			this.layoutSubtabControls.PerformLayout();
			this.gbProfiles.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.CheckBox cbEnablePTP;
		private System.Windows.Forms.Panel MyPanel;
		private System.Windows.Forms.RadioButton rbConfig;
		private System.Windows.Forms.RadioButton rbview;
		private System.Windows.Forms.RadioButton rbTLV;
		private System.Windows.Forms.RadioButton rbTelecom;
		private System.Windows.Forms.FlowLayoutPanel layoutSubtabControls;
		private System.Windows.Forms.Panel panelSections;
		private System.Windows.Forms.RadioButton rbG8275;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.GroupBox gbProfiles;
		private System.Windows.Forms.ComboBox cbBoxProfiles;
	}
}
