using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;    // Added to allow use of IContainer following change to VS2010.

namespace Solrenor.UnitWindow
{
    using KAV;

    internal class NetworkTab : UserTabControl
    {
        private string MyCanBeVisableString = null;

        internal override string CanBeVisableString
        {
            get
            {
                if (MyCanBeVisableString == null)
                {
                    // ntp.enable and ptp.enable both needed so we can set the tab visible if only ntp is active or only ptp is active
                    string[] visableoptions = { "ntp.enable", "ptp.enable", "subscription.type.1", "ntp.peer.ipv4.address" };
                    foreach (UserTabGroup u in networkEditDialogs)
                    {
                        foreach (UserTabControl t in u.Controls)
                        {
                            if (t.CanBeVisableString != null)
                            {
                                visableoptions = visableoptions.Union(t.CanBeVisableString.Split(new char[] { ',' })).ToArray<string>();
                            }
                        }
                    }
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    int i = visableoptions.Length - 1;
                    while (i >= 0)
                    {
                        sb.Append(visableoptions[i]);
                        if (i > 0) sb.Append(",");  // No comma after the last one
                        i--;
                    }
                    MyCanBeVisableString = sb.ToString();
                }
                return MyCanBeVisableString;
            }
        }
        string unitName;
        internal string[] MytvVariableName
        {
            get
            {
                return new string[]{
                    "ipv4.current.address",
                    "ipv4.current.mask",
                    "system.mac_address",
                    "system.serial_number"
                };
            }
        }
        internal string[] MytvShortName
        {
            get
            {
                return new string[]
                {
                    ResHelpers.R.S("network_tab.tree.header.ip_address", "IP Address"),
                    ResHelpers.R.S("network_tab.tree.header.netmask", "Netmask"),
                    ResHelpers.R.S("network_tab.tree.header.mac", "MAC"),
                    ResHelpers.R.S("network_tab.tree.header.serial_number", "Serial Number"),
                };
            }
        }

        #region Public Functions
        public override void SetToolTipHelp(System.Collections.IEnumerable top
                                          , string tabname
                                          , ValvaVia.HelpDictionary.HelpAccessor help)
        {
            /* base class has children inside Controls but they are panels */
            base.SetToolTipHelp(top, tabname, help);

            foreach (UserTabControl u in MySubTabs)
            {
                u.SetToolTipHelp(u.Controls, tabname, help);
            }
        }
        #endregion

        #region Constructor
        // making this a list means that the tab can contain multiple independent or identical sub-tabs.
        private List<UserTabGroup> networkEditDialogs;
        private UserTabGroup CurrentGroup;


        List<NodeInfo> ActiveNodes = new List<NodeInfo>();
        bool ntpEnable;
        bool ptpEnable;
        Dictionary<int, string> netPortNames;
        bool[] isPRPMaster = new bool[6];

