/*
 * Tests for the port and alarm tabs of the unit editor window. Most tests load a model's KavSet,
 * open an editor on it offline, change a control found by name, press Apply, and check the keys
 * written into that set. One test edits a running StandIn clock through discovery and reads its
 * config back. Other tests query the product's list of port editors and the NotificationMasks
 * relay logic directly.
 */
using System.Linq;
using System.Windows.Forms;
using KAV;
using Solrenor.ProductCodes;
using Solrenor.UnitWindow;
using Xunit;

namespace ValvaVia.Tests
{
    /// <summary>
    /// The ports and alarm tabs on built-in models, offline: an edit reaches the values Apply
    /// keeps; the product decides the port editors; relay masks to and from the config.
    /// </summary>
    public class PortsTabTests
    {
        /// <summary>
        /// The trailing space stops a designator such as P1 from also matching P10. Single throws
        /// when no panel or more than one panel matches.
        /// </summary>
        static PulsePort Port(UnitWind editor, string designator)
        {
            return editor.FindTabs<PulsePort>().Single(p => p.PanelName.StartsWith("OUTPUT - " + designator + " "));
        }

        [Fact]
        public void APulseRateAndAnIrigBStreamAreApplied()
        {
            KavSet set = NetworkTabTests.Model("TCG02G");
            using (UnitWind editor = NetworkTabTests.Offline(set))
            {
                // Editing port P2 is expected to land in output.pulse.frequency.1, so the key
                // index is not the designator number.
                WindowTests.Find<NumericUpDown>(Port(editor, "P2"), "nudPulses").Text = "5";
                WindowTests.Find<RadioButton>(Port(editor, "P3"), "radioStreamB").Checked = true;
                NetworkTabTests.Apply(editor);
                Assert.Equal(5u, set["output.pulse.frequency.1"].UInt32);
                Assert.Equal(4, set["output.type.2"].Int32);
                // The panel name is read again after Apply, so this checks that the caption
                // follows the stream that was picked.
                Assert.StartsWith("OUTPUT - P3 - IRIG-B - Stream B", Port(editor, "P3").PanelName);
            }
        }

        /// <summary>
        /// Each case gives a model, a checkbox named by group and relay, and that relay's per-bit
        /// key.
        /// </summary>
        [Theory]
        [InlineData("NTS200", "cb_3_1", "alarms.relay_mask.bit_holdover.1")]
        [InlineData("TCG02G", "cb_6_4", "alarms.relay_mask.bit_satellite_low.4")]
        public void ARelayAlarmIsApplied(string model, string box, string key)
        {
            KavSet set = NetworkTabTests.Model(model);
            using (UnitWind editor = NetworkTabTests.Offline(set))
            {
                // The bit must start clear so that the tick is a real change for Apply to write.
                Assert.False(set[key].Bool);
                WindowTests.Find<CheckBox>(NetworkTabTests.Tab(editor, "AlarmConfigTab"), box).Checked = true;
                NetworkTabTests.Apply(editor);
                Assert.True(set[key].Bool);
            }
        }

        [Fact]
        public void ARelayTickAppliedOfflineChangesTheMask()
        {
            KavSet set = NetworkTabTests.Model("TCG02G");
            using (UnitWind editor = NetworkTabTests.Offline(set))
            {
                WindowTests.Find<CheckBox>(NetworkTabTests.Tab(editor, "AlarmConfigTab"), "cb_6_4").Checked = true;
                NetworkTabTests.Apply(editor);
                // Shift binds tighter than |, so this is 8 | 64 = 72. The expected mask holds bit
                // 3 beside bit 6, which the cb_6_4 tick adds.
                Assert.Equal(8u | 1u << 6, set["alarms.relay_mask.4"].UInt32);
            }
        }

        [Fact]
        public void TheT1E1PortEditorOpensAndAnEditInItIsApplied()
        {
            KavSet set = NetworkTabTests.Model("TCG02G-T1E1");
            using (UnitWind editor = NetworkTabTests.Offline(set))
            {
                UserTabControl ports = NetworkTabTests.Tab(editor, "PortsTab");
                ((TabControl)ports.BaseTabPage.Parent).SelectedTab = ports.BaseTabPage;
                TelecomPort telecom = editor.FindTabs<TelecomPort>().Single();
                // Choosing the telecom entry in the port list is what should bring its editor into
                // view.
                WindowTests.Find<ListBox>(ports, "portlistBox").SelectedItem = telecom;
                Assert.True(telecom.Visible);
                Assert.Contains("OUTPUT - P10-P12 - DC/AM IRIG-B - IRIG-B - Stream A - AM / DCLS", editor.FindTabs<AMIRIGPortNoConfig>().Select(x => x.PanelName));
                WindowTests.Find<CheckBox>(editor.FindTabs<TelecomDataPort>("P15").Single(), "cbHiZ").Checked = true;
                NetworkTabTests.Apply(editor);
                Assert.True(set["telecoms.high_impedance_output.1"].Bool);
            }
        }

