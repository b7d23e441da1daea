/*
 * Binds the unit's NTP server settings to the controls on this panel. Each setting is registered
 * in MyStaticElements as a UserElement that pairs a set function (config to control) with a get
 * function (control to config), names the config keys it uses, and lists the controls it governs.
 * The broadcast and multicast intervals have two forms. For protocol version 1 they are preset
 * combo boxes; otherwise they are hours/minutes/seconds boxes inside a raw panel. SetNTPInterval
 * and GetNTPInterval handle both forms by checking the type of the element's first control. Edits
 * go through the event handlers to the base handlers or to MyChangeFunct, and the multicast IP
 * field is enabled only while multicast sending is on.
 */
using KAV;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ValvaVia;
using ValvaVia.Controls; // for LogComboBox
using ExtensionMethods.StringExtensions;
using ResHelpers;


namespace Solrenor.UnitWindow {
    /// <summary>
    /// Panel for the NTP Server tab in the configuration tool
    /// </summary>
    internal partial class NtpPanelServer : UserTabControl {
        #region Declarations
        /// <summary>
        /// Set in the constructor from whether the config has an ntp.use_localtime key;
        /// AdvancedOptions changes the local-time row's visibility only when this is true.
        /// </summary>
        private bool haveLocaltime;


        /// <summary>
        /// True when system.protocol_version is 1. In that mode the broadcast and multicast preset
        /// boxes exclude each other: choosing a non-zero entry in one resets the other to index 0
        /// and disables it.
        /// </summary>
        private bool isV1;
        /// <summary>
        /// While true, nudInterval_ValueChanged does nothing. Without it, setting hours, minutes
        /// and seconds one after another would report a partial total after each box changed.
        /// </summary>
        private bool ignoreNudChange;

        /// <summary>
        /// Preset intervals in seconds. Combo box item i+1 stands for ntpIntervals[i], and item 0
        /// writes 0. When the value has no exact preset, an extra item at index ntpIntervals.Length
        /// + 1 (19) shows it, and its number is kept in Tag.
        /// </summary>
        private readonly uint[] ntpIntervals = new uint[] { 1, 2, 5, 10, 15, 30, 60, 120, 300, 600, 900, 1800, 3600, 7200, 18000, 36000, 54000, 64800 };
        #endregion

