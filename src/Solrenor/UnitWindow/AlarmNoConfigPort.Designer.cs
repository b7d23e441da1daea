namespace Solrenor.UnitWindow
{
    partial class AlarmNoConfigPort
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
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(AlarmNoConfigPort));
            this.gbAlarmText = new System.Windows.Forms.GroupBox();
            this.rtAlarmText = new System.Windows.Forms.Label();
            this.gbAlarmText.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAlarmText
            // 
            this.gbAlarmText.Controls.Add(this.rtAlarmText);
            resources.ApplyResources(this.gbAlarmText, "gbAlarmText");
            this.gbAlarmText.Name = "gbAlarmText";
            this.gbAlarmText.TabStop = false;
            // 
            // rtAlarmText
            // 
            this.rtAlarmText.BackColor = System.Drawing.Color.White;
            this.rtAlarmText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.rtAlarmText, "rtAlarmText");
            this.rtAlarmText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.rtAlarmText.Name = "rtAlarmText";
            // 
            // AlarmNoConfigPort
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbAlarmText);
            this.Name = "AlarmNoConfigPort";
            this.gbAlarmText.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbAlarmText;
        private System.Windows.Forms.Label rtAlarmText;

    }
}
