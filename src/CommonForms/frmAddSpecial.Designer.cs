namespace CommonForms
{
    partial class frmAddSpecial
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        System.Windows.Forms.Button btnClose;
        System.Windows.Forms.Label lSetting;
        System.Windows.Forms.TableLayoutPanel layoutWindow;
        private System.Windows.Forms.ComboBox cbAttribute;
        private System.Windows.Forms.Label lValue;
        private System.Windows.Forms.TextBox tbValue;
        private System.Windows.Forms.FlowLayoutPanel layoutButtons;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Label lDescription;
        private System.Windows.Forms.CheckBox cbShowPassword;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAddSpecial));
            this.btnClose = new System.Windows.Forms.Button();
            this.lSetting = new System.Windows.Forms.Label();
            this.layoutWindow = new System.Windows.Forms.TableLayoutPanel();
            this.cbAttribute = new System.Windows.Forms.ComboBox();
            this.lValue = new System.Windows.Forms.Label();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.lDescription = new System.Windows.Forms.Label();
            this.layoutButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.bOK = new System.Windows.Forms.Button();
            this.cbShowPassword = new System.Windows.Forms.CheckBox();
            this.layoutWindow.SuspendLayout();
            this.layoutButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackColor = System.Drawing.Color.DarkGray;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.ForeColor = System.Drawing.Color.White;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lSetting
            // 
            resources.ApplyResources(this.lSetting, "lSetting");
            this.lSetting.Name = "lSetting";
            // 
            // layoutWindow
            // 
            resources.ApplyResources(this.layoutWindow, "layoutWindow");
            this.layoutWindow.Controls.Add(this.lSetting, 1, 2);
            this.layoutWindow.Controls.Add(this.cbAttribute, 2, 2);
            this.layoutWindow.Controls.Add(this.lValue, 1, 3);
            this.layoutWindow.Controls.Add(this.tbValue, 2, 3);
            this.layoutWindow.Controls.Add(this.lDescription, 1, 1);
            this.layoutWindow.Controls.Add(this.layoutButtons, 2, 5);
            this.layoutWindow.Controls.Add(this.cbShowPassword, 2, 4);
            this.layoutWindow.Name = "layoutWindow";
            // 
            // cbAttribute
            // 
            resources.ApplyResources(this.cbAttribute, "cbAttribute");
            this.cbAttribute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAttribute.FormattingEnabled = true;
            this.cbAttribute.Items.AddRange(new object[] {
            resources.GetString("cbAttribute.Items"),
            resources.GetString("cbAttribute.Items1"),
            resources.GetString("cbAttribute.Items2"),
            resources.GetString("cbAttribute.Items3"),
            resources.GetString("cbAttribute.Items4"),
            resources.GetString("cbAttribute.Items5")});
            this.cbAttribute.Name = "cbAttribute";
            this.cbAttribute.SelectedIndexChanged += new System.EventHandler(this.cbAttribute_SelectedIndexChanged);
            // 
            // lValue
            // 
            resources.ApplyResources(this.lValue, "lValue");
            this.lValue.Name = "lValue";
            // 
            // tbValue
            // 
            resources.ApplyResources(this.tbValue, "tbValue");
            this.tbValue.Name = "tbValue";
            this.tbValue.TextChanged += new System.EventHandler(this.tbValue_TextChanged);
            // 
            // lDescription
            // 
            resources.ApplyResources(this.lDescription, "lDescription");
            this.layoutWindow.SetColumnSpan(this.lDescription, 2);
            this.lDescription.Name = "lDescription";
            // 
            // layoutButtons
            // 
            resources.ApplyResources(this.layoutButtons, "layoutButtons");
            this.layoutButtons.Controls.Add(this.btnClose);
            this.layoutButtons.Controls.Add(this.bOK);
            this.layoutButtons.Name = "layoutButtons";
            // 
            // bOK
            // 
            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.BackColor = System.Drawing.Color.DarkGray;
            this.bOK.ForeColor = System.Drawing.Color.White;
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = false;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // cbShowPassword
            // 
            resources.ApplyResources(this.cbShowPassword, "cbShowPassword");
            this.cbShowPassword.Name = "cbShowPassword";
            this.cbShowPassword.UseVisualStyleBackColor = true;
            this.cbShowPassword.CheckedChanged += new System.EventHandler(this.cbShowPassword_CheckedChanged);
            // 
            // frmAddSpecial
            // 
            this.AcceptButton = this.bOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnClose;
            this.ControlBox = false;
            this.Controls.Add(this.layoutWindow);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmAddSpecial";
            this.ShowInTaskbar = false;
            this.layoutWindow.ResumeLayout(false);
            this.layoutWindow.PerformLayout();
            this.layoutButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
