namespace Solrenor.UnitWindow
{
    partial class AlarmDelayConfigPort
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
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(AlarmDelayConfigPort));
            this.gbAlarmText = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.rtAlarmText = new System.Windows.Forms.RichTextBox();
            this.nudDelay = new Solrenor.Controls.CustomNumericUpDown();
            this.lDelayAlarmSignal = new System.Windows.Forms.Label();
            this.gbAlarmText.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // gbAlarmText
            // 
            this.gbAlarmText.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.gbAlarmText, "gbAlarmText");
            this.gbAlarmText.Name = "gbAlarmText";
            this.gbAlarmText.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.nudDelay, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.rtAlarmText, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lDelayAlarmSignal, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // rtAlarmText
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.rtAlarmText, 2);
            resources.ApplyResources(this.rtAlarmText, "rtAlarmText");
            this.rtAlarmText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.rtAlarmText.Name = "rtAlarmText";
            // 
            // nudDelay
            // 
            resources.ApplyResources(this.nudDelay, "nudDelay");
            this.nudDelay.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudDelay.Name = "nudDelay";
            this.nudDelay.ValueChanged += new System.EventHandler(this.nudDelay_ValueChanged);
            // 
            // lDelayAlarmSignal
            // 
            resources.ApplyResources(this.lDelayAlarmSignal, "lDelayAlarmSignal");
            this.lDelayAlarmSignal.Name = "lDelayAlarmSignal";
            // 
            // AlarmDelayConfigPort
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbAlarmText);
            this.Name = "AlarmDelayConfigPort";
            this.Load += new System.EventHandler(this.AlarmDelayConfigPort_Load);
            this.gbAlarmText.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelay)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbAlarmText;
        private System.Windows.Forms.RichTextBox rtAlarmText;
        private Solrenor.Controls.CustomNumericUpDown nudDelay;
        private System.Windows.Forms.Label lDelayAlarmSignal;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

    }
}
