namespace CommonForms
{
    partial class frmLogView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLogView));
            this.layoutWindow = new System.Windows.Forms.TableLayoutPanel();
            this.layoutButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnOk = new System.Windows.Forms.Button();
            this.bSave = new System.Windows.Forms.Button();
            this.changeLog1 = new Solrenor.Controls.ChangeLog();
            this.layoutWindow.SuspendLayout();
            this.layoutButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutWindow
            // 
            resources.ApplyResources(this.layoutWindow, "layoutWindow");
            this.layoutWindow.Controls.Add(this.layoutButtons, 0, 1);
            this.layoutWindow.Controls.Add(this.changeLog1, 0, 0);
            this.layoutWindow.Name = "layoutWindow";
            // 
            // layoutButtons
            // 
            resources.ApplyResources(this.layoutButtons, "layoutButtons");
            this.layoutButtons.Controls.Add(this.btnOk, 1, 0);
            this.layoutButtons.Controls.Add(this.bSave, 2, 0);
            this.layoutButtons.Name = "layoutButtons";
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
            // bSave
            // 
            resources.ApplyResources(this.bSave, "bSave");
            this.bSave.BackColor = System.Drawing.Color.FromArgb(0, 85, 104);
            this.bSave.ForeColor = System.Drawing.Color.White;
            this.bSave.Name = "bSave";
            this.bSave.UseVisualStyleBackColor = false;
            this.bSave.Click += new System.EventHandler(this.bSave_Click);
            // 
            // changeLog1
            // 
            resources.ApplyResources(this.changeLog1, "changeLog1");
            this.changeLog1.Name = "changeLog1";
            this.changeLog1.OwnerDraw = true;
            this.changeLog1.UseCompatibleStateImageBehavior = false;
            this.changeLog1.View = System.Windows.Forms.View.Details;
            this.changeLog1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.changeLog1_ColumnClick);
            // 
            // frmLogView
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.layoutWindow);
            this.Name = "frmLogView";
            this.Shown += new System.EventHandler(this.frmLogView_Shown);
            this.layoutWindow.ResumeLayout(false);
            this.layoutWindow.PerformLayout();
            this.layoutButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel layoutWindow;
        private System.Windows.Forms.TableLayoutPanel layoutButtons;
        private System.Windows.Forms.Button btnOk;
        private Solrenor.Controls.ChangeLog changeLog1;
        private System.Windows.Forms.Button bSave;
    }
}
