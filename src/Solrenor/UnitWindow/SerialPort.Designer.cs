namespace Solrenor.UnitWindow
{
    partial class SerialPort
    {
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
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(SerialPort));
            this.gbConfig = new System.Windows.Forms.GroupBox();
            this.layoutStrings = new System.Windows.Forms.TableLayoutPanel();
            this.cbSuppressWhen = new System.Windows.Forms.ComboBox();
            this.lSuppressWhen = new System.Windows.Forms.Label();
            this.rtbSerialStrings = new System.Windows.Forms.RichTextBox();
            this.cbParitySerail = new System.Windows.Forms.ComboBox();
            this.cbSerialStrings = new System.Windows.Forms.ComboBox();
            this.lParity = new System.Windows.Forms.Label();
            this.cbBaud = new System.Windows.Forms.ComboBox();
            this.lSerialString = new System.Windows.Forms.Label();
            this.lBaud = new System.Windows.Forms.Label();
            this.lLocalTime = new System.Windows.Forms.Label();
            this.cbTimeSelection = new System.Windows.Forms.ComboBox();
            this.gbConfig.SuspendLayout();
            this.layoutStrings.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbConfig
            // 
            resources.ApplyResources(this.gbConfig, "gbConfig");
            this.gbConfig.Controls.Add(this.layoutStrings);
            this.gbConfig.Name = "gbConfig";
            this.gbConfig.TabStop = false;
            // 
            // layoutStrings
            // 
            resources.ApplyResources(this.layoutStrings, "layoutStrings");
            this.layoutStrings.Controls.Add(this.cbSuppressWhen, 3, 4);
            this.layoutStrings.Controls.Add(this.lSuppressWhen, 1, 4);
            this.layoutStrings.Controls.Add(this.rtbSerialStrings, 1, 3);
            this.layoutStrings.Controls.Add(this.cbParitySerail, 4, 2);
            this.layoutStrings.Controls.Add(this.cbSerialStrings, 2, 1);
            this.layoutStrings.Controls.Add(this.lParity, 3, 2);
            this.layoutStrings.Controls.Add(this.cbBaud, 4, 1);
            this.layoutStrings.Controls.Add(this.lSerialString, 1, 1);
            this.layoutStrings.Controls.Add(this.lBaud, 3, 1);
            this.layoutStrings.Controls.Add(this.lLocalTime, 1, 2);
            this.layoutStrings.Controls.Add(this.cbTimeSelection, 2, 2);
            this.layoutStrings.Name = "layoutStrings";
            // 
            // cbSuppressWhen
            // 
            this.layoutStrings.SetColumnSpan(this.cbSuppressWhen, 2);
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
            this.layoutStrings.SetColumnSpan(this.lSuppressWhen, 2);
            this.lSuppressWhen.Name = "lSuppressWhen";
            // 
            // rtbSerialStrings
            // 
            this.rtbSerialStrings.BackColor = System.Drawing.Color.White;
            this.layoutStrings.SetColumnSpan(this.rtbSerialStrings, 4);
            resources.ApplyResources(this.rtbSerialStrings, "rtbSerialStrings");
            this.rtbSerialStrings.Name = "rtbSerialStrings";
            this.rtbSerialStrings.ReadOnly = true;
            this.rtbSerialStrings.Text = global::ValvaVia.Properties.Resources.SerialString;
            // 
            // cbParitySerail
            // 
            this.cbParitySerail.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbParitySerail.FormattingEnabled = true;
            this.cbParitySerail.Items.AddRange(new object[] {
            resources.GetString("cbParitySerail.Items"),
            resources.GetString("cbParitySerail.Items1"),
            resources.GetString("cbParitySerail.Items2")});
            resources.ApplyResources(this.cbParitySerail, "cbParitySerail");
            this.cbParitySerail.Name = "cbParitySerail";
            this.cbParitySerail.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
            // 
            // cbSerialStrings
            // 
            this.cbSerialStrings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSerialStrings.FormattingEnabled = true;
            resources.ApplyResources(this.cbSerialStrings, "cbSerialStrings");
            this.cbSerialStrings.Name = "cbSerialStrings";
            this.cbSerialStrings.SelectedIndexChanged += new System.EventHandler(this.cbSerialStrings_SelectedIndexChanged);
            // 
            // lParity
            // 
            resources.ApplyResources(this.lParity, "lParity");
            this.lParity.Name = "lParity";
            // 
            // cbBaud
            // 
            this.cbBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaud.FormattingEnabled = true;
            this.cbBaud.Items.AddRange(new object[] {
            resources.GetString("cbBaud.Items"),
            resources.GetString("cbBaud.Items1"),
            resources.GetString("cbBaud.Items2"),
            resources.GetString("cbBaud.Items3"),
            resources.GetString("cbBaud.Items4"),
            resources.GetString("cbBaud.Items5")});
            resources.ApplyResources(this.cbBaud, "cbBaud");
            this.cbBaud.Name = "cbBaud";
            this.cbBaud.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
            // 
            // lSerialString
            // 
            resources.ApplyResources(this.lSerialString, "lSerialString");
            this.lSerialString.Name = "lSerialString";
            // 
            // lBaud
            // 
            resources.ApplyResources(this.lBaud, "lBaud");
            this.lBaud.Name = "lBaud";
            // 
            // lLocalTime
            // 
            resources.ApplyResources(this.lLocalTime, "lLocalTime");
            this.lLocalTime.Name = "lLocalTime";
            // 
            // cbTimeSelection
            // 
            this.cbTimeSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTimeSelection.FormattingEnabled = true;
            this.cbTimeSelection.Items.AddRange(new object[] {
            resources.GetString("cbTimeSelection.Items"),
            resources.GetString("cbTimeSelection.Items1")});
            resources.ApplyResources(this.cbTimeSelection, "cbTimeSelection");
            this.cbTimeSelection.Name = "cbTimeSelection";
            this.cbTimeSelection.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
            // 
            // SerialPort
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbConfig);
            this.Name = "SerialPort";
            this.gbConfig.ResumeLayout(false);
            this.gbConfig.PerformLayout();
            this.layoutStrings.ResumeLayout(false);
            this.layoutStrings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox gbConfig;
        private System.Windows.Forms.TableLayoutPanel layoutStrings;
        private System.Windows.Forms.RichTextBox rtbSerialStrings;
        private System.Windows.Forms.ComboBox cbBaud;
        private System.Windows.Forms.ComboBox cbParitySerail;
        private System.Windows.Forms.Label lParity;
        private System.Windows.Forms.Label lBaud;
        private System.Windows.Forms.ComboBox cbTimeSelection;
        private System.Windows.Forms.ComboBox cbSerialStrings;
        private System.Windows.Forms.Label lLocalTime;
        private System.Windows.Forms.Label lSerialString;
        private System.Windows.Forms.Label lSuppressWhen;
        private System.Windows.Forms.ComboBox cbSuppressWhen;
    }
}
