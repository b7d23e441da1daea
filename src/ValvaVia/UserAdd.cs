/*
 * Dialog that adds a user to a preset group through a UserManager. Each edit of the name asks the
 * manager whether that user exists, and Add is enabled only for a non-empty, unused name. On a
 * successful addUser, the new user is fetched back and given fixed indexes and the default
 * password, and the dialog closes with OK so the caller can read User. A failed add plays a sound
 * and leaves the dialog open. Help tooltips come from Program.MyHelpDict under a fixed tab key.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using ApplicationBranding;

namespace ValvaVia {
    internal class UserAdd : Form {

        Solrenor.Config.UserManager manager;
        Solrenor.Config.UserManager.User addedUser;
		private bool twoPasswords;
		private ToolTip helpToolTip;
		/// <summary>
		/// Key under which this dialog's tooltip texts are looked up in the help dictionary.
		/// </summary>
		private const string TabName = "UserTab";

		/// <summary>
		/// Stays null unless Add succeeded.
		/// </summary>
		public Solrenor.Config.UserManager.User User {
            get { return addedUser; }
        }
        public UserAdd( Solrenor.Config.UserManager userManager, string group, bool twoPasswords ) {
            InitializeComponent();

            this.manager = userManager;
			this.twoPasswords = twoPasswords;

            tbGroup.Text = group;
            btnAdd.Enabled = false;
            btnAdd.BackColor = Color.LightGray;
            btnCancel.BackColor = Branding.ColorBrand;

			this.helpToolTip = new ToolTip();
			HelpDictionary.HelpAccessor helpDictAccessor = new HelpDictionary.HelpAccessor(Program.MyHelpDict);
			// Only the form's direct child controls are passed in.
			helpDictAccessor.ApplyHelp(this.helpToolTip, TabName, this.Controls.OfType<Control>());
		}

        private void UserAdd_Load( object sender, EventArgs e ) {
            this.txtUser.Select();
        }

        private void txtUser_TextChanged( object sender, EventArgs e ) {

            // An empty name skips the manager lookup and hides the warning.
            if ( txtUser.Text.Length > 0 )
                lUserExists.Visible = manager.user( txtUser.Text ) != null;
            else
                lUserExists.Visible = false;

            // Reads the warning's visibility just set above, so this line must stay after it.
            btnAdd.Enabled = txtUser.Text.Length > 0 && !lUserExists.Visible;
            btnAdd.BackColor = btnAdd.Enabled ? Branding.ColorBrand : Color.LightGray;
        }

        private void btnAdd_Click( object sender, EventArgs e ) {
            // A result of 0 counts as success; any other value keeps the dialog open.
            if ( (int)manager.addUser( tbGroup.Text, txtUser.Text ) == 0 ) {
                addedUser = manager.user(txtUser.Text);
                addedUser.AuthIndex = 1;
                addedUser.PrivIndex = 2;
                addedUser.AuthPassword = tbDefaultPassword.Text;
				// The second password is set only when the dialog was created with twoPasswords;
				// otherwise it keeps whatever the manager assigned.
				if (twoPasswords) {
					addedUser.PrivPassword = tbDefaultPassword.Text;
				}
				DialogResult = DialogResult.OK;
            }
            else {
                System.Media.SystemSounds.Asterisk.Play();
            }
        }

		#region Win Designer

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lGroup;
		private System.Windows.Forms.TextBox txtUser;
		private System.Windows.Forms.Label lUsername;
		private System.Windows.Forms.CheckBox cbUserMustChangePassword;
		private System.Windows.Forms.GroupBox gbUser;
		private System.Windows.Forms.Label lUserExists;
		private System.Windows.Forms.TextBox tbDefaultPassword;
		private System.Windows.Forms.Label lDefaultPassword;
		private System.Windows.Forms.TableLayoutPanel layoutPreferences;
		private System.Windows.Forms.TableLayoutPanel layoutWindow;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Label lMustChangePassword;
		private System.Windows.Forms.TextBox tbGroup;

		protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) )
				components.Dispose();

			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(UserAdd));
			this.lGroup = new System.Windows.Forms.Label();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.lUsername = new System.Windows.Forms.Label();
			this.cbUserMustChangePassword = new System.Windows.Forms.CheckBox();
			this.gbUser = new System.Windows.Forms.GroupBox();
			this.layoutPreferences = new System.Windows.Forms.TableLayoutPanel();
			this.lMustChangePassword = new System.Windows.Forms.Label();
			this.tbDefaultPassword = new System.Windows.Forms.TextBox();
			this.lDefaultPassword = new System.Windows.Forms.Label();
			this.tbGroup = new System.Windows.Forms.TextBox();
			this.lUserExists = new System.Windows.Forms.Label();
			this.layoutWindow = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.gbUser.SuspendLayout();
			this.layoutPreferences.SuspendLayout();
			this.layoutWindow.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lGroup
			// 
			resources.ApplyResources(this.lGroup, "lGroup");
			this.lGroup.Name = "lGroup";
			// 
			// txtUser
			// 
			resources.ApplyResources(this.txtUser, "txtUser");
			this.txtUser.Name = "txtUser";
			this.txtUser.TextChanged += new System.EventHandler(this.txtUser_TextChanged);
			// 
			// lUsername
			// 
			resources.ApplyResources(this.lUsername, "lUsername");
			this.lUsername.Name = "lUsername";
			// 
			// cbUserMustChangePassword
			// 
			resources.ApplyResources(this.cbUserMustChangePassword, "cbUserMustChangePassword");
			this.cbUserMustChangePassword.Checked = true;
			this.cbUserMustChangePassword.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbUserMustChangePassword.Name = "cbUserMustChangePassword";
			this.cbUserMustChangePassword.UseVisualStyleBackColor = true;
			// 
			// gbUser
			// 
			resources.ApplyResources(this.gbUser, "gbUser");
			this.gbUser.Controls.Add(this.layoutPreferences);
			this.gbUser.Name = "gbUser";
			this.gbUser.TabStop = false;
			// 
			// layoutPreferences
			// 
			resources.ApplyResources(this.layoutPreferences, "layoutPreferences");
			this.layoutPreferences.Controls.Add(this.lMustChangePassword, 0, 3);
			this.layoutPreferences.Controls.Add(this.tbDefaultPassword, 1, 1);
			this.layoutPreferences.Controls.Add(this.cbUserMustChangePassword, 1, 3);
			this.layoutPreferences.Controls.Add(this.lDefaultPassword, 0, 1);
			this.layoutPreferences.Controls.Add(this.lGroup, 0, 2);
			this.layoutPreferences.Controls.Add(this.txtUser, 1, 0);
			this.layoutPreferences.Controls.Add(this.lUsername, 0, 0);
			this.layoutPreferences.Controls.Add(this.tbGroup, 1, 2);
			this.layoutPreferences.Name = "layoutPreferences";
			// 
			// lMustChangePassword
			// 
			resources.ApplyResources(this.lMustChangePassword, "lMustChangePassword");
			this.lMustChangePassword.Name = "lMustChangePassword";
			// 
			// tbDefaultPassword
			// 
			resources.ApplyResources(this.tbDefaultPassword, "tbDefaultPassword");
			this.tbDefaultPassword.Name = "tbDefaultPassword";
			// 
			// lDefaultPassword
			// 
			resources.ApplyResources(this.lDefaultPassword, "lDefaultPassword");
			this.lDefaultPassword.Name = "lDefaultPassword";
			// 
			// tbGroup
			// 
			resources.ApplyResources(this.tbGroup, "tbGroup");
			this.tbGroup.Name = "tbGroup";
			// 
			// lUserExists
			// 
			resources.ApplyResources(this.lUserExists, "lUserExists");
			this.lUserExists.ForeColor = System.Drawing.Color.Red;
			this.lUserExists.Name = "lUserExists";
			// 
			// layoutWindow
			// 
			resources.ApplyResources(this.layoutWindow, "layoutWindow");
			this.layoutWindow.Controls.Add(this.flowLayoutPanel1, 0, 4);
			this.layoutWindow.Controls.Add(this.lUserExists, 0, 1);
			this.layoutWindow.Controls.Add(this.gbUser, 0, 2);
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
			// UserAdd
			// 
			this.AcceptButton = this.btnAdd;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.layoutWindow);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "UserAdd";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.UserAdd_Load);
			this.gbUser.ResumeLayout(false);
			this.gbUser.PerformLayout();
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
