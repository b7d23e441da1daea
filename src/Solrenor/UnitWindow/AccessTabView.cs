/*
 * Builds a tab for editing, per user group, a None, ReadOnly or ReadWrite level for each settings
 * object group and for each network port. The constructor reads the tool configuration to find the
 * groups, the object groups (from "group.access.<name>.1" keys) and whether sub-device port access
 * is supported. It then creates one GroupObjectAccess model per group and registers that model's
 * load and save methods as UserElements, so the base class can move data between the models and
 * the KavSet. Selecting a group in the tree copies its model into runtime-built radio buttons, and
 * clicks on those buttons write back to the selected model and report the change. Port access
 * travels as one packed 32-bit mask per group, with two bits per port.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using KAV;
using Extensions;
using Solrenor.ProductCodes;
using System.Drawing;
using ExtensionMethods;
using ResHelpers;
using System.ComponentModel;
using ConfigToolII.Config;
using Solrenor.Config;
using ValvaVia;

namespace Solrenor.UnitWindow
{
    internal class AccessTabView : UserTabControl
    {
        /// <summary>
        /// Holds one group's access levels as current values plus a baseline copy in the old*
        /// fields. Edits change only the current values, and a load with UpdateOnly false also
        /// resets the baseline, which is what Changed compares against. Object access is indexed in
        /// objectGroupNames order; port access is keyed by port number.
        /// </summary>
        private class GroupObjectAccess
        {
            public int groupIndex;
            public KavElement.AccessType[] objectAccessGranted;
            public KavElement.AccessType[] oldObjectAccessGranted;
            public Dictionary<int, KavElement.AccessType> portAccessGranted;
            public Dictionary<int, KavElement.AccessType> oldPortAccessGranted;
            /// <summary>
            /// Change callback used by the KavSet loaders below; the radio-button setters receive
            /// theirs as a parameter instead.
            /// </summary>
            private UserTabControl.HasChanged MyChangeFunc;

            /// <summary>
            /// Packed port mask as of the last full load. GetPortAccess starts from it, so bits of
            /// ports that have no entry in portAccessGranted keep their loaded values.
            /// </summary>
            public uint oldPortAccessMask;
            public GroupObjectAccess(int index, string[] objectGroupNames, Dictionary<int, string> portNames, UserTabControl.HasChanged changeFunc)
            {
                MyChangeFunc = changeFunc;
                groupIndex = index;
                objectAccessGranted = new KavElement.AccessType[objectGroupNames.Length];
                oldObjectAccessGranted = new KavElement.AccessType[objectGroupNames.Length];
                // Without port names the two port dictionaries stay null. Changed checks for that,
                // while the port getters and setters below expect the dictionaries to exist.
                if (portNames != null)
                {
                    portAccessGranted = new Dictionary<int, KavElement.AccessType>();
                    oldPortAccessGranted = new Dictionary<int, KavElement.AccessType>();
                    foreach (KeyValuePair<int, string> port in portNames)
                    {
                        portAccessGranted[port.Key] = KavElement.AccessType.None;
                        oldPortAccessGranted[port.Key] = KavElement.AccessType.None;
                    }
                }
            }

            /// <summary>
            /// True when any object entry or any port entry differs from its baseline; a port key
            /// that is missing from the baseline also counts as a change.
            /// </summary>
            public Boolean Changed
            {
                get
                {
                    for (int i = 0; i < objectAccessGranted.Length; i++)
                    {
                        if (objectAccessGranted[i] != oldObjectAccessGranted[i])
                        {
                            return true;
                        }
                    }
                    if (portAccessGranted != null)
                    {
                        foreach (KeyValuePair<int, KavElement.AccessType> port in portAccessGranted)
                        {
                            if (!oldPortAccessGranted.TryGetValue(port.Key, out KavElement.AccessType v) || port.Value != v)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Maps the radio button's name prefix to an access level and reports the edit through
            /// changed. The report uses a key such as "groupObjectAccess2[3]" (object group 2,
            /// group 3) plus the baseline and new values as strings. Any prefix other than the
            /// three known ones leaves the value as it was but still reports.
            /// </summary>
            public void SetObjectAccess(UserTabControl.HasChanged changed, int objectGroup, string rbName)
            {
                if (rbName == "rbNone")
                {
                    this.objectAccessGranted[objectGroup] = KavElement.AccessType.None;
                }
                else if (rbName == "rbReadOnly")
                {
                    this.objectAccessGranted[objectGroup] = KavElement.AccessType.ReadOnly;
                }
                else if (rbName == "rbReadWrite")
                {
                    this.objectAccessGranted[objectGroup] = KavElement.AccessType.ReadWrite;
                }
                changed("groupObjectAccess" + objectGroup + "[" + groupIndex + "]",
                    oldObjectAccessGranted[objectGroup].ToString(),
                    objectAccessGranted[objectGroup].ToString());
            }

            /// <summary>
            /// Port counterpart of the method above; its change key carries the port number, e.g.
            /// "groupPortAccess1[2]". portNumber must already be a key in oldPortAccessGranted, or
            /// the baseline lookup throws KeyNotFoundException.
            /// </summary>
            public void SetPortAccess(UserTabControl.HasChanged changed, int portNumber, string rbName)
            {
                if (rbName == "rbNone")
                {
                    portAccessGranted[portNumber] = KavElement.AccessType.None;
                }
                else if (rbName == "rbReadOnly")
                {
                    portAccessGranted[portNumber] = KavElement.AccessType.ReadOnly;
                }
                else if (rbName == "rbReadWrite")
                {
                    portAccessGranted[portNumber] = KavElement.AccessType.ReadWrite;
                }
                changed("groupPortAccess" + portNumber + "[" + groupIndex + "]",
                    oldPortAccessGranted[portNumber].ToString(),
                    portAccessGranted[portNumber].ToString());
            }
            /// <summary>
            /// Save side of the groupAccess_N element: writes each object level as Int32 under
            /// me.VariableNames[i], which the constructor builds in the same order as the access
            /// array. With FetchAll false, only entries that differ from their baseline are
            /// written.
            /// </summary>
            public void GetObjectAccess(UserElement me, KavSet data, Boolean FetchAll)
            {
                for (int i = 0; i < objectAccessGranted.Length; i++)
                {
                    if (FetchAll || objectAccessGranted[i] != oldObjectAccessGranted[i])
                    {
                        data.Set(me.VariableNames[i], (Int32)objectAccessGranted[i]);
                    }
                }
            }
            /// <summary>
            /// Save side of the portAccess_N element: rebuilds the packed mask from the per-port
            /// levels and writes it under the single sub_device variable name.
            /// </summary>
            public void GetPortAccess(UserElement me, KavSet data, Boolean FetchAll)
            {
                uint pam = oldPortAccessMask;
                foreach (KeyValuePair<int, KavElement.AccessType> port in portAccessGranted)
                {
                    // Each port owns two bits at position port*2. For port 3 the shift is 6, so
                    // bits 6 and 7 are cleared with ~(0x03 << 6) = ~0xC0 and then set from the
                    // level's numeric value. This relies on every level fitting in two bits.
                    pam &= ~(uint)(0x03 << (port.Key * 2));
                    pam |= (uint)portAccessGranted[port.Key] << (port.Key * 2);
                }
                // The mask is compared as a whole against the baseline, so with FetchAll false it
                // is written only when at least one port's bits changed.
                if (FetchAll || oldPortAccessMask != pam)
                {
                    data.Set(me.VariableNames.First(), pam);
                }
            }
            /// <summary>
            /// Load side of groupAccess_N: copies every level present in NewData into the current
            /// array. With UpdateOnly false it also moves the baseline, so the entry no longer
            /// counts as changed. The change callback fires for each loaded entry either way, with
            /// the baseline and current values.
            /// </summary>
            public void SetObjectAccess(UserElement me, KavSet NewData, bool UpdateOnly)
            {
                KavElement v;
                for (int i = 0; i < objectAccessGranted.Length; i++)
                {
                    if (NewData.TryGetValue(me.VariableNames[i], out v))
                    {
                        objectAccessGranted[i] = (KavElement.AccessType)v.Int32;
                        if (!UpdateOnly)
                        {
                            oldObjectAccessGranted[i] = this.objectAccessGranted[i];
                        }
                        MyChangeFunc("groupObjectAccess" + i + "[" + groupIndex + "]",
                            oldObjectAccessGranted[i].ToString(),
                            this.objectAccessGranted[i].ToString());
                    }
                }
            }
            /// <summary>
            /// Load side of portAccess_N and the inverse of GetPortAccess: unpacks the mask into
            /// each known port. Bits of ports not in the dictionary are ignored here but survive
            /// through oldPortAccessMask.
            /// </summary>
            public void SetPortAccess(UserElement me, KavSet NewData, bool UpdateOnly)
            {
                KavElement v;
                if (NewData.TryGetValue(me.VariableNames.First(), out v))
                {
                    // Iterates a snapshot of the keys because the loop body writes into the same
                    // dictionary.
                    foreach (int port in portAccessGranted.Keys.ToList())
                    {
                        // Example: with mask 0x30 and port 2, the shift is 2 << 1 = 4, so (0x30 >>
                        // 4) & 0x03 = 3.
                        portAccessGranted[port] = (KavElement.AccessType)((v.UInt32 >> (int)(port << 1)) & 0x03);
                        if (!UpdateOnly)
                        {
                            oldPortAccessGranted[port] = this.portAccessGranted[port];
                        }
                        MyChangeFunc("groupPortAccess" + port + "[" + groupIndex + "]",
                            oldPortAccessGranted[port].ToString(),
                            this.portAccessGranted[port].ToString());
                    }
                    // The raw mask becomes the new baseline only on a full load, matching the
                    // per-port baselines set above.
                    if (!UpdateOnly)
                    {
                        oldPortAccessMask = v.UInt32;
                    }
                }
            }
        }

        /// <summary>
        /// 1-based number of the logged-in user's own group, or -1 until CheckFieldAvailability
        /// reads "user.own.group". UpdateObjectAccess disables every button while that group is
        /// shown.
        /// </summary>
        private int LoggedInUser = -1;
        /// <summary>
        /// Number of "group.name." keys in the configuration; it sizes groupObjectAccess and bounds
        /// the group loops.
        /// </summary>
        private int MaxGroups;
        /// <summary>
        /// Port access is shown only when "group.access.sub_device.1" exists and the product allows
        /// it. SubDeviceReadOnly disables the port buttons.
        /// </summary>
        private bool SubDeviceSupport;
        private bool SubDeviceReadOnly;
        /// <summary>
        /// Set when the tool configuration entry for group 1 of any object group is not ReadWrite;
        /// all object buttons are then disabled.
        /// </summary>
        private bool accessReadOnly;
        private SpecificProduct MyProduct;
        private TabPage PortAccessTab;
        /// <summary>
        /// Static, so every instance shares it and the most recently constructed view's list wins.
        /// tabObjectGroupNames refers to the same array.
        /// </summary>
        public static String[] objectGroupNames;
        private String[] tabObjectGroupNames;
        private Dictionary<int, string> networkPortNames;
        /// <summary>
        /// One model per group at index group number minus 1; tree node tags hold the 1-based
        /// number.
        /// </summary>
        private GroupObjectAccess[] groupObjectAccess = null;
        private System.ComponentModel.IContainer components = null;

        public AccessTabView(String name, KavSet config, UserTabControl.HasChanged changed, HelpDictionary.HelpAccessor help)
            : base(config)
        {
            InitializeComponent();

            MyName = name;
            MyChangeFunct = changed;

            this.MyProduct = SpecificProduct.GetProductInfo(config);
            PortAccessTab = tcAccessRights.TabPages["tpPortAccess"];

            MyPrintExclude.AddRange(new string[] { "user.own.group", "group.name.", "system.unitname" });
            // Counts groups from the "group.name." keys of the configuration passed in, not from
            // toolConfig.
            MaxGroups = config.Count(x => x.Key.StartsWith("group.name."));
            // Only group 1's sub_device entry is checked. Its access level decides whether all
            // port buttons are read-only, and the product can still turn support off.
            if (toolConfig.TryGetValue("group.access.sub_device.1", out KavElement v))
            {
                if (v.Access == KavElement.AccessType.ReadOnly)
                {
                    SubDeviceReadOnly = true;
                }
                SubDeviceSupport = true;
                SubDeviceSupport = MyProduct.GetSubDeviceSupport(SubDeviceSupport);
            }
            // Binds the "config.lockout_extended_ports" flag to the check box, with the check box
            // and its group box passed as the element's controls.
            MyStaticElements.Add("cbAdminPortAccess", new UserElement(SetBool, GetBool,
            new string[] { "config.lockout_extended_ports" },
                                     new System.Windows.Forms.Control[] { cbAdminPortAccess,
                                                   gbGlobalAccess}));

            // Takes the third dot-separated segment of each group 1 key, so
            // "group.access.security.1" yields "security". Debug keys are left out, and so are
            // sub_device keys, which carry the packed port mask instead.
            objectGroupNames =
                (from x in toolConfig.Keys
                 where x.StartsWith("group.access.") && x.EndsWith(".1") && !x.Contains("debug") && !x.Contains("sub_device")
                 select x.Split(new char[] { '.' })[2]).ToArray();
            tabObjectGroupNames = objectGroupNames;

            // Object buttons are either all editable or all disabled: a single non-ReadWrite
            // object group makes the whole table read-only.
            foreach (string OGN in objectGroupNames)
            {
                if (toolConfig.TryGetValue("group.access." + OGN + ".1", out KavElement access) && access.Access != KavElement.AccessType.ReadWrite)
                {
                    accessReadOnly = true;
                    break;
                }
            }
            // load UI data.
            layoutGroups.RowCount = objectGroupNames.Length + 2;

            // Groups are 1-based in config keys and change keys, so each model gets group + 1
            // while the array stays 0-based.
            groupObjectAccess = new GroupObjectAccess[MaxGroups];
            networkPortNames = MyProduct.GetNetworkPortNames();
            List<String> groupList = new List<string>();
            for (int group = 0; group < MaxGroups; group++)
            {
                groupList.Add(UserManager.GF.name(group));

                groupObjectAccess[group] = new GroupObjectAccess(group + 1, objectGroupNames, networkPortNames, changed);
                // Registers the model's loader and saver with the variable names
                // "group.access.<objectgroup>.<N>" in objectGroupNames order. That order matches
                // the array index used by GetObjectAccess and SetObjectAccess.
                MyStaticElements.Add("groupAccess_" + (group + 1),
                    new UserElement(
                        groupObjectAccess[group].SetObjectAccess,
                        groupObjectAccess[group].GetObjectAccess,
                        objectGroupNames.Select(x => "group.access." + x + "." + (group + 1)).ToArray(), new Control[] { }));
                MyStaticElements.Add("portAccess_" + (group + 1),
                    new UserElement(
                        groupObjectAccess[group].SetPortAccess,
                        groupObjectAccess[group].GetPortAccess,
                    new string[] { "group.access.sub_device." + (group + 1) }, new Control[] { }));

            }
            // Layout stays suspended while the runtime rows are added and is resumed after both
            // tables are filled.
            SuspendLayout();
            tcAccessRights.SuspendLayout();
            tpPortAccess.SuspendLayout();
            tpSettingsAccess.SuspendLayout();
            layoutGroups.SuspendLayout();
            layoutPorts.SuspendLayout();

            if (MyToolTip == null)
            {
                MyToolTip = new ToolTip();
            }

            // One row per object group, starting at row 1 under the header labels in row 0;
            // columns 1 to 3 hold the None, ReadOnly and ReadWrite buttons.
            for (int r = 0; r < objectGroupNames.Length; r++)
            {
                Label l = new Label();
                RadioButton rbN = new RadioButton();
                RadioButton rbRO = new RadioButton();
                RadioButton rbRW = new RadioButton();

                // The second argument is the name with its first letter upper-cased, so "security"
                // becomes "Security". A null result falls back to the raw name on the next line.
                string N = R.S("accessgroup." + objectGroupNames[r],objectGroupNames[r].First().ToString().ToUpper() + objectGroupNames[r].Substring(1));
                l.Text = N == null ? objectGroupNames[r] : N;
                l.Name = "lAccess" + objectGroupNames[r].ToUpper();
                l.AutoSize = true;
                l.Anchor = (AnchorStyles.Right);
                string help_text = help.GetHelpForControl(string.Format("{0}={1}", "AccessTabView", objectGroupNames[r].ToLower()));
                if (help_text != null)
                {
                    MyToolTip.SetToolTip(l, help_text);
                }

                rbN.Text = "";
                // The name encodes both the action and the row: the click handler splits
                // "rbNone_SECURITY" at '_' into the prefix passed to SetObjectAccess and the row
                // key.
                rbN.Name = "rbNone_" + objectGroupNames[r].ToUpper();
                rbN.Margin = new Padding(0);
                rbN.CheckAlign = ContentAlignment.MiddleCenter;
                rbN.Dock = DockStyle.Fill;
                // AutoCheck is off, so a click does not change the button by itself. The handler
                // sets Checked from the model after updating it, which keeps each row's three
                // buttons consistent even though every row shares one container.
                rbN.AutoCheck = false;
                rbN.Click += OnObjectAccessRadioClicked;
                MyToolTip.SetToolTip(rbN, help.GetHelpForControl(string.Format("{0}={1}", "AccessTabView", "radioButton0")));

                rbRO.Text = "";
                rbRO.Name = "rbReadOnly_" + objectGroupNames[r].ToUpper();
                rbRO.Margin = new Padding(0);
                rbRO.CheckAlign = ContentAlignment.MiddleCenter;
                rbRO.Dock = DockStyle.Fill;
                rbRO.AutoCheck = false;
                rbRO.Click += OnObjectAccessRadioClicked;
                MyToolTip.SetToolTip(rbRO, help.GetHelpForControl(string.Format("{0}={1}", "AccessTabView", "radioButton0")));

                rbRW.Text = "";
                rbRW.Name = "rbReadWrite_" + objectGroupNames[r].ToUpper();
                rbRW.Margin = new Padding(0);
                rbRW.CheckAlign = ContentAlignment.MiddleCenter;
                rbRW.Dock = DockStyle.Fill;
                rbRW.AutoCheck = false;
                rbRW.Click += OnObjectAccessRadioClicked;
                MyToolTip.SetToolTip(rbRW, help.GetHelpForControl(string.Format("{0}={1}", "AccessTabView", "radioButton0")));

                // Row r + 1 leaves row 0 for the header labels.
                layoutGroups.Controls.Add(l, 0, r + 1);
                layoutGroups.Controls.Add(rbN, 1, r + 1);
                layoutGroups.Controls.Add(rbRO, 2, r + 1);
                layoutGroups.Controls.Add(rbRW, 3, r + 1);


                layoutGroups.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }

            layoutGroups.ColumnStyles[0].SizeType = SizeType.AutoSize;
            // A final percent-sized row takes the leftover height so the auto-sized rows stay at
            // the top. It is the second extra row counted in RowCount.
            layoutGroups.RowStyles.Add(new RowStyle(SizeType.Percent, 100));

            // Port rows are built only with sub-device support; otherwise the port buttons never
            // exist, which UpdateObjectAccess checks for.
            if (SubDeviceSupport)
            {
                layoutPorts.RowCount = networkPortNames.Keys.Count + 2;
                int r = 1;
                foreach (KeyValuePair<int, string> port in networkPortNames)
                {
                    Label l = new Label();
                    RadioButton rbN = new RadioButton();
                    RadioButton rbRO = new RadioButton();
                    RadioButton rbRW = new RadioButton();

                    // The visible text comes from the port number, while the control names use the
                    // product's port name.
                    l.Text = Comms.EthernetPorts.Name(port.Key);
                    l.Name = "lAccess" + port.Value.ToUpper();
                    l.AutoSize = true;
                    l.Anchor = (AnchorStyles.Right);

                    rbN.Text = "";
                    rbN.Name = "rbNone_" + port.Value.ToUpper();
                    rbN.Margin = new Padding(0);
                    rbN.CheckAlign = ContentAlignment.MiddleCenter;
                    rbN.Dock = DockStyle.Fill;
                    rbN.AutoCheck = false;
                    rbN.Click += OnPortAccessRadioClicked;
                    // The port number travels in Tag because OnPortAccessRadioClicked reads it
                    // from there instead of parsing the name.
                    rbN.Tag = port.Key;
                    MyToolTip.SetToolTip(rbN, help.GetHelpForControl(string.Format("{0}={1}", "AccessTabView", "radioButton0")));

                    rbRO.Text = "";
                    rbRO.Name = "rbReadOnly_" + port.Value.ToUpper();
                    rbRO.Margin = new Padding(0);
                    rbRO.CheckAlign = ContentAlignment.MiddleCenter;
                    rbRO.Dock = DockStyle.Fill;
                    rbRO.AutoCheck = false;
                    rbRO.Click += OnPortAccessRadioClicked;
                    rbRO.Tag = port.Key;
                    MyToolTip.SetToolTip(rbRO, help.GetHelpForControl(string.Format("{0}={1}", "AccessTabView", "radioButton1")));

                    rbRW.Text = "";
                    rbRW.Name = "rbReadWrite_" + port.Value.ToUpper();
                    rbRW.Margin = new Padding(0);
                    rbRW.CheckAlign = ContentAlignment.MiddleCenter;
                    rbRW.Dock = DockStyle.Fill;
                    rbRW.AutoCheck = false;
                    rbRW.Click += OnPortAccessRadioClicked;
                    rbRW.Tag = port.Key;
                    MyToolTip.SetToolTip(rbRW, help.GetHelpForControl(string.Format("{0}={1}", "AccessTabView", "radioButton2")));

                    layoutPorts.Controls.Add(l, 0, r);
                    layoutPorts.Controls.Add(rbN, 1, r);
                    layoutPorts.Controls.Add(rbRO, 2, r);
                    layoutPorts.Controls.Add(rbRW, 3, r);


                    layoutPorts.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    r++;
                }

                layoutPorts.ColumnStyles[0].SizeType = SizeType.AutoSize;
                layoutPorts.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            }


            layoutGroups.ResumeLayout();
            layoutPorts.ResumeLayout();
            tcAccessRights.ResumeLayout();
            tpSettingsAccess.ResumeLayout();
            tpPortAccess.ResumeLayout();
            ResumeLayout();

            // The Groups element only loads: its variable names are the group name keys, and
            // SetGroups rebuilds the tree from them.
            MyStaticElements.Add("Groups", new UserElement(SetGroups,null,groupList.ToArray(),null));

            SetAccessRights();
            CheckFieldAvailability(false);
            tvAccess.AddNode(R.S("access_tab.tree.root","Groups"));
        }

        /// <summary>
        /// Besides the base checks, records the logged-in user's group and hides the port tab when
        /// extended ports are locked out or sub-device access is unsupported. The tab is only
        /// removed here; cbAdminOnlyCheckChanged is where it is added back.
        /// </summary>
        public override void CheckFieldAvailability(Boolean ShowStatic)
        {
            base.CheckFieldAvailability(ShowStatic);

            if (toolConfig.TryGetValue("user.own.group", out KavElement v) && v != null && v.IsValid)
            {
                // The stored value is 0-based, and adding 1 matches groupIndex: own group 0
                // disables the buttons of group 1.
                LoggedInUser = v.Int32 + 1;
            }

            if (toolConfig.TryGetValue("config.lockout_extended_ports", out v) && v != null && v.IsValid)
            {
                if (v.Bool)
                {
                    if (tcAccessRights.TabPages.Contains(PortAccessTab))
                    {
                        tcAccessRights.TabPages.Remove(PortAccessTab);
                    }
                }
            }

            if(!SubDeviceSupport)
            {
                if (tcAccessRights.TabPages.Contains(PortAccessTab))
                {
                    tcAccessRights.TabPages.Remove(PortAccessTab);
                }
            }
        }

        delegate void update();
        /// <summary>
        /// After the base call, the buttons are refreshed for the selected group so newly loaded
        /// data shows without reselecting.
        /// </summary>
        public override void SetStaticValues(KavSet NewData, Boolean UpdateOnly)
        {
            base.SetStaticValues(NewData, UpdateOnly);

            if (tvAccess.SelectedNode != null && tvAccess.SelectedNode.Tag is int)
            {
                UpdateObjectAccess(groupObjectAccess[(int)tvAccess.SelectedNode.Tag - 1]);
            }
        }

        public override bool CanShow()
        {
            // security level / user lock.
            return toolConfig.Accessable("group.access.security.1");
        }
        /// <summary>
        /// Rebuilds the group tree from new names without touching any baselines. SetGroups does
        /// not read its element argument, so null is passed.
        /// </summary>
        public void UpdateAvailableGroups(KavSet NewData)
        {
            SetGroups(null, NewData, true);
        }
        /// <summary>
        /// Lists every group whose name is non-empty as a node tagged with its 1-based number,
        /// sorted by name. The previous selection is kept by tag while that group is still listed;
        /// otherwise the first node is selected, which needs at least one named group.
        /// </summary>
        public void SetGroups(UserElement me, KavSet NewData, Boolean UpdateOnly)
        {
            List<TreeNode> GroupStrings = new List<TreeNode>();

            for (int i = 0; i < MaxGroups; i++)
            {
                if (NewData.TryGetValue(UserManager.GF.name(i),out KavElement v) && v.String != "")
                {
                    GroupStrings.Add(new TreeNode(v.String) { Tag = i + 1 });
                }
            }

            GroupStrings.Sort((x, y) => x.Text.CompareTo(y.Text));

            // Converts the old selection from a group number to its position in the new sorted
            // list, or to -1 when that group is gone.
            int selected = (tvAccess.SelectedNode != null) ? (int)tvAccess.SelectedNode.Tag : -1;

            if (selected != -1)
                selected = GroupStrings.FindIndex(x => (int)x.Tag == selected);

            tvAccess.BeginUpdate();
            tvAccess.Nodes.Clear();
            tvAccess.Nodes.AddRange(GroupStrings.ToArray());
            if (selected != -1)
            {
                tvAccess.SelectedNode = tvAccess.Nodes[selected];
            }
            else
            {
                tvAccess.SelectedNode = tvAccess.Nodes[0];
            }
            tvAccess.EndUpdate();
            tvAccess.ExpandAll();
        }

        /// <summary>
        /// Writes the clicked level into the selected group's model, then sets all three buttons of
        /// the row from the model so the row shows the stored level.
        /// </summary>
        private void OnObjectAccessRadioClicked(object sender, EventArgs e)
        {
            var rb = sender as RadioButton;
            if (rb == null) return;

            // For "rbReadWrite_SECURITY", val is "SECURITY" and name is "rbReadWrite". val is
            // lower-cased to find its index in tabObjectGroupNames.
            string val = rb.Name.Split(new char[] { '_' }).Last();
            string name = rb.Name.Split(new char[] { '_' }).First();

            // Clicks do nothing while no group node is selected.
            if (tvAccess.SelectedNode != null && tvAccess.SelectedNode.Tag is int)
            {
                int group = (int)tvAccess.SelectedNode.Tag - 1;
                int objectGroup = Array.IndexOf(tabObjectGroupNames, val.ToLower());

                groupObjectAccess[group].SetObjectAccess(MyChangeFunct, objectGroup, name);
                (layoutGroups.Controls["rbNone_" + val] as RadioButton).Checked =
                    groupObjectAccess[group].objectAccessGranted[objectGroup] == KavElement.AccessType.None;
                (layoutGroups.Controls["rbReadOnly_" + val] as RadioButton).Checked =
                    groupObjectAccess[group].objectAccessGranted[objectGroup] == KavElement.AccessType.ReadOnly;
                (layoutGroups.Controls["rbReadWrite_" + val] as RadioButton).Checked =
                    groupObjectAccess[group].objectAccessGranted[objectGroup] == KavElement.AccessType.ReadWrite;
            }
        }

        private void OnPortAccessRadioClicked(object sender, System.EventArgs e)
        {
            var rb = sender as RadioButton;
            if (rb == null) return;

            string val = rb.Name.Split(new char[] { '_' }).Last();
            string name = rb.Name.Split(new char[] { '_' }).First();

            if (tvAccess.SelectedNode != null && tvAccess.SelectedNode.Tag is int)
            {
                int group = (int)tvAccess.SelectedNode.Tag - 1;
                // The port number comes from Tag; val is used only to find the row's three buttons
                // by name.
                int portNo = (int)rb.Tag;

                groupObjectAccess[group].SetPortAccess(MyChangeFunct, portNo, name);
                (layoutPorts.Controls["rbNone_" + val] as RadioButton).Checked =
                    groupObjectAccess[group].portAccessGranted[portNo] == KavElement.AccessType.None;
                (layoutPorts.Controls["rbReadOnly_" + val] as RadioButton).Checked =
                    groupObjectAccess[group].portAccessGranted[portNo] == KavElement.AccessType.ReadOnly;
                (layoutPorts.Controls["rbReadWrite_" + val] as RadioButton).Checked =
                    groupObjectAccess[group].portAccessGranted[portNo] == KavElement.AccessType.ReadWrite;
            }
        }

        /// <summary>
        /// Copies one group's levels into the buttons. Buttons are enabled only when the group is
        /// not the logged-in user's own and the matching read-only flag is clear: accessReadOnly
        /// for object rows, SubDeviceReadOnly for port rows.
        /// </summary>
        private void UpdateObjectAccess(GroupObjectAccess g)
        {
            for (int i = 0; i < tabObjectGroupNames.Length; i++)
            {
                RadioButton rbN = layoutGroups.Controls["rbNone_" + tabObjectGroupNames[i].ToUpper()]
                                                                as RadioButton;
                RadioButton rbRO = layoutGroups.Controls["rbReadOnly_" + tabObjectGroupNames[i].ToUpper()]
                                                                as RadioButton;
                RadioButton rbRW = layoutGroups.Controls["rbReadWrite_" + tabObjectGroupNames[i].ToUpper()]
                                                                as RadioButton;

                rbN.Checked = g.objectAccessGranted[i] == KavElement.AccessType.None;
                rbRO.Checked = g.objectAccessGranted[i] == KavElement.AccessType.ReadOnly;
                rbRW.Checked = g.objectAccessGranted[i] == KavElement.AccessType.ReadWrite;

                rbN.Enabled = g.groupIndex != LoggedInUser && !accessReadOnly;
                rbRO.Enabled = g.groupIndex != LoggedInUser && !accessReadOnly;
                rbRW.Enabled = g.groupIndex != LoggedInUser && !accessReadOnly;
            }

            foreach (KeyValuePair<int, string> port in networkPortNames)
            {
                RadioButton rbN = layoutPorts.Controls["rbNone_" + port.Value.ToUpper()]
                                                                as RadioButton;
                RadioButton rbRO = layoutPorts.Controls["rbReadOnly_" + port.Value.ToUpper()]
                                                                as RadioButton;
                RadioButton rbRW = layoutPorts.Controls["rbReadWrite_" + port.Value.ToUpper()]
                                                                as RadioButton;
                // Null when the port rows were not built because sub-device support is off.
                if (rbN != null)
                {
                    rbN.Checked = g.portAccessGranted[port.Key] == KavElement.AccessType.None;
                    rbRO.Checked = g.portAccessGranted[port.Key] == KavElement.AccessType.ReadOnly;
                    rbRW.Checked = g.portAccessGranted[port.Key] == KavElement.AccessType.ReadWrite;

                    rbN.Enabled = g.groupIndex != LoggedInUser && !SubDeviceReadOnly;
                    rbRO.Enabled = g.groupIndex != LoggedInUser && !SubDeviceReadOnly;
                    rbRW.Enabled = g.groupIndex != LoggedInUser && !SubDeviceReadOnly;
                }
            }
        }
        /// <summary>
        /// Loads the selected group into the buttons and paints the node with highlight colors by
        /// hand; BeforeSelect restores the colors of the node being left.
        /// </summary>
        private void tvAccess_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeView tv = (TreeView)sender;
            if (tv.SelectedNode != null) //because the setgroups uses selectednode for re-selection.
            {
                if (tv.SelectedNode.Tag is int)
                {
                    UpdateObjectAccess(groupObjectAccess[(int)tv.SelectedNode.Tag - 1]);
                }
                tv.SelectedNode.BackColor = System.Drawing.SystemColors.Highlight;
                tv.SelectedNode.ForeColor = System.Drawing.SystemColors.HighlightText;
            }
        }

        /// <summary>
        /// Cancels selection of any node whose Tag is not an int group number. Otherwise it resets
        /// the outgoing node's colors before AfterSelect highlights the new one.
        /// </summary>
        private void tvAccess_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            TreeView tv = (TreeView)sender;
            if (!(e.Node.Tag is int))
            {
                e.Cancel = true;
                return;
            }
            if (tv.SelectedNode != null)
            {
                tv.SelectedNode.BackColor = System.Drawing.SystemColors.Window;
                tv.SelectedNode.ForeColor = System.Drawing.SystemColors.WindowText;
            }
        }

        private void cbAdminOnlyCheckChanged(object sender, System.EventArgs e)
        {
            // Base handling of the check box runs before the port tab is shown or hidden.
            base.cbCheckedChanged(sender, e);

            // if checked, remove page from tabs
            // else add page to tabs if not already present.
            if (cbAdminPortAccess.Checked && tcAccessRights.TabPages.Contains(PortAccessTab))
            {
                tcAccessRights.TabPages.Remove(PortAccessTab);
            }
            else if (!cbAdminPortAccess.Checked && !tcAccessRights.TabPages.Contains(PortAccessTab))
            {
                tcAccessRights.TabPages.Add(PortAccessTab);
            }
        }

        /// <summary>
        /// Disposes the component container when there is one, then lets the base release the
        /// controls.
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
        /// Builds the fixed layout: the tree spans two rows in column 0 of layoutAccessTabView, and
        /// the tab control and global-access box sit in column 2. Both access tables get only their
        /// header labels in row 0, and the constructor adds the rest. It also wires the tree's
        /// select events and the check box handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new SingleAssemblyComponentResourceManager(typeof(AccessTabView));
            this.tvAccess = new System.Windows.Forms.TreeView();
            this.tcAccessRights = new System.Windows.Forms.TabControl();
            this.tpSettingsAccess = new System.Windows.Forms.TabPage();
            this.layoutGroups = new System.Windows.Forms.TableLayoutPanel();
            this.lGroupNoAccess = new System.Windows.Forms.Label();
            this.lGroupReadOnly = new System.Windows.Forms.Label();
            this.lGroupReadWrite = new System.Windows.Forms.Label();
            this.tpPortAccess = new System.Windows.Forms.TabPage();
            this.layoutPorts = new System.Windows.Forms.TableLayoutPanel();
            this.lPortNoAccess = new System.Windows.Forms.Label();
            this.lPortReadOnly = new System.Windows.Forms.Label();
            this.lReadWrite = new System.Windows.Forms.Label();
            this.gbGlobalAccess = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.cbAdminPortAccess = new System.Windows.Forms.CheckBox();
            this.layoutAccessTabView = new System.Windows.Forms.TableLayoutPanel();
            this.tcAccessRights.SuspendLayout();
            this.tpSettingsAccess.SuspendLayout();
            this.layoutGroups.SuspendLayout();
            this.tpPortAccess.SuspendLayout();
            this.layoutPorts.SuspendLayout();
            this.gbGlobalAccess.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.layoutAccessTabView.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvAccess
            // 
            resources.ApplyResources(this.tvAccess, "tvAccess");
            this.tvAccess.Name = "tvAccess";
            this.layoutAccessTabView.SetRowSpan(this.tvAccess, 2);
            this.tvAccess.ShowRootLines = false;
            this.tvAccess.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvAccess_BeforeSelect);
            this.tvAccess.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvAccess_AfterSelect);
            // 
            // tcAccessRights
            // 
            this.tcAccessRights.Controls.Add(this.tpSettingsAccess);
            this.tcAccessRights.Controls.Add(this.tpPortAccess);
            resources.ApplyResources(this.tcAccessRights, "tcAccessRights");
            this.tcAccessRights.Name = "tcAccessRights";
            this.tcAccessRights.SelectedIndex = 0;
            // 
            // tpSettingsAccess
            // 
            this.tpSettingsAccess.Controls.Add(this.layoutGroups);
            resources.ApplyResources(this.tpSettingsAccess, "tpSettingsAccess");
            this.tpSettingsAccess.Name = "tpSettingsAccess";
            this.tpSettingsAccess.UseVisualStyleBackColor = true;
            // 
            // layoutGroups
            // 
            resources.ApplyResources(this.layoutGroups, "layoutGroups");
            this.layoutGroups.Controls.Add(this.lGroupNoAccess, 1, 0);
            this.layoutGroups.Controls.Add(this.lGroupReadOnly, 2, 0);
            this.layoutGroups.Controls.Add(this.lGroupReadWrite, 3, 0);
            this.layoutGroups.Name = "layoutGroups";
            // 
            // lGroupNoAccess
            // 
            resources.ApplyResources(this.lGroupNoAccess, "lGroupNoAccess");
            this.lGroupNoAccess.Name = "lGroupNoAccess";
            // 
            // lGroupReadOnly
            // 
            resources.ApplyResources(this.lGroupReadOnly, "lGroupReadOnly");
            this.lGroupReadOnly.Name = "lGroupReadOnly";
            // 
            // lGroupReadWrite
            // 
            resources.ApplyResources(this.lGroupReadWrite, "lGroupReadWrite");
            this.lGroupReadWrite.Name = "lGroupReadWrite";
            // 
            // tpPortAccess
            // 
            this.tpPortAccess.Controls.Add(this.layoutPorts);
            resources.ApplyResources(this.tpPortAccess, "tpPortAccess");
            this.tpPortAccess.Name = "tpPortAccess";
            this.tpPortAccess.UseVisualStyleBackColor = true;
            // 
            // layoutPorts
            // 
            resources.ApplyResources(this.layoutPorts, "layoutPorts");
            this.layoutPorts.Controls.Add(this.lPortNoAccess, 1, 0);
            this.layoutPorts.Controls.Add(this.lPortReadOnly, 2, 0);
            this.layoutPorts.Controls.Add(this.lReadWrite, 3, 0);
            this.layoutPorts.Name = "layoutPorts";
            // 
            // lPortNoAccess
            // 
            resources.ApplyResources(this.lPortNoAccess, "lPortNoAccess");
            this.lPortNoAccess.Name = "lPortNoAccess";
            // 
            // lPortReadOnly
            // 
            resources.ApplyResources(this.lPortReadOnly, "lPortReadOnly");
            this.lPortReadOnly.Name = "lPortReadOnly";
            // 
            // lReadWrite
            // 
            resources.ApplyResources(this.lReadWrite, "lReadWrite");
            this.lReadWrite.Name = "lReadWrite";
            // 
            // gbGlobalAccess
            // 
            resources.ApplyResources(this.gbGlobalAccess, "gbGlobalAccess");
            this.gbGlobalAccess.Controls.Add(this.tableLayoutPanel2);
            this.gbGlobalAccess.Name = "gbGlobalAccess";
            this.gbGlobalAccess.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.cbAdminPortAccess, 1, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // cbAdminPortAccess
            // 
            resources.ApplyResources(this.cbAdminPortAccess, "cbAdminPortAccess");
            this.cbAdminPortAccess.Name = "cbAdminPortAccess";
            this.cbAdminPortAccess.UseVisualStyleBackColor = true;
            this.cbAdminPortAccess.CheckedChanged += new System.EventHandler(this.cbAdminOnlyCheckChanged);
            // 
            // layoutAccessTabView
            // 
            resources.ApplyResources(this.layoutAccessTabView, "layoutAccessTabView");
            this.layoutAccessTabView.Controls.Add(this.tvAccess, 0, 0);
            this.layoutAccessTabView.Controls.Add(this.gbGlobalAccess, 2, 1);
            this.layoutAccessTabView.Controls.Add(this.tcAccessRights, 2, 0);
            this.layoutAccessTabView.Name = "layoutAccessTabView";
            // 
            // AccessTabView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.layoutAccessTabView);
            this.Name = "AccessTabView";
            this.tcAccessRights.ResumeLayout(false);
            this.tpSettingsAccess.ResumeLayout(false);
            this.tpSettingsAccess.PerformLayout();
            this.layoutGroups.ResumeLayout(false);
            this.layoutGroups.PerformLayout();
            this.tpPortAccess.ResumeLayout(false);
            this.layoutPorts.ResumeLayout(false);
            this.layoutPorts.PerformLayout();
            this.gbGlobalAccess.ResumeLayout(false);
            this.gbGlobalAccess.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.layoutAccessTabView.ResumeLayout(false);
            this.layoutAccessTabView.PerformLayout();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Designer controls; layoutGroups and layoutPorts gain their remaining rows at runtime in
        /// the constructor.
        /// </summary>
        private System.Windows.Forms.TreeView tvAccess;
        private TabControl tcAccessRights;
        private TabPage tpSettingsAccess;
        private TabPage tpPortAccess;
        private GroupBox gbGlobalAccess;
        private CheckBox cbAdminPortAccess;
        private TableLayoutPanel layoutGroups;
        private Label lGroupNoAccess;
        private Label lGroupReadOnly;
        private Label lGroupReadWrite;
        private TableLayoutPanel layoutPorts;
        private Label lPortNoAccess;
        private Label lPortReadOnly;
        private Label lReadWrite;
        private TableLayoutPanel layoutAccessTabView;
        private TableLayoutPanel tableLayoutPanel2;
    }
}
