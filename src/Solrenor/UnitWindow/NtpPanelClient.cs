/*
 * Builds a Windows Forms tab panel that edits one NTP peer's settings and shows its live readings.
 * The constructor places the control on its own TabPage. It then registers static elements with
 * the base class, each a pair of Set and Get handlers that move values between named variables and
 * controls. It also registers dynamic elements, which are slow-polled readings shown in labels.
 * Readings for a second column are registered only when the configuration reports the matching
 * `.alt.` variable as accessible. The offset and counter handlers keep per-column state in
 * two-slot arrays, so an update that carries only some of their variables still draws a full line.
 */
namespace Solrenor.UnitWindow
{
    using System;
    using KAV;
    using Comms;
    using System.Linq;
    using System.Windows.Forms;
    using System.ComponentModel;
    using ValvaVia.Controls;
    using IPAddressControlLib;
    using ResHelpers;

    /// <summary>
    /// Puts itself on its own TabPage in the constructor, so creating the panel also creates its
    /// tab.
    /// </summary>
    internal class NtpPanelClient : UserTabControl
	{
		#region Designer
			private IContainer components;
			private CheckBox cbBroadcasts;
			private Label fRequestsSent;
			private Label fBroadcastsRxd;
			private Label fOffsetFromServer;
			private Label lRequestsSent;
			private Label lBroadcastsRxd;
			private Label lOffsetFromServer;
			private ComboBox cbMD5Key;
			private ComboBox cbServerVersion;
			private Label lServerVersion;
			private Label lMD5Key;
			private Label lPollInterval;
			private LogComboBox lcbPollInterval;
			private IPAddressControl ipServer;
			private Label lServerAddress;
			private TableLayoutPanel layoutNetNTPClient;
			private Label lBroadcasts;
			private TableLayoutPanel layoutNetNTPClientInfo;
			private Label lStatus;
			private Label fStatus;
			private Label fOffsetFromServer2;
			private Label fBroadcastsRxd2;
			private Label fRequestsSent2;
			private Label fStatus2;
			private Label lPort1;
			private Label lPort2;
		#endregion

        /// <summary>
        /// Slot 0 is the primary column and slot 1 the `.alt.` column. SetRequestSent keeps the
        /// last counts here, so an update that carries only one counter still shows both.
        /// </summary>
        uint[] requestsSent = new uint[2];
        uint[] responsesReceived = new uint[2];
        /// <summary>
        /// The last offset is held in nanoseconds, the default unit. The last state text stays null
        /// until a state variable arrives, and while it is null the bracketed suffix is left off.
        /// </summary>
        decimal[] lastRecordedOffset = new decimal[2];
        string[] lastRecordedState = new string[2];

        internal override string CanBeVisableString { get { return new ObjectName("ntp.peer.ipv4.address", SubDeviceIndex).Full; } }

