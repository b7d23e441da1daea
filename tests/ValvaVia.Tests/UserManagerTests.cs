/*
 * Tests user and group administration at three levels. UserManager works directly on a KavSet of
 * numbered user.* and group.* slots, and PasswordPolicy.Check is tested on its own. UserTab is
 * tested alone and inside a unit window connected to a StandIn clock, whose stored values are then
 * read back over a new ClockConnection. The manager writes each edit straight into the KavSet it
 * loaded, so the tests check both. Slot keys count from 1, while user.group.N holds a zero-based
 * group index: 0 is the group in group.name.1.
 */
using System.Linq;
using KAV;
using Solrenor.Config;
using Xunit;

namespace ValvaVia.Tests
{
    public class UserManagerTests
    {
        // Four user slots (admin in admins, bob in operators), three group slots (one free); the
        // logged-in user is admin.
        static KavSet Config(KavElement.AccessType access = KavElement.AccessType.ReadWrite)
        {
            var c = new KavSet();
            string[] users = { "admin", "bob", "", "" };
            // Zero-based group indexes: 0 is admins and 1 is operators. The two empty name slots
            // are the free ones.
            uint[] groupOf = { 0, 1, 0, 0 };
            for (int i = 1; i <= 4; i++)
            {
                c.Set("user.name." + i, users[i - 1]);
                c.Set("user.group." + i, groupOf[i - 1]);
                c.Set("user.auth_protocol." + i, "1.3.6.1.6.3.10.1.1.3");
                c.Set("user.priv_protocol." + i, "1.3.6.1.6.3.10.1.2.4");
                c.Set("user.must_change_password." + i, false);
                // Access is set on the name keys only; the manager's Access follows it, as the
                // read-only test shows.
                c.SetAccess("user.name." + i, access);
            }
            string[] groups = { "admins", "operators", "" };
            for (int i = 1; i <= 3; i++)
            {
                c.Set("group.name." + i, groups[i - 1]);
                c.SetAccess("group.name." + i, access);
            }
            c.Set("user.own.name", "admin");
            // Group 0, admins, holds the logged-in user, which is what blocks deleting that group.
            c.Set("user.own.group", 0);
            return c;
        }

        static UserManager Manager(KavSet c)
        {
            var m = new UserManager();
            // Loads every slot from c; later edits land back in c.
            m.fromConfig(c, true, false);
            return m;
        }

        [Fact]
        public void AddChecksNameGroupAndSpaceAndForcesAPasswordChange()
        {
            var c = Config();
            var m = Manager(c);
            // Each refusal has its own code: a taken name, an unknown group, and a name with a
            // leading space.
            Assert.Equal(UserManager.Error.NameInUse, m.addUser("operators", "bob"));
            Assert.Equal(UserManager.Error.NotFound, m.addUser("nobody", "carol"));
            Assert.Equal(UserManager.Error.InvalidName, m.addUser("operators", " carol"));
            // carol takes the first empty slot, 3, and getNames lists a group's users in slot
            // order.
            Assert.Equal(UserManager.Error.NoError, m.addUser("operators", "carol"));
            Assert.Equal(new[] { "bob", "carol" }, m.getNames()["operators"]);
            Assert.Equal("carol", c["user.name.3"].String);
            // A new user must change its password, both on the object and in
            // user.must_change_password.3.
            Assert.True(m.user("carol").PasswordChangeForced);
            Assert.True(c["user.must_change_password.3"].Bool);

            // guests fills the only free group slot and dave the last free user slot, so both Can
            // flags turn false and a further user gets NoSpace.
            Assert.Equal(UserManager.Error.NoError, m.addGroup("guests"));
            Assert.False(m.CanAddGroup);
            Assert.Equal(UserManager.Error.NoError, m.addUser("guests", "dave"));
            Assert.False(m.CanAddUser);
            Assert.Equal(UserManager.Error.NoSpace, m.addUser("guests", "eve"));
        }

