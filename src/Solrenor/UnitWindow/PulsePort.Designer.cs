namespace Solrenor.UnitWindow
{
    partial class PulsePort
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
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(PulsePort));
            this.gbConfig = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lPayload = new System.Windows.Forms.Label();
            this.cbPayload = new System.Windows.Forms.ComboBox();
            this.lModulation = new System.Windows.Forms.Label();
            this.cbModulation = new System.Windows.Forms.ComboBox();
            this.lStream = new System.Windows.Forms.Label();
            this.flowStream = new System.Windows.Forms.FlowLayoutPanel();
            this.radioStreamA = new System.Windows.Forms.RadioButton();
            this.radioStreamB = new System.Windows.Forms.RadioButton();
            this.lPulses = new System.Windows.Forms.Label();
            this.flowPulses = new System.Windows.Forms.FlowLayoutPanel();
            this.nudPulses = new System.Windows.Forms.NumericUpDown();
            this.cbFrequencyBase = new System.Windows.Forms.ComboBox();
            this.lDuration = new System.Windows.Forms.Label();
            this.nudDuration = new System.Windows.Forms.NumericUpDown();
            this.lOffset = new System.Windows.Forms.Label();
            this.nudOffset = new System.Windows.Forms.NumericUpDown();
            this.cbInvert = new System.Windows.Forms.CheckBox();
            this.lSuppressWhen = new System.Windows.Forms.Label();
            this.cbSuppressWhen = new System.Windows.Forms.ComboBox();
            this.gbConfig.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowStream.SuspendLayout();
            this.flowPulses.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPulses)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).BeginInit();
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
            this.tableLayoutPanel1.Controls.Add(this.lPayload, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbPayload, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lModulation, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbModulation, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lStream, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.flowStream, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lPulses, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.flowPulses, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lDuration, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.nudDuration, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lOffset, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.nudOffset, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.cbInvert, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.lSuppressWhen, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.cbSuppressWhen, 1, 7);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lPayload
            // 
            resources.ApplyResources(this.lPayload, "lPayload");
            this.lPayload.Name = "lPayload";
            // 
            // cbPayload
            // 
            resources.ApplyResources(this.cbPayload, "cbPayload");
            this.cbPayload.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPayload.FormattingEnabled = true;
            this.cbPayload.Name = "cbPayload";
            this.cbPayload.SelectedIndexChanged += new System.EventHandler(this.typeChanged);
            // 
            // lModulation
            // 
            resources.ApplyResources(this.lModulation, "lModulation");
            this.lModulation.Name = "lModulation";
            // 
            // cbModulation
            // 
            resources.ApplyResources(this.cbModulation, "cbModulation");
            this.cbModulation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbModulation.FormattingEnabled = true;
            this.cbModulation.Name = "cbModulation";
            this.cbModulation.SelectedIndexChanged += new System.EventHandler(this.typeChanged);
            // 
            // lStream
            // 
            resources.ApplyResources(this.lStream, "lStream");
            this.lStream.Name = "lStream";
            // 
            // flowStream
            // 
            resources.ApplyResources(this.flowStream, "flowStream");
            this.flowStream.Controls.Add(this.radioStreamA);
            this.flowStream.Controls.Add(this.radioStreamB);
            this.flowStream.Name = "flowStream";
            // 
            // radioStreamA
            // 
            resources.ApplyResources(this.radioStreamA, "radioStreamA");
            this.radioStreamA.Checked = true;
            this.radioStreamA.Name = "radioStreamA";
            this.radioStreamA.TabStop = true;
            this.radioStreamA.UseVisualStyleBackColor = true;
            this.radioStreamA.CheckedChanged += new System.EventHandler(this.typeChanged);
            // 
            // radioStreamB
            // 
            resources.ApplyResources(this.radioStreamB, "radioStreamB");
            this.radioStreamB.Name = "radioStreamB";
            this.radioStreamB.UseVisualStyleBackColor = true;
            this.radioStreamB.CheckedChanged += new System.EventHandler(this.typeChanged);
            // 
            // lPulses
            // 
            resources.ApplyResources(this.lPulses, "lPulses");
            this.lPulses.Name = "lPulses";
            // 
            // flowPulses
            // 
            resources.ApplyResources(this.flowPulses, "flowPulses");
            this.flowPulses.Controls.Add(this.nudPulses);
            this.flowPulses.Controls.Add(this.cbFrequencyBase);
            this.flowPulses.Name = "flowPulses";
            // 
            // nudPulses
            // 
            resources.ApplyResources(this.nudPulses, "nudPulses");
            this.nudPulses.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.nudPulses.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudPulses.Name = "nudPulses";
            this.nudPulses.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudPulses.ValueChanged += new System.EventHandler(this.nudValueChanged);
            // 
            // cbFrequencyBase
            // 
            resources.ApplyResources(this.cbFrequencyBase, "cbFrequencyBase");
            this.cbFrequencyBase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFrequencyBase.FormattingEnabled = true;
            this.cbFrequencyBase.Items.AddRange(new object[] {
            resources.GetString("cbFrequencyBase.Items"),
            resources.GetString("cbFrequencyBase.Items1"),
            resources.GetString("cbFrequencyBase.Items2"),
            resources.GetString("cbFrequencyBase.Items3")});
            this.cbFrequencyBase.Name = "cbFrequencyBase";
            this.cbFrequencyBase.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
            // 
            // lDuration
            // 
            resources.ApplyResources(this.lDuration, "lDuration");
            this.lDuration.Name = "lDuration";
            // 
            // nudDuration
            // 
            resources.ApplyResources(this.nudDuration, "nudDuration");
            this.nudDuration.DecimalPlaces = 2;
            this.nudDuration.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nudDuration.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            this.nudDuration.Name = "nudDuration";
            this.nudDuration.ValueChanged += new System.EventHandler(this.nudHundredths_ValueChanged);
            // 
            // lOffset
            // 
            resources.ApplyResources(this.lOffset, "lOffset");
            this.lOffset.Name = "lOffset";
            // 
            // nudOffset
            // 
            resources.ApplyResources(this.nudOffset, "nudOffset");
            this.nudOffset.DecimalPlaces = 2;
            this.nudOffset.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nudOffset.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            this.nudOffset.Name = "nudOffset";
            this.nudOffset.ValueChanged += new System.EventHandler(this.nudHundredths_ValueChanged);
            // 
            // cbInvert
            // 
            resources.ApplyResources(this.cbInvert, "cbInvert");
            this.cbInvert.Name = "cbInvert";
            this.cbInvert.UseVisualStyleBackColor = true;
            this.cbInvert.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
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
            // PulsePort
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbConfig);
            this.Name = "PulsePort";
            this.gbConfig.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowStream.ResumeLayout(false);
            this.flowStream.PerformLayout();
            this.flowPulses.ResumeLayout(false);
            this.flowPulses.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPulses)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbConfig;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lPayload;
        private System.Windows.Forms.ComboBox cbPayload;
        private System.Windows.Forms.Label lModulation;
        private System.Windows.Forms.ComboBox cbModulation;
        private System.Windows.Forms.Label lStream;
        private System.Windows.Forms.FlowLayoutPanel flowStream;
        private System.Windows.Forms.RadioButton radioStreamA;
        private System.Windows.Forms.RadioButton radioStreamB;
        private System.Windows.Forms.Label lPulses;
        private System.Windows.Forms.FlowLayoutPanel flowPulses;
        private System.Windows.Forms.NumericUpDown nudPulses;
        private System.Windows.Forms.ComboBox cbFrequencyBase;
        private System.Windows.Forms.Label lDuration;
        private System.Windows.Forms.NumericUpDown nudDuration;
        private System.Windows.Forms.Label lOffset;
        private System.Windows.Forms.NumericUpDown nudOffset;
        private System.Windows.Forms.CheckBox cbInvert;
        private System.Windows.Forms.Label lSuppressWhen;
        private System.Windows.Forms.ComboBox cbSuppressWhen;
    }
}