        /// <summary>
        /// slaveIndex only qualifies the accessibility checks below. The registered elements use
        /// unqualified variable names.
        /// </summary>
        public NtpPanelClient(string name, KavSet config, HasChanged changed, int slaveIndex)
            : base(config)
		{
			InitializeComponent();

            MyName = name;
			MyChangeFunct = changed;
			MyTabPage = new TabPage(PanelName);
            
			// Layout is suspended on both the panel and the tab page while the panel is parented,
			// so the work is done once when layout resumes.
			SuspendLayout();
			MyTabPage.SuspendLayout();
			MyTabPage.Controls.Add(this);
			MyTabPage.ResumeLayout();
			ResumeLayout();

            // Must run after InitializeComponent, which creates lcbPollInterval and
            // cbServerVersion.
            lcbPollInterval.SetLogRange(-3, 6);
            // Adds four entries, so item index n-1 holds version n (NTPv1 to NTPv4 with the
            // default prefix).
            SetServerVersion(4);
			
            // Binds the key id first and the auth-enable flag second. update_md5_keys reads the
            // second name to show or hide the key controls.
            MyStaticElements.Add("cbMD5Key", new UserElement(SetMD5Key, GetMD5Key, new[] { "ntp.peer.key_id", "ntp.md5_auth" }, new Control[] { cbMD5Key, lMD5Key }));
            MyStaticElements.Add("cbServerVersion", new UserElement(SetComboBoxInt, GetComboBoxInt, new[] { "ntp.peer.version" }, new Control[] { cbServerVersion, lServerVersion }));
            MyStaticElements.Add("lcbPollInterval", new UserElement(SetLogComboBox, GetLogComboBox, new[] { "ntp.peer.poll_interval" }, new Control[] { lcbPollInterval, lPollInterval }));
            MyStaticElements.Add("ipServer", new UserElement(SetIPAddress, GetIPAddress, new[] { "ntp.peer.ipv4.address" }, new Control[] { ipServer, lServerAddress }));
            MyStaticElements.Add("cbBroadcasts", new UserElement(SetBool, GetBool, new[] { "ntp.accept_broadcasts" }, new Control[] { cbBroadcasts, lBroadcasts }));
            // Carries the offset and then the state. The alternate offset further down carries
            // only one name, so lastRecordedState[1] stays null and that column never shows a
            // state suffix.
            MyDynamicElements.Add("fOffsetFromServer", new UserElement(SetOffset, UserElement.pollSpeed.Slow, new[] { "source.ntp.offset", "source.ntp.state" }, new Control[] { fOffsetFromServer, lOffsetFromServer }));
            MyDynamicElements.Add("fRequestsSent", new UserElement(SetRequestSent, UserElement.pollSpeed.Slow, new[] { "ntp.peer.requests_sent", "ntp.peer.responses_received" }, new Control[] { fRequestsSent, lRequestsSent }));
            MyDynamicElements.Add("fBroadcastsRxd", new UserElement(SetInt, UserElement.pollSpeed.Slow, new[] { "ntp.peer.broadcasts_received" }, new Control[] { fBroadcastsRxd, lBroadcastsRxd }));
            // The status row is shown and polled only when the peer state variable for slaveIndex
            // is accessible. Otherwise its label and value are hidden.
            if (config.Accessable(new ObjectName("ntp.peer.state", slaveIndex).Full))
            {
                fStatus.Visible = true; lStatus.Visible = true;
                MyDynamicElements.Add("fStatus", new UserElement(SetState, UserElement.pollSpeed.Slow, new[] { "ntp.peer.state" }, new Control[] { fStatus, lStatus }));
            } 
            else
            {
                fStatus.Visible = false; lStatus.Visible = false;
            }

            if(config.Accessable(new ObjectName("source.ntp.alt.offset", slaveIndex).Full))
            {
                fOffsetFromServer2.Visible = true;
                MyDynamicElements.Add("fOffsetFromServer2", new UserElement(SetOffset, UserElement.pollSpeed.Slow, new[] { "source.ntp.alt.offset" }, new Control[] { fOffsetFromServer2 }));
            }
            else
            {
                fOffsetFromServer2.Visible = false;
            }

            // The alternate state variable gates the other three second-column readings. When it
            // is absent, the else branch also hides fOffsetFromServer2, even if the previous check
            // showed it and registered its element.
            if (config.Accessable(new ObjectName("ntp.peer.alt.state", slaveIndex).Full))
            {
                fStatus2.Visible = true;
                fBroadcastsRxd2.Visible = true;
                fRequestsSent2.Visible = true;
                MyDynamicElements.Add("fStatus2", new UserElement(SetState, UserElement.pollSpeed.Slow, new[] { "ntp.peer.alt.state" }, new Control[] { fStatus2 }));
                MyDynamicElements.Add("fRequestsSent2", new UserElement(SetRequestSent, UserElement.pollSpeed.Slow, new[] { "ntp.peer.alt.requests_sent", "ntp.peer.alt.responses_received" }, new Control[] { fRequestsSent2 }));
                MyDynamicElements.Add("fBroadcastsRxd2", new UserElement(SetInt, UserElement.pollSpeed.Slow, new[] { "ntp.peer.alt.broadcasts_received" }, new Control[] { fBroadcastsRxd2 }));
            }
            else
            {
                fStatus2.Visible = false;
                fBroadcastsRxd2.Visible = false;
                fOffsetFromServer2.Visible = false;
                fRequestsSent2.Visible = false;
            }
		}

        /// <summary>
        /// The peer counts as active when the address control returns anything other than 0.
        /// </summary>
        public bool isActive()
        {
            return (ipServer.GetAddress() != 0);
        }