        /// <summary>
        /// Constructor for NtpPanelServer
        /// </summary>
        /// <param name="name"> The name of the panel </param>
        /// <param name="config"> The data from the unit </param>
        /// <param name="changed"> The function to call when something has changed </param>
        public NtpPanelServer(string name, KavSet config, HasChanged changed) : base(config) {
            // Must run first, because every control field used below is created here.
            InitializeComponent();

            MyName = name;
            MyChangeFunct = changed;

            // Wraps this panel in a new TabPage titled PanelName, with layout suspended while it
            // is added.
            MyTabPage = new TabPage(PanelName);
            SuspendLayout();
            MyTabPage.SuspendLayout();
            MyTabPage.Controls.Add(this);
            MyTabPage.ResumeLayout();
            ResumeLayout();

            // The protocol version chooses which interval controls are registered and which are
            // hidden further down.
            var v1 = (config["system.protocol_version"].Int32 == 1);
            isV1 = v1;

            // Both log-interval boxes get the range -3 to 15, while the designer sets their
            // initial Value to 127.
            lcbSendMulticastsLog.SetLogRange(-3, 15);
            lcbSendBroadcastsLog.SetLogRange(-3, 15);

            // Fills the version box with four entries built from the prefix plus 1 to 4.
            SetBroadcastVersion(4);

            haveLocaltime = config.ContainsKey("ntp.use_localtime");

            // Each entry is keyed by name and holds the set function, the get function, the config
            // keys and the controls the element covers.
            MyStaticElements.Add("cbNoNullTimestamps",
                 new UserElement(SetBool, GetBool, new[] { "ntp.ignore_when_unsynced" },
                     new Control[] { cbNoNullTimestamps, lNoNullTimestamps }));
            MyStaticElements.Add("lcbSendBroadcastsLog",
                 new UserElement(SetLogComboBox, GetLogComboBox, new[] { "ntp.broadcast.log_interval" },
                     new Control[] { lcbSendBroadcastsLog }));
            // Uses SetMulticasts instead of the plain SetLogComboBox so that the IP address enable
            // state follows the value that was loaded.
            MyStaticElements.Add("lcbSendMulticastsLog",
                 new UserElement(SetMulticasts, GetLogComboBox, new[] { "ntp.multicast.log_interval" },
                     new Control[] { lcbSendMulticastsLog }));
            MyStaticElements.Add("cbLocaltime",
                 new UserElement(SetBool, GetBool, new[] { "ntp.use_localtime" },
                     new Control[] { cbLocaltime, lLocaltime, flLocaltime }));
           
            // Version 1 registers the preset combo boxes and hides the raw panels.
            if (v1)
            {
                MyStaticElements.Add("lcbSendBroadcasts",
                 new UserElement(SetNTPInterval, GetNTPInterval, new[] { "ntp.broadcast.interval" },
                     new Control[] { lcbSendBroadcasts }));
                MyStaticElements.Add("lcbSendMulticasts",
                     new UserElement(SetNTPInterval, GetNTPInterval, new[] { "ntp.multicast.interval" },
                         new Control[] { lcbSendMulticasts }));
                panelBroadcastRaw.Visible = false;
                panelMulticastRaw.Visible = false;
            }
            else
            {
                // The keys panelBroadcastsRaw and panelMulticastsRaw must match the lookups in
                // nudInterval_ValueChanged.
                MyStaticElements.Add("panelBroadcastsRaw",
                 new UserElement(SetNTPInterval, GetNTPInterval, new[] { "ntp.broadcast.interval" },
                     new Control[] { panelBroadcastRaw }));
                MyStaticElements.Add("panelMulticastsRaw",
                     new UserElement(SetNTPInterval, GetNTPInterval, new[] { "ntp.multicast.interval" },
                         new Control[] { panelMulticastRaw }));
            // Relabels the rows, because the raw hour/minute/second boxes follow the label instead
            // of a preset list.
            lSendMulticasts.Text = R.S("ntp_server_tab.send_multicasts_every", "Send multicast every");
            lSendBroadcasts.Text = R.S("ntp_server_tab.send_broadcasts_every", "Send broadcast every");
            lcbSendMulticasts.Visible = false;
            lcbSendBroadcasts.Visible = false;
            }


            MyStaticElements.Add("ipMulticast",
                 new UserElement(SetIPAddress, GetIPAddress, new[] { "ntp.multicast.ipv4.address" },
                     new Control[] { ipMulticast, lMulticastIpAddress }));

            MyStaticElements.Add("cbNTPBroadcastVersion",
                 new UserElement(SetComboBoxInt, GetComboBoxInt, new[] { "ntp.broadcast.version" },
                     new Control[] { cbNTPBroadcastVersion, lNTPBroadcastVersion }));
        }

