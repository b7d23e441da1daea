namespace ValvaVia
{
    partial class SubscriptionWind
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
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(SubscriptionWind));
            this.cbType = new System.Windows.Forms.ComboBox();
            this.tbSecurityName = new System.Windows.Forms.TextBox();
            this.lName = new System.Windows.Forms.Label();
            this.lAddress = new System.Windows.Forms.Label();
            this.lType = new System.Windows.Forms.Label();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.layoutAddSubscription = new System.Windows.Forms.TableLayoutPanel();
            this.ipAddress = new IPAddressControlLib.IPAddressControl();
            this.cbEth = new System.Windows.Forms.ComboBox();
            this.lEth = new System.Windows.Forms.Label();
            this.lUnavailable = new System.Windows.Forms.Label();
            this.layoutAddSubscription.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbType
            // 
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.FormattingEnabled = true;
            this.cbType.Items.AddRange(new object[] {
            resources.GetString("cbType.Items"),
            resources.GetString("cbType.Items1"),
            resources.GetString("cbType.Items2"),
            resources.GetString("cbType.Items3"),
            resources.GetString("cbType.Items4"),
            resources.GetString("cbType.Items5")});
            resources.ApplyResources(this.cbType, "cbType");
            this.cbType.Name = "cbType";
            // 
            // tbSecurityName
            // 
            resources.ApplyResources(this.tbSecurityName, "tbSecurityName");
            this.tbSecurityName.Name = "tbSecurityName";
            // 
            // lName
            // 
            resources.ApplyResources(this.lName, "lName");
            this.lName.Name = "lName";
            // 
            // lAddress
            // 
            resources.ApplyResources(this.lAddress, "lAddress");
            this.lAddress.Name = "lAddress";
            // 
            // lType
            // 
            resources.ApplyResources(this.lType, "lType");
            this.lType.Name = "lType";
            // 
            // bOK
            // 
            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // layoutAddSubscription
            // 
            resources.ApplyResources(this.layoutAddSubscription, "layoutAddSubscription");
            this.layoutAddSubscription.Controls.Add(this.lName, 1, 3);
            this.layoutAddSubscription.Controls.Add(this.bCancel, 2, 6);
            this.layoutAddSubscription.Controls.Add(this.tbSecurityName, 2, 3);
            this.layoutAddSubscription.Controls.Add(this.bOK, 1, 6);
            this.layoutAddSubscription.Controls.Add(this.ipAddress, 2, 2);
            this.layoutAddSubscription.Controls.Add(this.lAddress, 1, 2);
            this.layoutAddSubscription.Controls.Add(this.cbEth, 2, 1);
            this.layoutAddSubscription.Controls.Add(this.cbType, 2, 4);
            this.layoutAddSubscription.Controls.Add(this.lType, 1, 4);
            this.layoutAddSubscription.Controls.Add(this.lEth, 1, 1);
            this.layoutAddSubscription.Controls.Add(this.lUnavailable, 1, 5);
            this.layoutAddSubscription.Name = "layoutAddSubscription";
            // 
            // ipAddress
            // 
            this.ipAddress.AllowInternalTab = false;
            this.ipAddress.AutoHeight = true;
            this.ipAddress.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddress.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.ipAddress, "ipAddress");
            this.ipAddress.Name = "ipAddress";
            this.ipAddress.ReadOnly = false;
            // 
            // cbEth
            // 
            this.cbEth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEth.FormattingEnabled = true;
            resources.ApplyResources(this.cbEth, "cbEth");
            this.cbEth.Name = "cbEth";
            this.cbEth.SelectedIndexChanged += new System.EventHandler(this.cbEth_SelectedIndexChanged);
            // 
            // lEth
            // 
            resources.ApplyResources(this.lEth, "lEth");
            this.lEth.Name = "lEth";
            // 
            // lUnavailable
            // 
            resources.ApplyResources(this.lUnavailable, "lUnavailable");
            this.layoutAddSubscription.SetColumnSpan(this.lUnavailable, 2);
            this.lUnavailable.Name = "lUnavailable";
            // 
            // SubscriptionWind
            // 
            this.AcceptButton = this.bOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.layoutAddSubscription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SubscriptionWind";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.layoutAddSubscription.ResumeLayout(false);
            this.layoutAddSubscription.PerformLayout();
            this.ResumeLayout(false);
        }

        private IPAddressControlLib.IPAddressControl ipAddress;
        private System.Windows.Forms.ComboBox cbType;
        private System.Windows.Forms.TextBox tbSecurityName;
        private System.Windows.Forms.Label lName;
        private System.Windows.Forms.Label lAddress;
        private System.Windows.Forms.Label lType;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.TableLayoutPanel layoutAddSubscription;
        private System.Windows.Forms.ComboBox cbEth;
        private System.Windows.Forms.Label lEth;
        private System.Windows.Forms.Label lUnavailable;
    }
}
