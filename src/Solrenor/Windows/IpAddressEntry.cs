/*
 * Modal dialog for entering one IP address: ShowDialog blocks until the form closes, then returns
 * an IPAddress built from the entry control's bytes only if OK was clicked, otherwise null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Drawing;
using System.Net;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.ComponentModel;
using ExceptionHandling;
using ResHelpers;


namespace Solrenor.Windows
{
	[ExcludeFromCodeCoverage]
	internal class IpAddressEntry : Form
	{
		/// <summary>
		/// Set only by pbOK_Click.
		/// </summary>
		private bool result;

		public IpAddressEntry()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Cancel, Escape or closing the window leave result false, so the caller gets null rather
		/// than an address.
		/// </summary>
		public IPAddress ShowDialog()
		{
			base.ShowDialog();
			if ( result )
				return new IPAddress( ipAddEntry.GetAddressBytes() );
			else
				return null;
		}

		private void pbOK_Click(object sender, System.EventArgs e)
		{
			// Recorded before Close so ShowDialog sees it once the modal loop ends.
			result = true;
			Close();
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
			ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(IpAddressEntry));
			this.pbOK = new System.Windows.Forms.Button();
			this.pbCancel = new System.Windows.Forms.Button();
			this.lInfo = new System.Windows.Forms.Label();
			this.ipAddEntry = new IPAddressControlLib.IPAddressControl();
			this.layoutWindow = new System.Windows.Forms.TableLayoutPanel();
			this.layoutWindow.SuspendLayout();
			this.SuspendLayout();
			// 
			// pbOK
			// 
			this.pbOK.AutoSize = true;
			this.pbOK.Location = new System.Drawing.Point(23, 139);
			this.pbOK.Name = "pbOK";
			this.pbOK.Size = new System.Drawing.Size(89, 35);
			this.pbOK.TabIndex = 1;
			this.pbOK.Text = "OK";
			this.pbOK.UseVisualStyleBackColor = true;
			this.pbOK.Click += new System.EventHandler(this.pbOK_Click);
			// 
			// pbCancel
			// 
			this.pbCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.pbCancel.AutoSize = true;
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pbCancel.Location = new System.Drawing.Point(288, 139);
			this.pbCancel.Name = "pbCancel";
			this.pbCancel.Size = new System.Drawing.Size(89, 35);
			this.pbCancel.TabIndex = 2;
			this.pbCancel.Text = "Cancel";
			this.pbCancel.UseVisualStyleBackColor = true;
			// 
			// lInfo
			// 
			this.lInfo.AutoSize = true;
			this.layoutWindow.SetColumnSpan(this.lInfo, 2);
			this.lInfo.Location = new System.Drawing.Point(23, 20);
			this.lInfo.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
			this.lInfo.Name = "lInfo";
			this.lInfo.Size = new System.Drawing.Size(221, 25);
			this.lInfo.TabIndex = 3;
			this.lInfo.Text = "Enter New IP Address";
			this.lInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ipAddEntry
			// 
			this.ipAddEntry.AllowInternalTab = false;
			this.ipAddEntry.AutoHeight = true;
			this.ipAddEntry.BackColor = System.Drawing.SystemColors.Window;
			this.ipAddEntry.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.layoutWindow.SetColumnSpan(this.ipAddEntry, 2);
			this.ipAddEntry.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.ipAddEntry.Dock = System.Windows.Forms.DockStyle.Top;
			this.ipAddEntry.Location = new System.Drawing.Point(26, 57);
			this.ipAddEntry.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.ipAddEntry.MinimumSize = new System.Drawing.Size(165, 31);
			this.ipAddEntry.Name = "ipAddEntry";
			this.ipAddEntry.ReadOnly = false;
			this.ipAddEntry.Size = new System.Drawing.Size(348, 31);
			this.ipAddEntry.TabIndex = 0;
			this.ipAddEntry.Text = "...";
			// 
			// layoutWindow
			// 
			this.layoutWindow.AutoSize = true;
			this.layoutWindow.ColumnCount = 4;
			this.layoutWindow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.layoutWindow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.layoutWindow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.layoutWindow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.layoutWindow.Controls.Add(this.lInfo, 1, 1);
			this.layoutWindow.Controls.Add(this.pbOK, 1, 4);
			this.layoutWindow.Controls.Add(this.pbCancel, 2, 4);
			this.layoutWindow.Controls.Add(this.ipAddEntry, 1, 2);
			this.layoutWindow.Dock = System.Windows.Forms.DockStyle.Fill;
			this.layoutWindow.Location = new System.Drawing.Point(0, 0);
			this.layoutWindow.Name = "layoutWindow";
			this.layoutWindow.RowCount = 6;
			this.layoutWindow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.layoutWindow.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutWindow.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutWindow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
			this.layoutWindow.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutWindow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.layoutWindow.Size = new System.Drawing.Size(401, 191);
			this.layoutWindow.TabIndex = 4;
			// 
			// IpAddressEntry
			// 
			this.AcceptButton = this.pbOK;
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(401, 191);
			this.Controls.Add(this.layoutWindow);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "IpAddressEntry";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "IP address entry";
			this.layoutWindow.ResumeLayout(false);
			this.layoutWindow.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button pbOK;
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Label lInfo;
		private IPAddressControlLib.IPAddressControl ipAddEntry;
		private System.Windows.Forms.TableLayoutPanel layoutWindow;
		#endregion
	}
}
