/*
 * Presents the PTP settings of a connected unit as a tab page and moves values between its
 * controls and a KAV.KavSet. The constructor registers each control in MyStaticElements with a
 * dispatcher that writes stored values into the controls and a fetcher that writes edited values
 * back into a set. SetStaticValues narrows the log-interval ranges, loads all values with
 * ignoreChange set, and then runs update_field_visibility once. That method, which the checkbox
 * and combo handlers also call, relabels, hides and enables dependent fields, saves or restores
 * settings in g8265Store, and pushes the unicast and G8275 states to an enclosing PtpTab.
 * SetProfile(string) fills many controls at once from named presets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Linq;
using Comms;

namespace Solrenor.UnitWindow
{
	class PtpPanelConfig : UserTabControl
	{
		/// <summary>
		/// Snapshot of the forced slave and master flags, delay mechanism index and transport
		/// index, taken when unicast slave mode is switched on so they can be put back when it is
		/// switched off; full marks that a snapshot is held.
		/// </summary>
		private class Store
		{
			public bool full;
			public bool master;
			public bool slave;
			public int mechansism;
			public int transport;
		}

		private Store g8265Store = new Store();

		private ClockConnectionInfo.NewVersionBreakdown clockInfo;
		/// <summary>
		/// Set while values are being loaded or a cascade of checkbox changes is in progress, so
		/// that update_field_visibility returns at once and runs only when the whole change is
		/// done.
		/// </summary>
		private bool ignoreChange;
		/// <summary>
		/// Only ever set false, in update_field_visibility, for the two translator-type models;
		/// once false it stays false for the life of the panel.
		/// </summary>
		private bool masterAvailable = true;
		private bool isV1 = false;

		/// <summary>
		/// The panel and its TabPage are built fresh each time; every editable setting is bound
		/// through a UserElement, which pairs a dispatcher and a fetcher with the variable names
		/// and the controls they act on.
		/// </summary>
		public PtpPanelConfig(string name, KAV.KavSet config, HasChanged changed)
			: base(config)
		{
			InitializeComponent();

			// Create this Panel every time. No save data.
			// Create a unique (hidden) name for internal use.
			MyName = name;

			// Set up the event fuctions which generate the change messages.
			MyChangeFunct = new HasChanged(changed);

			// Create the TabPage that we will be added to the Notebook
			MyTabPage = new TabPage(PanelName);
			this.SuspendLayout();
			MyTabPage.SuspendLayout();

			// Always add the controls to a newly created parent.
			MyTabPage.Controls.Add(this);

			MyTabPage.ResumeLayout();
			this.ResumeLayout();

			// isV1 has to be known before UpdateRangesFromConfig runs, because it picks the
			// interval ranges.
			KAV.KavElement value;
			if (config.TryGetValue("system.protocol_version", out value))
			{
				isV1 = value.Int32 == 1;
			}
			if (config.TryGetValue("snmp.sysDescr", out value))
			{
				clockInfo = new ClockConnectionInfo.NewVersionBreakdown(value.String);
			}

			// Without access to the fixed path delay variable, the third delay mechanism entry
			// (index 2) is removed, leaving only indexes 0 and 1 to choose from.
			if (!config.Accessable("ptp.port.fixed_path_delay.1"))
			{
				cbDelayMechanism.Items.RemoveAt(2);
			}

			UpdateRangesFromConfig(config);

			MyStaticElements.Add("nudDefaultDomain", new UserElement(
				new NewDispatcher(SetNumeric),
				new NewFetcher(GetNumeric),
				new string[] { "ptp.default.domain" },
				new Control[] { nudDefaultDomain, lDefaultDomain }));

			// The network protocol and delay mechanism are stored 1-based on the unit, so both go
			// through the PtpComboBool pair, which adds or subtracts one.
			MyStaticElements.Add("cbNetworkProtocol", new UserElement(
				new NewDispatcher(SetPtpComboBool),
				new NewFetcher(GetPtpComboBool),
				new string[] { "ptp.port.transport.1" },
				new Control[] { cbNetworkProtocol, lNetworkProtocol }));

			MyStaticElements.Add("cbOperatingMode", new UserElement(
				new NewDispatcher(SetComboBool),
				new NewFetcher(GetComboBool),
				new string[] { "ptp.default.two_step" },
				new Control[] { cbOperatingMode, lOperatingMode }));

			// Delay mechanism uses its own dispatcher so that loading a value also reapplies the
			// visibility rules for that mechanism.
			MyStaticElements.Add("cbDelayMechanism", new UserElement(
				new NewDispatcher(SetP2pE2eComboBool),
				new NewFetcher(GetPtpComboBool),
				new string[] { "ptp.port.delay_mechanism.1" },
				new Control[] { cbDelayMechanism, lDelayMechanism }));

			MyStaticElements.Add("nudGrandMasterPriority1", new UserElement(
				new NewDispatcher(SetNumeric),
				new NewFetcher(GetNumeric),
				new string[] { "ptp.default.priority_1" },
				new Control[] { nudGrandMasterPriority1, lGrandMasterPriority1 }));

			MyStaticElements.Add("nudGrandMasterPriority2", new UserElement(
				new NewDispatcher(SetNumeric),
				new NewFetcher(GetNumeric),
				new string[] { "ptp.default.priority_2" },
				new Control[] { nudGrandMasterPriority2, lGrandMasterPriority2 }));

			// Forced slave, unicast slave and G8275 use dispatchers that call
			// update_field_visibility after setting the box, because other fields depend on them.
			MyStaticElements.Add("cbForcedSlave", new UserElement(
				new NewDispatcher(SetForcedSlave),
				new NewFetcher(GetBool),
				new string[] { "ptp.default.slave_only" },
				new Control[] { cbForcedSlave }));

			MyStaticElements.Add("cbForcedMaster", new UserElement(
				new NewDispatcher(SetBool),
				new NewFetcher(GetBool),
				new string[] { "ptp.default.master_only" },
				new Control[] { cbForcedMaster }));

			MyStaticElements.Add("lcbAnnounceInterval", new UserElement(
				new NewDispatcher(SetLogComboBox),
				new NewFetcher(GetLogComboBox),
				new string[] { "ptp.port.log_announce_interval.1" },
				new Control[] { lcbAnnounceInterval, lAnnounceInterval }));

			MyStaticElements.Add("lcbSyncInterval", new UserElement(
				new NewDispatcher(SetLogComboBox),
				new NewFetcher(GetLogComboBox),
				new string[] { "ptp.port.log_sync_interval.1" },
				new Control[] { lcbSyncInterval, lSyncInterval }));

			MyStaticElements.Add("lcbDelayRequestInterval", new UserElement(
				new NewDispatcher(SetLogComboBox),
				new NewFetcher(GetLogComboBox),
				new string[] { "ptp.port.log_pdelay_req_interval.1" },
				new Control[] { lcbDelayRequestInterval, lDelayRequestInterval }));

			MyStaticElements.Add("lcbAdvertisedDelayRequestInterval", new UserElement(
				new NewDispatcher(SetLogComboBox),
				new NewFetcher(GetLogComboBox),
				new string[] { "ptp.port.advertised_log_delay_req_interval.1" },
				new Control[] { lcbAdvertisedDelayRequestInterval }));

			MyStaticElements.Add("udMaxMasterClass", new UserElement(
				new NewDispatcher(SetNumeric),
				new NewFetcher(GetNumeric),
				new string[] { "ptp.default.maximum_master_clock_class" },
				new Control[] { udMaxMasterClass, lMaxMasterClass }));

			// Fixed and asymmetric path delays are held on the unit as big-endian fixed-point
			// bytes, so they use the PTPTimeInterval converters rather than plain numeric ones.
			MyStaticElements.Add("udFixedDelayP1", new UserElement(
				new NewDispatcher(SetPTPTimeInterval),
				new NewFetcher(GetPTPTimeInterval),
				new string[] { "ptp.port.fixed_path_delay.1" },
				new Control[] { udFixedDelayP1 }));

			MyStaticElements.Add("udFixedDelayP2", new UserElement(
				new NewDispatcher(SetPTPTimeInterval),
				new NewFetcher(GetPTPTimeInterval),
				new string[] { "ptp.port.fixed_path_delay.2" },
				new Control[] { udFixedDelayP2, lFixedDelayP2 }));

			MyStaticElements.Add("udAsymmetricDelayP1", new UserElement(
				new NewDispatcher(SetPTPTimeInterval),
				new NewFetcher(GetPTPTimeInterval),
				new string[] { "ptp.port.delay_asymmetry.1" },
				new Control[] { udAsymmetricDelayP1, lAsymmetricDelay }));

			MyStaticElements.Add("udAsymmetricDelayP2", new UserElement(
				new NewDispatcher(SetPTPTimeInterval),
				new NewFetcher(GetPTPTimeInterval),
				new string[] { "ptp.port.delay_asymmetry.2" },
				new Control[] { udAsymmetricDelayP2, lAsymmetricDelayP2 }));



			// The unicast slave box binds to ptp.g8265.enable when the unit exposes it and to
			// ptp.telecom_slave otherwise; both registrations use the same key, so only one ever
			// exists.
			if (config.Accessable("ptp.g8265.enable"))
			{
				MyStaticElements.Add("cbUnicastSlave", new UserElement(
					new NewDispatcher(SetUnicastSlave),
					new NewFetcher(GetBool),
					new string[] { "ptp.g8265.enable" },
					new Control[] { cbUnicastSlave }));
			}
			else
			{
				MyStaticElements.Add("cbUnicastSlave", new UserElement(
					new NewDispatcher(SetUnicastSlave),
					new NewFetcher(GetBool),
					new string[] { "ptp.telecom_slave" },
					new Control[] { cbUnicastSlave }));
			}

			MyStaticElements.Add("cbUtilityProfileRules", new UserElement(
				new NewDispatcher(SetBool),
				new NewFetcher(GetBool),
				new string[] { "ptp.61850_9_3.clock_classes" },
				new Control[] { cbUtilityProfileRules }));

			MyStaticElements.Add("cbG8275", new UserElement(
				 new NewDispatcher(SetG8275Enable),
				 new NewFetcher(GetBool),
				 new string[] { "ptp.g8275.enable" },
				 new Control[] { cbG8275 }));
		}

		/// <summary>
		/// Loads a combo index and clamps it to the last item, so a stored 255 with three items
		/// selects index 2; any failure, such as a missing value or wrong control type, is
		/// swallowed and the combo is left as it was.
		/// </summary>
		private void SetProfile(UserElement me, KAV.KavSet NewData, bool UpdateOnly)
		{
			KAV.KavElement value;
			if (NewData.TryGetValue(me.VariableNames.First(), out value))
			{
				try
				{
					int index = value.Int32;
					ComboBox cb = (ComboBox)me.Controls.First();
					if (index >= cb.Items.Count)
						index = cb.Items.Count - 1;
					if (!UpdateOnly)
						me.OldValue = cb.Items[index].ToString();
					cb.SelectedIndex = index;
					MyChangeFunct(me.GetVariableNames, me.OldValue, cb.Text);
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Reverse of the mapping above: no selection or the last item is written as 0xFF (255),
		/// and any other index is written unchanged, e.g. index 1 gives 1.
		/// </summary>
		private void GetProfile(UserElement me, KAV.KavSet data, bool FetchAll)
		{
			ComboBox cb = (ComboBox)me.Controls.First();
			if (FetchAll || (me.OldValue != null && me.OldValue != cb.Text))
			{
				int index = cb.SelectedIndex;

				if (index < 0 || index == cb.Items.Count - 1)
					index = 0xFF;

				data.Set(me.VariableNames.First(), index);
			}
		}

		/// <summary>
		/// Sets the min and max of the four log-interval combos from the protocol version and the
		/// unicast flag in data, calling SetLogRange only when the current limits differ.
		/// </summary>
		public void UpdateRangesFromConfig(KAV.KavSet data)
		{
			if (!isV1)
			{
				KAV.KavElement value;
				// The g8265 flag is preferred; when it is absent the telecom_slave flag is used.
				// If unicast is on, the advertised delay interval may go down to -7, otherwise
				// down to -3, with 5 as the top in both cases.
				if (data.TryGetValue("ptp.g8265.enable", out value) || data.TryGetValue("ptp.telecom_slave", out value))
				{
					if (value.Bool)
					{
						// Only Minimum is compared here, since the maximum is 5 in every branch.
						if (lcbAdvertisedDelayRequestInterval.Minimum != -7)
						{
							lcbAdvertisedDelayRequestInterval.SetLogRange(-7, 5, false);
						}
					}
					else
					{
						if (lcbAdvertisedDelayRequestInterval.Minimum != -3)
						{
							lcbAdvertisedDelayRequestInterval.SetLogRange(-3, 5, false);
						}
					}
				}
				else
				{
					if (lcbAdvertisedDelayRequestInterval.Minimum != -3)
					{
						lcbAdvertisedDelayRequestInterval.SetLogRange(-3, 5, false);
					}
				}
			}
			else if (lcbAdvertisedDelayRequestInterval.Minimum != -3)
			{
				lcbAdvertisedDelayRequestInterval.SetLogRange(-3, 5, false);
			}

			// Version 1 uses narrower ranges: announce 0..3, sync -4..1, delay -3..5; later
			// versions use announce -3..4, sync -7..4, delay -7..4.
			if (isV1)
			{
				if (lcbAnnounceInterval.Minimum != 0 || lcbAnnounceInterval.Maximum != 3)
				{
					lcbAnnounceInterval.SetLogRange(0, 3, false);
				}
				if (lcbSyncInterval.Minimum != -4 || lcbSyncInterval.Maximum != 1)
				{
					lcbSyncInterval.SetLogRange(-4, 1, false);
				}
				if (lcbDelayRequestInterval.Minimum != -3 || lcbDelayRequestInterval.Maximum != 5)
				{
					lcbDelayRequestInterval.SetLogRange(-3, 5, false);
				}
			}
			else
			{
				if (lcbAnnounceInterval.Minimum != -3 || lcbAnnounceInterval.Maximum != 4)
				{
					lcbAnnounceInterval.SetLogRange(-3, 4, false);
				}
				if (lcbSyncInterval.Minimum != -7 || lcbSyncInterval.Maximum != 4)
				{
					lcbSyncInterval.SetLogRange(-7, 4, false);
				}
				if (lcbDelayRequestInterval.Minimum != -7 || lcbDelayRequestInterval.Maximum != 4)
				{
					lcbDelayRequestInterval.SetLogRange(-7, 4, false);
				}
			}
		}

		/// <summary>
		/// Ranges are set before the values are loaded so that each loaded value fits the combo's
		/// range; visibility is then worked out once from the full set instead of after each
		/// dispatcher.
		/// </summary>
		public override void SetStaticValues(KAV.KavSet NewData, bool UpdateOnly)
		{
			UpdateRangesFromConfig(NewData);

			ignoreChange = true;
			base.SetStaticValues(NewData, UpdateOnly);
			ignoreChange = false;

			update_field_visibility();
		}

		/// <summary>
		/// Derives labels, visibility and enabled state from the current checkboxes and delay
		/// mechanism, and keeps the unicast snapshot in step; it must tolerate repeated calls
		/// because it can be reached from several handlers in one user action.
		/// </summary>
		private void update_field_visibility()
		{
			if (ignoreChange)
				return;

			if (clockInfo.device == ClockConnectionInfo.ModelType.PTP_TRANSLATOR || clockInfo.device == ClockConnectionInfo.ModelType.PRPTP)
			{
				masterAvailable = false;
			}

			// Bodge to make the fields more dynamic
			if (cbUnicastSlave.Checked)
			{
				if (!g8265Store.full)
				{
					g8265Store.full = true;
					g8265Store.slave = cbForcedSlave.Checked;
					g8265Store.master = cbForcedMaster.Checked;
					g8265Store.mechansism = cbDelayMechanism.SelectedIndex;
					g8265Store.transport = cbNetworkProtocol.SelectedIndex;

					cbDelayMechanism.SelectedIndex = 0;
					cbNetworkProtocol.SelectedIndex = 1;
				}
			}
			else
			{
				if (g8265Store.full)
				{
					g8265Store.full = false;
					cbForcedSlave.Checked = g8265Store.slave;
					cbForcedMaster.Checked = g8265Store.master;
					cbDelayMechanism.SelectedIndex = g8265Store.mechansism;
					cbNetworkProtocol.SelectedIndex = g8265Store.transport;
				}
			}

			// The sync interval is hidden only for a plain forced slave; a unicast slave still
			// requests a sync rate.
			lcbSyncInterval.Visible = !cbForcedSlave.Checked || cbUnicastSlave.Checked;
			lSyncInterval.Visible = !cbForcedSlave.Checked || cbUnicastSlave.Checked;
			string announce = ResHelpers.R.S("net_ptp.config.announce_interval.label.normal", "Announce interval");
			if (cbForcedSlave.Checked)
			{
				announce = ResHelpers.R.S("net_ptp.config.announce_interval.label.forced_slave", "Master announce interval");
			}

			// The advertised delay range follows the unicast box: -7..5 when checked, -3..5
			// otherwise. The current value is read before SetLogRange and written back after it,
			// so the setting is kept if it still fits the new range.
			int minrange = lcbAdvertisedDelayRequestInterval.Minimum;

			int curMin;
			int curMax;

			if (cbUnicastSlave.Checked)
			{
				lSyncInterval.Text = ResHelpers.R.S("net_ptp.config.label.sync_interval.unicast_slave", "Request sync interval");
				announce = ResHelpers.R.S("net_ptp.config.label.announce_interval.unicast_slave", "Request announce interval");
				curMin = -7;
				curMax = 5;
			}
			else
			{
				lSyncInterval.Text = ResHelpers.R.S("net_ptp.config.label.sync_interval.normal", "Sync interval");
				curMin = -3;
				curMax = 5;
			}

			if (curMin != minrange)
			{
				var val = lcbAdvertisedDelayRequestInterval.Value;

				lcbAdvertisedDelayRequestInterval.SetLogRange(curMin, curMax, false);
				lcbAdvertisedDelayRequestInterval.Value = val;
			}

			lAnnounceInterval.Text = announce;

			// Index 0 is treated as end-to-end, 1 as peer-to-peer and anything else as fixed
			// delay, matching the label keys used in each branch.
			if (cbDelayMechanism.SelectedIndex == 0)
			{
				if (cbUnicastSlave.Checked)
				{
					lDelayRequestInterval.Text = ResHelpers.R.S("net_ptp.config.label.delay_interval.unicast_slave", "Request delay interval");
				}
				else
				{
					lDelayRequestInterval.Text = ResHelpers.R.S("net_ptp.config.label.delay_interval.e2e", "Advertised delay interval");
				}

				panelFixedDelay.Visible = false;

				// After version 1, end-to-end shows the advertised interval (hidden for a forced
				// slave that is not unicast) and never the delay request combo; version 1 shows
				// the delay request combo unless forced slave is set.
				if (!isV1)
				{
					if (cbForcedSlave.Checked && !cbUnicastSlave.Checked)
					{
						lcbAdvertisedDelayRequestInterval.Visible = false;
						lDelayRequestInterval.Visible = false;
					}
					else
					{
						lcbAdvertisedDelayRequestInterval.Visible = true;
						lDelayRequestInterval.Visible = true;
					}
					lcbDelayRequestInterval.Visible = false;
				}
				else if (cbForcedSlave.Checked)
				{
					lcbDelayRequestInterval.Visible = false;
					lDelayRequestInterval.Visible = false;
				}
				else
				{
					lcbDelayRequestInterval.Visible = true;
					lDelayRequestInterval.Visible = true;
				}
			}
			else if (cbDelayMechanism.SelectedIndex == 1)
			{
				lDelayRequestInterval.Text = ResHelpers.R.S("net_ptp.config.label.delay_interval.p2p", "PDelay request interval");
				lcbAdvertisedDelayRequestInterval.Visible = false;
				panelFixedDelay.Visible = false;
				lcbDelayRequestInterval.Visible = true;
				lDelayRequestInterval.Visible = true;
			}
			else
			{
				lDelayRequestInterval.Text = ResHelpers.R.S("net_ptp.config.label.delay_interval.fixed", "Fixed Path Delay (nS)");
				lcbAdvertisedDelayRequestInterval.Visible = false;
				lcbDelayRequestInterval.Visible = false;
				panelFixedDelay.Visible = true;
				lDelayRequestInterval.Visible = true;
			}

			// In unicast slave mode the mechanism and transport are locked to the values forced
			// above.
			cbDelayMechanism.Enabled = !cbUnicastSlave.Checked;
			cbNetworkProtocol.Enabled = !cbUnicastSlave.Checked;

			// Without master capability or in unicast mode the unit is a slave only, so forced
			// slave is checked and both boxes are disabled; otherwise forced master is blocked
			// while G8275 is on.
			if (masterAvailable && !cbUnicastSlave.Checked)
			{
				cbForcedSlave.Enabled = true;
				cbForcedMaster.Enabled = !cbG8275.Checked;
			}
			else
			{
				cbForcedSlave.Enabled = false;
				cbForcedMaster.Enabled = false;
				cbForcedSlave.Checked = true;
			}

			// Walks up the parent chain to the nearest PtpTab, if any, and passes it the unicast
			// and G8275 states.
			Control parent = this.Parent;
			while (parent != null && !(parent is PtpTab))
			{
				parent = parent.Parent;
			}

			if (parent is PtpTab)
			{
				PtpTab p = (PtpTab)parent;
				p.SetUnicastSlave(cbUnicastSlave.Checked);
				p.SetG8275(cbG8275.Checked);
			}
		}

		/// <summary>
		/// Decodes a big-endian byte array into a long and divides by 65536. For example bytes 00
		/// 00 00 00 00 01 80 00 give 0x18000 = 98304, and 98304 / 65536 = 1.5. The result is
		/// clamped to the control's limits before it is shown.
		/// </summary>
		internal void SetPTPTimeInterval(UserElement me, KAV.KavSet NewData, bool UpdateOnly)
		{
			KAV.KavElement value;
			if (NewData.TryGetValue(me.VariableNames.First(), out value))
			{
				try
				{
					var data = value.ByteArray;

					long f = 0;
					foreach (var b in data)
					{
						f <<= 8;
						f += b;
					}

					decimal val = f;
					val /= 65536;

					var con = ((NumericUpDown)me.Controls.First());

					if (val < con.Minimum)
						val = con.Minimum;
					else if (val > con.Maximum)
						val = con.Maximum;

					if (!UpdateOnly)
						me.OldValue = val.ToString();

					con.Value = val;

					MyChangeFunct(me.GetVariableNames, me.OldValue, con.Value.ToString());
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Encodes the control value as value × 65536, truncated toward zero, in 8 big-endian
		/// bytes. For example 1.5 gives 98304, stored as 00 00 00 00 00 01 80 00, and 0.01 gives
		/// 655.36, truncated to 655.
		/// </summary>
		internal void GetPTPTimeInterval(UserElement me, KAV.KavSet data, bool FetchAll)
		{
			//New data to write?
			NumericUpDown nm = (NumericUpDown)me.Controls.First();
			if (FetchAll || (me.OldValue != null && me.OldValue != nm.Value.ToString()))
			{
				long f = (long)(nm.Value * 65536);

				byte[] bytes = new byte[8];
				for (int i = 7; i >= 0; i--)
				{
					bytes[i] = (byte)(f & 0xFF);
					f >>= 8;
				}

				data.Set(me.VariableNames.First(), bytes);
			}
		}

		/// <summary>
		/// This and the next two dispatchers set the box like a plain bool and then reapply the
		/// visibility rules; during SetStaticValues that second step returns early because of
		/// ignoreChange.
		/// </summary>
		private void SetForcedSlave(UserElement me, KAV.KavSet NewData, bool UpdateOnly)
		{
			SetBool(me, NewData, UpdateOnly);

			update_field_visibility();
		}

		private void SetG8275Enable(UserElement me, KAV.KavSet NewData, bool UpdateOnly)
		{
			SetBool(me, NewData, UpdateOnly);

			update_field_visibility();
		}

		private void SetUnicastSlave(UserElement me, KAV.KavSet NewData, bool UpdateOnly)
		{
			SetBool(me, NewData, UpdateOnly);

			update_field_visibility();
		}

		/// <summary>
		/// The index-changed handler is also called directly, because assigning an unchanged
		/// SelectedIndex raises no event and the mechanism-specific base handling would otherwise
		/// be skipped.
		/// </summary>
		private void SetP2pE2eComboBool(UserElement me, KAV.KavSet NewData, bool UpdateOnly)
		{
			SetPtpComboBool(me, NewData, UpdateOnly);
			cbDelayMechSelectedIndexChanged(me.Controls.First(), null);
		}
		/// <summary>
		/// The stored value is 1-based, e.g. 2 selects index 1. A value that is out of range throws
		/// in the Items lookup and is swallowed, leaving the selection unchanged.
		/// </summary>
		private void SetPtpComboBool(UserElement me, KAV.KavSet NewData, bool UpdateOnly)
		{
			KAV.KavElement value;
			if (NewData.TryGetValue(me.VariableNames.First(), out value))
			{
				try
				{
					int val = value.Int32 - 1;
					var cb = (ComboBox)me.Controls.First();

					if (!UpdateOnly)
						me.OldValue = cb.Items[val].ToString();

					cb.SelectedIndex = val;
					MyChangeFunct(me.GetVariableNames, me.OldValue, me.OldValue);
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Writes SelectedIndex + 1, the reverse of the dispatcher above, only when fetching
		/// everything or when the text differs from the loaded value; with nothing selected, false
		/// is written under the combo's name and only on a full fetch.
		/// </summary>
		internal void GetPtpComboBool(UserElement me, KAV.KavSet data, bool FetchAll)
		{
			//New data to write?
			ComboBox cb = (ComboBox)me.Controls.First();
			if (cb.SelectedIndex == -1)
			{
				if (FetchAll)
				{
					//none are selected, assume false
					data.Set(cb.Name, false);
				}
			}
			else if (FetchAll || (me.OldValue != null && me.OldValue != cb.Text))
			{
				int val = cb.SelectedIndex + 1;
				data.Set(me.VariableNames.First(), val);
			}
		}

		/// <summary>
		/// The delay request range starts at the sync interval, e.g. a sync of -4 makes the range
		/// -4..5; the delay value is read first and written back after the range change.
		/// </summary>
		private void lcbSyncInterval_SelectedIndexChanged(object sender, EventArgs e)
		{
			base.cbSelectedIndexChanged(sender, e);
			var lcb = (ValvaVia.Controls.LogComboBox)sender;
			if (lcb.Visible)
			{
				var val = Math.Max(-7, lcb.Value);

				var pdelay = lcbDelayRequestInterval.Value;
				lcbDelayRequestInterval.SetLogRange(val, 5, false);
				lcbDelayRequestInterval.Value = pdelay;
			}
		}

		/// <summary>
		/// Forced master and forced slave exclude each other: checking either one unchecks the
		/// other.
		/// </summary>
		private void cbForcedMaster_CheckedChanged(object sender, EventArgs e)
		{
			base.cbCheckedChanged(sender, e);

			if (((CheckBox)sender).Checked)
				cbForcedSlave.Checked = false;
		}

		private void cbForcedSlave_CheckedChanged(object sender, EventArgs e)
		{
			base.cbCheckedChanged(sender, e);

			if (((CheckBox)sender).Checked)
				cbForcedMaster.Checked = false;

			update_field_visibility();

			KAV.KavElement value;
			// While the tool configuration is not locked, the slave_only entry for this sub-device
			// is updated in step with the box.
			if (!toolConfig.Locked)
			{
				if (toolConfig.TryGetValue(new Comms.ObjectName("ptp.default.slave_only", SubDeviceIndex).Full, out value))
				{
					value.Bool = cbForcedSlave.Checked;
				}
			}
		}

		/// <summary>
		/// Unicast slave and G8275 exclude each other; ignoreChange stops the nested handler from
		/// recomputing visibility, so it runs only once, after the cascade.
		/// </summary>
		private void cbUnicastSlave_CheckedChanged(object sender, EventArgs e)
		{
			base.cbCheckedChanged(sender, e);


			if (((CheckBox)sender).Checked)
			{
				ignoreChange = true;
				cbG8275.Checked = false;
				ignoreChange = false;
			}

			update_field_visibility();
		}

		/// <summary>
		/// Checking G8275 clears both unicast slave and forced master, again with recomputation
		/// postponed until both are cleared.
		/// </summary>
		private void cbG8275_CheckedChanged(object sender, EventArgs e)
		{
			base.cbCheckedChanged(sender, e);

			if (((CheckBox)sender).Checked)
			{
				ignoreChange = true;
				cbUnicastSlave.Checked = false;
				cbForcedMaster.Checked = false;
				ignoreChange = false;
			}

			update_field_visibility();
		}

		/// <summary>
		/// Visibility is updated before the base handler runs, so the layout for the new mechanism
		/// is in place when the change is reported.
		/// </summary>
		private void cbDelayMechSelectedIndexChanged(object sender, EventArgs e)
		{
			update_field_visibility();
			base.cbSelectedIndexChanged(sender, e);
		}

		//Overridden methods
		internal override void cbGrouped_CheckedChanged(object sender, EventArgs e)
		{
			base.cbGrouped_CheckedChanged(sender, e);
		}

		internal override void cbSelectedIndexChanged(object sender, EventArgs e)
		{
			base.cbSelectedIndexChanged(sender, e);
		}
		internal override void nudValueChanged(object sender, EventArgs e)
		{
			base.nudValueChanged(sender, e);
		}

		/// <summary>
		/// Applies a named preset to the controls; an unknown name changes nothing. Clearing
		/// g8265Store.full before unchecking unicast slave stops the saved snapshot from
		/// overwriting the preset's mechanism and transport.
		/// </summary>
		public void SetProfile(string profile)
		{
			switch (profile)
			{
				case "default_e2e":
					cbNetworkProtocol.SelectedIndex = 1;
					cbOperatingMode.SelectedIndex = 0;
					cbDelayMechanism.SelectedIndex = 0;
					nudGrandMasterPriority1.Value = 128;
					nudGrandMasterPriority2.Value = 128;
					nudDefaultDomain.Value = 0;
					lcbDelayRequestInterval.Value = 0;
					lcbAnnounceInterval.Value = 1;
					lcbSyncInterval.Value = 0;
					lcbAdvertisedDelayRequestInterval.Value = 1;
					g8265Store.full = false;
					cbForcedSlave.Checked = false;
					cbG8275.Checked = false;
					cbUnicastSlave.Checked = false;
					cbUtilityProfileRules.Checked = false;
					break;
				case "default_p2p":
					cbNetworkProtocol.SelectedIndex = 1;
					cbOperatingMode.SelectedIndex = 0;
					cbDelayMechanism.SelectedIndex = 1;
					nudGrandMasterPriority1.Value = 128;
					nudGrandMasterPriority2.Value = 128;
					nudDefaultDomain.Value = 0;
					lcbDelayRequestInterval.Value = 0;
					lcbAnnounceInterval.Value = 1;
					lcbSyncInterval.Value = 0;
					lcbAdvertisedDelayRequestInterval.Value = 1;
					g8265Store.full = false;
					cbForcedSlave.Checked = false;
					cbG8275.Checked = false;
					cbUnicastSlave.Checked = false;
					cbUtilityProfileRules.Checked = false;
					break;
				// Forced slave is cleared only when its box is enabled. The unit's version is then
				// read from the first three characters of system.version, e.g. "1.9" gives 1.9; a
				// value of 2.04 or less forces slave mode, and a forced slave gets both priorities
				// set to 255.
				case "c37238_2011":
					{
						cbNetworkProtocol.SelectedIndex = 0;
						cbOperatingMode.SelectedIndex = 0;
						cbDelayMechanism.SelectedIndex = 1;

						if (cbForcedSlave.Enabled)
							cbForcedSlave.Checked = false;

						KAV.KavElement version;
						if (toolConfig.TryGetValue("system.version", out version))
						{
							if (Convert.ToDouble(version.String.Substring(0, 3), CultureInfo.InvariantCulture) <= 2.04)
							{
								cbForcedSlave.Checked = true;
							}
						}
						if (cbForcedSlave.Checked)
						{
							nudGrandMasterPriority1.Value = 255;
							nudGrandMasterPriority2.Value = 255;
						}
						else
						{
							nudGrandMasterPriority1.Value = 128;
							nudGrandMasterPriority2.Value = 128;
						}
						nudDefaultDomain.Value = 0;
						lcbDelayRequestInterval.Value = 0;
						lcbAnnounceInterval.Value = 0;
						lcbSyncInterval.Value = 0;
						lcbAdvertisedDelayRequestInterval.Value = 1;
						g8265Store.full = false;
						cbG8275.Checked = false;
						cbUnicastSlave.Checked = false;
						cbUtilityProfileRules.Checked = false;
					}
					break;
				case "c37238_2017":
					cbNetworkProtocol.SelectedIndex = 0;
					cbOperatingMode.SelectedIndex = 0;
					cbDelayMechanism.SelectedIndex = 1;
					if (cbForcedSlave.Enabled)
						cbForcedSlave.Checked = false;
					if (cbForcedSlave.Checked)
					{
						nudGrandMasterPriority1.Value = 255;
						nudGrandMasterPriority2.Value = 255;
					}
					else
					{
						nudGrandMasterPriority1.Value = 128;
						nudGrandMasterPriority2.Value = 128;
					}
					nudDefaultDomain.Value = 254;
					lcbDelayRequestInterval.Value = 0;
					lcbAnnounceInterval.Value = 0;
					lcbSyncInterval.Value = 0;
					lcbAdvertisedDelayRequestInterval.Value = 1;
					g8265Store.full = false;
					cbG8275.Checked = false;
					cbUnicastSlave.Checked = false;
					cbUtilityProfileRules.Checked = false;
					break;
				// The priorities are chosen from the forced slave state before it is cleared at
				// the end of this case.
				case "61850-9-3":
					cbNetworkProtocol.SelectedIndex = 0;
					cbOperatingMode.SelectedIndex = 0;
					cbDelayMechanism.SelectedIndex = 1;
					if (cbForcedSlave.Enabled)
						cbForcedSlave.Checked = false;
					if (cbForcedSlave.Checked)
					{
						nudGrandMasterPriority1.Value = 255;
						nudGrandMasterPriority2.Value = 255;
					}
					else
					{
						nudGrandMasterPriority1.Value = 128;
						nudGrandMasterPriority2.Value = 128;
					}
					nudDefaultDomain.Value = 93;
					lcbDelayRequestInterval.Value = 0;
					lcbAnnounceInterval.Value = 0;
					lcbSyncInterval.Value = 0;
					lcbAdvertisedDelayRequestInterval.Value = 1;
					g8265Store.full = false;
					cbForcedSlave.Checked = false;
					cbG8275.Checked = false;
					cbUnicastSlave.Checked = false;
					cbUtilityProfileRules.Checked = true;
					break;
				// The telecom preset does not clear full; checking unicast slave last makes
				// update_field_visibility take a snapshot of these preset values, if none is held,
				// and force the mechanism to 0 and the transport to 1.
				case "telecom":
					cbNetworkProtocol.SelectedIndex = 1;
					cbOperatingMode.SelectedIndex = 0;
					cbDelayMechanism.SelectedIndex = 0;
					nudGrandMasterPriority1.Value = 128;
					nudGrandMasterPriority2.Value = 128;
					nudDefaultDomain.Value = 0;
					lcbDelayRequestInterval.Value = 0;
					lcbAnnounceInterval.Value = 0;
					lcbSyncInterval.Value = 0;
					lcbAdvertisedDelayRequestInterval.Value = 1;
					cbForcedSlave.Checked = true;
					cbG8275.Checked = false;
					cbUnicastSlave.Checked = true;
					cbUtilityProfileRules.Checked = false;
					break;
				// Checking G8275 runs its handler, which also clears unicast slave and forced
				// master.
				case "g8275.1":
					cbNetworkProtocol.SelectedIndex = 0;
					cbOperatingMode.SelectedIndex = 0;
					cbDelayMechanism.SelectedIndex = 0;
					nudGrandMasterPriority1.Value = 128;
					nudGrandMasterPriority2.Value = 128;
					nudDefaultDomain.Value = 24;
					lcbAnnounceInterval.Value = -3;
					lcbSyncInterval.Value = -4;
					lcbAdvertisedDelayRequestInterval.Value = -4;
					lcbDelayRequestInterval.Value = -4;
					g8265Store.full = false;
					if (cbForcedSlave.Enabled)
						cbForcedSlave.Checked = false;
					cbG8275.Checked = true;
					cbUnicastSlave.Checked = false;
					cbUtilityProfileRules.Checked = false;
					break;
			}
		}
		private void cbUtilityProfileRules_CheckedChanged(object sender, EventArgs e)
		{
			base.cbCheckedChanged(sender, e);
		}

		/// <summary>
		/// Disposes the container of designer components, if one was created, before the base class
		/// disposes the controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Builds the control tree and binds each control to a handler; most go to the shared base
		/// handlers, while sync interval, delay mechanism and the four mode checkboxes use the
		/// handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(PtpPanelConfig));
			this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panelFixedDelay = new System.Windows.Forms.Panel();
			this.flowLayoutFixedDelay = new System.Windows.Forms.FlowLayoutPanel();
			this.udFixedDelayP1 = new Solrenor.Controls.CustomNumericUpDown();
			this.lFixedDelayP2 = new System.Windows.Forms.Label();
			this.udFixedDelayP2 = new Solrenor.Controls.CustomNumericUpDown();
			this.lcbDelayRequestInterval = new ValvaVia.Controls.LogComboBox();
			this.lcbAdvertisedDelayRequestInterval = new ValvaVia.Controls.LogComboBox();
			this.lNetworkProtocol = new System.Windows.Forms.Label();
			this.lOperatingMode = new System.Windows.Forms.Label();
			this.lDelayMechanism = new System.Windows.Forms.Label();
			this.lGrandMasterPriority1 = new System.Windows.Forms.Label();
			this.flowLayoutGMPriority = new System.Windows.Forms.FlowLayoutPanel();
			this.nudGrandMasterPriority1 = new Solrenor.Controls.CustomNumericUpDown();
			this.lGrandMasterPriority2 = new System.Windows.Forms.Label();
			this.nudGrandMasterPriority2 = new Solrenor.Controls.CustomNumericUpDown();
			this.lDefaultDomain = new System.Windows.Forms.Label();
			this.nudDefaultDomain = new Solrenor.Controls.CustomNumericUpDown();
			this.lAsymmetricDelay = new System.Windows.Forms.Label();
			this.flowLayoutAsymmetricDelay = new System.Windows.Forms.FlowLayoutPanel();
			this.udAsymmetricDelayP1 = new Solrenor.Controls.CustomNumericUpDown();
			this.lAsymmetricDelayP2 = new System.Windows.Forms.Label();
			this.udAsymmetricDelayP2 = new Solrenor.Controls.CustomNumericUpDown();
			this.lDelayRequestInterval = new System.Windows.Forms.Label();
			this.lAnnounceInterval = new System.Windows.Forms.Label();
			this.lSyncInterval = new System.Windows.Forms.Label();
			this.cbForcedSlave = new System.Windows.Forms.CheckBox();
			this.cbForcedMaster = new System.Windows.Forms.CheckBox();
			this.cbUnicastSlave = new System.Windows.Forms.CheckBox();
			this.cbG8275 = new System.Windows.Forms.CheckBox();
			this.lMaxMasterClass = new System.Windows.Forms.Label();
			this.udMaxMasterClass = new Solrenor.Controls.CustomNumericUpDown();
			this.lcbAnnounceInterval = new ValvaVia.Controls.LogComboBox();
			this.lcbSyncInterval = new ValvaVia.Controls.LogComboBox();
			this.cbDelayMechanism = new System.Windows.Forms.ComboBox();
			this.cbOperatingMode = new System.Windows.Forms.ComboBox();
			this.cbNetworkProtocol = new System.Windows.Forms.ComboBox();
			this.cbUtilityProfileRules = new System.Windows.Forms.CheckBox();
			this.tableLayoutMain.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.panelFixedDelay.SuspendLayout();
			this.flowLayoutFixedDelay.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udFixedDelayP1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udFixedDelayP2)).BeginInit();
			this.flowLayoutGMPriority.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudGrandMasterPriority1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudGrandMasterPriority2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDefaultDomain)).BeginInit();
			this.flowLayoutAsymmetricDelay.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udAsymmetricDelayP1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udAsymmetricDelayP2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udMaxMasterClass)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutMain
			// 
			resources.ApplyResources(this.tableLayoutMain, "tableLayoutMain");
			this.tableLayoutMain.Controls.Add(this.tableLayoutPanel1, 2, 7);
			this.tableLayoutMain.Controls.Add(this.lNetworkProtocol, 1, 1);
			this.tableLayoutMain.Controls.Add(this.lOperatingMode, 1, 2);
			this.tableLayoutMain.Controls.Add(this.lDelayMechanism, 1, 3);
			this.tableLayoutMain.Controls.Add(this.lGrandMasterPriority1, 1, 4);
			this.tableLayoutMain.Controls.Add(this.flowLayoutGMPriority, 2, 4);
			this.tableLayoutMain.Controls.Add(this.lDefaultDomain, 1, 5);
			this.tableLayoutMain.Controls.Add(this.nudDefaultDomain, 2, 5);
			this.tableLayoutMain.Controls.Add(this.lAsymmetricDelay, 1, 6);
			this.tableLayoutMain.Controls.Add(this.flowLayoutAsymmetricDelay, 2, 6);
			this.tableLayoutMain.Controls.Add(this.lDelayRequestInterval, 1, 7);
			this.tableLayoutMain.Controls.Add(this.lAnnounceInterval, 1, 8);
			this.tableLayoutMain.Controls.Add(this.lSyncInterval, 1, 9);
			this.tableLayoutMain.Controls.Add(this.cbForcedSlave, 1, 10);
			this.tableLayoutMain.Controls.Add(this.cbForcedMaster, 1, 11);
			this.tableLayoutMain.Controls.Add(this.cbUnicastSlave, 1, 12);
			this.tableLayoutMain.Controls.Add(this.cbG8275, 1, 13);
			this.tableLayoutMain.Controls.Add(this.lMaxMasterClass, 1, 15);
			this.tableLayoutMain.Controls.Add(this.udMaxMasterClass, 2, 15);
			this.tableLayoutMain.Controls.Add(this.lcbAnnounceInterval, 2, 8);
			this.tableLayoutMain.Controls.Add(this.lcbSyncInterval, 2, 9);
			this.tableLayoutMain.Controls.Add(this.cbDelayMechanism, 2, 3);
			this.tableLayoutMain.Controls.Add(this.cbOperatingMode, 2, 2);
			this.tableLayoutMain.Controls.Add(this.cbNetworkProtocol, 2, 1);
			this.tableLayoutMain.Controls.Add(this.cbUtilityProfileRules, 1, 14);
			this.tableLayoutMain.Name = "tableLayoutMain";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutMain.SetColumnSpan(this.tableLayoutPanel1, 2);
			this.tableLayoutPanel1.Controls.Add(this.panelFixedDelay, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.lcbDelayRequestInterval, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.lcbAdvertisedDelayRequestInterval, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// panelFixedDelay
			// 
			resources.ApplyResources(this.panelFixedDelay, "panelFixedDelay");
			this.panelFixedDelay.Controls.Add(this.flowLayoutFixedDelay);
			this.panelFixedDelay.Name = "panelFixedDelay";
			// 
			// flowLayoutFixedDelay
			// 
			resources.ApplyResources(this.flowLayoutFixedDelay, "flowLayoutFixedDelay");
			this.flowLayoutFixedDelay.Controls.Add(this.udFixedDelayP1);
			this.flowLayoutFixedDelay.Controls.Add(this.lFixedDelayP2);
			this.flowLayoutFixedDelay.Controls.Add(this.udFixedDelayP2);
			this.flowLayoutFixedDelay.Name = "flowLayoutFixedDelay";
			// 
			// udFixedDelayP1
			// 
			resources.ApplyResources(this.udFixedDelayP1, "udFixedDelayP1");
			this.udFixedDelayP1.DecimalPlaces = 2;
			this.udFixedDelayP1.Maximum = new decimal(new int[] { 705032704, 1, 0, 0 });
			this.udFixedDelayP1.Name = "udFixedDelayP1";
			this.udFixedDelayP1.ValueChanged += new System.EventHandler(this.nudValueChanged);
			// 
			// lFixedDelayP2
			// 
			resources.ApplyResources(this.lFixedDelayP2, "lFixedDelayP2");
			this.lFixedDelayP2.Name = "lFixedDelayP2";
			// 
			// udFixedDelayP2
			// 
			resources.ApplyResources(this.udFixedDelayP2, "udFixedDelayP2");
			this.udFixedDelayP2.DecimalPlaces = 2;
			this.udFixedDelayP2.Maximum = new decimal(new int[] { 705032704, 1, 0, 0 });
			this.udFixedDelayP2.Name = "udFixedDelayP2";
			this.udFixedDelayP2.ValueChanged += new System.EventHandler(this.nudValueChanged);
			// 
			// lcbDelayRequestInterval
			// 
			this.lcbDelayRequestInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.lcbDelayRequestInterval, "lcbDelayRequestInterval");
			this.lcbDelayRequestInterval.Name = "lcbDelayRequestInterval";
			this.lcbDelayRequestInterval.Value = 127;
			this.lcbDelayRequestInterval.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
			// 
			// lcbAdvertisedDelayRequestInterval
			// 
			this.lcbAdvertisedDelayRequestInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.lcbAdvertisedDelayRequestInterval, "lcbAdvertisedDelayRequestInterval");
			this.lcbAdvertisedDelayRequestInterval.Name = "lcbAdvertisedDelayRequestInterval";
			this.lcbAdvertisedDelayRequestInterval.Value = 127;
			this.lcbAdvertisedDelayRequestInterval.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
			// 
			// lNetworkProtocol
			// 
			resources.ApplyResources(this.lNetworkProtocol, "lNetworkProtocol");
			this.lNetworkProtocol.Name = "lNetworkProtocol";
			// 
			// lOperatingMode
			// 
			resources.ApplyResources(this.lOperatingMode, "lOperatingMode");
			this.lOperatingMode.Name = "lOperatingMode";
			// 
			// lDelayMechanism
			// 
			resources.ApplyResources(this.lDelayMechanism, "lDelayMechanism");
			this.lDelayMechanism.Name = "lDelayMechanism";
			// 
			// lGrandMasterPriority1
			// 
			resources.ApplyResources(this.lGrandMasterPriority1, "lGrandMasterPriority1");
			this.lGrandMasterPriority1.Name = "lGrandMasterPriority1";
			// 
			// flowLayoutGMPriority
			// 
			resources.ApplyResources(this.flowLayoutGMPriority, "flowLayoutGMPriority");
			this.flowLayoutGMPriority.Controls.Add(this.nudGrandMasterPriority1);
			this.flowLayoutGMPriority.Controls.Add(this.lGrandMasterPriority2);
			this.flowLayoutGMPriority.Controls.Add(this.nudGrandMasterPriority2);
			this.flowLayoutGMPriority.Name = "flowLayoutGMPriority";
			// 
			// nudGrandMasterPriority1
			// 
			resources.ApplyResources(this.nudGrandMasterPriority1, "nudGrandMasterPriority1");
			this.nudGrandMasterPriority1.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.nudGrandMasterPriority1.Name = "nudGrandMasterPriority1";
			this.nudGrandMasterPriority1.ValueChanged += new System.EventHandler(this.nudValueChanged);
			// 
			// lGrandMasterPriority2
			// 
			resources.ApplyResources(this.lGrandMasterPriority2, "lGrandMasterPriority2");
			this.lGrandMasterPriority2.Name = "lGrandMasterPriority2";
			// 
			// nudGrandMasterPriority2
			// 
			resources.ApplyResources(this.nudGrandMasterPriority2, "nudGrandMasterPriority2");
			this.nudGrandMasterPriority2.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.nudGrandMasterPriority2.Name = "nudGrandMasterPriority2";
			this.nudGrandMasterPriority2.ValueChanged += new System.EventHandler(this.nudValueChanged);
			// 
			// lDefaultDomain
			// 
			resources.ApplyResources(this.lDefaultDomain, "lDefaultDomain");
			this.lDefaultDomain.Name = "lDefaultDomain";
			// 
			// nudDefaultDomain
			// 
			resources.ApplyResources(this.nudDefaultDomain, "nudDefaultDomain");
			this.nudDefaultDomain.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.nudDefaultDomain.Name = "nudDefaultDomain";
			this.nudDefaultDomain.ValueChanged += new System.EventHandler(this.nudValueChanged);
			// 
			// lAsymmetricDelay
			// 
			resources.ApplyResources(this.lAsymmetricDelay, "lAsymmetricDelay");
			this.lAsymmetricDelay.Name = "lAsymmetricDelay";
			// 
			// flowLayoutAsymmetricDelay
			// 
			resources.ApplyResources(this.flowLayoutAsymmetricDelay, "flowLayoutAsymmetricDelay");
			this.tableLayoutMain.SetColumnSpan(this.flowLayoutAsymmetricDelay, 2);
			this.flowLayoutAsymmetricDelay.Controls.Add(this.udAsymmetricDelayP1);
			this.flowLayoutAsymmetricDelay.Controls.Add(this.lAsymmetricDelayP2);
			this.flowLayoutAsymmetricDelay.Controls.Add(this.udAsymmetricDelayP2);
			this.flowLayoutAsymmetricDelay.Name = "flowLayoutAsymmetricDelay";
			// 
			// udAsymmetricDelayP1
			// 
			resources.ApplyResources(this.udAsymmetricDelayP1, "udAsymmetricDelayP1");
			this.udAsymmetricDelayP1.DecimalPlaces = 2;
			this.udAsymmetricDelayP1.Maximum = new decimal(new int[] { 705032704, 1, 0, 0 });
			this.udAsymmetricDelayP1.Minimum = new decimal(new int[] { 705032704, 1, 0, int.MinValue });
			this.udAsymmetricDelayP1.Name = "udAsymmetricDelayP1";
			this.udAsymmetricDelayP1.ValueChanged += new System.EventHandler(this.nudValueChanged);
			// 
			// lAsymmetricDelayP2
			// 
			resources.ApplyResources(this.lAsymmetricDelayP2, "lAsymmetricDelayP2");
			this.lAsymmetricDelayP2.Name = "lAsymmetricDelayP2";
			// 
			// udAsymmetricDelayP2
			// 
			resources.ApplyResources(this.udAsymmetricDelayP2, "udAsymmetricDelayP2");
			this.udAsymmetricDelayP2.DecimalPlaces = 2;
			this.udAsymmetricDelayP2.Maximum = new decimal(new int[] { 705032704, 1, 0, 0 });
			this.udAsymmetricDelayP2.Minimum = new decimal(new int[] { 705032704, 1, 0, int.MinValue });
			this.udAsymmetricDelayP2.Name = "udAsymmetricDelayP2";
			this.udAsymmetricDelayP2.ValueChanged += new System.EventHandler(this.nudValueChanged);
			// 
			// lDelayRequestInterval
			// 
			resources.ApplyResources(this.lDelayRequestInterval, "lDelayRequestInterval");
			this.lDelayRequestInterval.Name = "lDelayRequestInterval";
			// 
			// lAnnounceInterval
			// 
			resources.ApplyResources(this.lAnnounceInterval, "lAnnounceInterval");
			this.lAnnounceInterval.Name = "lAnnounceInterval";
			// 
			// lSyncInterval
			// 
			resources.ApplyResources(this.lSyncInterval, "lSyncInterval");
			this.lSyncInterval.Name = "lSyncInterval";
			// 
			// cbForcedSlave
			// 
			resources.ApplyResources(this.cbForcedSlave, "cbForcedSlave");
			this.tableLayoutMain.SetColumnSpan(this.cbForcedSlave, 2);
			this.cbForcedSlave.Name = "cbForcedSlave";
			this.cbForcedSlave.CheckedChanged += new System.EventHandler(this.cbForcedSlave_CheckedChanged);
			// 
			// cbForcedMaster
			// 
			resources.ApplyResources(this.cbForcedMaster, "cbForcedMaster");
			this.tableLayoutMain.SetColumnSpan(this.cbForcedMaster, 2);
			this.cbForcedMaster.Name = "cbForcedMaster";
			this.cbForcedMaster.CheckedChanged += new System.EventHandler(this.cbForcedMaster_CheckedChanged);
			// 
			// cbUnicastSlave
			// 
			resources.ApplyResources(this.cbUnicastSlave, "cbUnicastSlave");
			this.tableLayoutMain.SetColumnSpan(this.cbUnicastSlave, 2);
			this.cbUnicastSlave.Name = "cbUnicastSlave";
			this.cbUnicastSlave.CheckedChanged += new System.EventHandler(this.cbUnicastSlave_CheckedChanged);
			// 
			// cbG8275
			// 
			resources.ApplyResources(this.cbG8275, "cbG8275");
			this.tableLayoutMain.SetColumnSpan(this.cbG8275, 2);
			this.cbG8275.Name = "cbG8275";
			this.cbG8275.UseVisualStyleBackColor = true;
			this.cbG8275.CheckedChanged += new System.EventHandler(this.cbG8275_CheckedChanged);
			// 
			// lMaxMasterClass
			// 
			resources.ApplyResources(this.lMaxMasterClass, "lMaxMasterClass");
			this.lMaxMasterClass.Name = "lMaxMasterClass";
			// 
			// udMaxMasterClass
			// 
			resources.ApplyResources(this.udMaxMasterClass, "udMaxMasterClass");
			this.udMaxMasterClass.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.udMaxMasterClass.Name = "udMaxMasterClass";
			this.udMaxMasterClass.ValueChanged += new System.EventHandler(this.nudValueChanged);
			// 
			// lcbAnnounceInterval
			// 
			this.lcbAnnounceInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.lcbAnnounceInterval, "lcbAnnounceInterval");
			this.lcbAnnounceInterval.Name = "lcbAnnounceInterval";
			this.lcbAnnounceInterval.Value = 127;
			this.lcbAnnounceInterval.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
			// 
			// lcbSyncInterval
			// 
			this.lcbSyncInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.lcbSyncInterval, "lcbSyncInterval");
			this.lcbSyncInterval.Name = "lcbSyncInterval";
			this.lcbSyncInterval.Value = 127;
			this.lcbSyncInterval.SelectedIndexChanged += new System.EventHandler(this.lcbSyncInterval_SelectedIndexChanged);
			// 
			// cbDelayMechanism
			// 
			this.cbDelayMechanism.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDelayMechanism.Items.AddRange(new object[] {
				resources.GetString("cbDelayMechanism.Items"),
				resources.GetString("cbDelayMechanism.Items1"),
				resources.GetString("cbDelayMechanism.Items2")});
			resources.ApplyResources(this.cbDelayMechanism, "cbDelayMechanism");
			this.cbDelayMechanism.Name = "cbDelayMechanism";
			this.cbDelayMechanism.SelectedIndexChanged += new System.EventHandler(this.cbDelayMechSelectedIndexChanged);
			// 
			// cbOperatingMode
			// 
			this.cbOperatingMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbOperatingMode.Items.AddRange(new object[] {
				resources.GetString("cbOperatingMode.Items"),
				resources.GetString("cbOperatingMode.Items1")});
			resources.ApplyResources(this.cbOperatingMode, "cbOperatingMode");
			this.cbOperatingMode.Name = "cbOperatingMode";
			this.cbOperatingMode.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
			// 
			// cbNetworkProtocol
			// 
			this.cbNetworkProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbNetworkProtocol.Items.AddRange(new object[] {
				resources.GetString("cbNetworkProtocol.Items"),
				resources.GetString("cbNetworkProtocol.Items1")});
			resources.ApplyResources(this.cbNetworkProtocol, "cbNetworkProtocol");
			this.cbNetworkProtocol.Name = "cbNetworkProtocol";
			this.cbNetworkProtocol.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
			// 
			// cbUtilityProfileRules
			// 
			resources.ApplyResources(this.cbUtilityProfileRules, "cbUtilityProfileRules");
			this.tableLayoutMain.SetColumnSpan(this.cbUtilityProfileRules, 2);
			this.cbUtilityProfileRules.Name = "cbUtilityProfileRules";
			this.cbUtilityProfileRules.UseVisualStyleBackColor = true;
			this.cbUtilityProfileRules.CheckedChanged += new System.EventHandler(this.cbUtilityProfileRules_CheckedChanged);
			// 
			// PtpPanelConfig
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.tableLayoutMain);
			this.Name = "PtpPanelConfig";
			this.tableLayoutMain.ResumeLayout(false);
			this.tableLayoutMain.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panelFixedDelay.ResumeLayout(false);
			this.panelFixedDelay.PerformLayout();
			this.flowLayoutFixedDelay.ResumeLayout(false);
			this.flowLayoutFixedDelay.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.udFixedDelayP1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udFixedDelayP2)).EndInit();
			this.flowLayoutGMPriority.ResumeLayout(false);
			this.flowLayoutGMPriority.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudGrandMasterPriority1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudGrandMasterPriority2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDefaultDomain)).EndInit();
			this.flowLayoutAsymmetricDelay.ResumeLayout(false);
			this.flowLayoutAsymmetricDelay.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.udAsymmetricDelayP1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udAsymmetricDelayP2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udMaxMasterClass)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		/// <summary>
		/// Stays null unless components are added to it; Dispose checks for that.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private ValvaVia.Controls.LogComboBox lcbAdvertisedDelayRequestInterval;
		private System.Windows.Forms.Label lDefaultDomain;
		private System.Windows.Forms.Label lNetworkProtocol;
		private System.Windows.Forms.Label lOperatingMode;
		private System.Windows.Forms.Label lDelayMechanism;
		private System.Windows.Forms.Label lGrandMasterPriority1;
		private System.Windows.Forms.Label lFixedDelayP2;
		private System.Windows.Forms.Label lAnnounceInterval;
		private System.Windows.Forms.Label lSyncInterval;
		private System.Windows.Forms.Label lDelayRequestInterval;
		private System.Windows.Forms.Label lGrandMasterPriority2;
		private System.Windows.Forms.Label lAsymmetricDelayP2;
		private ValvaVia.Controls.LogComboBox lcbSyncInterval;
		private ValvaVia.Controls.LogComboBox lcbAnnounceInterval;
		private ValvaVia.Controls.LogComboBox lcbDelayRequestInterval;
		private System.Windows.Forms.CheckBox cbForcedSlave;
		private Solrenor.Controls.CustomNumericUpDown nudGrandMasterPriority2;
		private Solrenor.Controls.CustomNumericUpDown nudGrandMasterPriority1;
		private System.Windows.Forms.ComboBox cbDelayMechanism;
		private System.Windows.Forms.ComboBox cbOperatingMode;
		private System.Windows.Forms.ComboBox cbNetworkProtocol;
		private Solrenor.Controls.CustomNumericUpDown nudDefaultDomain;
		private System.Windows.Forms.CheckBox cbUnicastSlave;
		private System.Windows.Forms.CheckBox cbG8275;
		private System.Windows.Forms.TableLayoutPanel tableLayoutMain;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutGMPriority;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutFixedDelay;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutAsymmetricDelay;
		private Solrenor.Controls.CustomNumericUpDown udMaxMasterClass;
		private System.Windows.Forms.Label lMaxMasterClass;
		private System.Windows.Forms.CheckBox cbForcedMaster;
		private Solrenor.Controls.CustomNumericUpDown udFixedDelayP1;
		private Solrenor.Controls.CustomNumericUpDown udFixedDelayP2;
		private System.Windows.Forms.Label lAsymmetricDelay;
		private Solrenor.Controls.CustomNumericUpDown udAsymmetricDelayP1;
		private Solrenor.Controls.CustomNumericUpDown udAsymmetricDelayP2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel panelFixedDelay;
		private System.Windows.Forms.CheckBox cbUtilityProfileRules;
	}
}
