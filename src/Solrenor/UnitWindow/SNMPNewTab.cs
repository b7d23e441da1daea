/*
 * A WinForms tab that edits a device's SNMP settings held in a KavSet: the maximum authenticated
 * and unauthenticated access, whether privacy is required, and the private and public community
 * names and groups. The constructor builds the controls, places itself on a new TabPage, and
 * registers each control in MyStaticElements as a UserElement. Each UserElement pairs a setter
 * (config to control), a fetcher (control to config) and the config key names. The group combo
 * boxes are filled from non-empty "group.name." entries before their elements are registered.
 * Checking the privacy box locks the unauthenticated access combo at its first entry, and
 * unchecking it restores the last choice.
 */
namespace Solrenor.UnitWindow
{
    using Comms;
    using KAV;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    internal class SNMPNewTab : UserTabControl
    {
        /// <summary>
        /// Last index chosen in cbMaxUnAuthAccess while it was enabled, put back when privacy is no
        /// longer required; it starts at 0.
        /// </summary>
        private int savedUnAuthIndex;
        private IContainer components;
        private ContextMenuStrip cmAddresses;
        private ToolStripMenuItem tsmEdit;
        private ToolStripMenuItem tsmAdd;
        private ToolStripMenuItem tsmRemove;
        private ComboBox cbPublicCommunityGroup;
        private TextBox tbPublicCommunityName;
        private ComboBox cbPrivateCommunityGroup;
        private Label lPrivateCommunityGroup;
        private TextBox tbPrivateCommunityName;
        private Label lPrivateCommunityName;
        private Label lMaxAuthAccess;
        private Label lMaxUnauthAccess;
        private Label lPublicCommunityGroup;
        private Label lPublicCommunityName;
        private GroupBox gbCommunity;
        private ComboBox cbMaxAuthAccess;
        private CheckBox cbRequirePrivacy;
        private ComboBox cbMaxUnAuthAccess;
        private TableLayoutPanel layoutSNMP;
        private TableLayoutPanel layoutCommunityStrings;

        /// <summary>
        /// Key of the maximum authenticated access setting for this tab's sub-device; CanShow uses
        /// it to decide whether the tab is shown at all.
        /// </summary>
        internal override string CanBeVisableString
        {
            get
            {
                return new ObjectName("snmp.maximum_authenticated_access", base.SubDeviceIndex).Full;
            }
        }

        /// <summary>
        /// Rebuilt by UpdateAvailableGroups; shared by the group setters and fetchers, which
        /// convert between a group's index and the name shown in the combo.
        /// </summary>
        private List<Group> MyGroups = new List<Group>();
        public SNMPNewTab(string name, KavSet config, HasChanged changed) : base(config)
        {
            this.InitializeComponent();
            base.MyName = name;
            base.MyChangeFunct = changed;
            // The tab page takes its title from PanelName and hosts this control, so callers add
            // MyTabPage rather than this control.
            base.MyTabPage = new TabPage(base.PanelName);
            this.SuspendLayout();
            base.MyTabPage.SuspendLayout();
            base.MyTabPage.Controls.Add(this);
            base.MyTabPage.ResumeLayout();
            this.ResumeLayout();

            //Security
            base.MyStaticElements.Add("cbMaxAuthAccess", new UserElement(new NewDispatcher(SetMaxAccess), new NewFetcher(GetMaxAccess), new string[] { "snmp.maximum_authenticated_access" }, new Control[] { this.cbMaxAuthAccess, lMaxAuthAccess }));
            base.MyStaticElements.Add("cbRequirePrivacy", new UserElement(new NewDispatcher(SetBool), new NewFetcher(GetBool), new string[] { "snmp.require_privacy" }, new Control[] { this.cbRequirePrivacy }));
            base.MyStaticElements.Add("cbMaxUnAuthAccess", new UserElement(new NewDispatcher(SetMaxAccess), new NewFetcher(GetMaxAccess), new string[] { "snmp.maximum_unauthenticated_access" }, new Control[] { this.cbMaxUnAuthAccess, lMaxUnauthAccess }));

            //Community
            base.MyStaticElements.Add("tbPrivateCommunityName", new UserElement(new NewDispatcher(SetText), new NewFetcher(GetText), new string[] { "snmp.community.private" }, new Control[] { this.tbPrivateCommunityName, lPrivateCommunityName }));
            base.MyStaticElements.Add("tbPublicCommunityName", new UserElement(new NewDispatcher(SetText), new NewFetcher(GetText), new string[] { "snmp.community.public" }, new Control[] { this.tbPublicCommunityName, lPublicCommunityName }));
            // Runs before the group elements are registered so the combos already hold the group
            // names that SetGroupsSelected looks up with FindStringExact.
            UpdateAvailableGroups(toolConfig);
            base.MyStaticElements.Add("cbPrivateCommunityGroup", new UserElement(new NewDispatcher(SetGroupsSelected), new NewFetcher(GetGroupsSelected), new string[] { "snmp.community_group.private" }, new Control[] { this.cbPrivateCommunityGroup, lPrivateCommunityGroup }));
            base.MyStaticElements.Add("cbPublicCommunityGroup", new UserElement(new NewDispatcher(SetGroupsSelected), new NewFetcher(GetGroupsSelected), new string[] { "snmp.community_group.public" }, new Control[] { this.cbPublicCommunityGroup, lPublicCommunityGroup }));


            // Sizes layout column 3 from the check box glyph, so the indent follows the current
            // visual style; a 13-pixel glyph gives a width of 19.
            using (var gr = Graphics.FromHwnd(cbRequirePrivacy.Handle))
            {
                var glyphSize = CheckBoxRenderer.GetGlyphSize(gr, CheckBoxState.UncheckedNormal);
                layoutSNMP.ColumnStyles[3].Width = glyphSize.Width + 6;
            }

        }

        internal bool UpdateAvailableGroups(KavSet config)
        {
            MyGroups = new List<Group>();
            foreach (KeyValuePair<string, KavElement> kvp in config.Where(x => x.Key.StartsWith("group.name.") && x.Value.String.Length > 0))
            {//Add every element in config which should contain our group names to our list
                // The stored group index is the key's ArrayIndex minus one; a key whose ArrayIndex
                // is 3 gives index 2.
                MyGroups.Add(new Group(kvp.Value.String, new ObjectName(kvp.Key).ArrayIndex - 1));
            }

            // With no named groups both group combos are hidden and keep their old items, while
            // their labels stay visible.
            if (MyGroups.Count == 0)
            {//Hide ability to set the group
                cbPrivateCommunityGroup.Visible = false;
                cbPublicCommunityGroup.Visible = false;
                return false;
            }

            foreach (ComboBox cb in new ComboBox[] { cbPrivateCommunityGroup, cbPublicCommunityGroup })
            {
                Group selected = null;
                // Keeps the current choice across the refill by matching the group index, then
                // reselects it by name; a combo with no choice, or whose group has gone, falls
                // back to the first group.
                if (cb.SelectedIndex != -1)
                {
                    selected = MyGroups.FirstOrDefault(x => x.index == (cb.SelectedItem as Group).index);
                }
                cb.BeginUpdate();
                cb.Items.Clear();
                cb.Items.AddRange(MyGroups.ToArray());
                if (selected != null)
                {
                    cb.SelectedIndex = cb.FindStringExact(selected.name);
                }
                else
                {
                    cb.SelectedIndex = 0;
                }
                cb.EndUpdate();
            }
            return true;
        }

        public override bool CanShow()
        {
            KavElement ke;
            return (toolConfig.TryGetValue(CanBeVisableString, out ke) && ke.Access != KAV.KavElement.AccessType.None);
        }

        internal override void UpdateObjectsWithSubDeviceIndex(KeyValuePair<string, UserElement> work, int index)
        {
            // Only element keys containing "Group." are skipped; none of the keys registered here
            // contain that text, so every variable name gets the sub-device index, rewritten in
            // place in the element's array.
            if (!work.Key.Contains("Group.") && work.Value.VariableNames != null)
            {
                for (int j = 0; j < work.Value.VariableNames.Length; j++)
                {
                    //Host specific,  we're just getting the index of the requested subdevice.
                    work.Value.VariableNames[j] = new ObjectName(work.Value.VariableNames[j], index).Full;
                }
            }

        }


        #region Get/Set Value Register
        /// <summary>
        /// Maps the stored value to a combo index: 1 gives 1, 3 gives 2, and any other value gives
        /// 0, so a stored 2 shows the first entry. A full load records the shown text as OldValue,
        /// the baseline for later change detection. A missing key leaves the combo as is, and any
        /// exception is swallowed.
        /// </summary>
        private void SetMaxAccess(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            var combo = me.Controls.First() as ComboBox;
            KavElement ke;
            if (NewData.TryGetValue(me.VariableNames.First(), out ke))
            {
                try
                {
                    switch (ke.Int32)
                    {
                        case 1:
                            combo.SelectedIndex = 1;
                            break;
                        case 3:
                            combo.SelectedIndex = 2;
                            break;
                        default:
                            combo.SelectedIndex = 0;
                            break;
                    }
                    if (!UpdateOnly)
                    {
                        me.OldValue = combo.Text;
                    }
                    MyChangeFunct(me.GetVariableNames, me.OldValue, combo.Text);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Reverse of SetMaxAccess: index 1 writes 1, index 2 writes 3, other indexes write 0.
        /// </summary>
        internal void GetMaxAccess(UserElement me, KavSet data, bool FetchAll)
        {
            var combo = me.Controls.First() as ComboBox;
            if (combo.SelectedIndex == -1)
            {
                if (FetchAll)
                    data.Set(combo.Name, 0);
                return;
            }

            // Without FetchAll, a value is written only when the text differs from OldValue; an
            // element that was never loaded has a null OldValue and writes nothing.
            if (FetchAll || (me.OldValue != null && me.OldValue != combo.Text))
            {
                switch (combo.SelectedIndex)
                {
                    case 1:
                        data.Set(me.VariableNames.First(), 1);
                        break;
                    case 2:
                        data.Set(me.VariableNames.First(), 3);
                        break;
                    default:
                        data.Set(me.VariableNames.First(), 0);
                        break;
                }
            }
        }

        /// <summary>
        /// The stored value is a group index; the matching group's name is selected. If no group
        /// matches, or its name is not in the combo, the selection is left unchanged. OldValue is
        /// set only when a group matched, but the change callback runs either way.
        /// </summary>
        private void SetGroupsSelected(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            var ThisEntry = me.Controls.First() as ComboBox;
            KavElement ke;
            if (NewData.TryGetValue(me.VariableNames.First(), out ke))
            {
                try
                {
                    int index = ke.Int32;
                    Group group = MyGroups.FirstOrDefault(g => g.index == index);
                    if (group != null && group.name != "")
                    {
                        int selection = ThisEntry.FindStringExact(group.name);

                        if (selection != -1)
                        {
                            ThisEntry.SelectedIndex = selection;
                        }

                        if (!UpdateOnly)
                        {
                            me.OldValue = ThisEntry.Text;
                        }
                    }
                    MyChangeFunct(me.GetVariableNames, me.OldValue, ThisEntry.Text);
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// Converts the shown group name back to its index; if two groups share a name the first
        /// one in MyGroups wins.
        /// </summary>
        internal void GetGroupsSelected(UserElement me, KavSet data, bool FetchAll)
        {
            var ThisEntry = me.Controls.First() as ComboBox;
            try
            {
                if (ThisEntry.SelectedIndex == -1)
                {
                    if (FetchAll)
                    {
                        data.Set(ThisEntry.Name, 0);
                    }
                    return;
                }

                if (FetchAll || (me.OldValue != null && me.OldValue != ThisEntry.Text))
                {//If we're fetching everything in our element or the value has changed
                    Group group = MyGroups.FirstOrDefault(g => g.name == ThisEntry.Text);
                    if (group != null)
                    {
                        data.Set(me.VariableNames.First(), group.index);
                    }
                }
            }
            catch { }
        }
        #endregion Get/Set Value Register

        internal override void cbSelectedIndexChanged(object sender, EventArgs e)
        {
            var ComboBox = sender as ComboBox;

            // Saving only while the combo is enabled keeps the forced first entry, set while
            // privacy is required, from replacing the user's choice.
            if (ComboBox == cbMaxUnAuthAccess)
            {
                if (ComboBox.Enabled)
                {
                    this.savedUnAuthIndex = ComboBox.SelectedIndex;
                }
            }
            base.cbSelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Adds nothing to the base handler.
        /// </summary>
        internal override void nudValueChanged(object sender, EventArgs e)
        {
            base.nudValueChanged(sender, e);
        }

        /// <summary>
        /// Adds nothing to the base handler.
        /// </summary>
        internal override void ctrlTextChanged(object sender, EventArgs e)
        {
            base.ctrlTextChanged(sender, e);
        }

        private void cbRequirePrivacy_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbRequirePrivacy.Checked)
            {
                // Disabling comes before changing the index, so the SelectedIndexChanged raised by
                // the next line does not overwrite savedUnAuthIndex with 0.
                this.cbMaxUnAuthAccess.Enabled = false;
                this.cbMaxUnAuthAccess.SelectedIndex = 0;
            }
            else
            {
                // Enabling first lets the index change below be recorded again as the saved
                // choice.
                this.cbMaxUnAuthAccess.Enabled = true;
                this.cbMaxUnAuthAccess.SelectedIndex = this.savedUnAuthIndex;
            }
            // The base handler runs after the unauthenticated combo has been adjusted.
            base.cbCheckedChanged(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each access combo receives its three entries from resources; their order must match the
        /// 0, 1 and 2 indexes used by SetMaxAccess and GetMaxAccess.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(SNMPNewTab));
            this.cmAddresses = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.layoutSNMP = new System.Windows.Forms.TableLayoutPanel();
            this.gbCommunity = new System.Windows.Forms.GroupBox();
            this.layoutCommunityStrings = new System.Windows.Forms.TableLayoutPanel();
            this.lPublicCommunityGroup = new System.Windows.Forms.Label();
            this.cbPublicCommunityGroup = new System.Windows.Forms.ComboBox();
            this.tbPublicCommunityName = new System.Windows.Forms.TextBox();
            this.lPublicCommunityName = new System.Windows.Forms.Label();
            this.lPrivateCommunityGroup = new System.Windows.Forms.Label();
            this.cbPrivateCommunityGroup = new System.Windows.Forms.ComboBox();
            this.tbPrivateCommunityName = new System.Windows.Forms.TextBox();
            this.lPrivateCommunityName = new System.Windows.Forms.Label();
            this.cbMaxUnAuthAccess = new System.Windows.Forms.ComboBox();
            this.cbMaxAuthAccess = new System.Windows.Forms.ComboBox();
            this.lMaxAuthAccess = new System.Windows.Forms.Label();
            this.lMaxUnauthAccess = new System.Windows.Forms.Label();
            this.cbRequirePrivacy = new System.Windows.Forms.CheckBox();
            this.layoutSNMP.SuspendLayout();
            this.gbCommunity.SuspendLayout();
            this.layoutCommunityStrings.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmAddresses
            // 
            this.cmAddresses.Name = "cmAddresses";
            resources.ApplyResources(this.cmAddresses, "cmAddresses");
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
            // layoutSNMP
            // 
            resources.ApplyResources(this.layoutSNMP, "layoutSNMP");
            this.layoutSNMP.Controls.Add(this.gbCommunity, 1, 5);            
            this.layoutSNMP.Controls.Add(this.cbMaxUnAuthAccess, 3, 3);
            this.layoutSNMP.Controls.Add(this.cbMaxAuthAccess, 3, 1);
            this.layoutSNMP.Controls.Add(this.lMaxAuthAccess, 1, 1);
            this.layoutSNMP.Controls.Add(this.lMaxUnauthAccess, 1, 3);
            this.layoutSNMP.Controls.Add(this.cbRequirePrivacy, 1, 2);
            this.layoutSNMP.Name = "layoutSNMP";
            // 
            // gbCommunity
            // 
            resources.ApplyResources(this.gbCommunity, "gbCommunity");
            this.layoutSNMP.SetColumnSpan(this.gbCommunity, 4);
            this.gbCommunity.Controls.Add(this.layoutCommunityStrings);
            this.gbCommunity.Name = "gbCommunity";
            this.gbCommunity.TabStop = false;
            // 
            // layoutCommunityStrings
            // 
            resources.ApplyResources(this.layoutCommunityStrings, "layoutCommunityStrings");
            this.layoutCommunityStrings.Controls.Add(this.lPublicCommunityGroup, 0, 4);
            this.layoutCommunityStrings.Controls.Add(this.cbPublicCommunityGroup, 1, 4);
            this.layoutCommunityStrings.Controls.Add(this.tbPublicCommunityName, 1, 3);
            this.layoutCommunityStrings.Controls.Add(this.lPublicCommunityName, 0, 3);
            this.layoutCommunityStrings.Controls.Add(this.lPrivateCommunityGroup, 0, 2);
            this.layoutCommunityStrings.Controls.Add(this.cbPrivateCommunityGroup, 1, 2);
            this.layoutCommunityStrings.Controls.Add(this.tbPrivateCommunityName, 1, 1);
            this.layoutCommunityStrings.Controls.Add(this.lPrivateCommunityName, 0, 1);
            this.layoutCommunityStrings.Name = "layoutCommunityStrings";
            // 
            // lPublicCommunityGroup
            // 
            resources.ApplyResources(this.lPublicCommunityGroup, "lPublicCommunityGroup");
            this.lPublicCommunityGroup.Name = "lPublicCommunityGroup";
            // 
            // cbPublicCommunityGroup
            // 
            resources.ApplyResources(this.cbPublicCommunityGroup, "cbPublicCommunityGroup");
            this.cbPublicCommunityGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPublicCommunityGroup.Name = "cbPublicCommunityGroup";
            this.cbPublicCommunityGroup.SelectedIndexChanged += new System.EventHandler(cbSelectedIndexChanged);
            // 
            // tbPublicCommunityName
            // 
            resources.ApplyResources(this.tbPublicCommunityName, "tbPublicCommunityName");
            this.tbPublicCommunityName.Name = "tbPublicCommunityName";
            this.tbPublicCommunityName.TextChanged += new System.EventHandler(ctrlTextChanged);
            // 
            // lPublicCommunityName
            // 
            resources.ApplyResources(this.lPublicCommunityName, "lPublicCommunityName");
            this.lPublicCommunityName.Name = "lPublicCommunityName";
            // 
            // lPrivateCommunityGroup
            // 
            resources.ApplyResources(this.lPrivateCommunityGroup, "lPrivateCommunityGroup");
            this.lPrivateCommunityGroup.Name = "lPrivateCommunityGroup";
            // 
            // cbPrivateCommunityGroup
            // 
            resources.ApplyResources(this.cbPrivateCommunityGroup, "cbPrivateCommunityGroup");
            this.cbPrivateCommunityGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPrivateCommunityGroup.Name = "cbPrivateCommunityGroup";
            this.cbPrivateCommunityGroup.SelectedIndexChanged += new System.EventHandler(cbSelectedIndexChanged);
            // 
            // tbPrivateCommunityName
            // 
            resources.ApplyResources(this.tbPrivateCommunityName, "tbPrivateCommunityName");
            this.tbPrivateCommunityName.Name = "tbPrivateCommunityName";
            this.tbPrivateCommunityName.TextChanged += new System.EventHandler(ctrlTextChanged);
            // 
            // lPrivateCommunityName
            // 
            resources.ApplyResources(this.lPrivateCommunityName, "lPrivateCommunityName");
            this.lPrivateCommunityName.Name = "lPrivateCommunityName";
            // 
            // cbMaxUnAuthAccess
            // 
            this.layoutSNMP.SetColumnSpan(this.cbMaxUnAuthAccess, 2);
            this.cbMaxUnAuthAccess.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMaxUnAuthAccess.FormattingEnabled = true;
            this.cbMaxUnAuthAccess.Items.AddRange(new object[] {
            resources.GetString("cbMaxUnAuthAccess.Items"),
            resources.GetString("cbMaxUnAuthAccess.Items1"),
            resources.GetString("cbMaxUnAuthAccess.Items2")});
            resources.ApplyResources(this.cbMaxUnAuthAccess, "cbMaxUnAuthAccess");
            this.cbMaxUnAuthAccess.Name = "cbMaxUnAuthAccess";
            this.cbMaxUnAuthAccess.SelectedIndexChanged += new System.EventHandler(cbSelectedIndexChanged);
            // 
            // cbMaxAuthAccess
            // 
            this.layoutSNMP.SetColumnSpan(this.cbMaxAuthAccess, 2);
            this.cbMaxAuthAccess.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMaxAuthAccess.FormattingEnabled = true;
            this.cbMaxAuthAccess.Items.AddRange(new object[] {
            resources.GetString("cbMaxAuthAccess.Items"),
            resources.GetString("cbMaxAuthAccess.Items1"),
            resources.GetString("cbMaxAuthAccess.Items2")});
            resources.ApplyResources(this.cbMaxAuthAccess, "cbMaxAuthAccess");
            this.cbMaxAuthAccess.Name = "cbMaxAuthAccess";
            this.cbMaxAuthAccess.SelectedIndexChanged += new System.EventHandler(cbSelectedIndexChanged);
            // 
            // lMaxAuthAccess
            // 
            resources.ApplyResources(this.lMaxAuthAccess, "lMaxAuthAccess");
            this.layoutSNMP.SetColumnSpan(this.lMaxAuthAccess, 2);
            this.lMaxAuthAccess.Name = "lMaxAuthAccess";
            // 
            // lMaxUnauthAccess
            // 
            resources.ApplyResources(this.lMaxUnauthAccess, "lMaxUnauthAccess");
            this.layoutSNMP.SetColumnSpan(this.lMaxUnauthAccess, 2);
            this.lMaxUnauthAccess.Name = "lMaxUnauthAccess";
            // 
            // cbRequirePrivacy
            // 
            resources.ApplyResources(this.cbRequirePrivacy, "cbRequirePrivacy");
            this.layoutSNMP.SetColumnSpan(this.cbRequirePrivacy, 3);
            this.cbRequirePrivacy.Name = "cbRequirePrivacy";
            this.cbRequirePrivacy.UseVisualStyleBackColor = true;
            this.cbRequirePrivacy.CheckedChanged += new System.EventHandler(this.cbRequirePrivacy_CheckedChanged);
            // 
            // SNMPNewTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.layoutSNMP);
            this.Name = "SNMPNewTab";
            this.layoutSNMP.ResumeLayout(false);
            this.layoutSNMP.PerformLayout();
            this.gbCommunity.ResumeLayout(false);
            this.gbCommunity.PerformLayout();
            this.layoutCommunityStrings.ResumeLayout(false);
            this.layoutCommunityStrings.PerformLayout();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Combo item for one group; ToString returns the name, which is the text the combos show
        /// and that FindStringExact and the fetcher match on.
        /// </summary>
        private class Group
        {//tiny class so we can identify the index for the groups in our elements
            public string name;
            public int index;

            public Group(string name, int index)
            {
                this.name = name;
                this.index = index;
            }

            public override string ToString()
            {
                return name;
            }
        }
    }
}