        /// <summary>
        /// Sets the tooltip help for the controls
        /// </summary>
        /// <param name="top">  The top control </param>
        /// <param name="tabname"> The tab we are in</param>
        /// <param name="help"> the lookup table of extra values we need for the tool tips </param>
        public override void SetToolTipHelp(System.Collections.IEnumerable top, string tabname, HelpDictionary.HelpAccessor help) {
            //do the rest
            base.SetToolTipHelp(top, tabname, help);

            //special cases of form tab{Hours,Minute,Second}{Broadcast,Multicast} 
            if (MyToolTip == null) MyToolTip = new ToolTip();
            // The numeric boxes and Never buttons are not registered elements. They reuse the help
            // text of the matching combo box, looked up under NetworkTab.
            MyToolTip.SetToolTip(nudbCastHours, help.GetHelpForControl("NetworkTab=lcbSendBroadcasts"));
            MyToolTip.SetToolTip(nudbCastMinute, help.GetHelpForControl("NetworkTab=lcbSendBroadcasts"));
            MyToolTip.SetToolTip(nudbCastSecond, help.GetHelpForControl("NetworkTab=lcbSendBroadcasts"));
            MyToolTip.SetToolTip(btnbCastNever, help.GetHelpForControl("NetworkTab=lcbSendBroadcasts"));

            MyToolTip.SetToolTip(nudmCastHours, help.GetHelpForControl("NetworkTab=lcbSendMulticasts"));
            MyToolTip.SetToolTip(nudmCastMinute, help.GetHelpForControl("NetworkTab=lcbSendMulticasts"));
            MyToolTip.SetToolTip(nudmCastSecond, help.GetHelpForControl("NetworkTab=lcbSendMulticasts"));
            MyToolTip.SetToolTip(btnmCastNever, help.GetHelpForControl("NetworkTab=lcbSendMulticasts"));
        }

        #region Set and Get Functions

        /// <summary>
        /// Appends one item per version from 1 to maxVersion, in ascending order.
        /// </summary>
        private void SetBroadcastVersion(int maxVersion) {
            for (var i = 1; i <= maxVersion; i++) {
                cbNTPBroadcastVersion.Items.Add(R.S("ntp.label.version_prefix", "NTPv") + i);
            }
        }


        /// <summary>
        /// Set function for the multicast log interval
        /// </summary>
        /// <param name="me"> Pointer to the UserElement being parsed </param>
        /// <param name="NewData"> The new data </param>
        /// <param name="UpdateOnly"> If true, don't set the OldValue, if false, update the OldValue</param>
        public void SetMulticasts(UserElement me, KavSet NewData, bool UpdateOnly) {
            // The base loads the value first; the IP controls are then enabled only if the box is
            // enabled and its Value is below 127.
            base.SetLogComboBox(me, NewData, UpdateOnly);
            var c = (LogComboBox)me.Controls.First();
            ipMulticast.Enabled = (c.Value < 127 && c.Enabled);
            lMulticastIpAddress.Enabled = (c.Value < 127 && c.Enabled);
        }