        public NetworkTab(string name, KavSet config, UserTabControl.HasChanged changed, ValvaVia.SubscriptionManager subs)
            : base(config)
        {
            InitializeComponent();
            SuspendLayout();

            MyName = name;
            MyChangeFunct = changed;

            // Do not include the group name in the printed report
            PrintExclude.Add("group.name.");

            // Build up the dialogs from the protocols available
            Solrenor.ProductCodes.SpecificProduct prod_info = ProductCodes.SpecificProduct.GetProductInfo(config);
            networkEditDialogs = prod_info.GetNetworkEditDialogs(changed, config, subs);
            netPortNames = prod_info.GetNetworkPortNames();

            // If there are dialogs set the first one to show
            if (networkEditDialogs.Count > 0) CurrentGroup = networkEditDialogs[0];

            // The first two are mandatory
            List<string> tvVariableName = new List<string>();
            List<string> tvShortName = new List<string>();
            tvVariableName.Add("system.unitname");
            tvShortName.Add("sn_unitname");
            tvVariableName.Add("system.sub_device_index");
            tvShortName.Add("sn_portindex");

            KavElement TestInt;
            bool worthLooking = true;
            if (config.TryGetValue("system.max_sub_devices", out TestInt) && TestInt.Int32 < 1) {
                worthLooking = false;
            }
            if (networkEditDialogs.Count == 1) {
                worthLooking = false;
            }
            //
            // Build the sub tabs.
            //
            for (int DialogIndex = 0; DialogIndex < networkEditDialogs.Count; DialogIndex++)
            {
                int index = worthLooking ? networkEditDialogs[DialogIndex].Index : 0;
                if (config.TryGetValue(new Comms.ObjectName("eth.soft_prp.master", index).Full, out TestInt) && TestInt.Bool) {
                    isPRPMaster[index] = true;
                } else {
                    isPRPMaster[index] = false;
                }

                                                   
                tvVariableName.AddRange(MytvVariableName.Select(x => new Comms.ObjectName(x, index).Full));
                tvShortName.AddRange(MytvShortName);
                
                foreach (UserTabControl u in networkEditDialogs[DialogIndex].Controls)
                {
                    MySubTabs.Add(u);
                }
            }

            //
            // Build the read only information list.
            //
            if (networkEditDialogs.Count > 0)
            {
                MyDynamicElements.Add("tvSummary",
                    new UserElement(SetSummary, UserElement.pollSpeed.Slow,
                        tvVariableName.ToArray(),
                        new Control[] { tvSummary }));
            }

            //
            // For the moment disable this option, as it has not been implemented in the unit software
            // i.e. version 3.0.1, 3.0.2/3 & 3.0.4 does not appear to offer "separate serial managers by default" when
            //      requesting the GetGeneralConfiguration.
            //
            cbIndependentSlaves.Visible = false;

            //
            // Pass any rights changes down.
            //
            ResumeLayout();
            SetAccessRights();

            //
            // Check if we should lock out fields.
            //
            CheckFieldAvailability(false);
        }

        internal void SetPRPMaster(int dev, bool master) {
            isPRPMaster[dev] = master;
        }

        #endregion

