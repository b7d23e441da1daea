namespace Solrenor.Windows
{
    partial class ChangeWindow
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
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(ChangeWindow));
            this.layoutWindow = new System.Windows.Forms.TableLayoutPanel();
            this.layoutButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.bAccept = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.bReport = new System.Windows.Forms.Button();
            this.flTags = new System.Windows.Forms.FlowLayoutPanel();
            this.cbNetworkSettings = new System.Windows.Forms.CheckBox();
            this.lvChanges = new Solrenor.Controls.ChangeList();
            this.layoutWindow.SuspendLayout();
            this.layoutButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutWindow
            // 
            resources.ApplyResources(this.layoutWindow, "layoutWindow");
            this.layoutWindow.Controls.Add(this.layoutButtons, 1, 1);
            this.layoutWindow.Controls.Add(this.flTags, 0, 2);
            this.layoutWindow.Controls.Add(this.cbNetworkSettings, 0, 1);
            this.layoutWindow.Controls.Add(this.lvChanges, 0, 0);
            this.layoutWindow.Name = "layoutWindow";
            // 
            // layoutButtons
            // 
            resources.ApplyResources(this.layoutButtons, "layoutButtons");
            this.layoutButtons.Controls.Add(this.bAccept);
            this.layoutButtons.Controls.Add(this.bCancel);
            this.layoutButtons.Controls.Add(this.bReport);
            this.layoutButtons.Name = "layoutButtons";
            this.layoutWindow.SetRowSpan(this.layoutButtons, 2);
            // 
            // bAccept
            // 
            resources.ApplyResources(this.bAccept, "bAccept");
            this.bAccept.BackColor = System.Drawing.Color.DimGray;
            this.bAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bAccept.ForeColor = System.Drawing.Color.White;
            this.bAccept.Name = "bAccept";
            this.bAccept.UseVisualStyleBackColor = false;
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.BackColor = System.Drawing.Color.DimGray;
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.ForeColor = System.Drawing.Color.White;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = false;
            // 
            // bReport
            // 
            resources.ApplyResources(this.bReport, "bReport");
            this.bReport.BackColor = System.Drawing.Color.DimGray;
            this.bReport.ForeColor = System.Drawing.Color.White;
            this.bReport.Name = "bReport";
            this.bReport.UseVisualStyleBackColor = false;
            this.bReport.Click += new System.EventHandler(this.bReport_Click);
            // 
            // flTags
            // 
            resources.ApplyResources(this.flTags, "flTags");
            this.flTags.Name = "flTags";
            // 
            // cbNetworkSettings
            // 
            resources.ApplyResources(this.cbNetworkSettings, "cbNetworkSettings");
            this.cbNetworkSettings.Checked = true;
            this.cbNetworkSettings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbNetworkSettings.Name = "cbNetworkSettings";
            this.cbNetworkSettings.UseVisualStyleBackColor = true;
            this.cbNetworkSettings.CheckedChanged += new System.EventHandler(this.cbNetworkSettings_CheckedChanged);
            // 
            // lvChanges
            // 
            this.layoutWindow.SetColumnSpan(this.lvChanges, 2);
            resources.ApplyResources(this.lvChanges, "lvChanges");
            this.lvChanges.Name = "lvChanges";
            this.lvChanges.UseCompatibleStateImageBehavior = false;
            this.lvChanges.View = System.Windows.Forms.View.Details;
            // 
            // ChangeWindow
            // 
            this.AcceptButton = this.bAccept;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.layoutWindow);
            this.Name = "ChangeWindow";
            this.Load += new System.EventHandler(this.ChangeListTab_Load);
            this.layoutWindow.ResumeLayout(false);
            this.layoutWindow.PerformLayout();
            this.layoutButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel layoutWindow;
        private System.Windows.Forms.FlowLayoutPanel layoutButtons;
        public System.Windows.Forms.Button bAccept;
        public System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bReport;
        private System.Windows.Forms.FlowLayoutPanel flTags;
        private System.Windows.Forms.CheckBox cbNetworkSettings;
        private Solrenor.Controls.ChangeList lvChanges;
    }
}
