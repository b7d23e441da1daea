namespace Solrenor.UnitWindow
{
    partial class BpaTab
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
            this.gbBPA = new System.Windows.Forms.GroupBox();
            this.layoutSettings = new System.Windows.Forms.TableLayoutPanel();
            this.lStationID = new System.Windows.Forms.Label();
            this.cbInhibitAutoDSTUpdates = new System.Windows.Forms.CheckBox();
            this.lStationHex = new System.Windows.Forms.Label();
            this.lBaudRate = new System.Windows.Forms.Label();
            this.lParity = new System.Windows.Forms.Label();
            this.cbParity = new System.Windows.Forms.ComboBox();
            this.cbBaudRate = new System.Windows.Forms.ComboBox();
            this.nudStationID = new Solrenor.Controls.CustomNumericUpDown();
            this.pbBpaLogo = new System.Windows.Forms.PictureBox();
            this.pbBpaMap = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gbBPA.SuspendLayout();
            this.layoutSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStationID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBpaLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBpaMap)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbBPA
            // 
            this.gbBPA.AutoSize = true;
            this.gbBPA.Controls.Add(this.layoutSettings);
            this.gbBPA.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbBPA.Location = new System.Drawing.Point(21, 108);
            this.gbBPA.Name = "gbBPA";
            this.gbBPA.Size = new System.Drawing.Size(328, 151);
            this.gbBPA.TabIndex = 0;
            this.gbBPA.TabStop = false;
            this.gbBPA.Text = "BPA Options";
            // 
            // layoutSettings
            // 
            this.layoutSettings.AutoSize = true;
            this.layoutSettings.ColumnCount = 4;
            this.layoutSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.layoutSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutSettings.Controls.Add(this.lStationID, 0, 0);
            this.layoutSettings.Controls.Add(this.cbInhibitAutoDSTUpdates, 0, 3);
            this.layoutSettings.Controls.Add(this.lStationHex, 3, 0);
            this.layoutSettings.Controls.Add(this.lBaudRate, 0, 2);
            this.layoutSettings.Controls.Add(this.lParity, 0, 1);
            this.layoutSettings.Controls.Add(this.cbParity, 1, 1);
            this.layoutSettings.Controls.Add(this.cbBaudRate, 1, 2);
            this.layoutSettings.Controls.Add(this.nudStationID, 1, 0);
            this.layoutSettings.Location = new System.Drawing.Point(3, 16);
            this.layoutSettings.Margin = new System.Windows.Forms.Padding(2);
            this.layoutSettings.Name = "layoutSettings";
            this.layoutSettings.RowCount = 5;
            this.layoutSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutSettings.Size = new System.Drawing.Size(320, 117);
            this.layoutSettings.TabIndex = 8;
            // 
            // lStationID
            // 
            this.lStationID.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lStationID.AutoSize = true;
            this.lStationID.Location = new System.Drawing.Point(60, 6);
            this.lStationID.Name = "lStationID";
            this.lStationID.Size = new System.Drawing.Size(40, 13);
            this.lStationID.TabIndex = 4;
            this.lStationID.Text = "Station";
            // 
            // cbInhibitAutoDSTUpdates
            // 
            this.cbInhibitAutoDSTUpdates.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cbInhibitAutoDSTUpdates.CheckAlign = System.Drawing.ContentAlignment.TopRight;
            this.layoutSettings.SetColumnSpan(this.cbInhibitAutoDSTUpdates, 2);
            this.cbInhibitAutoDSTUpdates.Location = new System.Drawing.Point(3, 83);
            this.cbInhibitAutoDSTUpdates.Name = "cbInhibitAutoDSTUpdates";
            this.layoutSettings.SetRowSpan(this.cbInhibitAutoDSTUpdates, 2);
            this.cbInhibitAutoDSTUpdates.Size = new System.Drawing.Size(107, 31);
            this.cbInhibitAutoDSTUpdates.TabIndex = 3;
            this.cbInhibitAutoDSTUpdates.Text = "Inhibit automatic DST updates";
            this.cbInhibitAutoDSTUpdates.UseVisualStyleBackColor = false;
            this.cbInhibitAutoDSTUpdates.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // lStationHex
            // 
            this.lStationHex.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lStationHex.AutoSize = true;
            this.lStationHex.Location = new System.Drawing.Point(187, 6);
            this.lStationHex.Name = "lStationHex";
            this.lStationHex.Size = new System.Drawing.Size(55, 13);
            this.lStationHex.TabIndex = 7;
            this.lStationHex.Text = "Hex: 0x01";
            // 
            // lBaudRate
            // 
            this.lBaudRate.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lBaudRate.AutoSize = true;
            this.lBaudRate.Location = new System.Drawing.Point(42, 60);
            this.lBaudRate.Name = "lBaudRate";
            this.lBaudRate.Size = new System.Drawing.Size(58, 13);
            this.lBaudRate.TabIndex = 6;
            this.lBaudRate.Text = "Baud Rate";
            // 
            // lParity
            // 
            this.lParity.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lParity.AutoSize = true;
            this.lParity.Location = new System.Drawing.Point(67, 33);
            this.lParity.Name = "lParity";
            this.lParity.Size = new System.Drawing.Size(33, 13);
            this.lParity.TabIndex = 5;
            this.lParity.Text = "Parity";
            // 
            // cbParity
            // 
            this.layoutSettings.SetColumnSpan(this.cbParity, 2);
            this.cbParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbParity.FormattingEnabled = true;
            this.cbParity.Items.AddRange(new object[] {
            "None",
            "Odd",
            "Even"});
            this.cbParity.Location = new System.Drawing.Point(106, 29);
            this.cbParity.Name = "cbParity";
            this.cbParity.Size = new System.Drawing.Size(75, 21);
            this.cbParity.TabIndex = 1;
            this.cbParity.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
            // 
            // cbBaudRate
            // 
            this.layoutSettings.SetColumnSpan(this.cbBaudRate, 2);
            this.cbBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaudRate.FormattingEnabled = true;
            this.cbBaudRate.Items.AddRange(new object[] {
            "1200",
            "2400",
            "4800",
            "9600"});
            this.cbBaudRate.Location = new System.Drawing.Point(106, 56);
            this.cbBaudRate.Name = "cbBaudRate";
            this.cbBaudRate.Size = new System.Drawing.Size(75, 21);
            this.cbBaudRate.TabIndex = 2;
            this.cbBaudRate.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
            // 
            // nudStationID
            // 
            this.layoutSettings.SetColumnSpan(this.nudStationID, 2);
            this.nudStationID.Location = new System.Drawing.Point(106, 3);
            this.nudStationID.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudStationID.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudStationID.Name = "nudStationID";
            this.nudStationID.Size = new System.Drawing.Size(75, 20);
            this.nudStationID.TabIndex = 0;
            this.nudStationID.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudStationID.ValueChanged += new System.EventHandler(this.nudStationID_ValueChanged);
            // 
            // pbBpaLogo
            // 
            this.pbBpaLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbBpaLogo.BackgroundImage = ValvaVia.Properties.Resources.bpa_logo;
            this.pbBpaLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbBpaLogo.Location = new System.Drawing.Point(23, 3);
            this.pbBpaLogo.MaximumSize = new System.Drawing.Size(326, 78);
            this.pbBpaLogo.MinimumSize = new System.Drawing.Size(326, 78);
            this.pbBpaLogo.Name = "pbBpaLogo";
            this.pbBpaLogo.Size = new System.Drawing.Size(326, 78);
            this.pbBpaLogo.TabIndex = 7;
            this.pbBpaLogo.TabStop = false;
            // 
            // pbBpaMap
            // 
            this.pbBpaMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbBpaMap.BackgroundImage = ValvaVia.Properties.Resources.bpa_map;
            this.pbBpaMap.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbBpaMap.Location = new System.Drawing.Point(364, 3);
            this.pbBpaMap.MaximumSize = new System.Drawing.Size(250, 283);
            this.pbBpaMap.MinimumSize = new System.Drawing.Size(250, 283);
            this.pbBpaMap.Name = "pbBpaMap";
            this.tableLayoutPanel1.SetRowSpan(this.pbBpaMap, 3);
            this.pbBpaMap.Size = new System.Drawing.Size(250, 283);
            this.pbBpaMap.TabIndex = 6;
            this.pbBpaMap.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.Controls.Add(this.pbBpaMap, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.gbBPA, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.pbBpaLogo, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 90F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(636, 456);
            this.tableLayoutPanel1.TabIndex = 8;
            // 
            // BpaTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "BpaTab";
            this.Size = new System.Drawing.Size(636, 456);
            this.gbBPA.ResumeLayout(false);
            this.gbBPA.PerformLayout();
            this.layoutSettings.ResumeLayout(false);
            this.layoutSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStationID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBpaLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBpaMap)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pbBpaMap;
        private System.Windows.Forms.PictureBox pbBpaLogo;
        private System.Windows.Forms.GroupBox gbBPA;
        private System.Windows.Forms.CheckBox cbInhibitAutoDSTUpdates;
        private System.Windows.Forms.ComboBox cbBaudRate;
        private System.Windows.Forms.ComboBox cbParity;
        private System.Windows.Forms.Label lStationHex;
        private Solrenor.Controls.CustomNumericUpDown nudStationID;
        private System.Windows.Forms.Label lParity;
        private System.Windows.Forms.Label lBaudRate;
        private System.Windows.Forms.Label lStationID;
        private System.Windows.Forms.TableLayoutPanel layoutSettings;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