        #region Functions
        /// <summary>
        /// Publicly available interface to rebuild the network summary tree.
        /// </summary>
        internal void RebuildSummary()
        {
            RebuildSummary(tvSummary);
        }
        /// <summary>
        /// Updates the network summary tree.
        /// </summary>
        /// <param name="tree">The TreeView to update.</param>
        private void RebuildSummary(TreeView tree)
        {
            tree.SuspendLayout();

            //
            // Check the root node.
            //
            if (tree.Nodes.Count == 0)
            {
                tree.Nodes.Add(unitName);
            }
            else
            {
                tree.Nodes[0].Text = unitName;
            }

            bool[] expand = new bool[6];
            TreeNode firstPort = null;
            int seq = 0;
            int logicalPortIndex = 0;
            for (seq = 0; seq < ActiveNodes.Count; seq++)
            {
                bool isFitted = false;
                int subDeviceInd = seq;
                string Port;
                NodeInfo ni = ActiveNodes[seq];
                if (ni.variables == null)
                {   // Port Not Fitted
                    isFitted = false;
                    Port = Comms.EthernetPorts.Name(seq);
                    Port += string.Format(" [{0}]", ResHelpers.R.S("network_tab.tree.port_not_fitted", "Not fitted"));
                }
                else
                {   // Port Fitted
                    if (ni.variables.ContainsKey("system.sub_device_index") && ni.variables["system.sub_device_index"] != "")
                    {
                        subDeviceInd = Convert.ToInt32(ni.variables["system.sub_device_index"]);
                    }
                    Port = Comms.EthernetPorts.Name(subDeviceInd);
                    //
                    // Determine if port is fitted.
                    //
                    if ((ni.variables.ContainsKey("system.mac_address") && ni.variables["system.mac_address"] != "")
                        || (ni.variables.ContainsKey("system.serial_number") && ni.variables["system.serial_number"] != ""))
                    {   // Port is fitted
                        isFitted = true;
                        //
                        // Label a PRP master port.
                        //
                        if (isPRPMaster[subDeviceInd])
                        {
                            Port += string.Format(" [{0}]", ResHelpers.R.S("network_tab.tree.port_is_prp", "PRP"));
                        }
                    }
                    else
                    {   // Port Not fitted
                        isFitted = false;
                        Port += string.Format(" [{0}]", ResHelpers.R.S("network_tab.tree.port_not_fitted", "Not Fitted"));
                    }
                }

                // Skip the second PRP port, which always follows its master port.
                if (isFitted && subDeviceInd > 0 && isPRPMaster[subDeviceInd - 1])
                {
                    logicalPortIndex++;
                    isFitted = false;
                }

                if (isFitted)
                {
                    //
                    // Port fitted, so add or update the TreeView node.
                    //
                    TreeNode portNode;

                    if (!tree.Nodes[0].Nodes.ContainsKey(subDeviceInd.ToString()))
                    {
                        //
                        // Add new port node.
                        //
                        int loop = 0;
                        for (loop = 0; loop < tree.Nodes[0].Nodes.Count; loop++)
                        {
                            int number;
                            if (int.TryParse(tree.Nodes[0].Nodes[loop].Name, out number) && number > subDeviceInd)
                            {
                                break;
                            }
                        }
                        expand[loop] = true;

                        tree.Nodes[0].Nodes.Insert(loop, subDeviceInd.ToString(), Port);
                    }
                    portNode = tree.Nodes[0].Nodes[subDeviceInd.ToString()];
                    if (portNode.Tag == null)
                    {
                        portNode.Tag = networkEditDialogs[logicalPortIndex];
                    }
                    logicalPortIndex++;
                    //
                    // Update port string.
                    //
                    if (portNode.Text != Port)
                    {
                        portNode.Text = Port;
                    }
                    //
                    // Update or Insert each attribute.
                    //
                    for (int scan = 0; scan < MytvVariableName.Length; scan++)
                    {
                        string VarName = MytvVariableName[scan];
                        //
                        // Check variable has been collected.
                        //
                        if (ni.variables.ContainsKey(VarName) && VarName != "system.sub_device_index")
                        {
                            //
                            // Format attribute.
                            //
                            string newAttribute = string.Format("{0}: {1}", MytvShortName[scan], ni.variables[VarName]);
                            if (portNode.Nodes.ContainsKey(VarName))
                            {
                                portNode.Nodes[VarName].Text = newAttribute;
                            }
                            else
                            {
                                portNode.Nodes.Add(VarName, newAttribute);
                            }
                        }
                    }

                    // Remember the first fitted port.
                    if (firstPort == null)
                    {
                        firstPort = portNode;
                    }
                }
                else if (tree.Nodes[0].Nodes.ContainsKey(subDeviceInd.ToString()))
                {
                    tree.Nodes[0].Nodes.RemoveByKey(subDeviceInd.ToString());
                }
            }

            // With nothing selected, select the first port and expand the tree;
            // otherwise only expand the newly created nodes.
            if (tree.SelectedNode == null)
            {
                tree.SelectedNode = firstPort;
                tree.ExpandAll();
            }
            else
            {
                for (int loop = 0; loop < expand.Length; loop++)
                {
                    if (expand[loop])
                    {
                        tree.Nodes[0].Nodes[loop].Expand();
                    }
                }
            }
            tree.ResumeLayout();
        }
        private void SetSummary(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            //
            // V4 summary set function only.
            //
            TreeView tree = (TreeView)me.Controls.First();
            bool changed = false;

            //
            // Get the unit name as a special case, and use it as a default
            // in case it wasn't available the first time around.
            //
            if (NewData.TryGetValue("system.unitname", out KavElement value) && value.IsValid)
            {
                unitName = value.String;
            }
            else if (unitName == null)
            { // For RX device reset not UnitName was being set. 
                unitName = "clock";
            }

            //
            // Scan the data and make updates as necessary.
            //
            foreach (string variable in me.VariableNames)
            {
                if (NewData.TryGetValue(variable, out value))
                {
                    Comms.ObjectName variable1 = new Comms.ObjectName(variable);
                    // nodeInfo Missed update if sub-device is not fitted and second node is fitted and reports First. 
                    while (ActiveNodes.Count <= variable1.SubDeviceIndex)
                    {
                        ActiveNodes.Add(new NodeInfo());
                    }
                    //
                    // Update.
                    //
                    if (value.IsValid)
                    {
                        if (variable.Contains("ipv4"))
                        {
                            changed |= ActiveNodes[variable1.SubDeviceIndex].set(variable1.WithIndex,
                                value.IPv4.ToString());
                        }
                        else
                        {
                            changed |= ActiveNodes[variable1.SubDeviceIndex].set(variable1.WithIndex,
                                value.String.ToUpper());
                        }
                    }
                }
            }
            //
            // Rebuild the tree.
            //
            if (changed)
            {
                if (tree.InvokeRequired)
                {
                    tree.Invoke((MethodInvoker)(() =>
                    {
                        RebuildSummary(tree);
                    }));
                }
                else
                {
                    RebuildSummary(tree);
                }
            }
        }

