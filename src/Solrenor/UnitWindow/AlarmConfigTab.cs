/*
 * Builds an alarm settings tab with two parts: a grid of check boxes that links alarm groups
 * (rows) to relays (columns), plus one notification column, and a list of notification
 * subscriptions. The constructor reads the relay ports and a NotificationMasks object from the
 * configuration and builds the grid. A check box in a relay column updates NotificationMasks and
 * reports the change through the change callback. The notification column instead sets mask bits
 * on the SubscriptionManager. Configuration enters through set_notification_masks and leaves
 * through get_notification_masks, both registered as one UserElement, and SubChanged events keep
 * the list and the notification column in step with the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Comms;
using KAV;
using ResHelpers;
using Solrenor.ProductCodes;
using ValvaVia;

namespace Solrenor.UnitWindow
{
	/// <summary>
	/// Tab for configuring alarm settings.
	/// </summary>
	internal class AlarmConfigTab : UserTabControl
	{
		/// <summary>
		/// Assigned at the end of the constructor; it supplies the subscription list contents and
		/// the notification column's state.
		/// </summary>
		SubscriptionManager subscriptions;

		/// <summary>
		/// Holds the relay mask state per group and relay and converts between that state and the
		/// alarms.relay_mask configuration keys.
		/// </summary>
		private NotificationMasks notificationMasks;
		private KavSet MyConfig;

		/// <summary>
		/// Configuration key whose Access value CanShow checks to decide whether the tab is
		/// offered.
		/// </summary>
		internal override string CanBeVisableString
		{
			get { return "alarms.relay_mask.bit_holdover.1"; }
		}

		/// <summary>
		/// Creates a new instance of the AlarmConfigTab class.
		/// </summary>
		/// <param name="name">Name for the tab.</param>
		/// <param name="config">Stored configuration.</param>
		/// <param name="changed">Function to call when a change occurs.</param>
		/// <param name="subs">Subscription manager.</param>
		public AlarmConfigTab(string name, KavSet config, HasChanged changed, SubscriptionManager subs)
			: base(config)
		{
			InitializeComponent();

			MyName = name;
			MyChangeFunct = changed;
			MyConfig = config;

			// Used only to label the relay columns, taking the RELAY ports in the order the
			// product lists them.
			var PortsInfo = SpecificProduct.GetProductInfo( config ).GetPortsInfo( config );

			notificationMasks = new NotificationMasks( config );
			// For example, with maxRelays 4 there are 6 columns: column 0 holds the group labels,
			// columns 1 to 4 the relays and column 5 the notification column.
			int columnCount = notificationMasks.maxRelays + 2; // +1 for notification relays, +1 for the group label
			// For example, with 5 group labels there are 8 rows: row 0 is a spacer, row 1 the
			// headers, rows 2 to 6 the groups and row 7 a spacer.
			int rowCount = NotificationMasks.GroupLabels.Length + 3; // +1 for top spacer, +1 for header, +1 for bottom spacer
			List<string> relayLabels = new List<string>();

			this.SuspendLayout();
			layoutCheckBoxes.SuspendLayout();

			layoutCheckBoxes.RowCount = rowCount;
			layoutCheckBoxes.ColumnCount = columnCount;

			this.layoutCheckBoxes.RowStyles[0] = new RowStyle( SizeType.Percent, 50F );
			this.layoutCheckBoxes.ColumnStyles[0].SizeType = SizeType.AutoSize;

			// The style collections can hold fewer entries than RowCount or ColumnCount, so each
			// index is either appended or overwritten.
			if(layoutCheckBoxes.RowStyles.Count <= 1)
				layoutCheckBoxes.RowStyles.Add( new RowStyle( SizeType.AutoSize ) );
			else
				layoutCheckBoxes.RowStyles[1] = new RowStyle( SizeType.AutoSize );

			// Case i reads relayPorts[i - 1], so the product needs at least as many RELAY ports as
			// the relay columns being labelled, up to four.
			var relayPorts = PortsInfo.Where( x => x.type == SpecificProduct.PortType.RELAY ).ToArray();

			for (int i = 1; i < columnCount; i++)
			{
				if (this.layoutCheckBoxes.ColumnStyles.Count <= i)
					this.layoutCheckBoxes.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 100 / (columnCount - 1) ) );
				else
					this.layoutCheckBoxes.ColumnStyles[i] = new ColumnStyle( SizeType.Percent, 100 / (columnCount - 1) );

				Label lHead = new Label();
				if (i <= notificationMasks.maxRelays)
				{
					switch (i)
					{
						case 1: lHead.Text = relayPorts[0].designator; relayLabels.Add( lHead.Text ); break;
						case 2: lHead.Text = relayPorts[1].designator; relayLabels.Add( lHead.Text ); break;
						case 3: lHead.Text = relayPorts[2].designator; relayLabels.Add( lHead.Text ); break;
						case 4: lHead.Text = relayPorts[3].designator; relayLabels.Add( lHead.Text ); break;
						default: break;
					}
				}
				else
				{
					// The last column header goes into relayLabels too, so relayLabels[j - 1] is
					// the tooltip text for grid column j.
					lHead.Text = String.Format( R.S( "alarm_conig_tab.heading_notify", "Ntfy" ) );
					relayLabels.Add( lHead.Text );
				}
				lHead.Name = "lHead" + lHead.Text;
				lHead.Anchor = AnchorStyles.Top;
				lHead.AutoSize = true;

				layoutCheckBoxes.Controls.Add( lHead, i, 1 );
			}

			// Build table
			for(int iGrp = 2; iGrp < rowCount - 1; iGrp++)
			{
				// Relay numbers that this group can drive; the value 256 stands for the
				// notification column.
				List<ushort> channelsForGroup = notificationMasks.get_channels_for_group( iGrp - 2 );

				// If any subscription mask bit belongs to this group, 256 is added once so that a
				// notification check box is created for the row.
				foreach (string s in subs.maskBits)
				{
					if (NotificationMasks.known_group( String.Format( "subscription.mask.bit_{0}", s ) ) == (iGrp - 2))
					{
						channelsForGroup.Add( (ushort)256 );
						break;
					}
				}

				if( layoutCheckBoxes.RowStyles.Count <= iGrp )
					layoutCheckBoxes.RowStyles.Add( new RowStyle( SizeType.AutoSize ) );
				else
					layoutCheckBoxes.RowStyles[iGrp] = new RowStyle( SizeType.AutoSize );

				// A group with no channels gets no label and no check boxes, so its auto-sized row
				// collapses to nothing.
				if (channelsForGroup.Count > 0)
				{
					Label lGroup = new Label();
					lGroup.Text = NotificationMasks.GroupLabels[iGrp - 2];
					lGroup.Name = "lGroup_" + (iGrp - 2);
					lGroup.AutoSize = true;
					lGroup.Anchor = AnchorStyles.Right;
					layoutCheckBoxes.Controls.Add( lGroup, 0, iGrp );

					for (int j = 1; j < columnCount; j++)
					{
						// The last column maps to channel 256; every other column maps to relay
						// number j.
						ushort channel = (ushort)(j == columnCount - 1 ? 256 : j);
						if (channelsForGroup.Contains( channel ))
						{
							CheckBox cb = new CheckBox();
							cb.Name = String.Format( "cb_{0}_{1}", iGrp - 2, j );
							cb.Text = "";
							cb.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
							cb.Dock = DockStyle.Fill;
							cb.Margin = new Padding( 0 );
							// Packs the group into the high byte and the zero-based column into
							// the low byte, e.g. group 3, j = 2 gives (3 << 8) | 1 = 0x0301;
							// checkbox_changed unpacks it.
							cb.Tag = (ushort)((iGrp - 2) << 8 | (j - 1));
							cb.CheckedChanged += new EventHandler( checkbox_changed );
							// The handler is already attached, so setting Checked can call
							// checkbox_changed; for relay columns nothing is reported yet because
							// the notificationMasks element is registered only further down.
							cb.Checked = notificationMasks.get( iGrp - 2, j );

							layoutCheckBoxes.Controls.Add( cb, j, iGrp );

							ToolTip tt = new ToolTip();
							tt.SetToolTip( cb, relayLabels[j - 1] + " -> " + lGroup.Text );
						}
					}
				}
			}
			// Bottom spacer row; it shares the leftover height with the 50 percent top row.
			layoutCheckBoxes.RowStyles.Add( new RowStyle( SizeType.Percent, 50F ) );

			layoutCheckBoxes.ResumeLayout();
			this.ResumeLayout();

			List<string> elements = new List<string>();
			// Every configuration key whose name part is alarms.relay_mask; these are the
			// variables the registered element covers.
			elements.AddRange( config.Where( x => new ObjectName( x.Key ).NameOnly == "alarms.relay_mask" ).Select( x => x.Key ) );

			// The base class calls these set and get delegates when it loads or saves the
			// configuration.
			MyStaticElements.Add( "notificationMasks", new UserElement( set_notification_masks, get_notification_masks, elements.ToArray(), new Control[0] ) );

			subscriptions = subs;
			if (subscriptions != null)
				subscriptions.SubChanged += new EventHandler<SubscriptionChangedEventArgs>( subscription_changed );
		}

		public override List<string> GetPrintObjects()
		{
			// Lists every configuration key whose name part starts with alarms.relay_mask.bit_.
			return MyConfig.Keys.Where( x => new ObjectName( x ).NameOnly.StartsWith( "alarms.relay_mask.bit_" ) ).ToList();
		}

		public override bool CanShow()
		{
			KavElement element;
			// The tab shows only when the tool configuration holds the key and its access is
			// nonzero.
			return toolConfig.TryGetValue( CanBeVisableString, out element ) && element.Access != 0;
		}

		/// <summary>
		/// Event handler for value changed
		/// 
		/// We have to rebuild entire string masks on a single change
		/// </summary>
		public void checkbox_changed(object sender, EventArgs e)
		{
			CheckBox cb = sender as CheckBox;
			if (cb == null)
				return;

			ushort tag = (ushort)cb.Tag;

			// Unpacks the Tag: 0x0301 gives group 3 and channel 1 + 1 = 2.
			int group = tag >> 8;
			int channel = (tag & 0xFF) + 1;

			if (channel > notificationMasks.maxRelays)
			{
				// Special case for notification relay
				List<int> masks = new List<int>();
				// Collects the indexes of every subscription mask bit that belongs to this group,
				// then sets or clears all of them at once through set_masks_global.
				for (int i = 0; i < subscriptions.maskBits.Count; i++)
				{
					if (NotificationMasks.known_group( String.Format( "subscription.mask.bit_{0}", subscriptions.maskBits[i] ) ) == group)
						masks.Add( i );
				}
				subscriptions.set_masks_global( masks, cb.Checked );
			}
			else
			{
				// A change is reported only after set_notification_masks has stored a baseline
				// OldValue; the callback receives that baseline and the new mask string.
				notificationMasks.set( group, channel, cb.Checked );

				UserElement me;
				if (MyStaticElements.TryGetValue( "notificationMasks", out me ) && me.OldValue != null)
				{
					MyChangeFunct( me.GetVariableNames, me.OldValue, notificationMasks.ValueString );
				}
			}
		}


		/// <summary>
		/// Set the relay masks from the values in the configuration
		/// </summary>
		public void set_notification_masks(UserElement me, KavSet NewData, bool UpdateOnly)
		{
			// A full load (UpdateOnly false) makes the loaded value the new baseline; an update
			// keeps the older baseline, so the callback can still show a difference.
			notificationMasks.update_relays_from_config( NewData, UpdateOnly );

			if(!UpdateOnly)
				me.OldValue = notificationMasks.ValueString;

			MyChangeFunct( me.GetVariableNames, me.OldValue, notificationMasks.ValueString );

			// Only the relay columns are refreshed here; setting Checked raises checkbox_changed,
			// which writes the value it has just read back into notificationMasks.
			for (int i = 1; i <= notificationMasks.maxRelays; i++)
			{
				for (int j = 0; j < NotificationMasks.GroupLabels.Length; j++)
				{
					// Looks the check box up by the cb_{group}_{column} name given in the
					// constructor; a combination with no check box is skipped.
					Control[] control = layoutCheckBoxes.Controls.Find( String.Format( "cb_{0}_{1}", j, i ), false );
					if (control.Length == 1 && control[0] is CheckBox)
						(control[0] as CheckBox).Checked = notificationMasks.get( j, i );
				}
			}
		}


		/// <summary>
		/// Write the relay masks into the configuration
		/// </summary>
		public void get_notification_masks(UserElement me, KavSet data, bool FetchAll)
		{
			// Copies the current mask state into data; FetchAll is passed on to NotificationMasks
			// unchanged.
			notificationMasks.update_config_from_relays( data, FetchAll );
		}

		public void subscription_changed(object sender, SubscriptionChangedEventArgs args)
		{
			// Update the list acordingly
			ListViewItem[] lvi = lvRelayNotSubscriptions.Items.Find( String.Format( "{0},{1}", args.NetworkIndex, args.ObjectIndex ), false );
			ListViewItem newlvi = null;
			if (lvi.Length == 1)
			{
				if (args.Sub.destination.Equals( IPAddress.Any ))
					lvRelayNotSubscriptions.Items.Remove( lvi[0] );
				else
					newlvi = lvi[0];
			}
			else
			{
				if (!args.Sub.destination.Equals( IPAddress.Any ))
				{
					newlvi = new ListViewItem( new string[] { "", "", "", "" } );
					newlvi.Name = String.Format( "{0},{1}", args.NetworkIndex, args.ObjectIndex );
					lvRelayNotSubscriptions.Items.Add( newlvi );
				}
			}

			if (newlvi != null)
			{
				// The four columns are type, destination, security name and port name.
				newlvi.SubItems[0].Text = subscriptions.type_name( args.Sub.type );
				newlvi.SubItems[1].Text = args.Sub.destination.ToString();
				newlvi.SubItems[2].Text = args.Sub.securityName;
				newlvi.SubItems[3].Text = subscriptions.portNames[args.NetworkIndex];
			}

			// After the list, the notification column is synced to this subscription's mask, and
			// Add stays enabled only while the manager can accept another subscription.
			update_subs_mask( args.Sub );
			bRelayNotAdd.Enabled = subscriptions.can_add();
		}

		void update_subs_mask(SubscriptionManager.Subscription sub)
		{
			for (int i = 0; i < subscriptions.maskBits.Count(); i++)
			{
				// Every mask bit in a known group drives that group's notification check box, so
				// if several bits share a group, the last one decides the state. For example, if
				// bits 0 and 1 are both in group 2 and the mask holds only 0, the box ends up
				// unchecked.
				int group = NotificationMasks.known_group( String.Format( "subscription.mask.bit_{0}", subscriptions.maskBits[i] ) );
				if (group != -1)
				{
					Control[] control = layoutCheckBoxes.Controls.Find( String.Format( "cb_{0}_{1}", group, notificationMasks.maxRelays + 1 ), false );
					if (control.Length == 1 && control[0] is CheckBox)
					{
						CheckBox cb = control[0] as CheckBox;
						if (sub.mask.Contains( i ))
							cb.Checked = true;
						else
							cb.Checked = false;
					}
				}
			}
		}

		private void bRelayNotAdd_Click(object sender, EventArgs e)
		{
			// Indexes of -1, -1 open the dialog for a new subscription instead of an existing one.
			using (SubscriptionWind sw = new SubscriptionWind( subscriptions, -1, -1 ))
			{
				sw.ShowDialog();
				if (sw.Result)
				{
					subscriptions.add_subscription( sw.NetworkIndex, sw.Type, sw.Destination, sw.SecurityName );
				}
			}
		}

		private void lvRelayNotSubscriptions_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Edit and Remove work only with a selected row in an enabled list.
			bool enabled = ((ListView)sender).SelectedItems.Count > 0 && lvRelayNotSubscriptions.Enabled;
			bRelayNotEdit.Enabled = enabled;
			bRelayNotRemove.Enabled = enabled;
		}

		private void bRelayNotRemove_Click(object sender, EventArgs e)
		{
			foreach (object x in lvRelayNotSubscriptions.SelectedItems)
			{
				// Parses the item name, e.g. "2,5" gives network index 2 and object index 5.
				IEnumerable<int> indexes = ((ListViewItem)x).Name.Split( ',' ).Select( pair => Int32.Parse( pair ) );
				subscriptions.remove_subscription( indexes.First(), indexes.Last() );
			}
		}

		private void bRelayNotEdit_Click(object sender, EventArgs e)
		{
			foreach (object x in lvRelayNotSubscriptions.SelectedItems)
			{
				IEnumerable<int> indexes = ((ListViewItem)x).Name.Split( ',' ).Select( pair => Int32.Parse( pair ) );
				var Subscription = subscriptions.get_subscription( indexes.First(), indexes.Last() );

				if (Subscription != null)
				{
					using (SubscriptionWind sw = new SubscriptionWind( subscriptions, indexes.First(), indexes.Last() ))
					{
						sw.Destination = Subscription.destination;
						sw.Type = Subscription.type;
						sw.SecurityName = Subscription.securityName;

						sw.ShowDialog();
						if (sw.Result)
						{
							subscriptions.update_subscription( indexes.First(), indexes.Last(),
																sw.Type, sw.Destination, sw.SecurityName );
						}
						// Only the first selected subscription that still exists is edited.
						return;
					}
				}
			}
		}
		
		private void layoutCheckBoxes_Paint(object sender, PaintEventArgs e)
		{

		}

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
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// The left cell holds the check box grid panel and the right cell holds the subscription
		/// group box with the list and three buttons; the constructor adds the grid's rows and
		/// columns.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager( typeof( AlarmConfigTab ) );
			this.cmAddresses = new System.Windows.Forms.ContextMenuStrip( this.components );
			this.tsmEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmRemove = new System.Windows.Forms.ToolStripMenuItem();
			this.gbRelayNotSubscription = new System.Windows.Forms.GroupBox();
			this.layoutSubscriptions = new System.Windows.Forms.TableLayoutPanel();
			this.bRelayNotAdd = new System.Windows.Forms.Button();
			this.bRelayNotRemove = new System.Windows.Forms.Button();
			this.bRelayNotEdit = new System.Windows.Forms.Button();
			this.lvRelayNotSubscriptions = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.panelCheckBoxes = new System.Windows.Forms.Panel();
			this.layoutCheckBoxes = new System.Windows.Forms.TableLayoutPanel();
			this.layoutAlarmConfig = new System.Windows.Forms.TableLayoutPanel();
			this.cmAddresses.SuspendLayout();
			this.gbRelayNotSubscription.SuspendLayout();
			this.layoutSubscriptions.SuspendLayout();
			this.panelCheckBoxes.SuspendLayout();
			this.layoutAlarmConfig.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmAddresses
			// 
			this.cmAddresses.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.tsmEdit,
			this.tsmAdd,
			this.tsmRemove} );
			this.cmAddresses.Name = "cmAddresses";
			resources.ApplyResources( this.cmAddresses, "cmAddresses" );
			// 
			// tsmEdit
			// 
			this.tsmEdit.Name = "tsmEdit";
			resources.ApplyResources( this.tsmEdit, "tsmEdit" );
			// 
			// tsmAdd
			// 
			this.tsmAdd.Name = "tsmAdd";
			resources.ApplyResources( this.tsmAdd, "tsmAdd" );
			// 
			// tsmRemove
			// 
			this.tsmRemove.Name = "tsmRemove";
			resources.ApplyResources( this.tsmRemove, "tsmRemove" );
			// 
			// gbRelayNotSubscription
			// 
			resources.ApplyResources( this.gbRelayNotSubscription, "gbRelayNotSubscription" );
			this.gbRelayNotSubscription.Controls.Add( this.layoutSubscriptions );
			this.gbRelayNotSubscription.Name = "gbRelayNotSubscription";
			this.gbRelayNotSubscription.TabStop = false;
			// 
			// layoutSubscriptions
			// 
			resources.ApplyResources( this.layoutSubscriptions, "layoutSubscriptions" );
			this.layoutSubscriptions.Controls.Add( this.bRelayNotAdd, 0, 1 );
			this.layoutSubscriptions.Controls.Add( this.bRelayNotRemove, 1, 1 );
			this.layoutSubscriptions.Controls.Add( this.bRelayNotEdit, 2, 1 );
			this.layoutSubscriptions.Controls.Add( this.lvRelayNotSubscriptions, 0, 0 );
			this.layoutSubscriptions.Name = "layoutSubscriptions";
			// 
			// bRelayNotAdd
			// 
			resources.ApplyResources( this.bRelayNotAdd, "bRelayNotAdd" );
			this.bRelayNotAdd.Name = "bRelayNotAdd";
			this.bRelayNotAdd.UseVisualStyleBackColor = true;
			this.bRelayNotAdd.Click += new System.EventHandler( this.bRelayNotAdd_Click );
			// 
			// bRelayNotRemove
			// 
			resources.ApplyResources( this.bRelayNotRemove, "bRelayNotRemove" );
			this.bRelayNotRemove.Name = "bRelayNotRemove";
			this.bRelayNotRemove.UseVisualStyleBackColor = true;
			this.bRelayNotRemove.Click += new System.EventHandler( this.bRelayNotRemove_Click );
			// 
			// bRelayNotEdit
			// 
			resources.ApplyResources( this.bRelayNotEdit, "bRelayNotEdit" );
			this.bRelayNotEdit.Name = "bRelayNotEdit";
			this.bRelayNotEdit.UseVisualStyleBackColor = true;
			this.bRelayNotEdit.Click += new System.EventHandler( this.bRelayNotEdit_Click );
			// 
			// lvRelayNotSubscriptions
			// 
			resources.ApplyResources( this.lvRelayNotSubscriptions, "lvRelayNotSubscriptions" );
			this.lvRelayNotSubscriptions.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1,
			this.columnHeader2,
			this.columnHeader3,
			this.columnHeader4} );
			this.layoutSubscriptions.SetColumnSpan( this.lvRelayNotSubscriptions, 3 );
			this.lvRelayNotSubscriptions.FullRowSelect = true;
			this.lvRelayNotSubscriptions.HideSelection = false;
			this.lvRelayNotSubscriptions.MultiSelect = false;
			this.lvRelayNotSubscriptions.Name = "lvRelayNotSubscriptions";
			this.lvRelayNotSubscriptions.Sorting = System.Windows.Forms.SortOrder.Descending;
			this.lvRelayNotSubscriptions.UseCompatibleStateImageBehavior = false;
			this.lvRelayNotSubscriptions.View = System.Windows.Forms.View.Details;
			this.lvRelayNotSubscriptions.SelectedIndexChanged += new System.EventHandler( this.lvRelayNotSubscriptions_SelectedIndexChanged );
			// 
			// columnHeader1
			// 
			resources.ApplyResources( this.columnHeader1, "columnHeader1" );
			// 
			// columnHeader2
			// 
			resources.ApplyResources( this.columnHeader2, "columnHeader2" );
			// 
			// columnHeader3
			// 
			resources.ApplyResources( this.columnHeader3, "columnHeader3" );
			// 
			// columnHeader4
			// 
			resources.ApplyResources( this.columnHeader4, "columnHeader4" );
			// 
			// panelCheckBoxes
			// 
			resources.ApplyResources( this.panelCheckBoxes, "panelCheckBoxes" );
			this.panelCheckBoxes.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.panelCheckBoxes.Controls.Add( this.layoutCheckBoxes );
			this.panelCheckBoxes.Name = "panelCheckBoxes";
			// 
			// layoutCheckBoxes
			// 
			resources.ApplyResources( this.layoutCheckBoxes, "layoutCheckBoxes" );
			this.layoutCheckBoxes.Name = "layoutCheckBoxes";
			this.layoutCheckBoxes.Paint += new System.Windows.Forms.PaintEventHandler( this.layoutCheckBoxes_Paint );
			// 
			// layoutAlarmConfig
			// 
			resources.ApplyResources( this.layoutAlarmConfig, "layoutAlarmConfig" );
			this.layoutAlarmConfig.Controls.Add( this.gbRelayNotSubscription, 1, 0 );
			this.layoutAlarmConfig.Controls.Add( this.panelCheckBoxes, 0, 0 );
			this.layoutAlarmConfig.Name = "layoutAlarmConfig";
			// 
			// AlarmConfigTab
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.Add( this.layoutAlarmConfig );
			this.isEnabled = true;
			this.Name = "AlarmConfigTab";
			this.cmAddresses.ResumeLayout( false );
			this.gbRelayNotSubscription.ResumeLayout( false );
			this.gbRelayNotSubscription.PerformLayout();
			this.layoutSubscriptions.ResumeLayout( false );
			this.layoutSubscriptions.PerformLayout();
			this.panelCheckBoxes.ResumeLayout( false );
			this.layoutAlarmConfig.ResumeLayout( false );
			this.layoutAlarmConfig.PerformLayout();
			this.ResumeLayout( false );
		}

		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelCheckBoxes;
		private System.Windows.Forms.GroupBox gbRelayNotSubscription;
		private System.Windows.Forms.Button bRelayNotEdit;
		private System.Windows.Forms.Button bRelayNotRemove;
		private System.Windows.Forms.Button bRelayNotAdd;
		private System.Windows.Forms.ContextMenuStrip cmAddresses;
		private System.Windows.Forms.ToolStripMenuItem tsmEdit;
		private System.Windows.Forms.ToolStripMenuItem tsmAdd;
		private System.Windows.Forms.ToolStripMenuItem tsmRemove;
		private System.Windows.Forms.ListView lvRelayNotSubscriptions;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.TableLayoutPanel layoutSubscriptions;
		private System.Windows.Forms.TableLayoutPanel layoutAlarmConfig;
		private System.Windows.Forms.TableLayoutPanel layoutCheckBoxes;
	}
}
