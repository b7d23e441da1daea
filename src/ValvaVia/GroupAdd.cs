/*
 * A dialog that adds one group to the UserManager passed in. Each edit of the name asks the
 * manager whether that group exists, shows a warning when it does, and enables Add only for a new,
 * non-empty name. Add asks the manager to create the group; on success the group is read back from
 * the manager and the dialog closes with OK, otherwise a sound plays and the dialog stays open.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ApplicationBranding;

namespace ValvaVia {
    /// <summary>
    /// Dialog that adds one group; on success the new group is exposed through Group and
    /// DialogResult becomes OK.
    /// </summary>
    internal class GroupAdd : Form {

        Solrenor.Config.UserManager manager;
        Solrenor.Config.UserManager.Group addedGroup;

		public Solrenor.Config.UserManager.Group Group {
            get { return addedGroup; }
        }
        public GroupAdd( Solrenor.Config.UserManager userManager ) {
            // InitializeComponent must run first, because the lines below use the buttons it
            // creates.
            InitializeComponent();

            this.manager = userManager;

            // Add starts disabled because the name box is empty.
            btnAdd.Enabled = false;
            btnAdd.BackColor = Color.LightGray;
            btnCancel.BackColor = Branding.ColorBrand;
		}

        private void GroupAdd_Load( object sender, EventArgs e ) {
            this.txtGroup.Select();
        }

        private void txtGroup_TextChanged( object sender, EventArgs e ) {
            // The warning shows only for a non-empty name that the manager already resolves to a
            // group; the text is passed as typed, without trimming.
            lGroupExists.Visible = txtGroup.Text.Length > 0 && manager.group( txtGroup.Text ) != null;

            btnAdd.Enabled = txtGroup.Text.Length > 0 && !lGroupExists.Visible;
            // The colour follows the enabled state: brand colour when Add can be used, light grey
            // otherwise.
            btnAdd.BackColor = btnAdd.Enabled ? Branding.ColorBrand : Color.LightGray;
        }

        private void btnAdd_Click( object sender, EventArgs e ) {
            // Any result other than NoError plays a sound and keeps the dialog open with the name
            // unchanged.
            if ( manager.addGroup( txtGroup.Text ) == Solrenor.Config.UserManager.Error.NoError ) {
                // The group is looked up again after adding, so Group returns it as the manager
                // now holds it.
                addedGroup = manager.group( txtGroup.Text );
				// Setting DialogResult on a modal form closes it.
				DialogResult = DialogResult.OK;
            }
            else {
                System.Media.SystemSounds.Asterisk.Play();
            }
        }

		#region Win Designer

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox txtGroup;
		private System.Windows.Forms.Label lGroupname;
		private System.Windows.Forms.GroupBox gbGroup;
		private System.Windows.Forms.Label lGroupExists;
		private System.Windows.Forms.TableLayoutPanel layoutPreferences;
		private System.Windows.Forms.TableLayoutPanel layoutWindow;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnAdd;

		protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) )
				components.Dispose();

			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(GroupAdd));
			this.txtGroup = new System.Windows.Forms.TextBox();
			this.lGroupname = new System.Windows.Forms.Label();
			this.gbGroup = new System.Windows.Forms.GroupBox();
			this.layoutPreferences = new System.Windows.Forms.TableLayoutPanel();
			this.lGroupExists = new System.Windows.Forms.Label();
			this.layoutWindow = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.gbGroup.SuspendLayout();
			this.layoutPreferences.SuspendLayout();
			this.layoutWindow.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtGroup
			// 
			resources.ApplyResources(this.txtGroup, "txtGroup");
			this.txtGroup.Name = "txtGroup";
			this.txtGroup.TextChanged += new System.EventHandler(this.txtGroup_TextChanged);
			// 
			// lGroupname
			// 
			resources.ApplyResources(this.lGroupname, "lGroupname");
			this.lGroupname.Name = "lGroupname";
			// 
			// gbGroup
			// 
			resources.ApplyResources(this.gbGroup, "gbGroup");
			this.gbGroup.Controls.Add(this.layoutPreferences);
			this.gbGroup.Name = "gbGroup";
			this.gbGroup.TabStop = false;
			// 
			// layoutPreferences
			// 
			resources.ApplyResources(this.layoutPreferences, "layoutPreferences");
			this.layoutPreferences.Controls.Add(this.txtGroup, 1, 0);
			this.layoutPreferences.Controls.Add(this.lGroupname, 0, 0);
			this.layoutPreferences.Name = "layoutPreferences";
			// 
			// lGroupExists
			// 
			resources.ApplyResources(this.lGroupExists, "lGroupExists");
			this.lGroupExists.ForeColor = System.Drawing.Color.Red;
			this.lGroupExists.Name = "lGroupExists";
			// 
			// layoutWindow
			// 
			resources.ApplyResources(this.layoutWindow, "layoutWindow");
			this.layoutWindow.Controls.Add(this.flowLayoutPanel1, 0, 3);
			this.layoutWindow.Controls.Add(this.lGroupExists, 0, 1);
			this.layoutWindow.Controls.Add(this.gbGroup, 0, 2);
			this.layoutWindow.Name = "layoutWindow";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.btnCancel);
			this.flowLayoutPanel1.Controls.Add(this.btnAdd);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.LightGray;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.ForeColor = System.Drawing.Color.White;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = false;
			// 
			// btnAdd
			// 
			this.btnAdd.BackColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.ForeColor = System.Drawing.Color.White;
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.UseVisualStyleBackColor = false;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// GroupAdd
			// 
			this.AcceptButton = this.btnAdd;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.layoutWindow);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "GroupAdd";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.GroupAdd_Load);
			this.gbGroup.ResumeLayout(false);
			this.gbGroup.PerformLayout();
			this.layoutPreferences.ResumeLayout(false);
			this.layoutPreferences.PerformLayout();
			this.layoutWindow.ResumeLayout(false);
			this.layoutWindow.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
