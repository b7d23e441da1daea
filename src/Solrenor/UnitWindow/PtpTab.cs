/*
 * Builds the PTP settings tab. It has a checkbox bound to "ptp.enable", radio buttons that place
 * one of five sub-panels in MyPanel, and a combo box of profile presets. The constructor picks the
 * TLV panel type from the device's protocol version and registers all five sub-panels in
 * MySubTabs. Choosing a preset calls SetProfile, which forwards the profile key to every panel.
 * update_radio_buttons derives radio and profile-box visibility from isEnabled and each panel's
 * Enabled flag, and the enable, advanced and panel-toggle methods call it after changing state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using ResHelpers;
using ExtensionMethods;

namespace Solrenor.UnitWindow
{
	internal partial class PtpTab : UserTabControl
	{
		PtpPanelView panelView;
		PtpPanelConfig panelConfig;
		/// <summary>
		/// Declared as the base class because it holds either a PtpPanelC37238Slave or a
		/// PtpPanelTlvs, chosen in the constructor, and SetProfile casts it back to forward the
		/// profile.
		/// </summary>
		UserTabControl panelTLVs;
		PtpPanelTelecom panelTelecom;
		PtpPanelG8275 panelG8275;
		/// <summary>
		/// Set when the model string, with "T1E1" removed, contains "TCG" or "TTM" together with an
		/// "E". Removing "T1E1" first keeps its own E from counting; for example, "TTM T1E1"
		/// becomes "TTM " and gives false.
		/// </summary>
		bool isTCGorTTMseriesE;

		#region Ptp Profiles
		/// <summary>
		/// Each entry pairs the key passed to SetProfile with its display text. Entry i sits at
		/// combo index i + 1 because index 0 holds the placeholder.
		/// </summary>
		List<Tuple<string, string>> profiles = new List<Tuple<string, string>>();
		#endregion

		public PtpTab(string name, KAV.KavSet config, HasChanged changed, int slaveIndex) : base(config)
		{
			InitializeComponent();

			MyName = name;
			MyChangeFunct = changed;

			Enabled = false;
			isEnabled = false;
			MyTabPage = new TabPage(PanelName);
			string model = ((string)toolConfig["system.model"].Value).Replace("T1E1", ""); //HACK until model loaded in by protobuf
			isTCGorTTMseriesE = (model.Contains("TCG") || model.Contains("TTM")) && model.Contains("E");

			SuspendLayout(); 
			MyTabPage.SuspendLayout();
			MyPanel.SuspendLayout();

			MyTabPage.Controls.Add(this);
			panelView = new PtpPanelView("view", config, changed, slaveIndex);
			panelConfig = new PtpPanelConfig("config", config, changed);
			// Protocol version 1 selects the C37.238 slave panel and disables rbview, so
			// update_radio_buttons then keeps rbview hidden, because its visibility requires
			// rbview.Enabled.
			if (toolConfig["system.protocol_version"].UInt32 == 1) {
				panelTLVs = new PtpPanelC37238Slave("config", config, changed); 
				rbview.Enabled = false;	// HACK do not want to try and get PTP STATUS_STATUS TLVs
			}
			else {
				panelTLVs = new PtpPanelTlvs("config", config, changed);
			}
			panelTelecom = new PtpPanelTelecom("telecom", config, changed);
			panelG8275 = new PtpPanelG8275("G8275", config, changed);

			// add panels
			MyPanel.Controls.Add(panelConfig);
			// The config panel is docked first to match rbConfig, which the designer leaves
			// checked.
			panelConfig.Dock = DockStyle.Fill;
			MySubTabs.Add(panelView);
			MySubTabs.Add(panelConfig);
			MySubTabs.Add(panelTelecom);
			MySubTabs.Add(panelG8275);
			MySubTabs.Add(panelTLVs);

			MyPanel.ResumeLayout();
			MyTabPage.ResumeLayout();
			ResumeLayout();

			// Add general user elements
			MyStaticElements.Add("cbEnablePTP", new UserElement( 
				SetEnablePTP,
				GetBool,
				new string[] { "ptp.enable" },
				new Control[] { cbEnablePTP, MyPanel, gbProfiles }));
		}

		/// <summary>
		/// Rebuilds the presets from four fixed entries plus one for each optional feature whose
		/// object is accessible for the current SubDeviceIndex, then selects the placeholder.
		/// </summary>
		public void UpdateAvailableProfiles() {
			profiles.Clear();
			profiles.Add(new Tuple<string, string>("default_p2p", R.S("profile.default_p2p", "P2P")));
			profiles.Add(new Tuple<string, string>("default_e2e", R.S("profile.default_e2e", "E2E")));
			profiles.Add(new Tuple<string, string>("c37238_2011", R.S("profile.c37238_2011", "C37.238-2011 Power")));
			profiles.Add(new Tuple<string, string>("c37238_2017", R.S("profile.c37238_2017", "C37.238-2017 Power")));

			if (toolConfig.Accessable(new Comms.ObjectName("ptp.g8265.enable", SubDeviceIndex).Full))
				profiles.Add(new Tuple<string, string>("telecom", R.S("profile.g8265_1", "G8265.1")));
			if (toolConfig.Accessable(new Comms.ObjectName("ptp.g8275.enable", SubDeviceIndex).Full))
				profiles.Add(new Tuple<string, string>("g8275.1", R.S("profile.g8275_1", "G8275.1")));
			if (toolConfig.Accessable(new Comms.ObjectName("ptp.61850_9_3.clock_classes", SubDeviceIndex).Full))
				profiles.Add(new Tuple<string, string>("61850-9-3", R.S("profile.61850_9_3", "61850-9-3 Power Utility")));

			cbBoxProfiles.Items.Clear();
			cbBoxProfiles.Items.Add(R.S("profile.unknown", "- Profile Presets -"));
			cbBoxProfiles.Width = cbBoxProfiles.ComboWidth();

			foreach (var v in profiles) cbBoxProfiles.Items.Add(v.Item2);
			cbBoxProfiles.SelectedIndex = 0;
		} // end of function UpdateAvailableProfiles

		/// <summary>
		/// Works like UpdateAvailableProfiles except that the C37.238-2017 preset needs
		/// "system.version" and its first three characters to parse above 2.4. For example, "2.5.1"
		/// gives 2.5 and adds it, "2.4.9" gives 2.4 and does not, and a missing version leaves it
		/// out.
		/// </summary>
		public void UpdateAvailableProfilesWithExceptions(KAV.KavSet config) {
			profiles.Clear();
			profiles.Add(new Tuple<string, string>("default_p2p", R.S("profile.default_p2p", "P2P")));
			profiles.Add(new Tuple<string, string>("default_e2e", R.S("profile.default_e2e", "E2E")));
			profiles.Add(new Tuple<string, string>("c37238_2011", R.S("profile.c37238_2011", "C37.238-2011 Power")));
			KAV.KavElement kavEl;
			if (config.TryGetValue("system.version", out kavEl)) {
				var firmwareVersion = kavEl.String.Substring(0, 3);
				// A fresh NumberFormatInfo with "." as the decimal separator makes the parse
				// independent of the current culture.
				System.Globalization.NumberFormatInfo provider = new System.Globalization.NumberFormatInfo();
				provider.NumberDecimalSeparator = ".";
				if (Convert.ToDouble(firmwareVersion, provider) > 2.4) {		// v2.5.n and v2.6.n will be caught like this, expand if we foresee new major / minor version later
					profiles.Add(new Tuple<string, string>("c37238_2017", R.S("profile.c37238_2017", "C37.238-2017 Power")));
				}
			}
			
			if (toolConfig.Accessable(new Comms.ObjectName("ptp.g8265.enable", SubDeviceIndex).Full))
				profiles.Add(new Tuple<string, string>("telecom", R.S("profile.g8265_1", "G8265.1")));
			if (toolConfig.Accessable(new Comms.ObjectName("ptp.g8275.enable", SubDeviceIndex).Full))
				profiles.Add(new Tuple<string, string>("g8275.1", R.S("profile.g8275_1", "G8275.1")));
			if (toolConfig.Accessable(new Comms.ObjectName("ptp.61850_9_3.clock_classes", SubDeviceIndex).Full))
				profiles.Add(new Tuple<string, string>("61850-9-3", R.S("profile.61850_9_3", "61850-9-3 Power Utility")));

			cbBoxProfiles.Items.Clear();
			cbBoxProfiles.Items.Add(R.S("profile.unknown", "- Profile Presets -"));
			cbBoxProfiles.Width = cbBoxProfiles.ComboWidth();

			foreach (var v in profiles) cbBoxProfiles.Items.Add(v.Item2);
			cbBoxProfiles.SelectedIndex = 0;
		} // end of function UpdateAvailableProfilesWithExceptions

		/// <summary>
		/// A sub-device change rebuilds the preset list, since the accessibility checks use
		/// SubDeviceIndex and the version is read from the given config.
		/// </summary>
		public override void SetSubDeviceIndex(KAV.KavSet config, int index) {
			base.SetSubDeviceIndex(config, index);
			UpdateAvailableProfilesWithExceptions(config);
		}

		// This function over loads the base function to ensure each tab get set
		public override void SetToolTipHelp(System.Collections.IEnumerable top, string tabname, ValvaVia.HelpDictionary.HelpAccessor help) {
			// we are going to overload this
			base.SetToolTipHelp(top, tabname, help);
			// Only one sub-panel is inside MyPanel at a time, so the base walk over this tab's
			// controls cannot reach the others, and each sub-panel is handed its own control tree
			// here.
			foreach (UserTabControl sub in MySubTabs) {
				sub.SetToolTipHelp(sub.Controls, tabname, help);
			}
		}


		/// <summary>
		/// Toggling the telecom or G8275 panel only shows or hides its radio button through
		/// update_radio_buttons and does not change the displayed panel.
		/// </summary>
		public void SetUnicastSlave(bool value) {
			panelTelecom.Enabled = value;
			update_radio_buttons();
		}
		public void SetG8275(bool value) {
			panelG8275.Enabled = value;
			update_radio_buttons();
		}

		/// <summary>
		/// Takes the element's first control as the checkbox, so cbEnablePTP must stay first in the
		/// Control array registered in the constructor.
		/// </summary>
		public void SetEnablePTP(UserElement me, KAV.KavSet NewData, bool UpdateOnly) {
			CheckBox cb = (CheckBox)me.Controls.First();
			isEnabled = cb.Checked;

			SetGroupedBool(me, NewData, UpdateOnly);
		}


		public override void AdvancedOptions(bool enable) {
			base.AdvancedOptions(enable);
			panelConfig.AdvancedOptions(enable);
			panelTLVs.AdvancedOptions(enable);
			update_radio_buttons();
		}

		void SetProfile(string profile) {
			// Checking rbConfig raises rb_CheckedChanged, so the config panel is on screen while
			// the profile is applied.
			if (!rbConfig.Checked)
				rbConfig.Checked = true;

			panelConfig.SetProfile(profile);
			panelG8275.SetProfile(profile);
			panelTelecom.SetProfile(profile);

			// panelTLVs is typed as UserTabControl, so it is cast to whichever concrete panel the
			// constructor created before the profile is forwarded.
			if (panelTLVs is PtpPanelC37238Slave)
				(panelTLVs as PtpPanelC37238Slave).SetProfile(profile);
			else if (panelTLVs is PtpPanelTlvs)
				(panelTLVs as PtpPanelTlvs).SetProfile(profile);

			// For E-series models flagged in the constructor, C37.238-2011 is still applied to the
			// panels and a modal warning follows. Any "\n" in the localized text becomes
			// Environment.NewLine.
			if (isTCGorTTMseriesE && profile.Equals("c37238_2011")) {
				using (CommonForms.frmSimpleMessage msg = new CommonForms.frmSimpleMessage(SystemIcons.Warning, R.S("window.eseriesSlaveOnly.heading", "Warning"), R.S("window.eseriesSlaveOnly.msg", (string)toolConfig["system.model"].Value + " supports C37.238-2011 as SLAVE only \n").Replace("\n", Environment.NewLine), R.S("button.ok", "Ok"), null)) {
					msg.ShowDialog(this);
				}
			}//end of if eSeries need to warn
		} // end of function SetProfile


		private void rb_CheckedChanged(object sender, EventArgs e) {
			SuspendLayout(); 
			MyPanel.SuspendLayout();
			MyPanel.Controls.Clear();

			// Both the button losing its check and the one gaining it raise this event, and only
			// the checked sender puts its panel back after the clear.
			if (sender is RadioButton rb && rb.Checked) {
				switch (rb.Name) {
					case "rbConfig":
						MyPanel.Controls.Add(panelConfig);
						panelConfig.Dock = DockStyle.Fill;
						break;
					case "rbview":
						MyPanel.Controls.Add(panelView);
						panelView.Dock = DockStyle.Fill;
						break;
					case "rbTLV":
						MyPanel.Controls.Add(panelTLVs);
						panelTLVs.Dock = DockStyle.Fill;
						break;
					case "rbTelecom":
						MyPanel.Controls.Add(panelTelecom);
						panelTelecom.Dock = DockStyle.Fill;
						break;
					case "rbG8275":
						MyPanel.Controls.Add(panelG8275);
						panelG8275.Dock = DockStyle.Fill;
						break;
				}
			}
			MyPanel.ResumeLayout();
			ResumeLayout();
		} // end of function rb_CheckedChanged

		public void update_radio_buttons() {
			// Every button and the profile box are hidden while PTP is disabled. When enabled,
			// rbConfig always shows, and each of the others shows only if its panel is enabled, or
			// rbview or gbProfiles is enabled itself.
			rbConfig.Visible = isEnabled;
			rbview.Visible = isEnabled & rbview.Enabled;
			rbTLV.Visible = isEnabled & panelTLVs.Enabled;
			rbTelecom.Visible = isEnabled & panelTelecom.Enabled;
			rbG8275.Visible = isEnabled & panelG8275.Enabled;
			gbProfiles.Visible = isEnabled & gbProfiles.Enabled;
		} // end of function update_radio_buttons

		private void cbEnable_CheckedChanged(object sender, EventArgs e) {
			CheckBox cb = (CheckBox)sender;
			isEnabled = cb.Checked;
			update_radio_buttons();
			cbGrouped_CheckedChanged(sender, e);
		} // end of function cbEnable_CheckedChanged

		private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e) {

		}

		private void cbBoxProfiles_SelectedIndexChanged(object sender, EventArgs e) {
			ComboBox combo = (ComboBox)sender;
			int newIndex = combo.SelectedIndex;
			// Index 0 is the placeholder, so a selection maps to profiles[newIndex - 1]; for
			// example, index 2 applies "default_e2e". Resetting to 0 raises this event again,
			// which the check ignores, and the same preset can then be chosen again.
			if (newIndex > 0) {
				SetProfile(profiles[newIndex - 1].Item1);
				combo.SelectedIndex = 0;
			}
		}
	} // end of class
} // end of namespace