        [Fact]
        public void MoveAndDeleteKeepTheOwnAccountAndNonEmptyGroups()
        {
            var c = Config();
            var m = Manager(c);
            // The logged-in user cannot be moved, and a group with members cannot be deleted.
            Assert.Equal(UserManager.Error.OwnAccount, m.moveUser("admin", "operators"));
            Assert.Equal(UserManager.Error.NotFound, m.moveUser("bob", "nowhere"));
            Assert.Equal(UserManager.Error.NotEmpty, m.deleteGroup("operators"));
            // Moving bob to admins writes group index 0. operators is then empty, and deleting it
            // blanks group.name.2.
            Assert.Equal(UserManager.Error.NoError, m.moveUser("bob", "admins"));
            Assert.Equal(0, c["user.group.2"].Int32);
            Assert.Equal(UserManager.Error.NoError, m.deleteGroup("operators"));
            Assert.Equal("", c["group.name.2"].String);

            // A password set before deletion must not survive it as a user.admin.auth_password
            // key.
            m.user("bob").AuthPassword = "secret12";
            Assert.Equal(UserManager.Error.OwnAccount, m.deleteUser("admin"));
            // admins still holds the own account, so the answer is OwnAccount rather than
            // NotEmpty.
            Assert.Equal(UserManager.Error.OwnAccount, m.deleteGroup("admins"));
            Assert.False(m.canDeleteUser("admin"));
            Assert.Equal(UserManager.Error.NoError, m.deleteUser("bob"));
            Assert.Null(m.user("bob"));
            Assert.False(c.ContainsKey("user.admin.auth_password.2"));
        }

        [Fact]
        public void RenameNeedsAFreeValidNameAndNotTheOwnAccount()
        {
            var m = Manager(Config());
            var bob = m.user("bob");
            // Refused: a name already taken, an empty name, and any rename of the logged-in user,
            // even to a free name.
            Assert.False(m.canRenameUser(bob, "admin"));
            Assert.False(m.canRenameUser(bob, ""));
            Assert.True(m.canRenameUser(bob, "robert"));
            Assert.False(m.canRenameUser(m.user("admin"), "root"));
            // Group renames follow the same rule: a taken name is refused and a free one allowed.
            Assert.False(m.canRenameGroup(m.group("operators"), "admins"));
            Assert.True(m.canRenameGroup(m.group("operators"), "staff"));
        }

        [Fact]
        public void ReadOnlyUsersCantBeChanged()
        {
            // With the name keys read-only, the manager reports ReadOnly and refuses every change
            // with NoAccess.
            var m = Manager(Config(KavElement.AccessType.ReadOnly));
            Assert.Equal(KavElement.AccessType.ReadOnly, m.Access);
            Assert.False(m.CanAddUser);
            Assert.Equal(UserManager.Error.NoAccess, m.addUser("operators", "carol"));
            Assert.Equal(UserManager.Error.NoAccess, m.deleteUser("bob"));
            Assert.False(m.canMoveUser("bob"));
        }

        [Fact]
        public void ANewProtocolWithoutANewPasswordForcesAChange()
        {
            var c = Config();
            var m = Manager(c);
            var bob = m.user("bob");
            // The loaded protocols alone force no change.
            Assert.False(bob.PasswordChangeForced);
            bob.MustChangePassword = false;
            // Switching to a different auth protocol, index 0, without a password forces a change.
            // It also sets MustChangePassword back to true, undoing the false just set.
            bob.AuthIndex = 0;
            Assert.True(bob.PasswordChangeForced);
            Assert.True(bob.MustChangePassword);
            // Once a new password is given the force lifts, and clearing MustChangePassword now
            // sticks and reaches the KavSet.
            bob.AuthPassword = "newpass1";
            Assert.False(bob.PasswordChangeForced);
            bob.MustChangePassword = false;
            Assert.False(c["user.must_change_password.2"].Bool);
            // The stored protocol string follows the new index.
            Assert.Equal("1.3.6.1.6.3.10.1.1.2", c["user.auth_protocol.2"].String);
        }
    }

    public class PasswordPolicyTests
    {
        [Fact]
        public void CheckHoldsLengthKindsAndUsername()
        {
            var c = new KavSet();
            // max_length is put in the set after the policy is built, and Check still applies it.
            var p = new PasswordPolicy(c) { MinimumLength = 8, NOfFour = 3, CantContainUsername = true };
            c.Set("system.security_policy.password.max_length", 12u);
            // Check returns null when a password passes and something non-null otherwise.
            Assert.NotNull(p.Check("Ab1!", "bob"));                 // too short
            // 13 characters is over the maximum of 12.
            Assert.NotNull(p.Check("Abcdefgh1!xyz", "bob"));        // too long
            Assert.NotNull(p.Check("abcdefgh1", "bob"));            // two kinds of three
            // "Bob" matches the user name "bob", so the match ignores case.
            Assert.NotNull(p.Check("xBob1234!", "bob"));            // holds the user name
            // Eight characters with upper, lower and digit meets three of four kinds.
            Assert.Null(p.Check("Abcdefg1", "bob"));
        }
    }
}

