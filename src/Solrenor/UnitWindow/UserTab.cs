/*
 * A Windows Forms tab for editing user accounts, groups and password policy settings held in a
 * KavSet. The constructor copies the tracked keys into a baseline set and a working set, and
 * builds a UserManager and a PasswordPolicy from the working set. Every ValueChanged on the
 * working set turns on changeTimer. When it ticks, the two sets are compared to build the change
 * set that GetUsers returns and to report the dirty state. The tree view lists each group with its
 * users, plus "add.." nodes that have a null Tag; label edits rename or delete (an empty label
 * deletes) and drag and drop moves users. SetUsers reloads incoming data and then rebuilds the
 * tree and all three panels, while the *FieldInit flags make the control handlers return early
 * during that refill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Comms;
using Solrenor.Config;
using KAV;
using ExtensionMethods;
using ResHelpers;
using ValvaVia;

namespace Solrenor.UnitWindow
{
	using System.Drawing;
	using System.Text;

	/// <summary>
	/// Tab control for the user and group configuration; the config passed in is also handed to the
	/// UserTabControl base.
	/// </summary>
	class UserTab : UserTabControl
	{
		/// <summary>
		/// Model of the groups and users; the tab asks it for access rights and for add, move,
		/// rename and delete permissions before changing the tree.
		/// </summary>
		UserManager userManager = new UserManager();

		private PasswordPolicy passwordPolicy;
		/// <summary>
		/// Names of the selected group and user, set by tvUser_AfterSelect; when one is null, its
		/// panel is hidden.
		/// </summary>
		private string currentGroup;
		private string currentUser;
		/// <summary>
		/// While true, the matching update*Fields method is writing controls, so the control
		/// handlers return early and do not write the values back into the model or open password
		/// dialogs.
		/// </summary>
		private bool userFieldInit = false;
		private bool groupFieldInit = false;
		private bool systemFieldInit = false;
		/// <summary>
		/// Baseline values as received; edits are measured against it.
		/// </summary>
		private KavSet localConfigBase;
		/// <summary>
		/// Working copy that the GUI edits; UserManager and PasswordPolicy are built over it.
		/// </summary>
		private KavSet localConfigNew;
		/// <summary>
		/// Differences between baseline and working set, rebuilt by changeTimer_Ticked; it is null
		/// when no differences are left.
		/// </summary>
		private KavSet localConfigChanges;
		/// <summary>
		/// Cursor drawn from the dragged user's name; it is created in tvUser_ItemDrag and disposed
		/// on drop or in Dispose.
		/// </summary>
		private Cursor dragCursor;

		private System.ComponentModel.IContainer components;
		private GroupBox gbSystem;
		private GroupBox gbGroup;
		private GroupBox gbUser;
		private TreeView tvUser;
		private Label lPasswordLength;
		private Label lSessionTimeout;
		private Button bDelUser;
		private CheckBox cbTwoPasswords;
		private Controls.CustomNumericUpDown nudSessionTimeout;
		private Label ln_of_four_a;
		private Controls.CustomNumericUpDown nudN_of_four;
		private CheckBox cbUserMustChangePassword;
		private ComboBox cbUserPrivProtocol;
		private ComboBox cbUserAuthProtocol;
		private Label labelAuthentication;
		private Label labelPrivacy;
		private CheckBox cbGroupIsSupervisor;
		private Controls.CustomNumericUpDown nudPasswordLength;
		private CheckBox cbDontAllowUsername;
		private Label ln_of_four_c;
		private Button bDelGroup;
		private Label labelAuthenticationMethod;
		private Label labelPrivacyMethod;
		private CheckBox btnPrivPass;
		private CheckBox btnAuthPass;
		private TableLayoutPanel layoutSystem;
		private TableLayoutPanel layoutGroup;
		private TableLayoutPanel tableLayoutPanel1;
		/// <summary>
		/// One-shot timer that defers the add-node refresh and reselection until after
		/// tvUser_AfterLabelEdit has returned.
		/// </summary>
		private Timer updateTimer = new Timer();
		/// <summary>
		/// Batches working-set changes into a single baseline comparison.
		/// </summary>
		private Timer changeTimer = new Timer();
		private TableLayoutPanel tlPolicy;
		private Label lLockoutAttempts;
		private Controls.CustomNumericUpDown nudLoginAttempts;
		private Label lLockoutPeriod;
		private Controls.CustomNumericUpDown nudLockoutPeriod;
		private Label lSeconds;
		private Label ln_of_four_b;

		public UserTab(string name, KavSet config, HasChanged changed)
			: base(config)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			MyName = name;
			MyChangeFunct = changed;
			HelpSection = "UserTab";

			updateTimer.Tick += new EventHandler(updateTimer_Tick);
			// An interval of 1 ms makes the deferred refresh run as soon as the message loop is
			// free.
			updateTimer.Interval = 1;

			// Entries listed here are left out when the tab is printed; the user.admin. keys are
			// also cleared from the working set in SetUsers.
			MyPrintExclude.AddRange(new string[] { "user.spinlock", "user.admin.", "system.security_policy.password.max_length" });

			// Lists of Variables for this tab - Dispatcher and Fetcher
			List<string> UserVars = new List<String>();
			// The number of group.name. and user.name. keys in config at construction time is
			// passed on when the variable list is built, so the list follows how many groups and
			// users that config holds.
			int groups = config.Keys.Count(x => x.StartsWith("group.name."));
			int users = config.Keys.Count(x => x.StartsWith("user.name."));
			UserVars.AddRange(UserManager.GF.all(groups));
			UserVars.AddRange(UserManager.UF.all(users));
			UserVars.AddRange(PasswordPolicy.F.all());

			localConfigBase = new KavSet();  // variables from file
			localConfigNew = new KavSet();    // variables for GUI display and editing

			// The baseline also keeps user.own.name and user.own.group, and the working set takes
			// exactly the baseline's keys, so the two start equal and no change is shown.
			localConfigBase.Set(config, UserVars.Concat(new string[] { "user.own.name", "user.own.group" }));       // Dispatcher used the parse the incoming KavSet and load the data into our GUI
			localConfigNew.Set(config, localConfigBase.Keys);

			// The handler is attached only after both sets are filled, so the initial load does
			// not start changeTimer.
			localConfigNew.ValueChanged += localConfigNew_Changed;

			userManager.fromConfig(localConfigNew, true, false);
			passwordPolicy = new PasswordPolicy(localConfigNew);

			// Registers SetUsers as dispatcher and GetUsers as fetcher for the tab's variable list
			// under "userData".
			MyStaticElements.Add("userData", new UserElement(SetUsers, GetUsers, UserVars.ToArray()));

			SetAccessRights();

			CheckFieldAvailability(false);

			// grey panels based on rights
			gbUser.Enabled = userManager.Access == KavElement.AccessType.ReadWrite;
			gbGroup.Enabled = userManager.Access == KavElement.AccessType.ReadWrite;
			// The system panel is editable only when the lowest access over all password policy
			// variables is ReadWrite.
			gbSystem.Enabled = config.MinimumAccess(PasswordPolicy.F.all()) == KavElement.AccessType.ReadWrite;

			// Column 2 of both layouts is sized to the check box glyph plus 6 pixels; a 13 pixel
			// glyph, for example, gives a 19 pixel column.
			using (Graphics g = Graphics.FromHwnd(cbTwoPasswords.Handle))
			{
				Size s = CheckBoxRenderer.GetGlyphSize(g, System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
				layoutSystem.ColumnStyles[2].Width = s.Width+6;
				layoutGroup.ColumnStyles[2].Width = s.Width+6;

				cbUserAuthProtocol.Width = cbUserAuthProtocol.ComboWidth();
				cbUserPrivProtocol.Width = cbUserPrivProtocol.ComboWidth();
			}
		}

		/// <summary>
		/// Rebuilds the whole tree from getNames. Group nodes use the group name as Key and Tag,
		/// and user nodes use the key "group:user" with Tag set to the user name. Add nodes carry a
		/// null Tag, which every other handler uses to tell them apart. The previous selection is
		/// restored afterwards, with a user match taking priority over a group match.
		/// </summary>
		private void RebuildTree()
		{
			SortedList<string, List<string>> groupToUser = userManager.getNames();

			// BeginUpdate/EndUpdate stop the tree from redrawing while it is cleared and refilled.
			tvUser.BeginUpdate();
			TreeNode userNode;
			TreeNode targetUserNode = null;
			TreeNode targetGroupNode = null;

			tvUser.Nodes.Clear();
			foreach (KeyValuePair<string, List<string>> group in groupToUser)
			{
				TreeNode groupNode = tvUser.Nodes.Add(group.Key, group.Key);
				groupNode.Tag = group.Key;
				if (group.Key == currentGroup) 
				{
					targetGroupNode = groupNode;
				}

				foreach (string user in group.Value)
				{
					userNode = groupNode.Nodes.Add(group.Key + ":" + user, user);
					userNode.Tag = user;
					// Only the user name is compared, so when two groups hold the same name, the
					// last one found is selected.
					if (currentUser == user)
					{
						targetUserNode = userNode;
					}
				}
				if (userManager.CanAddUser)
				{
					// The add node is appended after all users; updateAddAvailability, addClicked
					// and the drop handler expect it to be the last child of its group.
					groupNode.Nodes.Add(group.Key + ":add..", R.S("general.list.add","add..")).NodeFont = new Font(tvUser.Font, FontStyle.Underline);
				}
			}
			if (userManager.CanAddGroup)
			{
				// The root add node is added last among the root nodes, and updateAddAvailability
				// looks for it there.
				tvUser.Nodes.Add("add..", R.S("general.list.add", "add..")).NodeFont = new Font(tvUser.Font, FontStyle.Underline);
			}
			tvUser.ExpandAll();
			if (targetUserNode != null)
			{
				tvUser.SelectedNode = targetUserNode;
			}
			else if (targetGroupNode != null)
			{
				tvUser.SelectedNode = targetGroupNode;
			}
			tvUser.EndUpdate();
		}

		/// <summary>
		/// Logic to calculate whether or not the user data has been edited, is done here. changeTimer is enabled by all 
		/// calls to localConfigNew_Changed, and afte rthe interval, this function is called. Changes to localConfigBase
		/// midway through will not cause this to fire.
		/// </summary>
		void changeTimer_Ticked(object sender, EventArgs e)
		{
			// Only the first tick after the timer is enabled does any work; it turns the timer
			// off, so the comparison runs once for a burst of changes.
			if (changeTimer.Enabled)
			{
				changeTimer.Enabled = false;
				var differences = localConfigBase.Difference(localConfigNew);
				// Only Item1 and Item3 of the difference count as changes; both are merged into
				// localConfigChanges, Item3 first.
				bool changed = differences.Item1.Count + differences.Item3.Count > 0;
				bool groupchanged = false;
				if (changed)
				{
					localConfigChanges = new KavSet();
					localConfigChanges.Set(differences.Item3, false);
					localConfigChanges.Set(differences.Item1, false);

					// Any differing group.name. key means a group was added, renamed or removed.
					groupchanged = localConfigChanges.Count(x => x.Key.StartsWith("group.name.")) > 0;
				}
				else if (localConfigChanges != null)
				{   // see if this changes puts the status back to how it was when we last called him.
					groupchanged = localConfigChanges.Count(x => x.Key.StartsWith("group.name.")) > 0;
					localConfigChanges = null;
				}
				if (groupchanged)
				{
					// Each SNMP and access tab gets the working set so its list of available
					// groups matches this tab.
					foreach (SNMPNewTab tab in FindTabs<SNMPNewTab>())
					{
						tab.UpdateAvailableGroups(localConfigNew);
					}
					foreach (SNMPTab tab in FindTabs<SNMPTab>())
					{
						tab.UpdateAvailableGroups(localConfigNew);
					}
					foreach (AccessTabView tab in FindTabs<AccessTabView>())
					{
						tab.UpdateAvailableGroups(localConfigNew);
					}
				}
				// Reports the old state as "False" and the new state as "True" or "False" under
				// "User Data".
				MyChangeFunct("User Data", false.ToString(), changed.ToString());
			}
		}

		/// <summary>
		/// The change timer is employed to work round a shortcoming with the NumericUpDown Control, this will be triggered once 
		/// after the interval value is reached following the user inputing a value, pressing up or down on the contorl or validation
		/// as the user leaves the control.
		/// </summary>
		void localConfigNew_Changed(object sender, KavSetChangeEventArgs e)
		{
			// Each change enables the 100 ms timer, and the single comparison run on its tick
			// covers all changes made within that time.
			changeTimer.Interval = 100;
			changeTimer.Enabled = true;
			changeTimer.Tick += changeTimer_Ticked;
		}

		/// <summary>
		/// Dispatcher function, reads data from NewData into this0>localConfigNew, and uses this to update the interface.
		/// </summary>
		/// <param name="NewData">Object containing updated data</param>
		/// <param name="UpdateOnly">Dirty flag, only need to update the interface <paramref name="UpdateOnly"/></param>
		public void SetUsers(UserElement me, KavSet NewData, bool UpdateOnly)
		{
			// A full load resets the baseline to the incoming data, so those values count as
			// unchanged. With UpdateOnly, only the working set takes the data and the differences
			// still show as edits.
			if (!UpdateOnly)
			{
				localConfigBase.Set(NewData, me.VariableNames);
			}
			// clear out the old admin password, all users should have new admin passwords
			foreach (string Admin in localConfigNew.Keys.Where(x => x.StartsWith("user.admin.")).ToList())
			{
				localConfigNew.Remove(Admin);
			}
			localConfigNew.Set(NewData, me.VariableNames);
			// update userManager for the local changes, incrementing modified counters if not within an UpdateAll 
			userManager.fromConfig(localConfigNew, !UpdateOnly, true);
			// update the list shown in the tree window
			RebuildTree();
			// update the group and user data
			updateGroupFields();
			// The panels are refreshed for the selection that RebuildTree restored.
			updateUserFields();
			// update system data
			updateSystemFields();
			if (!UpdateOnly)
			{
				// After a full load the tab is reported as unchanged.
				MyChangeFunct("User Data", false.ToString(), false.ToString());
			}
		}

		/// <summary>
		/// Fetcher function, sets data into KavSet <paramref name="data"/>.
		/// </summary>
		/// <param name="FetchAll">If set, then fetch all data <paramref name="FetchAll"/></param>
		public void GetUsers(UserElement me, KavSet data, bool FetchAll)
		{
			// return only the changed values, unless all are requested
			if (FetchAll)
			{
				// FetchAll returns every working value; otherwise only localConfigChanges is
				// passed, which is null when nothing differs.
				data.Set(localConfigNew, false);
			}
			else
			{
				data.Set(localConfigChanges, false);
			}
		}

		private void cb2pass_CheckedChanged(object sender, EventArgs e)
		{
			// Ignored while updateSystemFields is filling the controls.
			if (systemFieldInit) return;
			CheckBox t=(CheckBox)sender;
			// Checked means two passwords per user, unchecked means one.
			passwordPolicy.PasswordCount = (t.Checked) ? 2 : 1;
			// The privacy password box is shown only with two passwords and a privacy protocol
			// other than index 0; updateUserFields applies the same rule.
			btnPrivPass.Visible = (passwordPolicy.PasswordCount == 2 && cbUserPrivProtocol.SelectedIndex != 0);

			UserManager.User cu = userManager.user(currentUser);
			if (cu != null)
			{
				// After the count changes, the current user's flags are read again; when a change
				// is forced, MustChangePassword is set to true and the box is locked.
				if (cu.PasswordChangeForced)
				{
					cu.MustChangePassword = true;
					cbUserMustChangePassword.Enabled = false;
				}
				else
				{
					cbUserMustChangePassword.Enabled = true;
				}
				cbUserMustChangePassword.Checked = cu.MustChangePassword;
			}
		}

		private void nudPasswordLength_ValueChanged(object sender, EventArgs e)
		{
			if (systemFieldInit) return;
			// The designer limits this control to 3 to 20, so the policy only receives values in
			// that range from here.
			passwordPolicy.MinimumLength = (int)nudPasswordLength.Value;
		}

		private void nudN_of_four_ValueChanged(object sender, EventArgs e)
		{
			if (systemFieldInit) return;
			// The designer limits this control to 1 to 4.
			passwordPolicy.NOfFour = (int)nudN_of_four.Value;
		}

		private void cbDontAllowUsername_CheckedChanged(object sender, EventArgs e)
		{
			if (systemFieldInit) return;
			passwordPolicy.CantContainUsername = cbDontAllowUsername.Checked;
		}

		private void tvUser_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (e.Node != null)
			{
				// A string Tag marks a real group or user; level 0 is a group and level 1 is a
				// user under its parent group.
				if (e.Node.Tag is string)
				{
					// Label editing (rename or delete) is turned on only for ReadWrite access.
					tvUser.LabelEdit = userManager.Access == KavElement.AccessType.ReadWrite;
					if (e.Node.Level == 0)
					{
						currentGroup = e.Node.Tag as string;
						currentUser = null;
					}
					else
					{
						currentGroup = e.Node.Parent.Tag as string;
						currentUser = e.Node.Tag as string;
					}
				}
				else
				{
					// An add node was selected: at the root level no group is current, while
					// inside a group that group stays current so its panel still shows.
					tvUser.LabelEdit = false;
					currentUser = null;
					if (e.Node.Level == 0)
					{
						currentGroup = null;
					}
					else
					{
						currentGroup = e.Node.Parent.Tag as string;
					}
				}
			}
			// Runs even when e.Node is null, so the panels follow the current fields.
			updateGroupFields();
			updateUserFields();
		}

		private void tvUser_ItemDrag(object sender, ItemDragEventArgs e)
		{
			// Without ReadWrite access no drag starts.
			if (userManager.Access != KavElement.AccessType.ReadWrite)
			{
				return;
			}
			TreeNode n = (e.Item as TreeNode);
			// Only level-1 nodes with a string Tag (real users, never add nodes) that canMoveUser
			// allows can be dragged.
			if (n != null && n.Level == 1 && n.Tag is string && userManager.canMoveUser(n.Tag as string))
			{   // we only want to drag users
				using (Graphics g = this.CreateGraphics())
				{
					// The bitmap is sized to the measured text, rounded up; 41.3 by 13.8 pixels,
					// for example, gives a 42 by 14 bitmap.
					SizeF width = g.MeasureString(n.Tag as string, tvUser.Font);
					using (Bitmap image = new Bitmap((int)Math.Ceiling(width.Width), (int)Math.Ceiling(width.Height)))
					{
						using (Graphics i = Graphics.FromImage(image))
						{
							i.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
							i.DrawString((string)n.Tag, tvUser.Font, Brushes.Black, 0, 0);
						}
						dragCursor = new Cursor(image.GetHicon());
					}
				}
				// DoDragDrop returns only when the drag operation ends.
				this.DoDragDrop(n, DragDropEffects.Move);
			}
		}

		private void tvUser_DragEnter(object sender, DragEventArgs e)
		{
			// Any TreeNode payload is accepted here; whether the move is allowed is decided on
			// drop.
			if (e.Data.GetDataPresent(typeof(TreeNode)))
			{
				e.Effect = DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void tvUser_DragDrop(object sender, DragEventArgs e)
		{
			// The drag cursor is released first, on every path through the drop.
			if (dragCursor != null)
			{
				dragCursor.Dispose();
				dragCursor = null;
			}
			if (userManager.Access != KavElement.AccessType.ReadWrite)
			{
				return;
			}
			if (e.Data.GetDataPresent(typeof(TreeNode)))
			{
				Point dropPoint = new Point(e.X, e.Y);
				// e.X and e.Y are screen coordinates and must be converted before GetNodeAt.
				dropPoint = tvUser.PointToClient(dropPoint);
				TreeNode dropNode = tvUser.GetNodeAt(dropPoint);
				TreeNode draggedNode = (e.Data.GetData(typeof(TreeNode))) as TreeNode;
				if (dropNode == null)
				{
					e.Effect = DragDropEffects.None;
					return;
				}
				// Dropping on a user node, or on a group's add node, targets that node's group.
				if (dropNode.Level == 1)
				{   // if dropping onto a user node, find the group node
					dropNode = dropNode.Parent;
				}
				// The tree is changed only when the model accepted the move.
				if (userManager.moveUser(draggedNode.Tag as string, dropNode.Tag as string) == UserManager.Error.NoError)
				{
					tvUser.BeginUpdate();
					draggedNode.Parent.Nodes.Remove(draggedNode);
					// When the last child has a null Tag it is the add node, and the user is
					// inserted just before it so it stays last.
					int ai = dropNode.Nodes.Count - 1;
					if (ai < 0 || dropNode.Nodes[ai].Tag != null)
					{   //  if there's no "add" node, then add us
						dropNode.Nodes.Add(draggedNode);
					}
					else
					{   // insert in front of the "add" node in the group
						dropNode.Nodes.Insert(dropNode.Nodes.Count - 1, draggedNode);
					}
					tvUser.EndUpdate();
					// Refreshes the panels for the current selection, since the moved user's group
					// has changed.
					tvUser_AfterSelect(this, new TreeViewEventArgs(tvUser.SelectedNode));
				}
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void UserTabII_GiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			if (dragCursor != null)
			{
				// While a drag is running, the name bitmap replaces the default drag cursors.
				e.UseDefaultCursors = false;
				Cursor.Current = dragCursor;
			}
		}

		/// <summary>
		/// Makes the add nodes match CanAddUser and CanAddGroup without rebuilding the tree. It
		/// only adds a node when none is last and only removes a null-Tag last node, so repeated
		/// calls do not duplicate nodes.
		/// </summary>
		private void updateAddAvailability()
		{
			var canAddUser = userManager.CanAddUser;
			var canAddGroup = userManager.CanAddGroup;

			// Reads the last root node, so the tree must hold at least one node when this runs.
			if (tvUser.Nodes[tvUser.Nodes.Count - 1].Tag == null)
			{   // if the last node has a null tag, then it must be an add... node
				if (!canAddGroup)
				{   // if we cannot add groups, then remove add node
					tvUser.Nodes.RemoveAt(tvUser.Nodes.Count - 1);
				}
				// otherwise leave it
			}
			else
			{   
				if (canAddGroup)
				{   // no add.. node, but we can add groups
					tvUser.Nodes.Add("add..", R.S("general.list.add", "add..")).NodeFont = new Font(tvUser.Font, FontStyle.Underline);
				}
			}

			if (!canAddUser)
			{   // we are not able to add users, so remove the add... node from all groups
				foreach (TreeNode groupNode in tvUser.Nodes)
				{
					// The root add node has no children, so the Count check skips it.
					if (groupNode.Nodes.Count>0 && groupNode.Nodes[groupNode.Nodes.Count - 1].Tag == null)
					{
						groupNode.Nodes.RemoveAt(groupNode.Nodes.Count - 1);
					}
				}
			}
			else
			{   // we are able to add users, so add the add... to the groups that need it.
				foreach (TreeNode groupNode in tvUser.Nodes)
				{
					// The root add node has a null Tag and must not get a child add node.
					if (groupNode.Tag != null)
					{   // ignore root add node.
						if (groupNode.Nodes.Count == 0 || groupNode.Nodes[groupNode.Nodes.Count - 1].Tag != null)
						{   // if there is no last node, or the last node does not have a null tag, then add on the add.
							groupNode.Nodes.Add((groupNode.Tag as string) + ":add..", R.S("general.list.add", "add..")).NodeFont = new Font(tvUser.Font, FontStyle.Underline);
						}
					}
				}
			}
			tvUser.ExpandAll();
		}

		private void updateTimer_Tick(object sender, EventArgs e)
		{
			(sender as Timer).Enabled = false;
			tvUser.BeginUpdate();
			updateAddAvailability();
			tvUser.EndUpdate();
			tvUser_AfterSelect(this, new TreeViewEventArgs(tvUser.SelectedNode));
		}

		private void tvUser_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// Label is null when the edit was cancelled or left unchanged, and add nodes (null
			// Tag) may not be edited.
			if (e.Label == null || e.Node.Tag == null)
			{   // if we cancel, or the label only, we will abort the edit
				e.CancelEdit = true;
			}
			if (!e.CancelEdit)
			{   // we have a new label. And it is not null, and it is not the Add... node being edited.
				if (e.Node.Level == 1)
				{   // if we are in a user node
					// Clearing a user's label deletes the user.
					if (e.Label == "")
					{   // if we delete the label then we are deleting the user
						if (userManager.deleteUser(e.Node.Tag as string) == UserManager.Error.NoError)
						{
							e.Node.Parent.Nodes.Remove(e.Node);
							updateTimer.Enabled = true;
						}
						// The edit is cancelled whether or not the delete succeeded, so the empty
						// text is never applied to a node.
						e.CancelEdit = true;
					}
					else
					{
						UserManager.User u = userManager.user(e.Node.Tag as string);
						// On a valid rename the Tag takes the new name, because later lookups go
						// through the Tag; the tree then applies the new text since the edit is
						// not cancelled.
						if (userManager.canRenameUser(u, e.Label))
						{
							u.Name = e.Label;
							e.Node.Tag = u.Name;
							tvUser_AfterSelect(this, new TreeViewEventArgs(e.Node));
						}
						else
						{
							e.CancelEdit = true;
						}
					}
				}
				else
				{   // we are labelling or deleting a group
					if (e.Label == "")
					{   // deletion of a group
						if (userManager.deleteGroup(e.Node.Tag as string) == UserManager.Error.NoError)
						{
							tvUser.Nodes.Remove(e.Node);
							// The add-node refresh is deferred because the edit event is still
							// running.
							updateTimer.Enabled = true;
						}
						else
						{
							e.CancelEdit = true;
						}
					}
					else
					{   // rename a group
						UserManager.Group g = userManager.group(e.Node.Tag as string);
						if (userManager.canRenameGroup(g, e.Label))
						{
							g.Name = e.Label;
							e.Node.Tag = g.Name;
							tvUser_AfterSelect(this, new TreeViewEventArgs(e.Node));
						}
						else
						{
							e.CancelEdit = true;
						}
					}
				}
			}
		}

		public override bool CanShow()
		{
			// The tab is hidden only when the user manager reports no access at all.
			return userManager.Access != KavElement.AccessType.None;
		}

		private void updateSystemFields()
		{
			systemFieldInit = true;
			// With no system.version in toolConfig, s stays 0 and the lockout controls are hidden.
			UInt32 s = 0;
			KavElement ux;
			if (toolConfig.TryGetValue("system.version", out ux))
			{
				s = ClockConnectionInfo.NewVersionBreakdown.version_to_uint32(ux.String);
			}
			// The lockout controls are shown only when the packed version from version_to_uint32
			// is above this fixed threshold.
			nudLockoutPeriod.Visible = s > 51737091;
			nudLoginAttempts.Visible = s > 51737091;
			lLockoutAttempts.Visible = s > 51737091;
			lLockoutPeriod.Visible = s > 51737091;
			lSeconds.Visible = s > 51737091;

			// NumericUpDown throws when Value is outside Minimum..Maximum, so the policy values
			// must fit the designer ranges, such as 3 to 20 for the minimum length.
			nudN_of_four.Value = (decimal)passwordPolicy.NOfFour;
			nudPasswordLength.Value = (decimal)passwordPolicy.MinimumLength;
			cbDontAllowUsername.Checked = passwordPolicy.CantContainUsername;
			cbTwoPasswords.Checked = passwordPolicy.PasswordCount == 2;
			nudLockoutPeriod.Value = (decimal)passwordPolicy.LockoutPeriod;
			nudLoginAttempts.Value = (decimal)passwordPolicy.MaxLoginAttempts;
			systemFieldInit = false;
		}

		private void updateGroupFields()
		{
			if (currentGroup == null)
			{
				gbGroup.Visible = false;
				return;
			}
			gbGroup.Visible = true;
			gbGroup.Text = string.Format("Group Policy ({0})", currentGroup);

			UserManager.Group g = userManager.group(currentGroup);
			// The delete button is set from canDeleteGroup even when the group lookup returns
			// null.
			bDelGroup.Visible = userManager.canDeleteGroup(currentGroup);
			if (g != null)
			{
				groupFieldInit = true;
				// Seconds are rounded up to whole minutes: 61 s gives (61+59)/60 = 2, 120 s gives
				// 2, and 0 gives 0. Editing the field writes minutes times 60, so 61 s would be
				// saved as 120.
				nudSessionTimeout.Value = (g.SessionTimeout + 59) / 60;
				cbGroupIsSupervisor.Checked = g.Supervisor;
				groupFieldInit = false;
			}
		}

		private void updateUserFields()
		{
			if (currentUser == null)
			{
				gbUser.Visible = false;
				return;
			}
			gbUser.Visible = true;
			gbUser.Text = string.Format("User Preferences ({0})", currentUser);

			UserManager.User u = userManager.user(currentUser);
			if (u != null)
			{
				userFieldInit = true;
				// The combo boxes are filled by index, and the model keeps the protocols as those
				// same indices.
				cbUserAuthProtocol.SelectedIndex = u.AuthIndex;
				cbUserPrivProtocol.SelectedIndex = u.PrivIndex;
				cbUserMustChangePassword.Checked = u.MustChangePassword;
				cbUserMustChangePassword.Enabled = !u.PasswordChangeForced;
				btnAuthPass.Checked = u.AuthPassword != null;
				btnPrivPass.Checked = u.PrivPassword != null;
				userFieldInit = false;
			}
			btnAuthPass.Enabled = true;
			// Uses the two-password check box, not the policy object, together with the same
			// index-0 rule as cb2pass_CheckedChanged.
			btnPrivPass.Visible = (cbTwoPasswords.Checked && (cbUserPrivProtocol.SelectedIndex != 0));
			bDelUser.Visible = userManager.canDeleteUser(currentUser);
		}

		private void addClicked(TreeNode node)
		{
			// An add node at level 1 sits inside a group and adds a user; the root add node adds a
			// group.
			if (node.Level == 1)
			{   // add user within a group
				if (userManager.CanAddUser)
				{
					TreeNode group = node.Parent;
					using (UserAdd ua = new UserAdd(userManager, group.Tag as string, cbTwoPasswords.Checked))
					{
						if (ua.ShowDialog() == DialogResult.OK)
						{
							int ai = group.Nodes.Count - 1;
							tvUser.BeginUpdate();
							TreeNode tn;
							if (ai < 0 || group.Nodes[ai].Tag != null)
							{   //  if there's no "add" node, then add us
								tn = group.Nodes.Add((group.Tag as string) + ":" + ua.User.Name, ua.User.Name);
							}
							else
							{   // insert in front of the "add" node in the group
								// Inserting at the add node's index pushes it down, so it stays
								// the last child.
								tn = group.Nodes.Insert(ai, (group.Tag as string) + ":" + ua.User.Name, ua.User.Name);
							}
							tn.Tag = ua.User.Name;
							// After an add, CanAddUser or CanAddGroup may have changed, so the add
							// nodes are checked again.
							updateAddAvailability();
							tvUser.EndUpdate();
						}
					}
				}
			}
			else
			{   // adding a group
				if (userManager.CanAddGroup)
				{
					using (GroupAdd ga = new GroupAdd(userManager))
					{
						if (ga.ShowDialog() == DialogResult.OK)
						{
							int ai = tvUser.Nodes.Count - 1;
							tvUser.BeginUpdate();
							TreeNode tn;
							if (ai < 0 || tvUser.Nodes[ai].Tag != null)
							{   //  if there's no "add" node, then add us
								tn = tvUser.Nodes.Add(ga.Group.Name, ga.Group.Name);
							}
							else
							{   // insert in front of the "add" node in the group
								tn = tvUser.Nodes.Insert(ai, ga.Group.Name, ga.Group.Name);
							}
							tn.Tag = ga.Group.Name;
							updateAddAvailability();
							tvUser.EndUpdate();
						}
					}
				}
			}
		}

		private void tvUser_Click(object sender, EventArgs e)
		{
			// Click carries no location, so the node is found from the current mouse position
			// converted to tree coordinates.
			Point pt = tvUser.PointToClient(new Point(MousePosition.X, MousePosition.Y));
			TreeNode tn = tvUser.GetNodeAt(pt);
			if (tn != null && tn.Tag == null)
			{   // only when the add... node is clicked.
			    addClicked(tn);
			}
		}

		private void tvUser_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter on the selected node either acts as a click on an add node or starts a rename;
			// e.Handled keeps the key from being processed further.
			if (e.KeyChar == '\r' && tvUser.SelectedNode != null && !tvUser.SelectedNode.IsEditing)
			{
				if (tvUser.SelectedNode.Tag == null)
				{   // if return is hit on an add node, simulate a click, to add the relevant element
					addClicked(tvUser.SelectedNode);
				}
				else
				{   // if return is hit on an existing group or user, then allow an edit of the name
					tvUser.SelectedNode.BeginEdit();
				}
				e.Handled = true;
			}
		}

		private void bDelGroup_Click(object sender, EventArgs e)
		{
			// The model deletes first, and the tree is changed only on success.
			if (currentGroup != null && userManager.deleteGroup(currentGroup) == UserManager.Error.NoError)
			{
				tvUser.BeginUpdate();
				foreach (TreeNode o in tvUser.Nodes)
				{
					// Group names identify a single root node, so the search stops at the first
					// match.
					if (o.Tag != null && (o.Tag as string == currentGroup))
					{
						tvUser.Nodes.Remove(o);
						break;
					}
				}
				updateAddAvailability();
				tvUser.EndUpdate();
			}
		}

		private void bDelUser_Click(object sender, EventArgs e)
		{
			// Only the user name is known here, so every group is searched.
			if (currentUser != null && userManager.deleteUser(currentUser) == UserManager.Error.NoError)
			{
				tvUser.BeginUpdate();
				foreach (TreeNode rn in tvUser.Nodes)
				{
					foreach (TreeNode ti in rn.Nodes)
					{
						if (ti.Tag != null && (ti.Tag as string == currentUser))
						{
							// The node is removed from its group's collection, and the break
							// leaves only the inner loop.
							rn.Nodes.Remove(ti);
							break;
						}
					}
				}
				updateAddAvailability();
				tvUser.EndUpdate();
			}
		}

		private void cbUserMustChangePassword_CheckedChanged(object sender, EventArgs e)
		{
			if (userFieldInit) return;
			UserManager.User u = userManager.user(currentUser);
			if (u != null)
			{
				u.MustChangePassword = cbUserMustChangePassword.Checked;
				// The box is set back from the model, so it shows whatever value the User holds
				// after the assignment.
				cbUserMustChangePassword.Checked = u.MustChangePassword;
			}
		}

		private void cbUserPrivProtocol_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (userFieldInit) return;
			UserManager.User u = userManager.user(currentUser);
			if (u != null)
			{
				u.PrivIndex = cbUserPrivProtocol.SelectedIndex;
			}
		}

		private void cbUserAuthProtocol_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (userFieldInit) return;
			UserManager.User u = userManager.user(currentUser);
			if (u != null)
			{
				u.AuthIndex = cbUserAuthProtocol.SelectedIndex;
				// A protocol change can change the user's password flags, so the check box is
				// refreshed from the model.
				cbUserMustChangePassword.Checked = u.MustChangePassword;
				cbUserMustChangePassword.Enabled = !u.PasswordChangeForced;
			}
		}

		private void cbGroupIsSupervisor_CheckedChanged(object sender, EventArgs e)
		{
			if (groupFieldInit) return;
			UserManager.Group cg = userManager.group(currentGroup);
			if (cg != null)
			{
				cg.Supervisor = cbGroupIsSupervisor.Checked;
			}
		}

		private void nudSessionTimeout_ValueChanged(object sender, EventArgs e)
		{
			if (groupFieldInit) return;
			UserManager.Group cg = userManager.group(currentGroup);
			if (cg != null)
			{
				cg.SessionTimeout = (int)(nudSessionTimeout.Value * 60);
			}
		}

		private void btnAuthPass_CheckedChanged(object sender, EventArgs e)
		{
			if (userFieldInit) return;
			UserManager.User u;
			if ((u = userManager.user(currentUser)) != null)
			{
				if (btnAuthPass.Checked)
				{
					// The dialog receives the current policy values from the working set, with the
					// user's name under user.own.name.
					KavSet testSet = new KavSet();
					testSet.Set(localConfigNew, PasswordPolicy.F.all());
					testSet.Set("user.own.name", u.Name);
					using (CommonForms.frmPasswordChange pc = new CommonForms.frmPasswordChange(testSet, true, true))
					{
						pc.NoCurrent();
						if (pc.ShowDialog(this) == DialogResult.OK)
						{
							// The dialog leaves the new password in testSet under
							// password.auth.new.
							u.AuthPassword = testSet["password.auth.new"].String;
							cbUserMustChangePassword.Checked = u.MustChangePassword;
							cbUserMustChangePassword.Enabled = !u.PasswordChangeForced;
						}
						else
						{
							// On cancel, the box follows whether a password exists; if it
							// unchecks, this handler runs again and takes the clear branch, where
							// AuthPassword is already null.
							btnAuthPass.Checked = u.AuthPassword != null;
						}
					}
				}
				else
				{
					// Unchecking clears the authentication password, and the must-change flags are
					// read back from the model.
					u.AuthPassword = null;
					cbUserMustChangePassword.Checked = u.MustChangePassword;
					cbUserMustChangePassword.Enabled = !u.PasswordChangeForced;
				}
			}
		}

		private void btnPrivPass_CheckedChanged(object sender, EventArgs e)
		{
			if (userFieldInit) return;
			UserManager.User u;
			if ((u = userManager.user(currentUser)) != null)
			{
				if (btnPrivPass.Checked)
				{
					KavSet testSet = new KavSet();
					testSet.Set(localConfigNew, PasswordPolicy.F.all());
					testSet.Set("user.own.name", u.Name);
					using (CommonForms.frmPasswordChange pc = new CommonForms.frmPasswordChange(testSet, false, true))
					{
						pc.NoCurrent();
						if (pc.ShowDialog(this) == DialogResult.OK)
						{
							// Same flow as btnAuthPass_CheckedChanged, reading the privacy
							// password from password.priv.new.
							u.PrivPassword = testSet["password.priv.new"].String;
							cbUserMustChangePassword.Checked = u.MustChangePassword;
							cbUserMustChangePassword.Enabled = !u.PasswordChangeForced;
						}
						else
						{
							btnPrivPass.Checked = u.PrivPassword != null;
						}
					}
				}
				else
				{
					u.PrivPassword = null;
					cbUserMustChangePassword.Checked = u.MustChangePassword;
					cbUserMustChangePassword.Enabled = !u.PasswordChangeForced;
				}
			}
		}

		private void nudLoginAttempts_ValueChanged(object sender, EventArgs e)
		{
			if (systemFieldInit) return;
			// The designer limits login attempts to at most 10.
			passwordPolicy.MaxLoginAttempts = (int)nudLoginAttempts.Value;
		}

		private void nudLockoutPeriod_ValueChanged(object sender, EventArgs e)
		{
			if (systemFieldInit) return;
			// The designer limits the lockout period to 0 to 86400.
			passwordPolicy.LockoutPeriod = (int)nudLockoutPeriod.Value;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// A drag cursor left over from a drag that was never dropped is released here.
				if (dragCursor != null)
				{
					dragCursor.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            var dic = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(UserTab));
			this.tlPolicy = new System.Windows.Forms.TableLayoutPanel();
			this.gbUser = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.bDelUser = new System.Windows.Forms.Button();
			this.btnPrivPass = new System.Windows.Forms.CheckBox();
			this.labelAuthenticationMethod = new System.Windows.Forms.Label();
			this.labelAuthentication = new System.Windows.Forms.Label();
			this.btnAuthPass = new System.Windows.Forms.CheckBox();
			this.cbUserPrivProtocol = new System.Windows.Forms.ComboBox();
			this.labelPrivacy = new System.Windows.Forms.Label();
			this.cbUserAuthProtocol = new System.Windows.Forms.ComboBox();
			this.labelPrivacyMethod = new System.Windows.Forms.Label();
			this.cbUserMustChangePassword = new System.Windows.Forms.CheckBox();
			this.gbGroup = new System.Windows.Forms.GroupBox();
			this.layoutGroup = new System.Windows.Forms.TableLayoutPanel();
			this.lSessionTimeout = new System.Windows.Forms.Label();
			this.nudSessionTimeout = new Solrenor.Controls.CustomNumericUpDown();
			this.cbGroupIsSupervisor = new System.Windows.Forms.CheckBox();
			this.bDelGroup = new System.Windows.Forms.Button();
			this.gbSystem = new System.Windows.Forms.GroupBox();
			this.layoutSystem = new System.Windows.Forms.TableLayoutPanel();
			this.lPasswordLength = new System.Windows.Forms.Label();
			this.cbTwoPasswords = new System.Windows.Forms.CheckBox();
			this.ln_of_four_c = new System.Windows.Forms.Label();
			this.ln_of_four_a = new System.Windows.Forms.Label();
			this.nudN_of_four = new Solrenor.Controls.CustomNumericUpDown();
			this.cbDontAllowUsername = new System.Windows.Forms.CheckBox();
			this.lLockoutAttempts = new System.Windows.Forms.Label();
			this.nudLoginAttempts = new Solrenor.Controls.CustomNumericUpDown();
			this.nudPasswordLength = new Solrenor.Controls.CustomNumericUpDown();
			this.lLockoutPeriod = new System.Windows.Forms.Label();
			this.nudLockoutPeriod = new Solrenor.Controls.CustomNumericUpDown();
			this.lSeconds = new System.Windows.Forms.Label();
			this.tvUser = new System.Windows.Forms.TreeView();
			this.ln_of_four_b = new System.Windows.Forms.Label();
			this.tlPolicy.SuspendLayout();
			this.gbUser.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.gbGroup.SuspendLayout();
			this.layoutGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSessionTimeout)).BeginInit();
			this.gbSystem.SuspendLayout();
			this.layoutSystem.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudN_of_four)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLoginAttempts)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPasswordLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLockoutPeriod)).BeginInit();
			this.SuspendLayout();
			// 
			// tlPolicy
			// 
			dic.ApplyResources(this.tlPolicy, "tlPolicy");
			this.tlPolicy.Controls.Add(this.gbUser, 2, 5);
			this.tlPolicy.Controls.Add(this.gbGroup, 2, 3);
			this.tlPolicy.Controls.Add(this.gbSystem, 2, 1);
			this.tlPolicy.Controls.Add(this.tvUser, 0, 0);
			this.tlPolicy.Name = "tlPolicy";
			// 
			// gbUser
			// 
			dic.ApplyResources(this.gbUser, "gbUser");
			this.gbUser.Controls.Add(this.tableLayoutPanel1);
			this.gbUser.Name = "gbUser";
			this.gbUser.TabStop = false;
			// 
			// tableLayoutPanel1
			// 
			dic.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.bDelUser, 2, 8);
			this.tableLayoutPanel1.Controls.Add(this.btnPrivPass, 4, 5);
			this.tableLayoutPanel1.Controls.Add(this.labelAuthenticationMethod, 2, 3);
			this.tableLayoutPanel1.Controls.Add(this.labelAuthentication, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.btnAuthPass, 4, 3);
			this.tableLayoutPanel1.Controls.Add(this.cbUserPrivProtocol, 3, 5);
			this.tableLayoutPanel1.Controls.Add(this.labelPrivacy, 1, 4);
			this.tableLayoutPanel1.Controls.Add(this.cbUserAuthProtocol, 3, 3);
			this.tableLayoutPanel1.Controls.Add(this.labelPrivacyMethod, 2, 5);
			this.tableLayoutPanel1.Controls.Add(this.cbUserMustChangePassword, 3, 6);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// bDelUser
			// 
			dic.ApplyResources(this.bDelUser, "bDelUser");
			this.tableLayoutPanel1.SetColumnSpan(this.bDelUser, 4);
			this.bDelUser.Name = "bDelUser";
			this.bDelUser.UseVisualStyleBackColor = true;
			this.bDelUser.Click += new System.EventHandler(this.bDelUser_Click);
			// 
			// btnPrivPass
			// 
			dic.ApplyResources(this.btnPrivPass, "btnPrivPass");
			this.btnPrivPass.Name = "btnPrivPass";
			this.btnPrivPass.UseVisualStyleBackColor = true;
			this.btnPrivPass.CheckedChanged += new System.EventHandler(this.btnPrivPass_CheckedChanged);
			// 
			// labelAuthenticationMethod
			// 
			dic.ApplyResources(this.labelAuthenticationMethod, "labelAuthenticationMethod");
			this.labelAuthenticationMethod.Name = "labelAuthenticationMethod";
			// 
			// labelAuthentication
			// 
			dic.ApplyResources(this.labelAuthentication, "labelAuthentication");
			this.tableLayoutPanel1.SetColumnSpan(this.labelAuthentication, 2);
			this.labelAuthentication.Name = "labelAuthentication";
			// 
			// btnAuthPass
			// 
			dic.ApplyResources(this.btnAuthPass, "btnAuthPass");
			this.btnAuthPass.Name = "btnAuthPass";
			this.btnAuthPass.UseVisualStyleBackColor = true;
			this.btnAuthPass.CheckedChanged += new System.EventHandler(this.btnAuthPass_CheckedChanged);
			// 
			// cbUserPrivProtocol
			// 
			this.cbUserPrivProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbUserPrivProtocol.FormattingEnabled = true;
			this.cbUserPrivProtocol.Items.AddRange(new object[] {
            dic.GetString("cbUserPrivProtocol.Items"),
            dic.GetString("cbUserPrivProtocol.Items1"),
            dic.GetString("cbUserPrivProtocol.Items2")});
			dic.ApplyResources(this.cbUserPrivProtocol, "cbUserPrivProtocol");
			this.cbUserPrivProtocol.Name = "cbUserPrivProtocol";
			this.cbUserPrivProtocol.SelectedIndexChanged += new System.EventHandler(this.cbUserPrivProtocol_SelectedIndexChanged);
			// 
			// labelPrivacy
			// 
			dic.ApplyResources(this.labelPrivacy, "labelPrivacy");
			this.tableLayoutPanel1.SetColumnSpan(this.labelPrivacy, 2);
			this.labelPrivacy.Name = "labelPrivacy";
			// 
			// cbUserAuthProtocol
			// 
			this.cbUserAuthProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbUserAuthProtocol.FormattingEnabled = true;
			this.cbUserAuthProtocol.Items.AddRange(new object[] {
            dic.GetString("cbUserAuthProtocol.Items"),
            dic.GetString("cbUserAuthProtocol.Items1")});
			dic.ApplyResources(this.cbUserAuthProtocol, "cbUserAuthProtocol");
			this.cbUserAuthProtocol.Name = "cbUserAuthProtocol";
			this.cbUserAuthProtocol.SelectedIndexChanged += new System.EventHandler(this.cbUserAuthProtocol_SelectedIndexChanged);
			// 
			// labelPrivacyMethod
			// 
			dic.ApplyResources(this.labelPrivacyMethod, "labelPrivacyMethod");
			this.labelPrivacyMethod.Name = "labelPrivacyMethod";
			// 
			// cbUserMustChangePassword
			// 
			dic.ApplyResources(this.cbUserMustChangePassword, "cbUserMustChangePassword");
			this.tableLayoutPanel1.SetColumnSpan(this.cbUserMustChangePassword, 2);
			this.cbUserMustChangePassword.Name = "cbUserMustChangePassword";
			this.cbUserMustChangePassword.UseVisualStyleBackColor = true;
			this.cbUserMustChangePassword.CheckedChanged += new System.EventHandler(this.cbUserMustChangePassword_CheckedChanged);
			// 
			// gbGroup
			// 
			dic.ApplyResources(this.gbGroup, "gbGroup");
			this.gbGroup.Controls.Add(this.layoutGroup);
			this.gbGroup.Name = "gbGroup";
			this.gbGroup.TabStop = false;
			// 
			// layoutGroup
			// 
			dic.ApplyResources(this.layoutGroup, "layoutGroup");
			this.layoutGroup.Controls.Add(this.lSessionTimeout, 1, 1);
			this.layoutGroup.Controls.Add(this.nudSessionTimeout, 2, 1);
			this.layoutGroup.Controls.Add(this.cbGroupIsSupervisor, 1, 2);
			this.layoutGroup.Controls.Add(this.bDelGroup, 1, 4);
			this.layoutGroup.Name = "layoutGroup";
			// 
			// lSessionTimeout
			// 
			dic.ApplyResources(this.lSessionTimeout, "lSessionTimeout");
			this.lSessionTimeout.Name = "lSessionTimeout";
			// 
			// nudSessionTimeout
			// 
			this.layoutGroup.SetColumnSpan(this.nudSessionTimeout, 2);
			dic.ApplyResources(this.nudSessionTimeout, "nudSessionTimeout");
			this.nudSessionTimeout.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
			this.nudSessionTimeout.Name = "nudSessionTimeout";
			this.nudSessionTimeout.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.nudSessionTimeout.ValueChanged += new System.EventHandler(this.nudSessionTimeout_ValueChanged);
			// 
			// cbGroupIsSupervisor
			// 
			dic.ApplyResources(this.cbGroupIsSupervisor, "cbGroupIsSupervisor");
			this.layoutGroup.SetColumnSpan(this.cbGroupIsSupervisor, 2);
			this.cbGroupIsSupervisor.Name = "cbGroupIsSupervisor";
			this.cbGroupIsSupervisor.UseVisualStyleBackColor = true;
			this.cbGroupIsSupervisor.CheckedChanged += new System.EventHandler(this.cbGroupIsSupervisor_CheckedChanged);
			// 
			// bDelGroup
			// 
			dic.ApplyResources(this.bDelGroup, "bDelGroup");
			this.layoutGroup.SetColumnSpan(this.bDelGroup, 4);
			this.bDelGroup.Name = "bDelGroup";
			this.bDelGroup.UseVisualStyleBackColor = true;
			this.bDelGroup.Click += new System.EventHandler(this.bDelGroup_Click);
			// 
			// gbSystem
			// 
			dic.ApplyResources(this.gbSystem, "gbSystem");
			this.gbSystem.Controls.Add(this.layoutSystem);
			this.gbSystem.Name = "gbSystem";
			this.gbSystem.TabStop = false;
			// 
			// layoutSystem
			// 
			dic.ApplyResources(this.layoutSystem, "layoutSystem");
			this.layoutSystem.Controls.Add(this.ln_of_four_b, 1, 8);
			this.layoutSystem.Controls.Add(this.lPasswordLength, 1, 3);
			this.layoutSystem.Controls.Add(this.cbTwoPasswords, 1, 6);
			this.layoutSystem.Controls.Add(this.ln_of_four_c, 4, 4);
			this.layoutSystem.Controls.Add(this.ln_of_four_a, 1, 4);
			this.layoutSystem.Controls.Add(this.nudN_of_four, 2, 4);
			this.layoutSystem.Controls.Add(this.cbDontAllowUsername, 1, 5);
			this.layoutSystem.Controls.Add(this.lLockoutAttempts, 1, 1);
			this.layoutSystem.Controls.Add(this.nudLoginAttempts, 2, 1);
			this.layoutSystem.Controls.Add(this.nudPasswordLength, 2, 3);
			this.layoutSystem.Controls.Add(this.lLockoutPeriod, 1, 2);
			this.layoutSystem.Controls.Add(this.nudLockoutPeriod, 2, 2);
			this.layoutSystem.Controls.Add(this.lSeconds, 4, 2);
			this.layoutSystem.Name = "layoutSystem";
			// 
			// lPasswordLength
			// 
			dic.ApplyResources(this.lPasswordLength, "lPasswordLength");
			this.lPasswordLength.Name = "lPasswordLength";
			// 
			// cbTwoPasswords
			// 
			dic.ApplyResources(this.cbTwoPasswords, "cbTwoPasswords");
			this.layoutSystem.SetColumnSpan(this.cbTwoPasswords, 2);
			this.cbTwoPasswords.Name = "cbTwoPasswords";
			this.cbTwoPasswords.UseVisualStyleBackColor = true;
			this.cbTwoPasswords.CheckedChanged += new System.EventHandler(this.cb2pass_CheckedChanged);
			// 
			// ln_of_four_c
			// 
			dic.ApplyResources(this.ln_of_four_c, "ln_of_four_c");
			this.layoutSystem.SetColumnSpan(this.ln_of_four_c, 2);
			this.ln_of_four_c.Name = "ln_of_four_c";
			// 
			// ln_of_four_a
			// 
			dic.ApplyResources(this.ln_of_four_a, "ln_of_four_a");
			this.ln_of_four_a.Name = "ln_of_four_a";
			// 
			// nudN_of_four
			// 
			dic.ApplyResources(this.nudN_of_four, "nudN_of_four");
			this.layoutSystem.SetColumnSpan(this.nudN_of_four, 2);
			this.nudN_of_four.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
			this.nudN_of_four.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudN_of_four.Name = "nudN_of_four";
			this.nudN_of_four.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudN_of_four.ValueChanged += new System.EventHandler(this.nudN_of_four_ValueChanged);
			// 
			// cbDontAllowUsername
			// 
			dic.ApplyResources(this.cbDontAllowUsername, "cbDontAllowUsername");
			this.layoutSystem.SetColumnSpan(this.cbDontAllowUsername, 2);
			this.cbDontAllowUsername.Name = "cbDontAllowUsername";
			this.cbDontAllowUsername.UseVisualStyleBackColor = true;
			this.cbDontAllowUsername.CheckedChanged += new System.EventHandler(this.cbDontAllowUsername_CheckedChanged);
			// 
			// lLockoutAttempts
			// 
			dic.ApplyResources(this.lLockoutAttempts, "lLockoutAttempts");
			this.lLockoutAttempts.Name = "lLockoutAttempts";
			// 
			// nudLoginAttempts
			// 
			dic.ApplyResources(this.nudLoginAttempts, "nudLoginAttempts");
			this.layoutSystem.SetColumnSpan(this.nudLoginAttempts, 2);
			this.nudLoginAttempts.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudLoginAttempts.Name = "nudLoginAttempts";
			this.nudLoginAttempts.ValueChanged += new System.EventHandler(this.nudLoginAttempts_ValueChanged);
			// 
			// nudPasswordLength
			// 
			dic.ApplyResources(this.nudPasswordLength, "nudPasswordLength");
			this.layoutSystem.SetColumnSpan(this.nudPasswordLength, 2);
			this.nudPasswordLength.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.nudPasswordLength.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.nudPasswordLength.Name = "nudPasswordLength";
			this.nudPasswordLength.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.nudPasswordLength.ValueChanged += new System.EventHandler(this.nudPasswordLength_ValueChanged);
			// 
			// lLockoutPeriod
			// 
			dic.ApplyResources(this.lLockoutPeriod, "lLockoutPeriod");
			this.lLockoutPeriod.Name = "lLockoutPeriod";
			// 
			// nudLockoutPeriod
			// 
			dic.ApplyResources(this.nudLockoutPeriod, "nudLockoutPeriod");
			this.layoutSystem.SetColumnSpan(this.nudLockoutPeriod, 2);
			this.nudLockoutPeriod.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
			this.nudLockoutPeriod.Name = "nudLockoutPeriod";
			this.nudLockoutPeriod.ValueChanged += new System.EventHandler(this.nudLockoutPeriod_ValueChanged);
			// 
			// lSeconds
			// 
			dic.ApplyResources(this.lSeconds, "lSeconds");
			this.lSeconds.Name = "lSeconds";
			// 
			// tvUser
			// 
			this.tvUser.AllowDrop = true;
			this.tvUser.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			dic.ApplyResources(this.tvUser, "tvUser");
			this.tvUser.HideSelection = false;
			this.tvUser.HotTracking = true;
			this.tvUser.Name = "tvUser";
			this.tvUser.PathSeparator = "|";
			this.tlPolicy.SetRowSpan(this.tvUser, 7);
			this.tvUser.ShowNodeToolTips = true;
			this.tvUser.ShowRootLines = false;
			this.tvUser.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvUser_AfterLabelEdit);
			this.tvUser.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvUser_ItemDrag);
			this.tvUser.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvUser_AfterSelect);
			this.tvUser.Click += new System.EventHandler(this.tvUser_Click);
			this.tvUser.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvUser_DragDrop);
			this.tvUser.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvUser_DragEnter);
			this.tvUser.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tvUser_KeyPress);
			// 
			// ln_of_four_b
			// 
			dic.ApplyResources(this.ln_of_four_b, "ln_of_four_b");
			this.layoutSystem.SetColumnSpan(this.ln_of_four_b, 4);
			this.ln_of_four_b.Name = "ln_of_four_b";
			// 
			// UserTab
			// 
			dic.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.tlPolicy);
			this.Name = "UserTab";
			this.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.UserTabII_GiveFeedback);
			this.tlPolicy.ResumeLayout(false);
			this.tlPolicy.PerformLayout();
			this.gbUser.ResumeLayout(false);
			this.gbUser.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.gbGroup.ResumeLayout(false);
			this.gbGroup.PerformLayout();
			this.layoutGroup.ResumeLayout(false);
			this.layoutGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSessionTimeout)).EndInit();
			this.gbSystem.ResumeLayout(false);
			this.gbSystem.PerformLayout();
			this.layoutSystem.ResumeLayout(false);
			this.layoutSystem.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudN_of_four)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLoginAttempts)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPasswordLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLockoutPeriod)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
