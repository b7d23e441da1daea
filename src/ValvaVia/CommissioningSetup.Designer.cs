namespace ValvaVia
{
    partial class CommissioningSetup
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
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(ValvaVia.CommissioningSetup));
            this.layoutWindow = new System.Windows.Forms.TableLayoutPanel();
            this.layoutButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.bCancel = new System.Windows.Forms.Button();
            this.bOK = new System.Windows.Forms.Button();
            this.dsDuration = new ValvaVia.Controls.DurationSelector();
            this.lDuration = new System.Windows.Forms.Label();
            this.lBegin = new System.Windows.Forms.Label();
            this.dsStartTime = new ValvaVia.Controls.DurationSelector();
            this.layoutWindow.SuspendLayout();
            this.layoutButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutWindow
            // 
            resources.ApplyResources(this.layoutWindow, "layoutWindow");
            this.layoutWindow.Controls.Add(this.layoutButtons, 0, 4);
            this.layoutWindow.Controls.Add(this.dsDuration, 1, 2);
            this.layoutWindow.Controls.Add(this.lDuration, 0, 2);
            this.layoutWindow.Controls.Add(this.lBegin, 0, 1);
            this.layoutWindow.Controls.Add(this.dsStartTime, 1, 1);
            this.layoutWindow.Name = "layoutWindow";
            // 
            // layoutButtons
            // 
            resources.ApplyResources(this.layoutButtons, "layoutButtons");
            this.layoutWindow.SetColumnSpan(this.layoutButtons, 2);
            this.layoutButtons.Controls.Add(this.bCancel);
            this.layoutButtons.Controls.Add(this.bOK);
            this.layoutButtons.Name = "layoutButtons";
            // 
            // bCancel
            // 
            this.bCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.ForeColor = System.Drawing.Color.White;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = false;
            // 
            // bOK
            // 
            this.bOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.ForeColor = System.Drawing.Color.White;
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = false;
            // 
            // dsDuration
            // 
            this.dsDuration.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dsDuration, "dsDuration");
            this.dsDuration.Mode = ValvaVia.Controls.DurationSelector.ControlType.Duration;
            this.dsDuration.Name = "dsDuration";
            this.dsDuration.Value = 0;
            // 
            // lDuration
            // 
            resources.ApplyResources(this.lDuration, "lDuration");
            this.lDuration.Name = "lDuration";
            // 
            // lBegin
            // 
            resources.ApplyResources(this.lBegin, "lBegin");
            this.lBegin.Name = "lBegin";
            // 
            // dsStartTime
            // 
            this.dsStartTime.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dsStartTime, "dsStartTime");
            this.dsStartTime.Mode = ValvaVia.Controls.DurationSelector.ControlType.Offset;
            this.dsStartTime.Name = "dsStartTime";
            this.dsStartTime.Value = 0;
            // 
            // CommissioningSetup
            // 
            this.AcceptButton = this.bOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.layoutWindow);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CommissioningSetup";
            this.layoutWindow.ResumeLayout(false);
            this.layoutWindow.PerformLayout();
            this.layoutButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel layoutWindow;
        private System.Windows.Forms.FlowLayoutPanel layoutButtons;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bOK;
        private ValvaVia.Controls.DurationSelector dsDuration;
        private System.Windows.Forms.Label lDuration;
        private System.Windows.Forms.Label lBegin;
        private ValvaVia.Controls.DurationSelector dsStartTime;
    }
}
