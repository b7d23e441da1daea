/*
 * Builds the NTP settings tab. It has a checkbox bound to "ntp.enable" and radio buttons that
 * place one of three sub-panels (server, client or authentication) in MyPanel. The constructor
 * registers the sub-panels in MySubTabs and drops the client panel when it cannot be shown, which
 * leaves panelClient null. cbEnable_CheckedChanged and AdvancedOptions set which radio buttons are
 * visible from the enable state, the advanced flag and sub-panel activity, and both return the
 * selection to the server panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Solrenor.UnitWindow
{
	internal partial class NtpTab : UserTabControl
	{
		/// <summary>
		/// panelClient is null once the constructor drops it, and AdvancedOptions and
		/// cbEnable_CheckedChanged check for that.
		/// </summary>
		NtpPanelServer panelServer;
		NtpPanelClient panelClient;
		NtpPanelAuthentication panelAuthentication;

		/// <summary>
		/// Holds the last value passed to AdvancedOptions, which cbEnable_CheckedChanged uses as
		/// its starting point for showing all radio buttons.
		/// </summary>
		bool isAdvanced;

		internal override string CanBeVisableString => "ntp.enable";

		public NtpTab(string name, KAV.KavSet config, HasChanged changed, int slaveIndex) : base(config) {
			InitializeComponent();

			MyName = name;
			MyChangeFunct = changed;

			Enabled = false;
			isEnabled = false;
			isAdvanced = false;

			MyTabPage = new TabPage(PanelName);

			SuspendLayout();
			MyTabPage.SuspendLayout();
			MyPanel.SuspendLayout();

			MyTabPage.Controls.Add(this);
			panelServer = new NtpPanelServer(name, config, changed);
			panelClient = new NtpPanelClient(name, config, changed, slaveIndex);
			panelAuthentication = new NtpPanelAuthentication(name, config, changed);

			// add panels
			MyPanel.Controls.Add(panelServer);
			// The server panel is docked first to match rbServer, which the designer leaves
			// checked.
			panelServer.Dock = DockStyle.Fill;
			MySubTabs.Add(panelServer);

			if (panelClient.CanShow()) {
				MySubTabs.Add(panelClient);
				panelClient.Enabled = true;
			} else {
				// A dropped client panel is disposed and never enters MySubTabs, and the
				// "ntp.key.broadcast." prefix is added to PrintExclude instead.
				PrintExclude.Add("ntp.key.broadcast.");
				panelClient.Dispose();
				panelClient = null;
			}

			MySubTabs.Add(panelAuthentication);
			panelAuthentication.Enabled = true;

			MyPanel.ResumeLayout();
			MyTabPage.ResumeLayout();
			ResumeLayout();

			// Add general user elements
			MyStaticElements.Add("cbEnableNTP", new UserElement(
				SetEnableNTP,
				GetBool,
				new string[] { "ntp.enable" },
				new Control[] { cbEnableNTP, MyPanel }));

		}

		public override bool CanShow() {
			return base.CanShow();
		}


		public override void SetToolTipHelp(System.Collections.IEnumerable top, string tabname, ValvaVia.HelpDictionary.HelpAccessor help) {
			// we are going to overload this
			base.SetToolTipHelp(top, tabname, help);
			foreach (UserTabControl sub in MySubTabs) {
				sub.SetToolTipHelp(sub.Controls, tabname, help);
			}
		}

		/// <summary>
		/// Takes the element's first control as the checkbox, so cbEnableNTP must stay first in the
		/// Control array registered in the constructor.
		/// </summary>
		public void SetEnableNTP(UserElement me, KAV.KavSet NewData, bool UpdateOnly) {
			CheckBox cb = (CheckBox)me.Controls.First();
			isEnabled = cb.Checked;

			SetGroupedBool(me, NewData, UpdateOnly);
		}



		private void rb_CheckedChanged(object sender, EventArgs e) {
			SuspendLayout();
			MyPanel.SuspendLayout();
			MyPanel.Controls.Clear();

			// Both the button losing its check and the one gaining it raise this event. Each call
			// clears MyPanel, but only the checked sender adds its panel back, so the newly
			// selected panel is what remains.
			if (sender is RadioButton rb && rb.Checked) {
				switch (rb.Name) {
					case "rbServer":
						MyPanel.Controls.Add(panelServer);
						panelServer.Dock = DockStyle.Fill;
						break;
					case "rbClient":
						MyPanel.Controls.Add(panelClient);
						panelClient.Dock = DockStyle.Fill;
						break;
					case "rbAuthentication":
						MyPanel.Controls.Add(panelAuthentication);
						panelAuthentication.Dock = DockStyle.Fill;
						break;
				}
			}
			MyPanel.ResumeLayout();
			ResumeLayout(); 
			
		} // end of function rb_CheckedChanged


		public override void AdvancedOptions(bool enable) {
			base.AdvancedOptions(enable);
			panelServer.AdvancedOptions(enable);
			isAdvanced = enable;
			if (panelClient != null) panelClient.AdvancedOptions(enable);

			// Visibility changes only while NTP is enabled, and rbClient also needs the client
			// panel to exist.
			if (isEnabled) {
				rbClient.Visible = enable & (panelClient != null);
				rbServer.Visible = enable;
				rbAuthentication.Visible = enable;
			}
			rbServer.Checked = true;
		} // end of function AdvancedOptions


		private void cbEnable_CheckedChanged(object sender, EventArgs e) {
			CheckBox cb = (CheckBox)sender;
			isEnabled = cb.Checked;

			// All buttons show if advanced mode is on or any sub-panel reports itself active. For
			// example, with advanced off, authentication active and the box checked, they show,
			// and unchecking the box hides them.
			bool showall = isAdvanced;
			if (panelAuthentication.isActive()) showall = true;

			if (panelClient != null) {
				if (panelClient.isActive()) showall = true;
				rbClient.Visible = cb.Checked & showall;
			} else {
				rbClient.Visible = false;
			}
			rbServer.Visible = cb.Checked & showall;
			rbAuthentication.Visible = cb.Checked & showall;
			rbServer.Checked = true;

			cbGrouped_CheckedChanged(sender, e);
		} // end of function cbEnable_CheckedChanged


		// ------------------------- GUI Shortcuts code ---------------------------------
		void DoSize() {
			// Pins pShortcuts to the top-right corner inside the margins; for example, a Width of
			// 600, Margin.Right of 3 and a 120-wide panel give Left 477.
			pShortcuts.Top = Margin.Top;
			pShortcuts.Left = Width - (Margin.Right + pShortcuts.Width);
		} // end of function doSize

		private void NtpTab_Resize(object sender, EventArgs e) {
			DoSize();
		} // end of ext function NtpTab_Resize


	}
} // end of namespace