        private void SetNTPInterval(UserElement me, KavSet NewData, bool UpdateOnly) {
            KavElement newValue;
            // The panel's first child is the table layout that holds the three NumericUpDown
            // boxes, which are found by name suffix.
            if (me.Controls[0] is Panel) {
                var panel = me.Controls[0] as Panel;
                if (NewData.TryGetValue(me.VariableNames[0], out newValue)) {
                    if (newValue.IsValid) {
                        var newVal = newValue.UInt32;
                        var tmp = newVal;
                        var boxesV3 = panel.Controls[0].Controls.OfType<NumericUpDown>();
                        // Splits the seconds. For example, 3725 gives 1 hour, leaving 125, then 2
                        // minutes, leaving 5 seconds.
                        var hours = newVal / 3600;
                        newVal -= hours * 3600;
                        var minutes = newVal / 60;
                        newVal -= minutes * 60;

                        // Blocks the change handler until all three boxes hold the new value; it
                        // is cleared straight after.
                        ignoreNudChange = true; //don't want it to update until they're all set.

                        boxesV3.Where(x => x.Name.EndsWith("Hours")).First().Value = hours;
                        boxesV3.Where(x => x.Name.EndsWith("Minute")).First().Value = minutes;
                        boxesV3.Where(x => x.Name.EndsWith("Second")).First().Value = newVal;
                        ignoreNudChange = false;

                        // OldValue is stored as a decimal string of total seconds, because
                        // GetNTPInterval compares it with the recomputed total.
                        if (!UpdateOnly)
                            me.OldValue = tmp.ToString();

                        // Reports old and new totals so the change display can be refreshed.
                        MyChangeFunct(me.GetVariableNames, me.OldValue, tmp.ToString()); //update the tooltip
                    }
                }
            }

            // A value of 0 leaves index at 0, the first item.
            if (me.Controls[0] is ComboBox) {
                var box = me.Controls[0] as ComboBox;
                int index = 0;
                if (box == null)
                    return;
                if (NewData.TryGetValue(me.VariableNames[0], out newValue)) {
                    if (newValue.IsValid) {
                        var newVal = newValue.UInt32;
                        var betterMatch = int.MaxValue;
                        int j = 0;
                        // Scans the presets, keeping the closest one, and stops after the first
                        // preset that is larger than the value. For 20: the diffs are 19, 18, 15,
                        // 10, 5, then 30 gives 10 and breaks, so the best diff is 5. For 60 the
                        // match is exact at i=6, giving index 7.
                        if (newVal > 0) {
                            int i;
                            for (i = 0; i < ntpIntervals.Length; i++) {
                                int diff = (int)(ntpIntervals[i] - newVal);
                                if (diff < 0) diff = -diff;
                                if (diff < betterMatch) {
                                    betterMatch = diff;
                                    j = i;
                                }
                                if (ntpIntervals[i] > newVal) break;
                            }
                            // With no exact preset, the value goes to the extra item at index 19.
                            // The item is added if it is missing or replaced if it exists, and Tag
                            // keeps the number for GetNTPInterval.
                            if (betterMatch != 0) {
                                j = ntpIntervals.Length;
                                if (box.Items.Count == ntpIntervals.Length + 1) {
                                    box.Items.Add(R.S("ntp_server_tab.extra_log_value", "[every {seconds} seconds]").FormatWith(new { seconds = newVal }));
                                }
                                else {
                                    box.Items[box.Items.Count - 1] = R.S("ntp_server_tab.extra_log_value", "[every {seconds} seconds]").FormatWith(new { seconds = newVal });
                                }
                                box.Tag = newVal;


                            }
                            else {
                                // An exact match removes any extra item left over from an earlier
                                // value.
                                if (box.Items.Count > ntpIntervals.Length + 1) {
                                    box.Items.RemoveAt(box.Items.Count - 1);
                                }
                            }

                            index = 1 + j;
                        }

                        // OldValue is the item text here, matching the box.Text comparison in
                        // GetNTPInterval.
                        if (!UpdateOnly)
                            me.OldValue = box.Items[index].ToString();

                        // Multicast needs an address only when sending is on, i.e. when the index
                        // is not zero.
                        if (box == lcbSendMulticasts) {
                            ipMulticast.Enabled = (index > 0 && box.Enabled);
                            lMulticastIpAddress.Enabled = (index > 0 && box.Enabled);
                        }
                        // Setting SelectedIndex raises the SelectedIndexChanged handlers below,
                        // which in version 1 can reset and disable the other box.
                        box.SelectedIndex = index;

                        MyChangeFunct(me.GetVariableNames, me.OldValue, box.Text); //update the tooltip
                    }
                }
            }
        }


        /// <summary>
        /// Writes only when FetchAll is set or the value differs from OldValue; if OldValue is
        /// null, nothing is written unless FetchAll is set. For example, 1 h 2 min 5 s writes 3725.
        /// </summary>
        private void GetNTPInterval(UserElement me, KavSet data, bool FetchAll) {
            if (me.Controls[0] is Panel) {
                var boxes = (me.Controls[0] as Panel).Controls[0].Controls.OfType<NumericUpDown>();
                uint value = (uint)(boxes.Where(x => x.Name.EndsWith("Hours")).First().Value * 3600);
                value += (uint)(boxes.Where(x => x.Name.EndsWith("Minute")).First().Value * 60);
                value += (uint)(boxes.Where(x => x.Name.EndsWith("Second")).First().Value);
                if (FetchAll || (me.OldValue != null && (me.OldValue != value.ToString())))
                    data.Set(me.VariableNames[0], value);
            }
            if (me.Controls[0] is ComboBox) {
                var box = me.Controls[0] as ComboBox;
                if (box == null) return;
                if (FetchAll || (me.OldValue != null && (me.OldValue != box.Text))) {
                    // Index 0 or below writes 0, an index past the presets writes the number from
                    // Tag, and any other index maps to ntpIntervals[index - 1].
                    if (box.SelectedIndex <= 0)
                        data.Set(me.VariableNames[0], 0);
                    else if (box.SelectedIndex > ntpIntervals.Length)
                        data.Set(me.VariableNames[0], (uint)box.Tag);
                    else
                        data.Set(me.VariableNames[0], ntpIntervals[box.SelectedIndex - 1]);

                }
            }
        }
        #endregion
        #region Events

