/*
 * Dialog that turns a password on or off and, when it is on, checks a new password typed twice.
 * Each change to either box or to the checkbox reruns tbPassword_TextChanged, which updates the
 * status label and enables OK only when the password is off, or when both boxes match and are not
 * empty. OK copies the checkbox state and the password into PasswordEnabled and NewPassword and
 * closes with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ResHelpers;

namespace Solrenor.Windows
{
	[ExcludeFromCodeCoverage]
	public class RCMPasswordChange : Form
	{
		private bool enable;
		private string newPassword;

		public string NewPassword { get { return newPassword; } }
		public bool PasswordEnabled { get { return enable; } }

		public RCMPasswordChange( bool enabled )
		{
			InitializeComponent();
			cbEnable.Checked = enabled;
			gbPassword.Enabled = enabled;
			// Called directly so that the status label and OK button match the initial state even
			// if no change event fired.
			this.tbPassword_TextChanged( this, null );
		}

		private void cbEnable_CheckedChanged(object sender, EventArgs e)
		{
			gbPassword.Enabled = cbEnable.Checked;
			// Clearing both boxes when disabling raises their TextChanged events; the explicit
			// call after this refreshes the status for the checkbox change itself.
			if ( !cbEnable.Checked )
			{
				tbPassword.Text			= "";
				tbConfirm.Text			= "";
			}
			tbPassword_TextChanged( sender, e );
		}

		// password rules
		// > 6 chars							1
		// contains number						1
		// contains letter						1
		// contains other (! = ^ + etc..)		2
		private void tbPassword_TextChanged( object sender, EventArgs e )
		{
			string s1 = tbPassword.Text;
			string s2 = tbConfirm.Text;
			bool ok = false;

			if ( !cbEnable.Checked )
			{
				lbPasswordStatus.Text = "";
				ok = true;
			}
			else if ( s1.Length == 0 )
				lbPasswordStatus.Text = R.S( "window.rcm_password.label.password_empty", "Password is empty" );
			else if ( s1 != s2 )
				lbPasswordStatus.Text = R.S( "window.rcm_password.label.no_match", "Passwords do not match" );
			else
			{
				// Score adds 1 for more than 6 characters, 1 for any ASCII letter, 2 for any other
				// character and 1 for any digit, giving 1 to 5 for a non-empty password; for
				// example "abc123" scores 2 (weak), while "abc123!x" scores 1+1+2+1 = 5 (very
				// strong). Letters outside A-Z and a-z count as other.
				int score		= 0;
				int numDigits	= 0;
				int alphaChars	= 0;
				int otherChars	= 0;

				if ( s1.Length > 6 )
					score++;
				for( int i = 0; i < s1.Length; i++ )
					if ( "0123456789".Contains( s1[ i ] ) )
						numDigits++;
					else if ( (s1[ i ] >= 'a' && s1[ i ] <= 'z') || (s1[ i ] >= 'A' && s1[ i ] <= 'Z') )
						alphaChars++;
					else
						otherChars++;
				if ( alphaChars > 0 )
					score++;
				 if ( otherChars > 0 )
					score +=2;
				if ( numDigits > 0 )
					score++;

				// Any non-empty matching password is accepted whatever its score; the score only
				// chooses the status text.
				ok = true;
				switch( score )
				{
				case 1:
					lbPasswordStatus.Text = R.S( "window.rcm_password.label.password_vweak", "Password is very weak" );
					break;
				case 2:
					lbPasswordStatus.Text = R.S( "window.rcm_password.label.password_weak", "Password is weak" );
					break;
				case 3:
					lbPasswordStatus.Text = R.S( "window.rcm_password.label.password_ok", "Password is ok" );
					break;
				case 4:
					lbPasswordStatus.Text = R.S( "window.rcm_password.label.password_strong", "Password is strong" );
					break;
				case 5:
					lbPasswordStatus.Text = R.S( "window.rcm_password.label.password_vstrong", "Password is very strong" );
					break;
				default:
					break;
				}
			}
			if ( ok )
			{
				lbPasswordStatus.ForeColor	= this.ForeColor;
				btnOk.Enabled				= true;
			}
			else
			{
				// Empty or mismatched entries show the status in red and block OK.
				lbPasswordStatus.ForeColor	= System.Drawing.Color.Red;
				btnOk.Enabled				= false;
			}
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			enable			= cbEnable.Checked;
			newPassword		= tbPassword.Text;

		    DialogResult	= DialogResult.OK;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		#region Components
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(RCMPasswordChange));
			this.cbEnable = new System.Windows.Forms.CheckBox();
			this.gbPassword = new System.Windows.Forms.Panel();
			this.layoutEntry = new System.Windows.Forms.TableLayoutPanel();
			this.lbPasswordStatus = new System.Windows.Forms.Label();
			this.tbConfirm = new System.Windows.Forms.TextBox();
			this.lPassword = new System.Windows.Forms.Label();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.lConfirm = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.layoutWindow = new System.Windows.Forms.TableLayoutPanel();
			this.gbPassword.SuspendLayout();
			this.layoutEntry.SuspendLayout();
			this.layoutWindow.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbEnable
			// 
			resources.ApplyResources(this.cbEnable, "cbEnable");
			this.layoutWindow.SetColumnSpan(this.cbEnable, 2);
			this.cbEnable.Name = "cbEnable";
			this.cbEnable.UseVisualStyleBackColor = true;
			this.cbEnable.CheckedChanged += new System.EventHandler(this.cbEnable_CheckedChanged);
			// 
			// gbPassword
			// 
			this.gbPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.layoutWindow.SetColumnSpan(this.gbPassword, 2);
			this.gbPassword.Controls.Add(this.layoutEntry);
			resources.ApplyResources(this.gbPassword, "gbPassword");
			this.gbPassword.Name = "gbPassword";
			// 
			// layoutEntry
			// 
			resources.ApplyResources(this.layoutEntry, "layoutEntry");
			this.layoutEntry.Controls.Add(this.lbPasswordStatus, 0, 2);
			this.layoutEntry.Controls.Add(this.tbConfirm, 1, 1);
			this.layoutEntry.Controls.Add(this.lPassword, 0, 0);
			this.layoutEntry.Controls.Add(this.tbPassword, 1, 0);
			this.layoutEntry.Controls.Add(this.lConfirm, 0, 1);
			this.layoutEntry.Name = "layoutEntry";
			// 
			// lbPasswordStatus
			// 
			resources.ApplyResources(this.lbPasswordStatus, "lbPasswordStatus");
			this.layoutEntry.SetColumnSpan(this.lbPasswordStatus, 2);
			this.lbPasswordStatus.Name = "lbPasswordStatus";
			// 
			// tbConfirm
			// 
			resources.ApplyResources(this.tbConfirm, "tbConfirm");
			this.tbConfirm.Name = "tbConfirm";
			this.tbConfirm.UseSystemPasswordChar = true;
			this.tbConfirm.TextChanged += new System.EventHandler(this.tbPassword_TextChanged);
			// 
			// lPassword
			// 
			resources.ApplyResources(this.lPassword, "lPassword");
			this.lPassword.Name = "lPassword";
			// 
			// tbPassword
			// 
			resources.ApplyResources(this.tbPassword, "tbPassword");
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.UseSystemPasswordChar = true;
			this.tbPassword.TextChanged += new System.EventHandler(this.tbPassword_TextChanged);
			// 
			// lConfirm
			// 
			resources.ApplyResources(this.lConfirm, "lConfirm");
			this.lConfirm.Name = "lConfirm";
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// layoutWindow
			// 
			resources.ApplyResources(this.layoutWindow, "layoutWindow");
			this.layoutWindow.Controls.Add(this.cbEnable, 0, 0);
			this.layoutWindow.Controls.Add(this.gbPassword, 0, 1);
			this.layoutWindow.Controls.Add(this.btnCancel, 1, 2);
			this.layoutWindow.Controls.Add(this.btnOk, 0, 2);
			this.layoutWindow.Name = "layoutWindow";
			// 
			// RCMPasswordChange
			// 
			this.AcceptButton = this.btnOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.btnCancel;
			this.ControlBox = false;
			this.Controls.Add(this.layoutWindow);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "RCMPasswordChange";
			this.gbPassword.ResumeLayout(false);
			this.layoutEntry.ResumeLayout(false);
			this.layoutEntry.PerformLayout();
			this.layoutWindow.ResumeLayout(false);
			this.layoutWindow.PerformLayout();
			this.ResumeLayout(false);

		}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox cbEnable;
		private System.Windows.Forms.Panel gbPassword;
		private System.Windows.Forms.Label lConfirm;
		private System.Windows.Forms.Label lPassword;
		private System.Windows.Forms.Label lbPasswordStatus;
		private System.Windows.Forms.TextBox tbConfirm;
		private System.Windows.Forms.TextBox tbPassword;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TableLayoutPanel layoutWindow;
		private System.Windows.Forms.TableLayoutPanel layoutEntry;
		#endregion
	}
}