        #endregion

        #region Gui Events

        public override bool CanShow()
        {
            //
            // Show only if there are controls to display.
            //
            ntpEnable = false;
            ptpEnable = false;

            bool canshow = false;
            if (networkEditDialogs.Count != 0)
            {
                foreach (UserTabGroup page in networkEditDialogs)
                {
                    foreach (UserTabControl p in page.Controls)
                    {
                        p.Enabled = p.CanShow();
                        if (p.Enabled)
                        {
                            if (p is NtpTab)
                            {
                                ntpEnable = p.Enabled;
                            }
                            else if (p is PtpTab)
                            {
                                ptpEnable = p.Enabled;
                            }
                        }
                        if (p.Enabled)
                        {
                            canshow = true;
                        }
                    }
                }
                display();
            }

            return canshow || base.CanShow();
        }

        
        private void display()
        {
            // If the access rights have changed due to a change in top level device mode then remove any tabs we can't select.
            List<TabPage> InaccessiblePages = new List<TabPage>();
            
            tcTabs.SuspendLayout();
            // Save the current tab by name.  We don't fail if this doesn't exist (i.e. length == 0).
            string selectedTab = "";
            if (tcTabs.TabPages.Count > 0)
                selectedTab = tcTabs.SelectedTab.Text;

            foreach (TabPage p in tcTabs.TabPages)
            {
                if (CurrentGroup.Controls.Find(x => ReferenceEquals(x.MyTabPage, p)) == null)
                {
                    InaccessiblePages.Add(p);
                }
            }
            tcTabs.Visible = false;
            foreach (TabPage p in InaccessiblePages)
            {
                tcTabs.TabPages.Remove(p);
            }
            IntPtr Junk = tcTabs.Handle;

            int TabNumber = 0;
            bool HaveTabs = false;

            foreach (UserTabControl p in CurrentGroup.Controls)
            {
                if (p.MyTabPage != null)
                {
                    if (p.Enabled)
                    {
                        HaveTabs = true;
                        if (!tcTabs.TabPages.Contains(p.MyTabPage))
                        {
                            if (TabNumber >= tcTabs.TabCount)
                                tcTabs.TabPages.Add(p.MyTabPage);
                            else
                                tcTabs.TabPages.Insert(TabNumber, p.MyTabPage);
                            p.Dock = DockStyle.Fill;
                        }
                        if (p.MyTabPage.Text == selectedTab)
                        {
                            // Need to do this here for arrows to work
                            tcTabs.SelectedTab = p.MyTabPage;
                        }
                        TabNumber++;
                    }
                    else if (tcTabs.TabPages.Contains(p.MyTabPage))
                    {
                        tcTabs.TabPages.Remove(p.MyTabPage);
                    }
                }
            }
            tcTabs.ResumeLayout();
            tcTabs.Visible = HaveTabs;
        }

