namespace Solrenor.UnitWindow
{
    partial class BPAPulseInputPort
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
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(BPAPulseInputPort));
            this.gbConfig = new System.Windows.Forms.GroupBox();
            this.gbIRIGInput = new System.Windows.Forms.GroupBox();
            this.rtIrigInputText = new System.Windows.Forms.RichTextBox();
            this.gbConfig.SuspendLayout();
            this.gbIRIGInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbConfig
            // 
            this.gbConfig.Controls.Add(this.gbIRIGInput);
            resources.ApplyResources(this.gbConfig, "gbConfig");
            this.gbConfig.Name = "gbConfig";
            this.gbConfig.TabStop = false;
            // 
            // gbIRIGInput
            // 
            this.gbIRIGInput.Controls.Add(this.rtIrigInputText);
            resources.ApplyResources(this.gbIRIGInput, "gbIRIGInput");
            this.gbIRIGInput.Name = "gbIRIGInput";
            this.gbIRIGInput.TabStop = false;
            // 
            // rtIrigInputText
            // 
            resources.ApplyResources(this.rtIrigInputText, "rtIrigInputText");
            this.rtIrigInputText.ForeColor = System.Drawing.Color.DarkBlue;
            this.rtIrigInputText.Name = "rtIrigInputText";
            this.rtIrigInputText.Text = global::ValvaVia.Properties.Resources.SerialString;
            // 
            // BPAPulseInputPort
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbConfig);
            this.Name = "BPAPulseInputPort";
            this.gbConfig.ResumeLayout(false);
            this.gbIRIGInput.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbConfig;
        private System.Windows.Forms.GroupBox gbIRIGInput;
        private System.Windows.Forms.RichTextBox rtIrigInputText;

    }
}