namespace ValvaVia.Tests
{
    using System;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using Comms;
    using Solrenor.UnitWindow;

    public class UserTabTests
    {
        /// <summary>Three user and group slots, admin in admins.</summary>
        static KavSet Users()
        {
            var c = new KavSet();
            for (int i = 1; i <= 3; i++)
            {
                c.Set("user.name." + i, i == 1 ? "admin" : "");
                c.Set("user.group." + i, 0u);
                c.Set("user.auth_protocol." + i, "1.3.6.1.6.3.10.1.1.3");
                c.Set("user.priv_protocol." + i, "1.3.6.1.6.3.10.1.2.4");
                c.Set("user.must_change_password." + i, false);
                c.Set("user.admin.auth_key_change." + i, new byte[0]);
                c.Set("user.admin.priv_key_change." + i, new byte[0]);
                c.Set("group.name." + i, i == 1 ? "admins" : "");
                c.Set("group.session_timeout." + i, 600u);
                c.Set("group.supervisor." + i, false);
            }
            // Every policy key gets 1u first; min_length is set after the loop so its 8 is not
            // overwritten.
            foreach (string k in PasswordPolicy.F.all()) c.Set(k, 1u);
            c.Set("system.security_policy.password.min_length", 8u);
            c.Set("user.own.name", "admin");
            c.Set("user.own.group", 0);
            return c;
        }

        [Fact]
        public void ANewUserWithItsPasswordIsAmongTheValuesToSend()
        {
            KavSet c = Users();
            using (var tab = new UserTab("Users", c, (name, from, to) => true))
            {
                tab.SetStaticValues(c, false);
                // Edits go through the tab's private userManager field, read by reflection.
                var m = (UserManager)typeof(UserTab).GetField("userManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab);
                // carol takes slot 2, the first empty one.
                Assert.Equal(UserManager.Error.NoError, m.addUser("admins", "carol"));
                m.user("carol").AuthPassword = "password1";

                // The tab measures its changes on a 100 ms timer.
                DateTime until = DateTime.Now.AddMilliseconds(400);
                while (DateTime.Now < until) Application.DoEvents();

                var sent = new KavSet();
                // Only changes come back: slot 2's name, password and forced change, and nothing
                // for the untouched slot 1.
                tab.GetStaticValues(sent, false);
                Assert.Equal("carol", sent["user.name.2"].String);
                Assert.Equal("password1", sent["user.admin.auth_password.2"].String);
                Assert.True(sent["user.must_change_password.2"].Bool);
                Assert.False(sent.ContainsKey("user.name.1"));
            }
        }

        [Fact]
        public void ADeletedUserLeavesTheTree()
        {
            KavSet c = Users();
            // carol is already in slot 2 before the tab loads.
            c.Set("user.name.2", "carol");
            // The tab sits on a shown form so the delete button is visible, which PerformClick
            // needs.
            using (var tab = new UserTab("Users", c, (name, from, to) => true))
            using (var form = new Form { Controls = { tab } })
            {
                tab.SetStaticValues(c, false);
                form.Show();
                TreeView tree = WindowTests.Find<TreeView>(tab, "tvUser");
                // Looks one level down, at the nodes under each group node, for the one tagged
                // with the user name; null once it is gone.
                Func<TreeNode> carol = () => tree.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>()).SingleOrDefault(n => n.Tag as string == "carol");
                tree.SelectedNode = carol();
                WindowTests.Find<Button>(tab, "bDelUser").PerformClick();
                Assert.Null(carol());
            }
        }

