namespace Solrenor.UnitWindow
{
    partial class TCGPulseInputPort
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
            this.gbConfig = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gbIRIGInput = new System.Windows.Forms.GroupBox();
            this.rtIrigInputText = new System.Windows.Forms.RichTextBox();
            this.cbInputType = new System.Windows.Forms.ComboBox();
            this.gbConfig.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.gbIRIGInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbConfig
            // 
            this.gbConfig.Controls.Add(this.tableLayoutPanel1);
            this.gbConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbConfig.Location = new System.Drawing.Point(0, 0);
            this.gbConfig.Margin = new System.Windows.Forms.Padding(6);
            this.gbConfig.Name = "gbConfig";
            this.gbConfig.Padding = new System.Windows.Forms.Padding(6);
            this.gbConfig.Size = new System.Drawing.Size(788, 373);
            this.gbConfig.TabIndex = 3;
            this.gbConfig.TabStop = false;
            this.gbConfig.Text = "Input IRIG-B004 (with C37.118 / IEEE1344)";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.gbIRIGInput, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbInputType, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(6, 30);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(776, 337);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // gbIRIGInput
            // 
            this.gbIRIGInput.Controls.Add(this.rtIrigInputText);
            this.gbIRIGInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbIRIGInput.Location = new System.Drawing.Point(6, 51);
            this.gbIRIGInput.Margin = new System.Windows.Forms.Padding(6);
            this.gbIRIGInput.Name = "gbIRIGInput";
            this.gbIRIGInput.Padding = new System.Windows.Forms.Padding(6);
            this.gbIRIGInput.Size = new System.Drawing.Size(764, 280);
            this.gbIRIGInput.TabIndex = 6;
            this.gbIRIGInput.TabStop = false;
            this.gbIRIGInput.Text = "Input";
            // 
            // rtIrigInputText
            // 
            this.rtIrigInputText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtIrigInputText.ForeColor = System.Drawing.Color.DarkBlue;
            this.rtIrigInputText.Location = new System.Drawing.Point(6, 30);
            this.rtIrigInputText.Margin = new System.Windows.Forms.Padding(6);
            this.rtIrigInputText.Name = "rtIrigInputText";
            this.rtIrigInputText.Size = new System.Drawing.Size(752, 244);
            this.rtIrigInputText.TabIndex = 0;
            this.rtIrigInputText.Text = global::ValvaVia.Properties.Resources.SerialString;
            // 
            // cbInputType
            // 
            this.cbInputType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbInputType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbInputType.FormattingEnabled = true;
            this.cbInputType.Location = new System.Drawing.Point(6, 6);
            this.cbInputType.Margin = new System.Windows.Forms.Padding(6);
            this.cbInputType.Name = "cbInputType";
            this.cbInputType.Size = new System.Drawing.Size(764, 33);
            this.cbInputType.TabIndex = 5;
            this.cbInputType.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
            // 
            // TCGPulseInputPort
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbConfig);
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.Name = "TCGPulseInputPort";
            this.Size = new System.Drawing.Size(788, 373);
            this.gbConfig.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.gbIRIGInput.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbConfig;
        private System.Windows.Forms.ComboBox cbInputType;
        private System.Windows.Forms.GroupBox gbIRIGInput;
        private System.Windows.Forms.RichTextBox rtIrigInputText;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