        [Fact]
        public void TwoOutputsSuppressionAppliedOneAfterTheOtherBothStayOnTheClock()
        {
            using (var clock = new StandIn("TCG02G-T1E1"))
            {
                WindowTests.Setup(clock);
                using (Discovery discovery = WindowTests.OpenDiscovery())
                {
                    UnitWind editor = WindowTests.Connect(discovery, clock.Address, "Password");
                    // Each designator is paired with its index, and the index plus one is used as
                    // the suppression choice. P5 gets 1 and P10-P12 gets 2.
                    foreach (var port in new[] { "P5 ", "P10-P12 " }.Select((p, i) => new { p, i }))
                    {
                        SuppressibleOutput output = editor.FindTabs<SuppressibleOutput>().Single(x => x.PanelName.StartsWith("OUTPUT - " + port.p));
                        WindowTests.Find<ComboBox>(output, "cbSuppressWhen").SelectedIndex = port.i + 1;
                        // Answer with Accept deals with the confirmation dialog that Apply raises.
                        using (WindowTests.Answer(WindowTests.Accept))
                        {
                            WindowTests.Find<Button>(editor, "bApply").PerformClick();
                        }
                        // The Apply button going disabled is taken as the sign that the write has
                        // finished, so the second edit starts only after the first is stored. The
                        // test fails if this does not happen within the 5000 limit.
                        Assert.True(WindowTests.Until(() => !WindowTests.Find<Button>(editor, "bApply").Enabled, 5000));
                    }
                    // 576 = 512 + 64, so two bits are set. The second apply did not wipe the first
                    // output's suppression.
                    Assert.Equal(576u, CommsTests.ReadBack(clock.Address)["output.suppressible_outputs"].UInt32);
                    editor.Close();
                }
            }
        }

        /// <summary>
        /// The filter accepts every port, so this lists all editors the product offers for the set,
        /// by type name.
        /// </summary>
        static string[] Editors(KavSet set)
        {
            return SpecificProduct.GetProductInfo(set).GetPortsEditDialogs((n, f, t) => true, set).Select(x => x.GetType().Name).ToArray();
        }

        [Fact]
        public void TheProductDecidesThePortEditors()
        {
            KavSet nts = NetworkTabTests.Model("NTS200");
            Assert.Equal(new[] { "PulseInputPort", "PulsePort", "AlarmNoConfigPort", "AlarmNoConfigPort", "AlarmNoConfigPort", "AlarmNoConfigPort" }, Editors(nts));
            // Removing this key changes the second editor from PulsePort to DCLSIrigPort.
            nts.Remove("output.type.1");
            Assert.Equal("DCLSIrigPort", Editors(nts)[1]);

            KavSet tcg = NetworkTabTests.Model("TCG02G");
            Assert.Contains("TCGPulseInputPort", Editors(tcg));
            Assert.Contains("SerialPort", Editors(tcg));
            // The bpa option replaces the TCG pulse input editor rather than adding a second one.
            tcg.Set("host.options.bpa", true);
            Assert.Contains("BPAPulseInputPort", Editors(tcg));
            Assert.DoesNotContain("TCGPulseInputPort", Editors(tcg));

            Assert.Equal(new[] { "PulsePort", "PulsePort", "AlarmOutputPort" }, Editors(NetworkTabTests.Model("TNC100")));

            // The plugin fitted decides the ports of this model.
            KavSet ttm = NetworkTabTests.Model("TTM01E");
            Assert.Equal(new[] { "PulsePort", "PulsePort", "AlarmNoConfigPort" }, Editors(ttm));
            // Plugin type 8 replaces the two pulse ports with one AM IRIG editor.
            ttm.Set("output.plugin.type.1", 8u);
            Assert.Equal(new[] { "AMIRIGPortNoConfig", "AlarmNoConfigPort" }, Editors(ttm));
        }

        [Fact]
        public void RelayMasksReadFromAndWriteToTheConfig()
        {
            // Relay 1 of the model holds the antenna bits (48); groups: 3 holdover, 5 antenna.
            var masks = new NotificationMasks(NetworkTabTests.Model("NTS200"));
            Assert.Equal(4, masks.maxRelays);
            Assert.True(masks.get(5, 1));
            Assert.False(masks.get(3, 1));
            // Relay 5 lies past maxRelays (4) and reads as false.
            Assert.False(masks.get(5, 5));

            masks.set(3, 1, true);
            var sent = new KavSet();
            // Only bits that now differ from the config are written. Setting group 3 on relay 1
            // yields exactly the holdover key for relay 1.
            masks.update_config_from_relays(sent, false);
            Assert.Equal(new[] { "alarms.relay_mask.bit_holdover.1" }, sent.Keys.ToArray());
            Assert.True(sent["alarms.relay_mask.bit_holdover.1"].Bool);

            // Clearing the bit again matches the config, so nothing is written.
            masks.set(3, 1, false);
            sent = new KavSet();
            masks.update_config_from_relays(sent, false);
            Assert.Empty(sent);
        }
    }
}
