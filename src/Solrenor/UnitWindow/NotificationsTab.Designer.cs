using System.Collections.Generic;

namespace Solrenor.UnitWindow {
	internal partial class NotificationsTab : UserTabControl {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(Solrenor.UnitWindow.NotificationsTab));
			this.cmAddresses = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmRemove = new System.Windows.Forms.ToolStripMenuItem();
			this.lReportLowSats = new System.Windows.Forms.Label();
			this.lSyslog = new System.Windows.Forms.Label();
			this.gbSubscriptions = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.bAdd = new System.Windows.Forms.Button();
			this.bRemove = new System.Windows.Forms.Button();
			this.bEdit = new System.Windows.Forms.Button();
			this.lvSubscription = new System.Windows.Forms.ListView();
			this.lvType = new System.Windows.Forms.ColumnHeader();
			this.lvAddress = new System.Windows.Forms.ColumnHeader();
			this.lvUserName = new System.Windows.Forms.ColumnHeader();
			this.nudReportLowSats = new Solrenor.Controls.CustomNumericUpDown();
			this.nudSyslogFacility = new Solrenor.Controls.CustomNumericUpDown();
			this.tbSNMPCommunityName = new System.Windows.Forms.TextBox();
			this.lSNMPCommunityName = new System.Windows.Forms.Label();
			this.layoutNetNotifications = new System.Windows.Forms.TableLayoutPanel();
			this.cmAddresses.SuspendLayout();
			this.gbSubscriptions.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudReportLowSats)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSyslogFacility)).BeginInit();
			this.layoutNetNotifications.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmAddresses
			// 
			this.cmAddresses.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmEdit,
            this.tsmAdd,
            this.tsmRemove});
			this.cmAddresses.Name = "cmAddresses";
			resources.ApplyResources(this.cmAddresses, "cmAddresses");
			this.cmAddresses.Opening += new System.ComponentModel.CancelEventHandler(this.cmAddress_ContextOpen);
			// 
			// tsmEdit
			// 
			this.tsmEdit.Name = "tsmEdit";
			resources.ApplyResources(this.tsmEdit, "tsmEdit");
			// 
			// tsmAdd
			// 
			this.tsmAdd.Name = "tsmAdd";
			resources.ApplyResources(this.tsmAdd, "tsmAdd");
			// 
			// tsmRemove
			// 
			this.tsmRemove.Name = "tsmRemove";
			resources.ApplyResources(this.tsmRemove, "tsmRemove");
			// 
			// lReportLowSats
			// 
			resources.ApplyResources(this.lReportLowSats, "lReportLowSats");
			this.lReportLowSats.Name = "lReportLowSats";
			// 
			// lSyslog
			// 
			resources.ApplyResources(this.lSyslog, "lSyslog");
			this.lSyslog.Name = "lSyslog";
			// 
			// gbSubscriptions
			// 
			this.layoutNetNotifications.SetColumnSpan(this.gbSubscriptions, 4);
			this.gbSubscriptions.Controls.Add(this.tableLayoutPanel1);
			resources.ApplyResources(this.gbSubscriptions, "gbSubscriptions");
			this.gbSubscriptions.Name = "gbSubscriptions";
			this.gbSubscriptions.TabStop = false;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.bAdd, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.bRemove, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.bEdit, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.lvSubscription, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// bAdd
			// 
			resources.ApplyResources(this.bAdd, "bAdd");
			this.bAdd.Name = "bAdd";
			this.bAdd.UseVisualStyleBackColor = true;
			this.bAdd.Click += new System.EventHandler(this.bAdd_Click);
			// 
			// bRemove
			// 
			resources.ApplyResources(this.bRemove, "bRemove");
			this.bRemove.Name = "bRemove";
			this.bRemove.UseVisualStyleBackColor = true;
			this.bRemove.Click += new System.EventHandler(this.bRemove_Click);
			// 
			// bEdit
			// 
			resources.ApplyResources(this.bEdit, "bEdit");
			this.bEdit.Name = "bEdit";
			this.bEdit.UseVisualStyleBackColor = true;
			this.bEdit.Click += new System.EventHandler(this.bEdit_Click);
			// 
			// lvSubscription
			// 
			resources.ApplyResources(this.lvSubscription, "lvSubscription");
			this.lvSubscription.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvType,
            this.lvAddress,
            this.lvUserName});
			this.tableLayoutPanel1.SetColumnSpan(this.lvSubscription, 3);
			this.lvSubscription.ContextMenuStrip = this.cmAddresses;
			this.lvSubscription.FullRowSelect = true;
			this.lvSubscription.HideSelection = false;
			this.lvSubscription.MultiSelect = false;
			this.lvSubscription.Name = "lvSubscription";
			this.lvSubscription.Sorting = System.Windows.Forms.SortOrder.Descending;
			this.lvSubscription.UseCompatibleStateImageBehavior = false;
			this.lvSubscription.View = System.Windows.Forms.View.Details;
			this.lvSubscription.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.Subscription_ColumnClick);
			this.lvSubscription.SelectedIndexChanged += new System.EventHandler(this.Subscription_SelectedIndexChanged);
			// 
			// lvType
			// 
			resources.ApplyResources(this.lvType, "lvType");
			// 
			// lvAddress
			// 
			resources.ApplyResources(this.lvAddress, "lvAddress");
			// 
			// lvUserName
			// 
			resources.ApplyResources(this.lvUserName, "lvUserName");
			// 
			// nudReportLowSats
			// 
			resources.ApplyResources(this.nudReportLowSats, "nudReportLowSats");
			this.nudReportLowSats.Maximum = new decimal(new int[] {
            13,
            0,
            0,
            0});
			this.nudReportLowSats.Name = "nudReportLowSats";
			this.nudReportLowSats.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudReportLowSats.ValueChanged += new System.EventHandler(this.nudValueChanged);
			// 
			// nudSyslogFacility
			// 
			resources.ApplyResources(this.nudSyslogFacility, "nudSyslogFacility");
			this.nudSyslogFacility.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
			this.nudSyslogFacility.Name = "nudSyslogFacility";
			this.nudSyslogFacility.ValueChanged += new System.EventHandler(this.nudValueChanged);
			// 
			// tbSNMPCommunityName
			// 
			resources.ApplyResources(this.tbSNMPCommunityName, "tbSNMPCommunityName");
			this.tbSNMPCommunityName.Name = "tbSNMPCommunityName";
			this.tbSNMPCommunityName.TextChanged += new System.EventHandler(this.ctrlTextChanged);
			// 
			// lSNMPCommunityName
			// 
			resources.ApplyResources(this.lSNMPCommunityName, "lSNMPCommunityName");
			this.lSNMPCommunityName.Name = "lSNMPCommunityName";
			// 
			// layoutNetNotifications
			// 
			resources.ApplyResources(this.layoutNetNotifications, "layoutNetNotifications");
			this.layoutNetNotifications.Controls.Add(this.lSyslog, 1, 3);
			this.layoutNetNotifications.Controls.Add(this.tbSNMPCommunityName, 2, 5);
			this.layoutNetNotifications.Controls.Add(this.lSNMPCommunityName, 1, 5);
			this.layoutNetNotifications.Controls.Add(this.nudReportLowSats, 2, 4);
			this.layoutNetNotifications.Controls.Add(this.nudSyslogFacility, 2, 3);
			this.layoutNetNotifications.Controls.Add(this.lReportLowSats, 1, 4);
			this.layoutNetNotifications.Controls.Add(this.gbSubscriptions, 0, 1);
			this.layoutNetNotifications.Name = "layoutNetNotifications";
			// 
			// NotificationsTab
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.layoutNetNotifications);
			this.Name = "NotificationsTab";
			this.cmAddresses.ResumeLayout(false);
			this.gbSubscriptions.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudReportLowSats)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSyslogFacility)).EndInit();
			this.layoutNetNotifications.ResumeLayout(false);
			this.layoutNetNotifications.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label lSyslog;
		private Solrenor.Controls.CustomNumericUpDown nudSyslogFacility;
		private System.Windows.Forms.GroupBox gbSubscriptions;
		private System.Windows.Forms.ListView lvSubscription;
		private System.Windows.Forms.ColumnHeader lvUserName;
		private System.Windows.Forms.ColumnHeader lvAddress;
		private System.Windows.Forms.ColumnHeader lvType;
		private System.Windows.Forms.ContextMenuStrip cmAddresses;
		private System.Windows.Forms.ToolStripMenuItem tsmEdit;
		private System.Windows.Forms.ToolStripMenuItem tsmAdd;
		private System.Windows.Forms.ToolStripMenuItem tsmRemove;
		private System.Windows.Forms.Button bEdit;
		private System.Windows.Forms.Button bRemove;
		private System.Windows.Forms.Button bAdd;
		private System.Windows.Forms.Label lReportLowSats;
		private Solrenor.Controls.CustomNumericUpDown nudReportLowSats;
		private System.Windows.Forms.Label lSNMPCommunityName;
		private System.Windows.Forms.TextBox tbSNMPCommunityName;
		private System.Windows.Forms.TableLayoutPanel layoutNetNotifications;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
	}
}
