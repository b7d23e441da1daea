/*
 * A settings tab that binds the config keys "syslog.facility", "notifications.sat_count.warning"
 * and, when the protocol version is 1, "snmp.community.public" to their controls through static
 * elements, and mirrors a SubscriptionManager in a list view. The Add, Edit and Remove buttons
 * call the manager, directly or through a SubscriptionWind dialog, but never touch the list
 * themselves. Rows change only when the manager raises SubChanged, which subscription_changed
 * handles. Each row is named "network,object", and the button handlers parse that name back into
 * the two indices.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using ValvaVia;
using Comms;
using ListViewSorter;

namespace Solrenor.UnitWindow {
	internal partial class NotificationsTab : UserTabControl {

		#region Fields and auto Properties

		/// <summary>
		/// True when "system.protocol_version" reads 1; it decides whether the SNMP fields show and
		/// whether the third column collapses.
		/// </summary>
		private bool v2Networking;
		private int MaxSubscriptions;
		private KAV.KavSet MyConfig;

		/// <summary>
		/// Third column, which subscription_changed fills with securityName.
		/// </summary>
		private int lvNameIndex = 2;
		private ListViewColumnSorter lvSubscriptionColumnSorter = new ListViewColumnSorter();

		private SubscriptionManager subscriptions;

		internal override string CanBeVisableString => new ObjectName("subscription.type.1", SubDeviceIndex).Full;

		#endregion

		#region Functions

		#region Constructor

		public NotificationsTab(string name, KAV.KavSet config, HasChanged changed, SubscriptionManager subs) : base(config) {
			InitializeComponent();
			MyName = name;
			MyChangeFunct = changed;
			MyConfig = config;
			MyTabPage = new TabPage(PanelName);
			SuspendLayout();
			MyTabPage.SuspendLayout();
			MyTabPage.Controls.Add(this);
			MyTabPage.ResumeLayout();
			ResumeLayout();

			lvSubscription.ListViewItemSorter = lvSubscriptionColumnSorter;

			v2Networking = config["system.protocol_version"].Int32 == 1;

			MaxSubscriptions = 1;
			// Probes subscription.type.1, .2, … until one is not accessible; the post-increment
			// ends two past the last accessible index. With types 1–3 accessible, 4 fails, the
			// counter ends at 5, and 5−2 gives 3. With none accessible, 1 fails, the counter is 2,
			// 2−2 gives 0, and the check below lifts it to 1.
			while (toolConfig.Accessable(string.Format("subscription.type.{0}", MaxSubscriptions++))) { }
			MaxSubscriptions -= 2;
			if (MaxSubscriptions == 0) {
				MaxSubscriptions = 1;
			}


			// Each element pairs a value control with its label, its config key and the base
			// class's set/get functions.
			MyStaticElements.Add("nudSyslogFacility",		new UserElement(SetNumeric,		GetNumeric,	new[] { "syslog.facility" },				new Control[] { nudSyslogFacility,			lSyslog }));
			MyStaticElements.Add("nudReportLowSats",		new UserElement(SetNumeric,		GetNumeric, new[] { "notifications.sat_count.warning" },	new Control[] { nudReportLowSats,			lReportLowSats }));

			if (v2Networking) {
				MyStaticElements.Add("tbSNMPCommunityName",		new UserElement(SetText,		GetText,	new[] { "snmp.community.public" },			new Control[] { tbSNMPCommunityName,		lSNMPCommunityName }));
			} else {
				tbSNMPCommunityName.Visible = false;
				lSNMPCommunityName.Visible = false;
			}

			// The name column is hidden by blanking its header and setting its width to zero.
			if (v2Networking) {
				lvSubscription.Columns[lvNameIndex].Text = "";
				lvSubscription.Columns[lvNameIndex].Width = 0;
			}

			subscriptions = subs;
			if (subscriptions != null) {
				subscriptions.SubChanged += subscription_changed;
			}

		}

		public override bool CanShow() {
			KAV.KavElement e;
			// Shown only when the first subscription type key exists and its access is not None.
			return toolConfig.TryGetValue(CanBeVisableString, out e) &&
				e.Access != KAV.KavElement.AccessType.None;
		}

		#endregion

		#region Control Changed Functions

		private void Subscription_SelectedIndexChanged(object sender, EventArgs e) {
			// Edit and Remove need both a selected row and an enabled list.
			bool enable = ((ListView)sender).SelectedItems.Count != 0 &&
				lvSubscription.Enabled;
			bRemove.Enabled = enable;
			bEdit.Enabled = enable;
		}
		
		private void Subscription_ColumnClick(object sender, ColumnClickEventArgs e) {
			// Clicking the current sort column toggles its order; clicking another column starts
			// it ascending.
			if (e.Column == lvSubscriptionColumnSorter.SortColumn) {
				if (lvSubscriptionColumnSorter.Order == SortOrder.Ascending) {
					lvSubscriptionColumnSorter.Order = SortOrder.Descending;
				} else {
					lvSubscriptionColumnSorter.Order = SortOrder.Ascending;
				}
			} else {
				lvSubscriptionColumnSorter.SortColumn = e.Column;
				lvSubscriptionColumnSorter.Order = SortOrder.Ascending;
			}

			lvSubscription.Sort();
		}

		private void cmAddress_ContextOpen(object sender, System.ComponentModel.CancelEventArgs e) {
			int editIndex = cmAddresses.Items.IndexOf(tsmEdit);
			int removeIndex = cmAddresses.Items.IndexOf(tsmRemove);
			// Without a selection, Edit and Remove are hidden from the menu; Add always stays.
			bool visable = lvSubscription.SelectedItems.Count > 0;

			cmAddresses.Items[editIndex].Visible = visable;
			cmAddresses.Items[removeIndex].Visible = visable;
		}
		#endregion
		
		public void subscription_changed(object sender, SubscriptionChangedEventArgs args) {
			// Events for other networks are ignored.
			if (args.NetworkIndex != NetworkIndex) { return; }

			ListViewItem[] found = lvSubscription.Items.Find(String.Format("{0},{1}", args.NetworkIndex, args.ObjectIndex), false);
			ListViewItem item = null;
			if (found.Length == 1) {
				// A destination of IPAddress.Any marks a removed subscription: an existing row is
				// deleted, and no new row is created for it.
				if (args.Sub.destination.Equals(IPAddress.Any)) {
					lvSubscription.Items.Remove(found[0]);
					bAdd.Enabled = subscriptions.can_add();
					return;
				} else {
					item = found[0];
				}
			} else if (!args.Sub.destination.Equals(IPAddress.Any)) {
				// Three empty sub-items are created so that indices 0–2 exist before they are
				// filled below.
				item = new ListViewItem(new string[] { "", "", "" });
				item.Name = String.Format("{0},{1}", args.NetworkIndex, args.ObjectIndex);
				lvSubscription.Items.Add(item);
			} else { 
				return; 
			}

			item.SubItems[0].Text = subscriptions.type_name(args.Sub.type);
			item.SubItems[1].Text = args.Sub.destination.ToString();
			item.SubItems[2].Text = args.Sub.securityName;

			// Re-checked after every change, so Add disables once the manager refuses more
			// subscriptions.
			bAdd.Enabled = subscriptions.can_add();
		}
		
		#region Passthrough Control Functions

		internal override void cbSelectedIndexChanged(object sender, EventArgs e) {
			base.cbSelectedIndexChanged(sender, e);
		}
		internal override void cbGrouped_CheckedChanged(object sender, EventArgs e) {
			base.cbGrouped_CheckedChanged(sender, e);
		}

		internal override void cbCheckedChanged(object sender, EventArgs e) {
			base.cbCheckedChanged(sender, e);
		}
		
		internal override void nudValueChanged(object sender, EventArgs e) {
			base.nudValueChanged(sender, e);
		}
		internal override void ctrlTextChanged(object sender, EventArgs e) {
			base.ctrlTextChanged(sender, e);
		}
		#endregion
		#endregion

		#region Subscriptions

		private void bAdd_Click(object sender, EventArgs e) {
			// An object index of -1 opens the dialog for a new subscription; the row appears only
			// when the manager raises SubChanged.
			using (SubscriptionWind sw = new SubscriptionWind(subscriptions, NetworkIndex, -1)) {
				sw.ShowDialog();
				if (sw.Result) {
					subscriptions.add_subscription(sw.NetworkIndex, sw.Type, sw.Destination, sw.SecurityName);
				}
			}
		}

		private void bRemove_Click(object sender, EventArgs e) {
			foreach(ListViewItem channel in lvSubscription.SelectedItems) {
				// Splits the row name "network,object" into two integers; First and Last pick the
				// network and object index.
				var p = channel.Name.Split(',').Select(x => int.Parse(x));
				subscriptions.remove_subscription(p.First(), p.Last());
			}
		}

		private void bEdit_Click(object sender, EventArgs e) {
			foreach (ListViewItem channel in lvSubscription.SelectedItems) {
				var p = channel.Name.Split(',').Select(x => int.Parse(x));
				SubscriptionManager.Subscription sub = subscriptions.get_subscription(p.First(), p.Last());
				if (sub == null) { continue; }

				// The dialog is prefilled from the stored subscription before it is shown.
				using (SubscriptionWind sw = new SubscriptionWind(subscriptions, p.First(), p.Last())) {
					sw.Destination = sub.destination;
					sw.Type = sub.type;
					sw.SecurityName = sub.securityName;
					sw.ShowDialog();

					if (sw.Result) {
						subscriptions.update_subscription(p.First(), p.Last(), sw.Type, sw.Destination, sw.SecurityName);
					}
					// Stops after the first selected row, so at most one dialog opens.
					return;
				}
			}
		}
		#endregion

	}
}