        private void cbAdvanced_CheckedChanged(object sender, EventArgs e)
        {

            // cheap way of propogating the change.
            CheckBox cbTemp = (CheckBox)sender;
            foreach (UserTabGroup page in networkEditDialogs)
            {
                foreach (UserTabControl p in page.Controls)
                    p.AdvancedOptions(cbTemp.Checked);
            }

            display();
        }

        private void tvSummary_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeView tree = (TreeView)sender;
            UserTabGroup newDialog = null;

            if (tree.SelectedNode != null)
            {
                tree.SelectedNode.BackColor = SystemColors.Highlight;
                tree.SelectedNode.ForeColor = SystemColors.HighlightText;
            }

            try { newDialog = (UserTabGroup)e.Node.Tag; }
            catch { } // on root node, tag is null.
            if (newDialog != null)
            {
                CurrentGroup = newDialog;
                display();
            }
        }

        private void setCurrentGroup(string newGroup)
        {
            try { CurrentGroup = networkEditDialogs.Find(x => x.ToString().Equals(newGroup)); }
            catch { }
        }
        private void tvSummary_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            TreeView tree = (TreeView)sender;
            if (e.Node.Level != 1)
            {
                e.Cancel = true;
            }
            else
            {
                if (tree.SelectedNode != null)
                {
                    tree.SelectedNode.BackColor = SystemColors.Window;
                    tree.SelectedNode.ForeColor = SystemColors.WindowText;
                }
            }
            if ((e.Node.Level == 2))
            {
                tvSummary.SelectedNode = e.Node.Parent;
            }

        }

        private void CheckedChanged(object sender, EventArgs e)
        {   // calls base class (UserTabControl.cs) which updates modified flag
            base.cbCheckedChanged(sender, e);
        }
        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(NetworkTab));
            this.cbIndependentSlaves = new System.Windows.Forms.CheckBox();
            this.cbAdvanced = new System.Windows.Forms.CheckBox();
            this.gbNetworkInfo = new System.Windows.Forms.GroupBox();
            this.tvSummary = new System.Windows.Forms.TreeView();
            this.tcTabs = new System.Windows.Forms.TabControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gbNetworkInfo.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbIndependentSlaves
            // 
            resources.ApplyResources(this.cbIndependentSlaves, "cbIndependentSlaves");
            this.cbIndependentSlaves.Name = "cbIndependentSlaves";
            this.cbIndependentSlaves.UseVisualStyleBackColor = true;
            this.cbIndependentSlaves.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // cbAdvanced
            // 
            resources.ApplyResources(this.cbAdvanced, "cbAdvanced");
            this.cbAdvanced.Name = "cbAdvanced";
            this.cbAdvanced.UseVisualStyleBackColor = true;
            this.cbAdvanced.CheckedChanged += new System.EventHandler(this.cbAdvanced_CheckedChanged);
            // 
            // gbNetworkInfo
            // 
            this.gbNetworkInfo.Controls.Add(this.tvSummary);
            resources.ApplyResources(this.gbNetworkInfo, "gbNetworkInfo");
            this.gbNetworkInfo.Name = "gbNetworkInfo";
            this.gbNetworkInfo.TabStop = false;
            // 
            // tvSummary
            // 
            this.tvSummary.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tvSummary, "tvSummary");
            this.tvSummary.Name = "tvSummary";
            this.tvSummary.ShowRootLines = false;
            this.tvSummary.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvSummary_BeforeSelect);
            this.tvSummary.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSummary_AfterSelect);
            // 
            // tcTabs
            // 
            resources.ApplyResources(this.tcTabs, "tcTabs");
            this.tcTabs.Name = "tcTabs";
            this.tcTabs.SelectedIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.cbIndependentSlaves, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbAdvanced, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tcTabs, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.gbNetworkInfo, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // NetworkTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "NetworkTab";
            this.gbNetworkInfo.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        private CheckBox cbAdvanced;
        private TabControl tcTabs;
        private GroupBox gbNetworkInfo;
        private TreeView tvSummary;
        private CheckBox cbIndependentSlaves;
        private TableLayoutPanel tableLayoutPanel1;

        #endregion
    }
}
