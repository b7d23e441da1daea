namespace CommonForms
{
    partial class frmPassiveLogin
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPassiveLogin));
            this.panelCredentials = new System.Windows.Forms.Panel();
            this.layoutCredentials = new System.Windows.Forms.TableLayoutPanel();
            this.tbPriv = new System.Windows.Forms.TextBox();
            this.tbAuth = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblAuth = new System.Windows.Forms.Label();
            this.lblPriv = new System.Windows.Forms.Label();
            this.tbUser = new System.Windows.Forms.TextBox();
            this.lblHeader = new System.Windows.Forms.Label();
            this.layoutButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.panelCredentials.SuspendLayout();
            this.layoutCredentials.SuspendLayout();
            this.layoutButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCredentials
            // 
            this.panelCredentials.Controls.Add(this.layoutCredentials);
            resources.ApplyResources(this.panelCredentials, "panelCredentials");
            this.panelCredentials.Name = "panelCredentials";
            // 
            // layoutCredentials
            // 
            this.layoutCredentials.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.layoutCredentials, "layoutCredentials");
            this.layoutCredentials.Controls.Add(this.tbPriv, 1, 3);
            this.layoutCredentials.Controls.Add(this.tbAuth, 1, 2);
            this.layoutCredentials.Controls.Add(this.lblUser, 0, 1);
            this.layoutCredentials.Controls.Add(this.lblAuth, 0, 2);
            this.layoutCredentials.Controls.Add(this.lblPriv, 0, 3);
            this.layoutCredentials.Controls.Add(this.tbUser, 1, 1);
            this.layoutCredentials.Controls.Add(this.lblHeader, 0, 0);
            this.layoutCredentials.Controls.Add(this.layoutButtons, 1, 4);
            this.layoutCredentials.Name = "layoutCredentials";
            // 
            // tbPriv
            // 
            resources.ApplyResources(this.tbPriv, "tbPriv");
            this.tbPriv.Name = "tbPriv";
            this.tbPriv.UseSystemPasswordChar = true;
            // 
            // tbAuth
            // 
            resources.ApplyResources(this.tbAuth, "tbAuth");
            this.tbAuth.Name = "tbAuth";
            this.tbAuth.UseSystemPasswordChar = true;
            // 
            // lblUser
            // 
            resources.ApplyResources(this.lblUser, "lblUser");
            this.lblUser.Name = "lblUser";
            // 
            // lblAuth
            // 
            resources.ApplyResources(this.lblAuth, "lblAuth");
            this.lblAuth.Name = "lblAuth";
            // 
            // lblPriv
            // 
            resources.ApplyResources(this.lblPriv, "lblPriv");
            this.lblPriv.Name = "lblPriv";
            // 
            // tbUser
            // 
            resources.ApplyResources(this.tbUser, "tbUser");
            this.tbUser.Name = "tbUser";
            // 
            // lblHeader
            // 
            resources.ApplyResources(this.lblHeader, "lblHeader");
            this.layoutCredentials.SetColumnSpan(this.lblHeader, 2);
            this.lblHeader.Name = "lblHeader";
            // 
            // layoutButtons
            // 
            resources.ApplyResources(this.layoutButtons, "layoutButtons");
            this.layoutButtons.Controls.Add(this.btnCancel);
            this.layoutButtons.Controls.Add(this.btnOk);
            this.layoutButtons.Name = "layoutButtons";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(0, 85, 104);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.BackColor = System.Drawing.Color.FromArgb(0, 85, 104);
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // frmPassiveLogin
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = this.btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.panelCredentials);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPassiveLogin";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmPassiveLogin_Load);
            this.panelCredentials.ResumeLayout(false);
            this.layoutCredentials.ResumeLayout(false);
            this.layoutCredentials.PerformLayout();
            this.layoutButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelCredentials;
        private System.Windows.Forms.TableLayoutPanel layoutCredentials;
        private System.Windows.Forms.TextBox tbPriv;
        private System.Windows.Forms.TextBox tbAuth;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label lblAuth;
        private System.Windows.Forms.Label lblPriv;
        private System.Windows.Forms.TextBox tbUser;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.FlowLayoutPanel layoutButtons;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
    }
}