        /// <summary>
        /// Function to call when the check box status changes
        /// </summary>
        /// <param name="sender"> sender can be cast to a CheckBox </param>
        /// <param name="e">  not used here</param>
        internal override void cbCheckedChanged(object sender, EventArgs e) {
            // These overrides only pass the event on to the base handlers.
            base.cbCheckedChanged(sender, e);
        }

        /// <summary>
        /// Function to call when combo box selected index changes
        /// </summary>
        /// <param name="sender"> sender can be cast to a Combobox </param>
        /// <param name="e"> not used</param>
        internal override void cbSelectedIndexChanged(object sender, EventArgs e) {
            base.cbSelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Function to call when IP address changes 
        /// </summary>
        /// <param name="sender"> sender can be cast to acIpAddress</param>
        /// <param name="e"> not used</param>
        internal override void acIpAddress_Click(object sender, EventArgs e) {
            base.acIpAddress_Click(sender, e);
        }

        /// <summary>
        /// Function to call when Group box checked state has changed
        /// </summary>
        /// <param name="sender"> sender is not used here </param>
        /// <param name="e"> not used </param>
        internal override void cbGrouped_CheckedChanged(object sender, EventArgs e) {
            base.cbGrouped_CheckedChanged(sender, e);
        }

        /// <summary>
        /// The broadcast log box has no IP controls to update, so it only forwards the event.
        /// </summary>
        private void lcbSelectedIndexChanged(object sender, EventArgs e) {
            base.cbSelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Keeps the IP address controls tied to the multicast log value, using the same rule as
        /// SetMulticasts.
        /// </summary>
        private void lcbSendMulticastsLog_SelectedIndexChanged(object sender, EventArgs e) {
            var mySender = (LogComboBox)sender;
            base.cbSelectedIndexChanged(sender, e);
            ipMulticast.Enabled = (mySender.Value < 127 && mySender.Enabled);
            lMulticastIpAddress.Enabled = (mySender.Value < 127 && mySender.Enabled);

        }

        private void lcbSendBroadcasts_SelectedIndexChanged(object sender, EventArgs e) {
            var mySender = (ComboBox)sender;
            base.cbSelectedIndexChanged(sender, e);
            // A non-zero broadcast choice forces multicast off and disables it; index 0 gives
            // multicast back the broadcast box's own enabled state.
            if (isV1) {
                if (mySender.SelectedIndex > 0) {
                    lcbSendMulticasts.SelectedIndex = 0;
                    lcbSendMulticasts.Enabled = false;
                }
                else {
                    lcbSendMulticasts.Enabled = mySender.Enabled;
                }
            }
        }

        private void lcbSendMulticasts_SelectedIndexChanged(object sender, EventArgs e) {
            var mySender = (ComboBox)sender;
            base.cbSelectedIndexChanged(sender, e);
            // The IP field is enabled only for a non-zero multicast preset; version 1 then applies
            // the same exclusion as the broadcast handler, in reverse.
            ipMulticast.Enabled = (mySender.SelectedIndex > 0 && mySender.Enabled);
            lMulticastIpAddress.Enabled = (mySender.SelectedIndex > 0 && mySender.Enabled);
            if (isV1) {
                if (mySender.SelectedIndex > 0) {
                    lcbSendBroadcasts.SelectedIndex = 0;
                    lcbSendBroadcasts.Enabled = false;
                }
                else {
                    lcbSendBroadcasts.Enabled = mySender.Enabled;
                }
            }
        }
        #endregion




        /// <summary>
        /// Function to call when the advanced options button has been clicked on
        /// </summary>
        /// <param name="enable"> true to enable advanced options, false to disable them</param>
        public override void AdvancedOptions(bool enable) {
            if (haveLocaltime) {
                // Shows the local-time row in advanced mode, or whenever it is already checked, so
                // that a setting that is switched on stays visible.
                bool show = enable || cbLocaltime.Checked;
                flLocaltime.Visible = show;
                lLocaltime.Visible = show;
            }
            base.AdvancedOptions(enable);
        }

        /// <summary>
        /// Function to call when we need to do a redisplay
        /// </summary>
        /// <param name="ShowStatic"> If true, show static displays as grey, otherwise hide them</param>
        public override void CheckFieldAvailability(bool ShowStatic) {
            base.CheckFieldAvailability(ShowStatic);
            // Runs after the base so the local-time row's visibility is applied again in
            // non-advanced mode.
            AdvancedOptions(false);

        }

        private void cbLocaltime_CheckedChanged(object sender, EventArgs e) {
            var myCB = sender as CheckBox;
            if (myCB == null) return;
            // The red warning is shown only while local time is checked.
            lLocalTimeWarning.Visible = myCB.Checked;
            if (myCB.Checked) {
                myCB.Visible = true;
            }
            base.cbCheckedChanged(sender, e);
        }
        private void nudInterval_ValueChanged(object sender, EventArgs e) {
            if (!ignoreNudChange) {
                string oldValue;
                TableLayoutPanel thisParent;
                UserElement ue;
                // Picks the element from the sender's name; the multicast boxes and btnmCastNever
                // contain mCast, and every other sender counts as broadcast.
                if ((sender as Control).Name.Contains("mCast")) {
                    thisParent = layoutMulticast;
                    ue = MyStaticElements["panelMulticastsRaw"];
                }
                else {
                    thisParent = layoutBroadcast;
                    ue = MyStaticElements["panelBroadcastsRaw"];
                }
                var boxes = thisParent.Controls.OfType<NumericUpDown>();
                uint newVal = (uint)(boxes.Where(x => x.Name.EndsWith("Hours")).First().Value * 3600);
                newVal += (uint)(boxes.Where(x => x.Name.EndsWith("Minute")).First().Value * 60);
                newVal += (uint)(boxes.Where(x => x.Name.EndsWith("Second")).First().Value);

                // As in the combo form, the multicast address is enabled only for a non-zero
                // total.
                if (thisParent == layoutMulticast) {
                    ipMulticast.Enabled = newVal > 0 && thisParent.Enabled;
                    lMulticastIpAddress.Enabled = newVal > 0 && thisParent.Enabled;
                }

                // If no value was loaded, the first edit becomes the baseline, so the first report
                // shows old and new as equal.
                if (ue.OldValue == null)
                    ue.OldValue = newVal.ToString();

                oldValue = ue.OldValue;

                MyChangeFunct(ue.GetVariableNames, oldValue, newVal.ToString()); //update the tooltip
            }
        }

        private void btnbCastNever_Click(object sender, EventArgs e) {
            // Zeroes all three boxes with events blocked, then reports the total once, passing the
            // button as the sender.
            ignoreNudChange = true;
            nudbCastHours.Value = 0;
            nudbCastMinute.Value = 0;
            nudbCastSecond.Value = 0;
            ignoreNudChange = false;
            nudInterval_ValueChanged(sender, e);
        }

        private void btnmCastNever_Click(object sender, EventArgs e) {
            // The same as the broadcast Never button, for the multicast boxes.
            ignoreNudChange = true;
            nudmCastHours.Value = 0;
            nudmCastMinute.Value = 0;
            nudmCastSecond.Value = 0;
            ignoreNudChange = false;
            nudInterval_ValueChanged(sender, e);
        }
    }
}