        static UserManager Manager(UserTab tab)
        {
            return (UserManager)typeof(UserTab).GetField("userManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab);
        }

        /// <summary>Connects to a stand-in as admin, lets the edit run in the unit window, applies it and closes.</summary>
        static void EditAndApply(StandIn clock, Action<UnitWind> edit)
        {
            // Points discovery at this one clock and loads the shared resources.
            WindowTests.Setup(clock);
            using (Discovery discovery = WindowTests.OpenDiscovery())
            {
                // Logs in as admin with "Password"; a null editor means no unit window opened.
                UnitWind editor = WindowTests.Connect(discovery, clock.Address, "Password");
                Assert.NotNull(editor);
                try
                {
                    edit(editor);
                    Button apply = WindowTests.Find<Button>(editor, "bApply");
                    // Apply turns on once the edit is seen as a change; up to 3 s is allowed.
                    Assert.True(WindowTests.Until(() => apply.Enabled, 3000));
                    // Accept answers the review of the changes that Apply opens.
                    using (WindowTests.Answer(WindowTests.Accept))
                    {
                        apply.PerformClick();
                    }
                    // Apply turning off again marks the send as done.
                    Assert.True(WindowTests.Until(() => !apply.Enabled, 5000));
                }
                finally
                {
                    // Closed even when an assertion fails, so the window does not outlive the
                    // test.
                    editor.Close();
                }
            }
        }

        static ClockConnection Connection(string address)
        {
            // Queries the single address, blocking on Result, and builds a connection from the
            // answer.
            return ClockDiscovery.GetClockConnection(new ClockDiscovery().QueryClock(511, address).Result);
        }

        [Fact]
        public void ANewUserWithItsPasswordReachesTheClockAndCanLogIn()
        {
            using (var a = new StandIn())
            {
                EditAndApply(a, editor =>
                {
                    UserManager m = Manager(editor.FindTabs<UserTab>().Single());
                    // monitor is the clock's second group, as the final check shows.
                    Assert.Equal(UserManager.Error.NoError, m.addUser("monitor", "bob"));
                    // As UserAdd leaves it: SHA and AES.
                    m.user("bob").AuthIndex = 1;
                    m.user("bob").PrivIndex = 2;
                    m.user("bob").AuthPassword = "Secret2024";
                });

                var conn = Connection(a.Address);
                // The default password is refused for the new user.
                Assert.Equal(Result.AUTH_FAILURE, conn.Login("bob", "Password", null, CancellationToken.None).Result);
                // The new user is in and must choose its own password first.
                Assert.Equal(Result.PASSWORD_CHANGE, conn.Login("bob", "Secret2024", null, CancellationToken.None).Result);
                // ChangePassword is reached through ClockConnectionTNC, so the cast assumes that
                // connection type.
                Assert.Equal(Result.OK, ((ClockConnectionTNC)conn).ChangePassword("Mine2024x", null, CancellationToken.None).Result);
                conn.Close().Wait();
                // A fresh connection, so the login below uses the changed password from scratch.
                conn = Connection(a.Address);
                Assert.Equal(Result.OK, conn.Login("bob", "Mine2024x", null, CancellationToken.None).Result);
                // A KavSet built from key names lists what Get fetches.
                var own = new KavSet(new[] { "user.own.group" });
                Assert.Equal(Result.OK, conn.Get(own, CancellationToken.None).Result);
                conn.Close().Wait();
                Assert.Equal(1, own["user.own.group"].Int32);   // monitor, the second group slot
            }
        }

        [Fact]
        public void AGroupAccessChangeReachesTheClock()
        {
            using (var a = new StandIn())
            {
                EditAndApply(a, editor =>
                {
                    AccessTabView access = editor.FindTabs<AccessTabView>().Single();
                    TreeView groups = WindowTests.Find<TreeView>(access, "tvAccess");
                    // Selects the monitor node so the radio buttons edit that group.
                    groups.SelectedNode = groups.Nodes.Cast<TreeNode>().Single(n => n.Text == "monitor");
                    WindowTests.Find<RadioButton>(access, "rbNone_GPS").PerformClick();
                    WindowTests.Find<RadioButton>(access, "rbReadWrite_NTP").PerformClick();
                });

                var conn = Connection(a.Address);
                Assert.Equal(Result.OK, conn.Login("admin", "Password", "Password", CancellationToken.None).Result);
                // Index 2 is monitor's slot. ptp is read too, to confirm that an untouched service
                // keeps ReadOnly.
                var check = new KavSet(new[] { "group.access.gps.2", "group.access.ntp.2", "group.access.ptp.2" });
                Assert.Equal(Result.OK, conn.Get(check, CancellationToken.None).Result);
                conn.Close().Wait();
                Assert.Equal((int)KavElement.AccessType.None, check["group.access.gps.2"].Int32);
                Assert.Equal((int)KavElement.AccessType.ReadWrite, check["group.access.ntp.2"].Int32);
                Assert.Equal((int)KavElement.AccessType.ReadOnly, check["group.access.ptp.2"].Int32);
            }
        }
    }
}
