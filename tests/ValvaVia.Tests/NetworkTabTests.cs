/*
 * Loads a built-in model with Model and opens it offline with Offline. It then edits controls
 * inside a tab found by type name, calls Apply, and reads the model set for the new value. The
 * subscription checks also drive SubscriptionManager directly on the loaded set.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using KAV;
using Solrenor.UnitWindow;
using Xunit;
using SubType = ValvaVia.SubscriptionManager.Subscription.SubType;

namespace ValvaVia.Tests
{
    /// <summary>
    /// The network tab's jobs on a built-in model, offline: an edit in a tab reaches the values
    /// Apply keeps (the same set Apply sends to a clock online).
    /// </summary>
    public class NetworkTabTests
    {
        /// <summary>
        /// Same loading as the config file tests: Setup first, then the named CSV from OfflineData.
        /// </summary>
        internal static KavSet Model(string name)
        {
            WindowTests.Setup();
            using (Stream csv = File.OpenRead(Path.Combine(StandIn.Root, "src", "ValvaVia", "OfflineData", name + ".csv")))
            {
                return Program.LoadOfflineConfig(csv);
            }
        }

        internal static UnitWind Offline(KavSet set)
        {
            var editor = new UnitWind(null, set, x => { });
            editor.Show();
            return editor;
        }

        /// <summary>The named tab (or sub-tab) of the unit window.</summary>
        internal static UserTabControl Tab(UnitWind editor, string type)
        {
            // Matches the runtime type's simple name and takes the first match; First throws when
            // no tab has that type.
            return editor.FindTabs<UserTabControl>().First(t => t.GetType().Name == type);
        }

        /// <summary>
        /// Apply must be enabled before the click and disabled after it; the review window that
        /// opens is answered with WindowTests.Accept.
        /// </summary>
        internal static void Apply(UnitWind editor)
        {
            Button apply = WindowTests.Find<Button>(editor, "bApply");
            Assert.True(apply.Enabled);
            using (WindowTests.Answer(WindowTests.Accept))
            {
                apply.PerformClick();
            }
            Assert.False(apply.Enabled);
        }

        /// <summary>
        /// Each row gives the tab type, a control inside it, the text typed, and the key whose
        /// string must equal that text after Apply.
        /// </summary>
        [Theory]
        [InlineData("BasicTab", "acIpAddress", "192.0.2.77", "ipv4.address")]
        [InlineData("NtpPanelClient", "ipServer", "10.0.0.7", "ntp.peer.ipv4.address")]
        [InlineData("PtpPanelConfig", "nudDefaultDomain", "4", "ptp.default.domain")]
        [InlineData("SNMPNewTab", "tbPrivateCommunityName", "secret", "snmp.community.private")]
        public void AnEditInTheNetworkTabIsApplied(string tab, string control, string text, string key)
        {
            KavSet set = Model("NTS200");
            using (UnitWind editor = Offline(set))
            {
                WindowTests.Find<Control>(Tab(editor, tab), control).Text = text;
                Apply(editor);
                Assert.Equal(text, set[key].String);
            }
        }

        [Fact]
        public void ATrapSubscriptionIsAddedAndRemoved()
        {
            KavSet set = Model("NTS200");
            using (UnitWind editor = Offline(set))
            {
                UserTabControl tab = Tab(editor, "NotificationsTab");
                // Buttons click only when shown.
                ((TabControl)tab.MyTabPage.Parent).SelectedTab = tab.MyTabPage;
                ListView list = WindowTests.Find<ListView>(tab, "lvSubscription");
                using (WindowTests.Answer(f =>
                {
                    if (f is SubscriptionWind)
                    {
                        WindowTests.Find<Control>(f, "ipAddress").Text = "10.1.2.3";
                        WindowTests.Find<TextBox>(f, "tbSecurityName").Text = "traps";
                        // Type index 1 shows as SNMPv2c in the list and is stored as 1 in
                        // subscription.type.1.
                        WindowTests.Find<ComboBox>(f, "cbType").SelectedIndex = 1;
                        WindowTests.Find<Button>(f, "bOK").PerformClick();
                    }
                }))
                {
                    WindowTests.Find<Button>(tab, "bAdd").PerformClick();
                }
                Assert.Equal(new[] { "SNMPv2c", "10.1.2.3", "traps" }, list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text));
                Apply(editor);
                Assert.Equal("10.1.2.3", set["subscription.ipv4_address.1"].String);
                Assert.Equal(1, set["subscription.type.1"].Int32);

                list.Items[0].Selected = true;
                WindowTests.Find<Button>(tab, "bRemove").PerformClick();
                Assert.Equal(0, list.Items.Count);
                Apply(editor);
                Assert.Equal("0.0.0.0", set["subscription.ipv4_address.1"].String);
            }
        }

        [Fact]
        public void SubscriptionsTakeTheFirstFreeSlotAndSendOnlyChangedOnes()
        {
            KavSet set = Model("NTS200");
            bool changed = false;
            // The callback records whether the pending state differs from what was loaded; port is
            // the first device's port.
            var subs = new SubscriptionManager("s", set, (name, from, to) => changed = from != to);
            int port = subs.deviceToPortMap[0];
            Assert.Equal(8, subs.maxSubPerDevice);
            Assert.False(changed);

            // add_subscription returns the slot counted from 0; the SYSLOG one is sent as
            // subscription.type.2 with value 7, and the untouched third slot is not sent.
            Assert.Equal(0, subs.add_subscription(port, SubType.SNMPV2, IPAddress.Parse("10.1.2.3"), "a"));
            Assert.Equal(1, subs.add_subscription(port, SubType.SYSLOG, IPAddress.Parse("10.1.2.4"), ""));
            Assert.True(changed);
            var sent = new KavSet();
            subs.GetStaticValues(sent, false);
            Assert.Equal(7, sent["subscription.type.2"].Int32);
            Assert.False(sent.ContainsKey("subscription.type.3"));

            // Back to what was loaded: nothing is pending.
            subs.remove_subscription(port, 2);
            // remove_subscription takes numbers from 1, so 2 and 1 remove the slots that add
            // returned as 1 and 0.
            subs.remove_subscription(port, 1);
            Assert.False(changed);

            for (int i = 0; i < 8; i++)
            {
                subs.add_subscription(port, SubType.SNMPV1, IPAddress.Parse("10.0.0.1"), "");
            }
            // Eight adds fill all maxSubPerDevice slots; a ninth returns -1, and number 9 has no
            // subscription.
            Assert.False(subs.can_add());
            Assert.Equal(-1, subs.add_subscription(port, SubType.SNMPV1, IPAddress.Parse("10.0.0.2"), ""));
            Assert.Null(subs.get_subscription(port, 9));
        }

        [Fact]
        public void APtpProfileSetsItsDomain()
        {
            KavSet set = Model("NTS200");
            using (UnitWind editor = Offline(set))
            {
                ComboBox profiles = WindowTests.Find<ComboBox>(Tab(editor, "PtpTab"), "cbBoxProfiles");
                // G8275.1 is item 0 of the profile list; choosing it and applying sets
                // ptp.default.domain to 24.
                profiles.SelectedIndex = profiles.Items.IndexOf("G8275.1");
                Assert.Equal(0, profiles.SelectedIndex);
                Apply(editor);
                Assert.Equal(24, set["ptp.default.domain"].Int32);
            }
        }
    }
}