        /// <summary>
        /// Maps the numeric states 0 to 5 to localized text, and any other value shows "Unknown".
        /// If the variable is missing from NewData, the label keeps its previous text. UpdateOnly
        /// is not used.
        /// </summary>
        void SetState(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            string state = "Unknown";
            KavElement ele;
            if (NewData.TryGetValue(me.VariableNames.First(), out ele))
            {
                switch (ele.Int32)
                {
                    case 0: state = R.S("ntp.peer.state.offline", "Offline"); break;
                    case 1: state = R.S("ntp.peer.state.polling", "Polling"); break;
                    case 2: state = R.S("ntp.peer.state.listening", "Listening"); break;
                    case 3: state = R.S("ntp.peer.state.available", "Available"); break;
                    case 4: state = R.S("ntp.peer.state.tuning", "Tuning"); break;
                    case 5: state = R.S("ntp.peer.state.passive", "Passive"); break;
                }
                me.Controls.First().Text = state;
            }

        }

        /// <summary>
        /// Treats the raw offset as nanoseconds and scales it to the largest unit it exceeds. For
        /// example, 2500000 shows "2.5 mS" and -1500 shows "-1.5 uS".
        /// </summary>
        void SetOffset(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ele;
            string prefix = R.S("unit.prefix.nanoseconds", "nS");
            int index = 0;

            // The column comes from the first variable name, so both offset elements share this
            // handler without overwriting each other's state.
            if (me.VariableNames.First().Contains(".alt."))
                index = 1;

            // A missing offset keeps the stored value, so an update that carries only the state
            // redraws the line with the previous offset.
            if (NewData.TryGetValue(me.VariableNames.First(), out ele))
                lastRecordedOffset[index] = ele.Int32;

            // State values outside the four listed cases leave the previous state text in place.
            if (me.VariableNames.Length > 1 && NewData.TryGetValue(me.VariableNames[1], out ele))
            {
                switch (ele.Int32)
                {
                    case (int)NTPd.peer_state.Offline: lastRecordedState[index] = R.S("ntp.client.state.offline", "Offline"); break;
                    case (int)NTPd.peer_state.Unsynced: lastRecordedState[index] = R.S("ntp.client.state.unsynced", "Unsynced"); break;
                    case (int)NTPd.peer_state.Available: lastRecordedState[index] = R.S("ntp.client.state.available", "Available"); break;
                    case (int)NTPd.peer_state.Synced: lastRecordedState[index] = R.S("ntp.client.state.synced", "Synced"); break;
                }
            }

            decimal parts = lastRecordedOffset[index];

            // Pick a suitable unit for displaying the offset.
            long intpa = (long)(parts < 0 ? 0 - parts : parts);

            // Stored values come only from Int32, so only Int32.MaxValue, -Int32.MaxValue and
            // Int32.MinValue reach this branch.
            if (intpa >= Int32.MaxValue)
            {
                me.Controls.First().Text = R.S("ntp.client.offset.out_of_range", "Out of range.");
                return;
            }
            
            // The comparisons are strict, so exactly 1000 stays "1000 nS", while 1001 becomes "1.0
            // uS" after rounding.
            if (intpa > 1000000000) { parts = parts / 1000000000; prefix = R.S("unit.prefix.seconds", "S"); }
            else if (intpa > 1000000) { parts = parts / 1000000; prefix = R.S("unit.prefix.milliseconds", "mS"); }
            else if (intpa > 1000) { parts = parts / 1000; prefix = R.S("unit.prefix.microseconds", "uS"); }

            // decimal.Round with a digit count rounds half to even, so 2.25 becomes 2.2.
            parts = decimal.Round(parts, 1);
            if (lastRecordedState[index] == null)
                me.Controls.First().Text = string.Format("{0} {1}", parts, prefix);
            else
                me.Controls.First().Text = string.Format("{0} {1} ({2})", parts, prefix, lastRecordedState[index]);
        }

        /// <summary>
        /// Shows the value as a signed 32-bit integer. A missing variable leaves the text
        /// unchanged.
        /// </summary>
        void SetInt(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ele;
            if (NewData.TryGetValue(me.VariableNames.First(), out ele))
                me.Controls.First().Text = ele.Int32.ToString();
        }

