namespace Solrenor.UnitWindow
{
    partial class AMIRIGPortNoConfig
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(AMIRIGPortNoConfig));
            this.gbAMIRIG = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lSuppressWhen = new System.Windows.Forms.Label();
            this.cbSuppressWhen = new System.Windows.Forms.ComboBox();
            this.rtAMIRIGB = new System.Windows.Forms.RichTextBox();
            this.gbAMIRIG.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAMIRIG
            // 
            resources.ApplyResources(this.gbAMIRIG, "gbAMIRIG");
            this.gbAMIRIG.Controls.Add(this.tableLayoutPanel1);
            this.gbAMIRIG.Name = "gbAMIRIG";
            this.gbAMIRIG.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lSuppressWhen, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbSuppressWhen, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.rtAMIRIGB, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lSuppressWhen
            // 
            resources.ApplyResources(this.lSuppressWhen, "lSuppressWhen");
            this.lSuppressWhen.Name = "lSuppressWhen";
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
            // rtAMIRIGB
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.rtAMIRIGB, 2);
            resources.ApplyResources(this.rtAMIRIGB, "rtAMIRIGB");
            this.rtAMIRIGB.ForeColor = System.Drawing.SystemColors.WindowText;
            this.rtAMIRIGB.Name = "rtAMIRIGB";
            // 
            // AMIRIGPortNoConfig
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbAMIRIG);
            this.Name = "AMIRIGPortNoConfig";
            this.gbAMIRIG.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.TabControl tcIrig;
        private System.Windows.Forms.GroupBox gbAMIRIG;
        private System.Windows.Forms.RichTextBox rtAMIRIGB;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox cbSuppressWhen;
        private System.Windows.Forms.Label lSuppressWhen;
    }
}
