/*
 * Modal dialog that collects one password: the OK button stays disabled and grey until the masked
 * text box holds at least one character, and clicking OK copies the text into Password and closes
 * with DialogResult.OK. Cancel closes with DialogResult.Cancel and leaves Password null.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using ResHelpers;
using ApplicationBranding;

namespace Solrenor.Windows
{
    [ExcludeFromCodeCoverage]
    public class ConfigPassword : Form
    {
		private	string	password;

		public string Password { get { return password; } }

		/// <summary>
		/// A null text or heading keeps the message and title applied from resources in
		/// InitializeComponent, which must run first so that the controls exist.
		/// </summary>
		public ConfigPassword( string text = null, string heading = null )
		{
			InitializeComponent();
			btnOK.BackColor = Color.LightGray;
			btnCancel.BackColor = Branding.ColorBrand;
			btnOK.Enabled = false;

			if ( text != null ) 
				lMsg.Text = text;

			if ( heading != null ) 
				this.Text = heading;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Password is captured only here, so it stays null after Cancel; setting DialogResult
			// closes the modal dialog.
			password = tbPassword.Text;
		    DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void tbPassword_TextChanged(object sender, EventArgs e)
		{
			btnOK.Enabled = tbPassword.Text.Length > 0;
			if ( btnOK.Enabled )
				btnOK.BackColor = Branding.ColorBrand;
			else
				btnOK.BackColor = Color.LightGray;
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
			ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(ConfigPassword));
			this.lPassword = new System.Windows.Forms.Label();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lMsg = new System.Windows.Forms.Label();
			this.layoutWindow = new System.Windows.Forms.TableLayoutPanel();
			this.layoutButtons = new System.Windows.Forms.FlowLayoutPanel();
			this.layoutWindow.SuspendLayout();
			this.layoutButtons.SuspendLayout();
			this.SuspendLayout();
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
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackColor = Color.Gray;
			this.btnOK.ForeColor = Color.White;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = false;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackColor = Color.Gray;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.ForeColor = Color.White;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lMsg
			// 
			resources.ApplyResources(this.lMsg, "lMsg");
			this.layoutWindow.SetColumnSpan(this.lMsg, 2);
			this.lMsg.Name = "lMsg";
			// 
			// layoutWindow
			// 
			resources.ApplyResources(this.layoutWindow, "layoutWindow");
			this.layoutWindow.Controls.Add(this.lMsg, 0, 0);
			this.layoutWindow.Controls.Add(this.lPassword, 0, 1);
			this.layoutWindow.Controls.Add(this.tbPassword, 1, 1);
			this.layoutWindow.Controls.Add(this.layoutButtons, 0, 2);
			this.layoutWindow.Name = "layoutWindow";
			// 
			// layoutButtons
			// 
			resources.ApplyResources(this.layoutButtons, "layoutButtons");
			this.layoutWindow.SetColumnSpan(this.layoutButtons, 2);
			this.layoutButtons.Controls.Add(this.btnCancel);
			this.layoutButtons.Controls.Add(this.btnOK);
			this.layoutButtons.Name = "layoutButtons";
			// 
			// ConfigPassword
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.CancelButton = this.btnCancel;
			this.ControlBox = false;
			this.Controls.Add(this.layoutWindow);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ConfigPassword";
			this.layoutWindow.ResumeLayout(false);
			this.layoutWindow.PerformLayout();
			this.layoutButtons.ResumeLayout(false);
			this.layoutButtons.PerformLayout();
			this.ResumeLayout(false);

		}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lPassword;
		private System.Windows.Forms.TextBox tbPassword;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lMsg;
		private System.Windows.Forms.TableLayoutPanel layoutWindow;
		private System.Windows.Forms.FlowLayoutPanel layoutButtons;
		#endregion
	}
}
