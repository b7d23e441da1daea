namespace Solrenor.Windows
{
    partial class AboutBox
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(AboutBox));
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lCopyright = new System.Windows.Forms.Label();
            this.lURL = new System.Windows.Forms.LinkLabel();
            this.bClose = new System.Windows.Forms.Button();
            this.lBuildVersion = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // pbLogo
            // 
            resources.ApplyResources(this.pbLogo, "pbLogo");
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.TabStop = false;
            // 
            // lCopyright
            // 
            resources.ApplyResources(this.lCopyright, "lCopyright");
            this.lCopyright.Name = "lCopyright";
            // 
            // lURL
            // 
            resources.ApplyResources(this.lURL, "lURL");
            this.lURL.Name = "lURL";
            this.lURL.TabStop = true;
            this.lURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lURL_LinkClicked);
            // 
            // bClose
            // 
            this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.bClose, "bClose");
            this.bClose.Name = "bClose";
            this.bClose.UseVisualStyleBackColor = true;
            // 
            // lBuildVersion
            // 
            resources.ApplyResources(this.lBuildVersion, "lBuildVersion");
            this.lBuildVersion.Name = "lBuildVersion";
            // 
            // AboutBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.bClose;
            this.Controls.Add(this.lBuildVersion);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.lURL);
            this.Controls.Add(this.lCopyright);
            this.Controls.Add(this.pbLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.Label lCopyright;
        private System.Windows.Forms.LinkLabel lURL;
        private System.Windows.Forms.Button bClose;
        private System.Windows.Forms.Label lBuildVersion;
    }
}
