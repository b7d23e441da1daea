namespace Solrenor.UnitWindow
{
    partial class DCLSIrigPort
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(DCLSIrigPort));
            this.gbConfig = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lMessage = new System.Windows.Forms.Label();
            this.cbSuppressWhen = new System.Windows.Forms.ComboBox();
            this.lSuppressWhen = new System.Windows.Forms.Label();
            this.gbConfig.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbConfig
            // 
            resources.ApplyResources(this.gbConfig, "gbConfig");
            this.gbConfig.Controls.Add(this.tableLayoutPanel1);
            this.gbConfig.Name = "gbConfig";
            this.gbConfig.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lSuppressWhen, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbSuppressWhen, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lMessage, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lMessage
            // 
            resources.ApplyResources(this.lMessage, "lMessage");
            this.tableLayoutPanel1.SetColumnSpan(this.lMessage, 2);
            this.lMessage.Name = "lMessage";
            // 
            // cbSuppressWhen
            // 
            resources.ApplyResources(this.cbSuppressWhen, "cbSuppressWhen");
            this.cbSuppressWhen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSuppressWhen.FormattingEnabled = true;
            this.cbSuppressWhen.Items.AddRange(new object[] {
            resources.GetString("cbSuppressWhen.Items"),
            resources.GetString("cbSuppressWhen.Items1"),
            resources.GetString("cbSuppressWhen.Items2")});
            this.cbSuppressWhen.Name = "cbSuppressWhen";
            this.cbSuppressWhen.SelectedIndexChanged += new System.EventHandler(this.cbSuppressWhen_SelectedIndexChanged);
            // 
            // lSuppressWhen
            // 
            resources.ApplyResources(this.lSuppressWhen, "lSuppressWhen");
            this.lSuppressWhen.Name = "lSuppressWhen";
            // 
            // DCLSIrigPort
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbConfig);
            this.Name = "DCLSIrigPort";
            this.gbConfig.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox gbConfig;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lMessage;
        private System.Windows.Forms.ComboBox cbSuppressWhen;
        private System.Windows.Forms.Label lSuppressWhen;
    }
}