        /// <summary>
        /// Expects exactly two names, requests first and responses second; both registrations
        /// supply two, because the second name is indexed without a check. It shows "sent /
        /// received", for example "12 / 10".
        /// </summary>
        void SetRequestSent(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ele;
            int index = 0;

            if (me.VariableNames.First().Contains(".alt."))
                index = 1;

            if (NewData.TryGetValue(me.VariableNames.First(), out ele))
                requestsSent[index] = ele.UInt32;
            if (NewData.TryGetValue(me.VariableNames[1], out ele))
                responsesReceived[index] = ele.UInt32;
            me.Controls.First().Text = string.Format("{0} / {1}", requestsSent[index], responsesReceived[index]);
        }

        void SetServerVersion(int maxVersion)
        {
            for (int n = 1; n <= maxVersion; n++)
                cbServerVersion.Items.Add(R.S("ntp.label.version_prefix", "NTPv") + n);
        }

        /// <summary>
        /// Refreshes the key list first so the lookup sees current keys. It then looks for the item
        /// whose text before ':' equals the key id, scanning from index 1 to skip the "None" item.
        /// With items ["None", "3:…"] and key 3, index 1 is selected and newItem is "3". Any
        /// exception, such as a non-numeric prefix, returns without selecting anything.
        /// </summary>
        public void SetMD5Key(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            ComboBox cb = (ComboBox)me.Controls.First();
            update_md5_keys(me, NewData, true);

            KavElement ele;
            if (NewData.TryGetValue(me.VariableNames.First(), out ele))
            {
                try
                {
                    int newKey = ele.Int32;
                    int index = 1;

                    for (; index < cb.Items.Count; ++index)
                    {
                        String[] split = cb.Items[index].ToString().Split(new char[] { ':' });

                        if (Convert.ToInt32(split[0]) == newKey)
                        {
                            break;
                        }
                    }

                    // No match selects item 0, the "None" placeholder.
                    if (index == cb.Items.Count)
                    {
                        index = 0;
                    }

                    // Uses the literal "None", which is what GetMD5Key compares against, not the
                    // localized text.
                    String newItem = "None";

                    if (index > 0)
                    {
                        newItem = newKey.ToString();
                    }

                    // OldValue is recorded only on a full load. Later updates keep the first
                    // recorded value, so the change callback can compare against it.
                    if (!UpdateOnly)
                    {
                        me.OldValue = newItem;
                    }
                    
                    cb.SelectedIndex = index;
                    MyChangeFunct(me.GetVariableNames, me.OldValue, newItem);
                }

                catch
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Reconciles the combo items with key slots 1 to 9 for this sub-device. For each slot
        /// present in NewData, a matching item is rewritten as "slot:key", or removed if the key is
        /// invalid or empty. A valid key with no item is appended.
        /// </summary>
        public void update_md5_keys(UserElement me, KavSet NewData, bool validate)
        {
            ComboBox cb = (ComboBox)me.Controls.First();

            // Visibility.
            KavElement ele;
            bool visible = true;

            // When the key id is accessible and the auth flag is present and valid, every bound
            // control's visibility follows that flag.
            if (me.AccessRights[0] != KAV.KavElement.AccessType.None)
            {
                if (me.VariableNames.Length > 1 && NewData.TryGetValue(me.VariableNames[1], out ele))
                {
                    try
                    {
                        if (ele != null && ele.IsValid)
                        {
                            visible = ele.Bool;

                            foreach (Control con in me.Controls)
                            {
                                con.Visible = visible;
                            }
                        }
                    }

                    catch
                    {
                    }
                }
            }


            // The key variables are qualified with the sub-device of the key id variable.
            int subIndex = (new ObjectName(me.VariableNames.First())).SubDeviceIndex;
            String selection = R.S("ntp.client.key.none", "None");

            // Remembers the selected text before the items are edited, so the selection can be
            // restored afterward.
            if (cb.SelectedItem != null)
            {
                selection = cb.SelectedItem.ToString();
            }

            // Item 0 is always the "None" placeholder. It is added only when the list is empty.
            if (cb.Items.Count < 1)
            {
                cb.Items.Add(R.S("ntp.client.key.none", "None"));
                cb.SelectedIndex = 0;
            }

            for (int index = 1; index < 10; ++index)
            {
                ObjectName var = (ObjectName)string.Format("ntp.key.value.{0}", index);
                var.SubDeviceIndex = subIndex;
                
                if (NewData.TryGetValue(var.Full, out ele))
                {
                    try
                    {
                        bool found = false;
                        int iItem = 0;

                        // The index advances only when an item is kept, because RemoveAt moves the
                        // next item into the current position.
                        while (iItem < cb.Items.Count)
                        {
                            String item = cb.Items[iItem].ToString();
                            String[] split = item.Split(new char[] { ':' });

                            if (split[0] == index.ToString())
                            {
                                found = true;

                                if (ele != null && ele.IsValid == true)
                                {
                                    NTPKey key = new NTPKey(ele.ByteArray);

                                    if (key.Raw != null && key.Raw.Length > 0)
                                    {
                                        cb.Items[iItem] = string.Format("{0}:{1}", index, key.ToString());
                                        ++iItem;
                                    }

                                    else
                                    {
                                        cb.Items.RemoveAt(iItem);
                                    }
                                }

                                else
                                {
                                    cb.Items.RemoveAt(iItem);
                                }
                            }

                            else
                            {
                                ++iItem;
                            }
                        }

                        // Slots with no existing item are appended, so the item order follows the
                        // order in which keys first appeared.
                        if ((found == false) && (ele != null && ele.IsValid == true))
                        {
                            NTPKey key = new NTPKey(ele.ByteArray);
                            cb.Items.Add(String.Format("{0}:{1}", index, key.ToString()));
                        }
                    }

                    catch
                    {
                    }
                }
            }

            // Reselects the remembered item by its exact text. If that text changed or the item
            // was removed, selection falls back to 0 and the callback is given the remembered
            // prefix as both old and new values. For example, "2:abc" reports "2" and "2".
            if (validate)
            {
                int selectionIdx = cb.Items.IndexOf(selection);

                if (selectionIdx < 0)
                {
                    selectionIdx = 0;
                }

                if (cb.SelectedIndex != selectionIdx)
                {
                    // The control's name matches the "cbMD5Key" key used at registration.
                    UserElement me2 = MyStaticElements[cb.Name];
                    cb.SelectedIndex = selectionIdx;
                    MyChangeFunct(me2.GetVariableNames, selection.Split(new char[] { ':' })[0], selection.Split(new char[] { ':' })[0]);
                }
            }
        }

        /// <summary>
        /// Writes the key id taken from the selected item's prefix, where index 0 means id 0. It
        /// writes when FetchAll is set and a key is chosen, or when the selection differs from
        /// OldValue. With nothing selected and FetchAll set, 0 is written under cb.Name.
        /// </summary>
        void GetMD5Key(UserElement me, KavSet data, bool FetchAll)
        {
            ComboBox cb = (ComboBox)me.Controls.First();
            String selection = "None";
            int selectionIdx = 0;

            if (cb.SelectedIndex > 0)
            {
                String[] split = cb.Items[cb.SelectedIndex].ToString().Split(new char[] { ':' });

                selectionIdx = Convert.ToInt32(split[0]);
                selection = selectionIdx.ToString();
            }

            if (cb.SelectedIndex == -1)
            {
                if (FetchAll)
                {
                    data.Set(cb.Name, 0);
                    return;
                }
            }
            else if ((FetchAll && (selection != "None")) ||
                 (me.OldValue != null && me.OldValue != selection))
            {
                data.Set(me.VariableNames.First(), selectionIdx);
            }
        }

        #region Support functions.
			/// <summary>
			/// These overrides only forward to the base handlers that the designer wires to the
			/// controls.
			/// </summary>
			internal override void cbCheckedChanged(object sender, EventArgs e)
			{
				base.cbCheckedChanged(sender, e);
			}

			internal override void cbSelectedIndexChanged(object sender, EventArgs e)
			{
				base.cbSelectedIndexChanged(sender, e);
			}

			internal override void acIpAddress_Click(object sender, EventArgs e)
			{
				base.acIpAddress_Click(sender, e);
			}

			internal override void cbGrouped_CheckedChanged(object sender, EventArgs e)
			{
				base.cbGrouped_CheckedChanged(sender, e);
			}

			/// <summary>
			/// The poll interval combo uses the same base handler as the other combo boxes.
			/// </summary>
			private void lcbSelectedIndexChanged(object sender, EventArgs e)
			{
				base.cbSelectedIndexChanged(sender, e);
			}

			/// <summary>
			/// Derives the selection exactly as GetMD5Key does. The first change seeds OldValue, so
			/// its report compares the value with itself; for example, picking "3" first reports
			/// "3" and "3".
			/// </summary>
			private void md5Key_cbSelectedIndexChanged(object sender, EventArgs e)
			{
				ComboBox cb = (ComboBox)sender;
				String selection = "None";
				int selectionIdx = 0;

				if (cb.SelectedIndex > 0)
				{
					String[] split = cb.Items[cb.SelectedIndex].ToString().Split(new char[] { ':' });

					selectionIdx = Convert.ToInt32(split[0]);
					selection = selectionIdx.ToString();
				}

				UserElement me2 = MyStaticElements[cb.Name];

				if (me2.OldValue == null)
				{
					me2.OldValue = selection;
				}

				MyChangeFunct(me2.GetVariableNames, me2.OldValue, selection);
			}
		#endregion


		#region Designer Boiler Plate
			/// <summary>
			/// Disposes the designer's component container before the base class cleans up.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposing && (components != null))
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}

			/// <summary>
			/// Creates the controls, places them in the two table layouts, and applies size and
			/// text from resources. It also wires the events, including ipServer's TextChanged to
			/// acIpAddress_Click. It must run before the constructor touches any control.
			/// </summary>
			private void InitializeComponent()
			{
				ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(NtpPanelClient));
				this.layoutNetNTPClient = new System.Windows.Forms.TableLayoutPanel();
				this.lServerAddress = new System.Windows.Forms.Label();
				this.cbBroadcasts = new System.Windows.Forms.CheckBox();
				this.ipServer = new IPAddressControlLib.IPAddressControl();
				this.lServerVersion = new System.Windows.Forms.Label();
				this.lPollInterval = new System.Windows.Forms.Label();
				this.lMD5Key = new System.Windows.Forms.Label();
				this.lBroadcasts = new System.Windows.Forms.Label();
				this.layoutNetNTPClientInfo = new System.Windows.Forms.TableLayoutPanel();
				this.lOffsetFromServer = new System.Windows.Forms.Label();
				this.fRequestsSent = new System.Windows.Forms.Label();
				this.fOffsetFromServer = new System.Windows.Forms.Label();
				this.lRequestsSent = new System.Windows.Forms.Label();
				this.fBroadcastsRxd = new System.Windows.Forms.Label();
				this.lBroadcastsRxd = new System.Windows.Forms.Label();
				this.lcbPollInterval = new ValvaVia.Controls.LogComboBox();
				this.cbMD5Key = new System.Windows.Forms.ComboBox();
				this.cbServerVersion = new System.Windows.Forms.ComboBox();
				this.lStatus = new System.Windows.Forms.Label();
				this.fStatus = new System.Windows.Forms.Label();
				this.fOffsetFromServer2 = new System.Windows.Forms.Label();
				this.fBroadcastsRxd2 = new System.Windows.Forms.Label();
				this.fRequestsSent2 = new System.Windows.Forms.Label();
				this.fStatus2 = new System.Windows.Forms.Label();
				this.lPort1 = new System.Windows.Forms.Label();
				this.lPort2 = new System.Windows.Forms.Label();
				this.layoutNetNTPClient.SuspendLayout();
				this.layoutNetNTPClientInfo.SuspendLayout();
				this.SuspendLayout();
				// 
				// layoutNetNTPClient
				// 
				resources.ApplyResources(this.layoutNetNTPClient, "layoutNetNTPClient");
				this.layoutNetNTPClient.Controls.Add(this.lServerAddress, 1, 1);
				this.layoutNetNTPClient.Controls.Add(this.cbBroadcasts, 2, 3);
				this.layoutNetNTPClient.Controls.Add(this.ipServer, 2, 1);
				this.layoutNetNTPClient.Controls.Add(this.lServerVersion, 1, 2);
				this.layoutNetNTPClient.Controls.Add(this.lPollInterval, 1, 4);
				this.layoutNetNTPClient.Controls.Add(this.lMD5Key, 1, 5);
				this.layoutNetNTPClient.Controls.Add(this.lBroadcasts, 1, 3);
				this.layoutNetNTPClient.Controls.Add(this.layoutNetNTPClientInfo, 0, 7);
				this.layoutNetNTPClient.Controls.Add(this.lcbPollInterval, 2, 4);
				this.layoutNetNTPClient.Controls.Add(this.cbMD5Key, 2, 5);
				this.layoutNetNTPClient.Controls.Add(this.cbServerVersion, 2, 2);
				this.layoutNetNTPClient.Name = "layoutNetNTPClient";
				// 
				// lServerAddress
				// 
				resources.ApplyResources(this.lServerAddress, "lServerAddress");
				this.lServerAddress.Name = "lServerAddress";
				// 
				// cbBroadcasts
				// 
				resources.ApplyResources(this.cbBroadcasts, "cbBroadcasts");
				this.cbBroadcasts.Name = "cbBroadcasts";
				this.cbBroadcasts.UseVisualStyleBackColor = true;
				this.cbBroadcasts.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
				// 
				// ipServer
				// 
				this.ipServer.AllowInternalTab = false;
				this.ipServer.AutoHeight = true;
				this.ipServer.BackColor = System.Drawing.SystemColors.Window;
				this.ipServer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
				this.ipServer.Cursor = System.Windows.Forms.Cursors.IBeam;
				resources.ApplyResources(this.ipServer, "ipServer");
				this.ipServer.Name = "ipServer";
				this.ipServer.ReadOnly = false;
				this.ipServer.TextChanged += new System.EventHandler(this.acIpAddress_Click);
				// 
				// lServerVersion
				// 
				resources.ApplyResources(this.lServerVersion, "lServerVersion");
				this.lServerVersion.Name = "lServerVersion";
				// 
				// lPollInterval
				// 
				resources.ApplyResources(this.lPollInterval, "lPollInterval");
				this.lPollInterval.Name = "lPollInterval";
				// 
				// lMD5Key
				// 
				resources.ApplyResources(this.lMD5Key, "lMD5Key");
				this.lMD5Key.Name = "lMD5Key";
				// 
				// lBroadcasts
				// 
				resources.ApplyResources(this.lBroadcasts, "lBroadcasts");
				this.lBroadcasts.Name = "lBroadcasts";
				// 
				// layoutNetNTPClientInfo
				// 
				resources.ApplyResources(this.layoutNetNTPClientInfo, "layoutNetNTPClientInfo");
				this.layoutNetNTPClient.SetColumnSpan(this.layoutNetNTPClientInfo, 4);
				this.layoutNetNTPClientInfo.Controls.Add(this.lOffsetFromServer, 1, 2);
				this.layoutNetNTPClientInfo.Controls.Add(this.fRequestsSent, 2, 4);
				this.layoutNetNTPClientInfo.Controls.Add(this.fOffsetFromServer, 2, 2);
				this.layoutNetNTPClientInfo.Controls.Add(this.lRequestsSent, 1, 4);
				this.layoutNetNTPClientInfo.Controls.Add(this.fBroadcastsRxd, 2, 3);
				this.layoutNetNTPClientInfo.Controls.Add(this.lBroadcastsRxd, 1, 3);
				this.layoutNetNTPClientInfo.Controls.Add(this.lStatus, 1, 5);
				this.layoutNetNTPClientInfo.Controls.Add(this.fOffsetFromServer2, 3, 2);
				this.layoutNetNTPClientInfo.Controls.Add(this.fBroadcastsRxd2, 3, 3);
				this.layoutNetNTPClientInfo.Controls.Add(this.fRequestsSent2, 3, 4);
				this.layoutNetNTPClientInfo.Controls.Add(this.fStatus2, 3, 5);
				this.layoutNetNTPClientInfo.Controls.Add(this.lPort2, 3, 1);
				this.layoutNetNTPClientInfo.Controls.Add(this.lPort1, 2, 1);
				this.layoutNetNTPClientInfo.Controls.Add(this.fStatus, 2, 5);
				this.layoutNetNTPClientInfo.Name = "layoutNetNTPClientInfo";
				// 
				// lOffsetFromServer
				// 
				resources.ApplyResources(this.lOffsetFromServer, "lOffsetFromServer");
				this.lOffsetFromServer.Name = "lOffsetFromServer";
				// 
				// fRequestsSent
				// 
				resources.ApplyResources(this.fRequestsSent, "fRequestsSent");
				this.fRequestsSent.Name = "fRequestsSent";
				// 
				// fOffsetFromServer
				// 
				resources.ApplyResources(this.fOffsetFromServer, "fOffsetFromServer");
				this.fOffsetFromServer.Name = "fOffsetFromServer";
				// 
				// lRequestsSent
				// 
				resources.ApplyResources(this.lRequestsSent, "lRequestsSent");
				this.lRequestsSent.Name = "lRequestsSent";
				// 
				// fBroadcastsRxd
				// 
				resources.ApplyResources(this.fBroadcastsRxd, "fBroadcastsRxd");
				this.fBroadcastsRxd.Name = "fBroadcastsRxd";
				// 
				// lBroadcastsRxd
				// 
				resources.ApplyResources(this.lBroadcastsRxd, "lBroadcastsRxd");
				this.lBroadcastsRxd.Name = "lBroadcastsRxd";
				// 
				// lcbPollInterval
				// 
				this.lcbPollInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				this.lcbPollInterval.FormattingEnabled = true;
				resources.ApplyResources(this.lcbPollInterval, "lcbPollInterval");
				this.lcbPollInterval.Name = "lcbPollInterval";
				this.lcbPollInterval.Value = 127;
				this.lcbPollInterval.SelectedIndexChanged += new System.EventHandler(this.lcbSelectedIndexChanged);
				// 
				// cbMD5Key
				// 
				this.cbMD5Key.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				this.cbMD5Key.FormattingEnabled = true;
				resources.ApplyResources(this.cbMD5Key, "cbMD5Key");
				this.cbMD5Key.Name = "cbMD5Key";
				this.cbMD5Key.SelectedIndexChanged += new System.EventHandler(this.md5Key_cbSelectedIndexChanged);
				// 
				// cbServerVersion
				// 
				this.cbServerVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				resources.ApplyResources(this.cbServerVersion, "cbServerVersion");
				this.cbServerVersion.Name = "cbServerVersion";
				this.cbServerVersion.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
				// 
				// lStatus
				// 
				resources.ApplyResources(this.lStatus, "lStatus");
				this.lStatus.Name = "lStatus";
				// 
				// fStatus
				// 
				resources.ApplyResources(this.fStatus, "fStatus");
				this.fStatus.Name = "fStatus";
				// 
				// fOffsetFromServer2
				// 
				resources.ApplyResources(this.fOffsetFromServer2, "fOffsetFromServer2");
				this.fOffsetFromServer2.Name = "fOffsetFromServer2";
				// 
				// fBroadcastsRxd2
				// 
				resources.ApplyResources(this.fBroadcastsRxd2, "fBroadcastsRxd2");
				this.fBroadcastsRxd2.Name = "fBroadcastsRxd2";
				// 
				// fRequestsSent2
				// 
				resources.ApplyResources(this.fRequestsSent2, "fRequestsSent2");
				this.fRequestsSent2.Name = "fRequestsSent2";
				// 
				// fStatus2
				// 
				resources.ApplyResources(this.fStatus2, "fStatus2");
				this.fStatus2.Name = "fStatus2";
				// 
				// lPort1
				// 
				resources.ApplyResources(this.lPort1, "lPort1");
				this.lPort1.Name = "lPort1";
				// 
				// lPort2
				// 
				resources.ApplyResources(this.lPort2, "lPort2");
				this.lPort2.Name = "lPort2";
				// 
				// NtpPanelClient
				// 
				resources.ApplyResources(this, "$this");
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.BackColor = System.Drawing.Color.White;
				this.Controls.Add(this.layoutNetNTPClient);
				this.Name = "NtpPanelClient";
				this.layoutNetNTPClient.ResumeLayout(false);
				this.layoutNetNTPClient.PerformLayout();
				this.layoutNetNTPClientInfo.ResumeLayout(false);
				this.layoutNetNTPClientInfo.PerformLayout();
				this.ResumeLayout(false);

			}
		#endregion
	}
}
