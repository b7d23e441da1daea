/*
 * Provides a Windows Forms tab for editing a unit's SNMP settings held in a KAV.KavSet. The
 * constructor builds the controls, wraps itself in a TabPage and registers one UserElement per
 * setting in MyStaticElements, each holding config keys, the controls involved and a setter/getter
 * pair. Setters load config values into controls and report them through MyChangeFunct, while
 * getters write values back when FetchAll is set or the shown value differs from OldValue. The
 * security radio buttons and the version check boxes are linked through SetEnabledVersions, which
 * clears v1/v2c when security is required and shows the community box only if v1 or v2c is
 * checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Solrenor.UnitWindow {

	internal class SNMPTab : UserTabControl {

		/// <summary>
		/// Pairs a group's display name with its zero-based index; ToString returns the name so the
		/// combo boxes show it and FindStringExact can match on it.
		/// </summary>
		private class Group {
			public string name;
			public int index;

			public Group(string name, int index) {
				this.name = name;
				this.index = index;
			}

			public override string ToString() {
				return name;
			}
		}

		/// <summary>
		/// Rebuilt by UpdateAvailableGroups; the group setter and getter translate between index
		/// and name through this list.
		/// </summary>
		private List<Group> MyGroups = new List<Group>();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		private System.Windows.Forms.Panel gbSnmp;
		private System.Windows.Forms.ContextMenuStrip cmAddresses;
		private System.Windows.Forms.ToolStripMenuItem tsmEdit;
		private System.Windows.Forms.ToolStripMenuItem tsmAdd;
		private System.Windows.Forms.ToolStripMenuItem tsmRemove;
		private System.Windows.Forms.ComboBox cbPublicCommunityGroup;
		private System.Windows.Forms.TextBox tbPublicCommunityName;
		private System.Windows.Forms.ComboBox cbPrivateCommunityGroup;
		private System.Windows.Forms.Label lPrivateCommunityGroup;
		private System.Windows.Forms.TextBox tbPrivateCommunityName;
		private System.Windows.Forms.Label lPrivateCommunityName;
		private System.Windows.Forms.CheckBox cbEnableV3;
		private System.Windows.Forms.CheckBox cbEnableV2c;
		private System.Windows.Forms.CheckBox cbEnableV1;
		private System.Windows.Forms.CheckBox cbEnableSnmp;
		private System.Windows.Forms.RadioButton rbSecPriv;
		private System.Windows.Forms.RadioButton rbSecAuth;
		private System.Windows.Forms.RadioButton rbSecNone;
		private System.Windows.Forms.Label lRequiredSecurity;
		private System.Windows.Forms.Label lVersionAccepted;
		private System.Windows.Forms.Label lPublicCommunityGroup;
		private System.Windows.Forms.Label lPublicCommunityName;
		private System.Windows.Forms.GroupBox gbCommunity;
		private System.Windows.Forms.TableLayoutPanel layoutSNMPControls;
		private System.Windows.Forms.TableLayoutPanel layoutCommunityStrings;
		private System.Windows.Forms.TableLayoutPanel tableSNMP;


		/// <summary>
		/// InitializeComponent must run before the registrations below, because each element is
		/// keyed by a control's Name and holds the control objects themselves.
		/// </summary>
		public SNMPTab(string name, KAV.KavSet config, HasChanged changed)
			: base(config) {
			
			InitializeComponent();

			MyName = name;
			MyChangeFunct = changed;
			MyTabPage = new System.Windows.Forms.TabPage(PanelName);

			SuspendLayout();
			MyTabPage.SuspendLayout();
			MyTabPage.Controls.Add(this);
			MyTabPage.ResumeLayout();
			ResumeLayout();

			//Simple items
			MyStaticElements.Add(cbEnableSnmp.Name, new UserElement(SetGroupedBool, GetBool,
				new string[] { 
					"snmp.enable" },
				new System.Windows.Forms.Control[] { 
					cbEnableSnmp,
					gbSnmp }
			));
			// These keys are the control names, so SetEnabledVersions reads the "cbEnableV1" and
			// "cbEnableV2c" entries directly; renaming either control would break those lookups.
			MyStaticElements.Add(cbEnableV1.Name, new UserElement(SetBool, GetBool,
				new string[] { 
					"snmp.enable_v1" },
				new System.Windows.Forms.Control[] { 
					cbEnableV1,
					lVersionAccepted }
			));
			MyStaticElements.Add(cbEnableV2c.Name, new UserElement(SetBool, GetBool,
				new string[] { 
					"snmp.enable_v2c" },
				new System.Windows.Forms.Control[] { 
					cbEnableV2c,
					lVersionAccepted }
			));
			MyStaticElements.Add(cbEnableV3.Name, new UserElement(SetBool, GetBool,
				new string[] { 
					"snmp.enable_v3" },
				new System.Windows.Forms.Control[] { 
					cbEnableV3,
					lVersionAccepted }
			));
			// One element covers two keys and all three radio buttons, stored under rbSecAuth's
			// name, which rbSecNone_CheckedChanged uses to find it. GetSecurity relies on
			// Controls[0] being rbSecAuth and Controls[1] being rbSecPriv.
			MyStaticElements.Add(rbSecAuth.Name, new UserElement(SetSecurity, GetSecurity,
				new string[] {
					"snmp.require_authentication",
					"snmp.require_privacy"
				},
				new System.Windows.Forms.Control[] {
					rbSecAuth,
					rbSecPriv,
					rbSecNone,
					lRequiredSecurity
				}
			));
			MyStaticElements.Add(tbPrivateCommunityName.Name, new UserElement(SetText, GetText,
				new string[] {
					"snmp.community.private"
				},
				new System.Windows.Forms.Control[] {
					tbPrivateCommunityName,
					lPrivateCommunityName
				}
			));
			MyStaticElements.Add(tbPublicCommunityName.Name, new UserElement(SetText, GetText,
				new string[] { 
					"snmp.community.public"
				},
				new System.Windows.Forms.Control[] { 
					tbPublicCommunityName,
					lPublicCommunityName
				}
			));

			// The groups are loaded before the group elements are registered, so the combo boxes
			// already hold their items when values are first set.
			UpdateAvailableGroups(toolConfig);

			MyStaticElements.Add(cbPrivateCommunityGroup.Name, new UserElement(SetGroupsSelected, GetGroupsSelected,
				new string[] { 
					"snmp.community_group.private"
				},
				new System.Windows.Forms.Control[] { 
					cbPrivateCommunityGroup,
					lPrivateCommunityGroup
				}
			));
			MyStaticElements.Add(cbPublicCommunityGroup.Name, new UserElement(SetGroupsSelected, GetGroupsSelected,
				new string[] { 
					"snmp.community_group.public"
				},
				new System.Windows.Forms.Control[] { 
					cbPublicCommunityGroup,
					lPublicCommunityGroup
				}
			));

		}

		/// <summary>
		/// Rewrites each variable name in place to carry the sub-device index, skipping the two
		/// group elements, whose keys contain "CommunityGroup".
		/// </summary>
		internal override void UpdateObjectsWithSubDeviceIndex(KeyValuePair<string, UserElement> work, int index) {
			//Skip the group element
			if (!work.Key.Contains("CommunityGroup")) {
				if (work.Value.VariableNames != null) {
					for (int j = 0; j < work.Value.VariableNames.Length; j++) {
						work.Value.VariableNames[j] = new Comms.ObjectName(work.Value.VariableNames[j], index).Full;
					}
				}
			}
		}

		/// <summary>
		/// Collects every non-empty "group.name." entry, storing its array index minus one, so an
		/// entry at array index 3 becomes group index 2.
		/// </summary>
		internal void UpdateAvailableGroups(KAV.KavSet config) {
			MyGroups = new List<Group>();
			foreach (var g in ((IEnumerable<KeyValuePair<string, KAV.KavElement>>)config)
				.Where(x => x.Key.StartsWith("group.name.") && x.Value.String.Length > 0)) {
				MyGroups.Add(new Group(g.Value.String, new Comms.ObjectName(g.Key).ArrayIndex - 1));
			}

            // With no groups both combo boxes are hidden, while their labels stay visible.
            if (MyGroups.Count == 0)
            {
                cbPrivateCommunityGroup.Visible = false;
                cbPublicCommunityGroup.Visible = false;
            }
            else
            {
                foreach (ComboBox cb in new ComboBox[] { cbPrivateCommunityGroup, cbPublicCommunityGroup })
                {
                    //# - store user's current selection so we can reload it if possible
                    Group oldSelection = null;
                    // The old selection is remembered by group index and found again by name after
                    // the items are replaced; if that group is gone, the first item is selected.
                    if (cb.SelectedIndex != -1)
                    {
                        oldSelection = MyGroups.FirstOrDefault(x => x.index == (cb.SelectedItem as Group).index);
                    }

                    cb.BeginUpdate();
                    cb.Items.Clear();
                    cb.Items.AddRange(MyGroups.ToArray());

                    if (oldSelection != null)
                    {
                        cb.SelectedIndex = cb.FindStringExact(oldSelection.name);
                    }
                    else
                    {
                        cb.SelectedIndex = 0;
                    }
                    cb.EndUpdate();
                } 
            }
		}

		/// <summary>
		/// Reads a stored group index and selects the group with that index; an unknown index
		/// leaves the selection unchanged but still reports through MyChangeFunct. Any exception,
		/// from the conversion or from the callback, is swallowed.
		/// </summary>
		private void SetGroupsSelected(UserElement me, KAV.KavSet NewData, bool UpdateOnly) {
			var cb = (ComboBox)me.Controls.First();
			KAV.KavElement work;
			if (NewData.TryGetValue(me.VariableNames.First(), out work)) {
				try {
					int index = work.Int32;
					var group = MyGroups.FirstOrDefault(x => x.index == index);
					if (group != null && group.name != "") {
						int i = cb.FindStringExact(group.name);
						if (i != -1) {
							cb.SelectedIndex = i;
						}
						if (!UpdateOnly) {
							me.OldValue = cb.Text;
						}
					}
					MyChangeFunct(me.GetVariableNames, me.OldValue, cb.Text);
				} catch { }
			}
		}

		/// <summary>
		/// With nothing selected, a value is written only on FetchAll. Otherwise the index is
		/// looked up by the shown text, so if two groups share a name, the first one in the list
		/// wins.
		/// </summary>
		internal void GetGroupsSelected(UserElement me, KAV.KavSet data, bool FetchAll) {
			var ThisEntry = (ComboBox)me.Controls.First();
            if (ThisEntry.SelectedIndex == -1)
            {
                if (FetchAll)
                {
                    data.Set(ThisEntry.Name, 0);
                }
            }
            else if (FetchAll || (me.OldValue != null && me.OldValue != ThisEntry.Text))
            {
                Group wanted = MyGroups.FirstOrDefault(g => g.name == ThisEntry.Text);
                if (wanted != null)
                {
                    data.Set(me.VariableNames.First(), wanted.index);
                }
            }
		}

		/// <summary>
		/// This string is the token stored in OldValue and compared by GetSecurity; if no button is
		/// checked, it reads "None".
		/// </summary>
		internal string GetSecurityString() {
			if (rbSecNone.Checked) {
				return "None";
			} else if (rbSecAuth.Checked) {
				return "Authentication";
			} else if (rbSecPriv.Checked) {
				return "Privacy";
			} else {
				return "None";
			}
		}
		/// <summary>
		/// Missing keys count as false. auth=true, priv=false checks rbSecAuth; auth=false,
		/// priv=true matches no branch, leaves all three unchecked and reads as "None".
		/// </summary>
		internal void SetSecurity(UserElement me, KAV.KavSet NewData, bool UpdateOnly) {
			KAV.KavElement data;
			bool auth = false;
			bool priv = false;

			if (NewData.TryGetValue(me.VariableNames[0], out data)) {
				auth = data.Bool;
			}
			if (NewData.TryGetValue(me.VariableNames[1], out data)) {
				priv = data.Bool;
			}

			rbSecNone.Checked = (!auth && !priv);
			rbSecAuth.Checked = (auth && !priv);
			rbSecPriv.Checked = (auth && priv);

			if (!UpdateOnly) {
				me.OldValue = GetSecurityString();
			}
			MyChangeFunct(me.GetVariableNames, me.OldValue, GetSecurityString());

			// Runs after the radio buttons are set, because the chosen security decides whether
			// v1/v2c stay enabled.
			SetEnabledVersions();
		}
		/// <summary>
		/// rbSecAuth gives auth only, rbSecPriv gives both flags, and anything else writes both as
		/// false.
		/// </summary>
		internal void GetSecurity(UserElement me, KAV.KavSet data, bool FetchAll) {
			if (FetchAll || (me.OldValue != null && GetSecurityString() != me.OldValue)) {
				bool auth = false;
				bool priv = false;
				if (((RadioButton)me.Controls[0]).Checked) {
					auth = true;
					priv = false;
				} else if (((RadioButton)me.Controls[1]).Checked) {
					auth = true;
					priv = true;
				}
				data.Set(me.VariableNames[0], auth);
				data.Set(me.VariableNames[1], priv);
			}
		}

		/// <summary>
		/// While rbSecNone is shown but not chosen, v1 and v2c are disabled and cleared. Once they
		/// are enabled again, their checked state is restored from each element's OldValue, where a
		/// null gives false.
		/// </summary>
		private void SetEnabledVersions() {
			if (rbSecNone.Visible && !rbSecNone.Checked) {
				cbEnableV1.Enabled = false;
				cbEnableV2c.Enabled = false;
				cbEnableV1.Checked = false;
				cbEnableV2c.Checked = false;
			} else {
				if (!cbEnableV1.Enabled) {
					cbEnableV1.Enabled = true;
					cbEnableV1.Checked = Convert.ToBoolean(MyStaticElements["cbEnableV1"].OldValue);
				}
				if (!cbEnableV2c.Enabled) {
					cbEnableV2c.Enabled = true;
					cbEnableV2c.Checked = Convert.ToBoolean(MyStaticElements["cbEnableV2c"].OldValue);
				}
			}

			// The community names and groups apply only to v1 and v2c, so their box is hidden when
			// neither is checked.
			gbCommunity.Visible = cbEnableV1.Checked || cbEnableV2c.Checked;
		}

		internal override void cbSelectedIndexChanged(object sender, EventArgs e) {
			base.cbSelectedIndexChanged(sender, e);
		}

		internal override void cbGrouped_CheckedChanged(object sender, EventArgs e) {
			base.cbGrouped_CheckedChanged(sender, e);
		}

		/// <summary>
		/// Updates the version rules and community visibility before the base handler processes the
		/// change.
		/// </summary>
		internal override void cbCheckedChanged(object sender, EventArgs e) {
			SetEnabledVersions();
			base.cbCheckedChanged(sender, e);
		}

		internal override void nudValueChanged(object sender, EventArgs e) {
			base.nudValueChanged(sender, e);
		}

		internal override void ctrlTextChanged(object sender, EventArgs e) {
			base.ctrlTextChanged(sender, e);
		}



		/// <summary>
		/// Shared by all three security buttons, so it fires both for the button being cleared and
		/// for the one being checked. The first call records the starting security as OldValue, so
		/// later changes are compared against it.
		/// </summary>
		private void rbSecNone_CheckedChanged(object sender, EventArgs e) {
			RadioButton me = (RadioButton)sender;
			var global = MyStaticElements[rbSecAuth.Name];
			if (global.OldValue == null) {
				global.OldValue = GetSecurityString();
			}
			SetEnabledVersions();
			MyChangeFunct(global.GetVariableNames, global.OldValue, GetSecurityString());
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Frees the designer's component container, which owns the context menu.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(SNMPTab));
            this.cmAddresses = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.cbEnableSnmp = new System.Windows.Forms.CheckBox();
            this.gbSnmp = new System.Windows.Forms.Panel();
            this.layoutSNMPControls = new System.Windows.Forms.TableLayoutPanel();
            this.gbCommunity = new System.Windows.Forms.GroupBox();
            this.layoutCommunityStrings = new System.Windows.Forms.TableLayoutPanel();
            this.cbPublicCommunityGroup = new System.Windows.Forms.ComboBox();
            this.tbPublicCommunityName = new System.Windows.Forms.TextBox();
            this.cbPrivateCommunityGroup = new System.Windows.Forms.ComboBox();
            this.tbPrivateCommunityName = new System.Windows.Forms.TextBox();
            this.lPrivateCommunityName = new System.Windows.Forms.Label();
            this.lPublicCommunityGroup = new System.Windows.Forms.Label();
            this.lPrivateCommunityGroup = new System.Windows.Forms.Label();
            this.lPublicCommunityName = new System.Windows.Forms.Label();
            this.lRequiredSecurity = new System.Windows.Forms.Label();
            this.cbEnableV3 = new System.Windows.Forms.CheckBox();
            this.lVersionAccepted = new System.Windows.Forms.Label();
            this.cbEnableV2c = new System.Windows.Forms.CheckBox();
            this.rbSecPriv = new System.Windows.Forms.RadioButton();
            this.cbEnableV1 = new System.Windows.Forms.CheckBox();
            this.rbSecNone = new System.Windows.Forms.RadioButton();
            this.rbSecAuth = new System.Windows.Forms.RadioButton();
            this.tableSNMP = new System.Windows.Forms.TableLayoutPanel();
            this.gbSnmp.SuspendLayout();
            this.layoutSNMPControls.SuspendLayout();
            this.gbCommunity.SuspendLayout();
            this.layoutCommunityStrings.SuspendLayout();
            this.tableSNMP.SuspendLayout();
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
            // cbEnableSnmp
            // 
            resources.ApplyResources(this.cbEnableSnmp, "cbEnableSnmp");
            this.cbEnableSnmp.Checked = true;
            this.cbEnableSnmp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbEnableSnmp.Name = "cbEnableSnmp";
            this.cbEnableSnmp.UseVisualStyleBackColor = true;
            this.cbEnableSnmp.CheckedChanged += new System.EventHandler(this.cbGrouped_CheckedChanged);
            // 
            // gbSnmp
            // 
            resources.ApplyResources(this.gbSnmp, "gbSnmp");
            this.gbSnmp.Controls.Add(this.layoutSNMPControls);
            this.gbSnmp.Name = "gbSnmp";
            // 
            // layoutSNMPControls
            // 
            resources.ApplyResources(this.layoutSNMPControls, "layoutSNMPControls");
            this.layoutSNMPControls.Controls.Add(this.gbCommunity, 1, 8);
            this.layoutSNMPControls.Controls.Add(this.lRequiredSecurity, 1, 1);
            this.layoutSNMPControls.Controls.Add(this.cbEnableV3, 2, 6);
            this.layoutSNMPControls.Controls.Add(this.lVersionAccepted, 1, 4);
            this.layoutSNMPControls.Controls.Add(this.cbEnableV2c, 2, 5);
            this.layoutSNMPControls.Controls.Add(this.rbSecPriv, 2, 3);
            this.layoutSNMPControls.Controls.Add(this.cbEnableV1, 2, 4);
            this.layoutSNMPControls.Controls.Add(this.rbSecNone, 2, 1);
            this.layoutSNMPControls.Controls.Add(this.rbSecAuth, 2, 2);
            this.layoutSNMPControls.Name = "layoutSNMPControls";
            // 
            // gbCommunity
            // 
            resources.ApplyResources(this.gbCommunity, "gbCommunity");
            this.layoutSNMPControls.SetColumnSpan(this.gbCommunity, 3);
            this.gbCommunity.Controls.Add(this.layoutCommunityStrings);
            this.gbCommunity.Name = "gbCommunity";
            this.gbCommunity.TabStop = false;
            // 
            // layoutCommunityStrings
            // 
            resources.ApplyResources(this.layoutCommunityStrings, "layoutCommunityStrings");
            this.layoutCommunityStrings.Controls.Add(this.cbPublicCommunityGroup, 1, 3);
            this.layoutCommunityStrings.Controls.Add(this.tbPublicCommunityName, 1, 2);
            this.layoutCommunityStrings.Controls.Add(this.cbPrivateCommunityGroup, 1, 1);
            this.layoutCommunityStrings.Controls.Add(this.tbPrivateCommunityName, 1, 0);
            this.layoutCommunityStrings.Controls.Add(this.lPrivateCommunityName, 0, 0);
            this.layoutCommunityStrings.Controls.Add(this.lPublicCommunityGroup, 0, 3);
            this.layoutCommunityStrings.Controls.Add(this.lPrivateCommunityGroup, 0, 1);
            this.layoutCommunityStrings.Controls.Add(this.lPublicCommunityName, 0, 2);
            this.layoutCommunityStrings.Name = "layoutCommunityStrings";
            // 
            // cbPublicCommunityGroup
            // 
            resources.ApplyResources(this.cbPublicCommunityGroup, "cbPublicCommunityGroup");
            this.cbPublicCommunityGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPublicCommunityGroup.Name = "cbPublicCommunityGroup";
            this.cbPublicCommunityGroup.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
            // 
            // tbPublicCommunityName
            // 
            resources.ApplyResources(this.tbPublicCommunityName, "tbPublicCommunityName");
            this.tbPublicCommunityName.Name = "tbPublicCommunityName";
            this.tbPublicCommunityName.TextChanged += new System.EventHandler(this.ctrlTextChanged);
            // 
            // cbPrivateCommunityGroup
            // 
            resources.ApplyResources(this.cbPrivateCommunityGroup, "cbPrivateCommunityGroup");
            this.cbPrivateCommunityGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPrivateCommunityGroup.Name = "cbPrivateCommunityGroup";
            this.cbPrivateCommunityGroup.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
            // 
            // tbPrivateCommunityName
            // 
            resources.ApplyResources(this.tbPrivateCommunityName, "tbPrivateCommunityName");
            this.tbPrivateCommunityName.Name = "tbPrivateCommunityName";
            this.tbPrivateCommunityName.TextChanged += new System.EventHandler(this.ctrlTextChanged);
            // 
            // lPrivateCommunityName
            // 
            resources.ApplyResources(this.lPrivateCommunityName, "lPrivateCommunityName");
            this.lPrivateCommunityName.Name = "lPrivateCommunityName";
            // 
            // lPublicCommunityGroup
            // 
            resources.ApplyResources(this.lPublicCommunityGroup, "lPublicCommunityGroup");
            this.lPublicCommunityGroup.Name = "lPublicCommunityGroup";
            // 
            // lPrivateCommunityGroup
            // 
            resources.ApplyResources(this.lPrivateCommunityGroup, "lPrivateCommunityGroup");
            this.lPrivateCommunityGroup.Name = "lPrivateCommunityGroup";
            // 
            // lPublicCommunityName
            // 
            resources.ApplyResources(this.lPublicCommunityName, "lPublicCommunityName");
            this.lPublicCommunityName.Name = "lPublicCommunityName";
            // 
            // lRequiredSecurity
            // 
            resources.ApplyResources(this.lRequiredSecurity, "lRequiredSecurity");
            this.lRequiredSecurity.Name = "lRequiredSecurity";
            // 
            // cbEnableV3
            // 
            resources.ApplyResources(this.cbEnableV3, "cbEnableV3");
            this.cbEnableV3.Name = "cbEnableV3";
            this.cbEnableV3.UseVisualStyleBackColor = true;
            this.cbEnableV3.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // lVersionAccepted
            // 
            resources.ApplyResources(this.lVersionAccepted, "lVersionAccepted");
            this.lVersionAccepted.Name = "lVersionAccepted";
            // 
            // cbEnableV2c
            // 
            resources.ApplyResources(this.cbEnableV2c, "cbEnableV2c");
            this.cbEnableV2c.Name = "cbEnableV2c";
            this.cbEnableV2c.UseVisualStyleBackColor = true;
            this.cbEnableV2c.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // rbSecPriv
            // 
            resources.ApplyResources(this.rbSecPriv, "rbSecPriv");
            this.rbSecPriv.Name = "rbSecPriv";
            this.rbSecPriv.TabStop = true;
            this.rbSecPriv.UseVisualStyleBackColor = true;
            this.rbSecPriv.CheckedChanged += new System.EventHandler(this.rbSecNone_CheckedChanged);
            // 
            // cbEnableV1
            // 
            resources.ApplyResources(this.cbEnableV1, "cbEnableV1");
            this.cbEnableV1.Name = "cbEnableV1";
            this.cbEnableV1.UseVisualStyleBackColor = true;
            this.cbEnableV1.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // rbSecNone
            // 
            resources.ApplyResources(this.rbSecNone, "rbSecNone");
            this.rbSecNone.Name = "rbSecNone";
            this.rbSecNone.TabStop = true;
            this.rbSecNone.UseVisualStyleBackColor = true;
            this.rbSecNone.CheckedChanged += new System.EventHandler(this.rbSecNone_CheckedChanged);
            // 
            // rbSecAuth
            // 
            resources.ApplyResources(this.rbSecAuth, "rbSecAuth");
            this.rbSecAuth.Name = "rbSecAuth";
            this.rbSecAuth.TabStop = true;
            this.rbSecAuth.UseVisualStyleBackColor = true;
            this.rbSecAuth.CheckedChanged += new System.EventHandler(this.rbSecNone_CheckedChanged);
            // 
            // tableSNMP
            // 
            resources.ApplyResources(this.tableSNMP, "tableSNMP");
            this.tableSNMP.Controls.Add(this.cbEnableSnmp, 0, 0);
            this.tableSNMP.Controls.Add(this.gbSnmp, 0, 1);
            this.tableSNMP.Name = "tableSNMP";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableSNMP);
            this.Name = "SNMPTab";
            this.gbSnmp.ResumeLayout(false);
            this.gbSnmp.PerformLayout();
            this.layoutSNMPControls.ResumeLayout(false);
            this.layoutSNMPControls.PerformLayout();
            this.gbCommunity.ResumeLayout(false);
            this.gbCommunity.PerformLayout();
            this.layoutCommunityStrings.ResumeLayout(false);
            this.layoutCommunityStrings.PerformLayout();
            this.tableSNMP.ResumeLayout(false);
            this.tableSNMP.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
