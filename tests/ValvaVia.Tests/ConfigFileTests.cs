/*
 * Each test starts from the offline model set that Model returns. It then drives either a UnitWind
 * editor built on that set with no connection, or the config readers and writers directly. Dialogs
 * the code opens are answered by handlers passed to Answer, and each handler clicks the needed
 * button on the matching form type. Find, Answer and Setup come from WindowTests through the
 * static using, and temporary files from Path.GetTempFileName are deleted at the end of the test
 * that makes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Comms;
using KAV;
using Solrenor.Config;
using Solrenor.Controls;
using Solrenor.UnitWindow;
using Solrenor.Windows;
using Xunit;
using static ValvaVia.Tests.WindowTests;

namespace ValvaVia.Tests
{
    /// <summary>
    /// Config files of the unit window: save and load (with encrypted parts), the review of
    /// changes before they are sent, simple configs, and which clock a file is for.
    /// </summary>
    public class ConfigFileTests
    {
        /// <summary>
        /// Setup runs before the model CSV is read from src/ValvaVia/OfflineData under
        /// StandIn.Root; the set Program.LoadOfflineConfig returns is what the test then edits.
        /// </summary>
        static KavSet Model()
        {
            Setup();
            using (Stream csv = File.OpenRead(Path.Combine(StandIn.Root, "src", "ValvaVia", "OfflineData", "NTS200.csv")))
            {
                return Program.LoadOfflineConfig(csv);
            }
        }

        /// <summary>Gives the password to the password box, or cancels it (null).</summary>
        static Action<Form> Password(string password)
        {
            // Forms of any other type are passed over, so the handler can stay in place while
            // other windows open; for a cancel the box is cleared to an empty string before Cancel
            // is clicked.
            return f =>
            {
                if (f is ConfigPassword)
                {
                    Find<TextBox>(f, "tbPassword").Text = password ?? "";
                    Find<Button>(f, password != null ? "btnOK" : "btnCancel").PerformClick();
                }
            };
        }

        [Fact]
        public void ASavedConfigLoadsBackWithItsEncryptedPartGivenThePasswordAndWithoutIt()
        {
            // Only the holdoff is listed in encryptedSettings under password pw. The file is read
            // twice, once answering the password box and once cancelling it: the plain setting
            // survives the cancel, while the encrypted key is left out altogether rather than
            // given an empty value.
            KavSet set = Model();
            set.Set("snmp.sysLocation", "Lab 7");
            set.Set("clock.sync_alarm_holdoff", 600);
            string file = Path.GetTempFileName();
            using (UnitWind editor = new UnitWind(null, set, x => { }))
            {
                var items = new[] { "snmp.sysLocation", "clock.sync_alarm_holdoff" }.Select(k => new KeyValuePair<string, KavElement>(k, set[k])).ToList();
                using (Stream fs = File.Create(file))
                {
                    new AdvancedConfig { encryptedSettings = new List<string> { "clock.sync_alarm_holdoff" }, EncryptionPassword = "pw" }
                        .Write(Program.MyMetadata, null, items, fs);
                }

                KavSet full, part;
                using (Answer(Password("pw")))
                {
                    full = editor.read_config_file(file);
                }
                using (Answer(Password(null)))
                {
                    part = editor.read_config_file(file);
                }
                Assert.Equal("Lab 7", full["snmp.sysLocation"].String);
                Assert.Equal("600", full["clock.sync_alarm_holdoff"].String);
                Assert.Equal("Lab 7", part["snmp.sysLocation"].String);
                Assert.False(part.ContainsKey("clock.sync_alarm_holdoff"));
            }
            File.Delete(file);
        }

        [Fact]
        public void ASignedXmlConfigLoadsBackWithItsEncryptedKeyAndAProxyHashThatFitsOnlyItsSettings()
        {
            // The five key bytes must not appear in the file in dash-separated hex form, yet they
            // read back as 1234ABCDEF; the proxy hash made from the loaded set holds until the
            // cable delay changes from 55 to 56.
            KavSet config = Model();
            config.Set("system.username", "admin");
            KavSet changed = new KavSet();
            // The change entry is first set from the model's cable delay element and only then
            // given the value 55.
            changed.Set("gps.cable_delay", config["gps.cable_delay"]);
            changed.Set("gps.cable_delay", 55);
            changed.Set("ntp.key.value.1", new byte[] { 0x12, 0x34, 0xAB, 0xCD, 0xEF });
            string file = Path.GetTempFileName();

            XMLconfig writer = new XMLconfig(Program.MyMetadata, config);
            writer.AddPage("GPS", new HashSet<string> { "gps.cable_delay" });
            writer.AddPage("Network", new HashSet<string> { "ntp.key.value.1" });
            writer.WriteConfig(file, config, changed, true);
            Assert.DoesNotContain("12-34-AB-CD-EF", File.ReadAllText(file));

            KavSet loaded = new XMLconfig(Program.MyMetadata, config).ReadConfig(file);
            Assert.Equal("55", loaded["gps.cable_delay"].String);
            Assert.Equal("1234ABCDEF", loaded["ntp.key.value.1"].String);

            // ProxyData takes the Proxy0 bytes and change.username read from the file, but the
            // auth method and secret of the original config.
            var proxy = new AdvancedConfig.ProxyData(loaded["Proxy0"].ByteArray, loaded["change.username"].String,
                (AuthenticationMethod)config["user.own.auth_method"].Int32, config["user.own.auth_secret"].ByteArray);
            Assert.True(proxy.verify(loaded));
            loaded.Set("gps.cable_delay", 56);
            Assert.False(proxy.verify(loaded));
            File.Delete(file);
        }

        [Fact]
        public void TheReviewListsExactlyTheChangedSettingsAndCancelSendsNothing()
        {
            KavSet set = Model();
            string before = set["snmp.sysLocation"].String;
            List<string> listed = null;
            using (UnitWind editor = new UnitWind(null, set, x => { }))
            {
                editor.Show();
                Find<TextBox>(editor, "tbLocation").Text = "Lab 8";
                Find<TextBox>(editor, "tbContact").Text = "Ops";
                using (Answer(f =>
                {
                    if (f is ChangeWindow)
                    {
                        // Rows tagged ChangeState.HEADING are group titles, so only rows for
                        // settings are collected before Cancel is clicked.
                        listed = Find<ChangeList>(f, "lvChanges").Items.Cast<ListViewItem>()
                            .Where(x => (ConfigTranslator.ChangeState)x.Tag != ConfigTranslator.ChangeState.HEADING).Select(x => x.Text).ToList();
                        Find<Button>(f, "bCancel").PerformClick();
                    }
                }))
                {
                    Find<Button>(editor, "bApply").PerformClick();
                }

                // A separate translator built from Program.ObjectFormatters gives the friendly
                // names the rows must show; both sides are sorted, so row order is not compared.
                var names = new ConfigTranslator(Program.MyMetadata, Program.ObjectFormatters(), false, false, false, false);
                Assert.Equal(new[] { "snmp.sysContact", "snmp.sysLocation" }.Select(names.FriendlyName).OrderBy(x => x), listed.OrderBy(x => x));
                // Cancel leaves the model's location unchanged and Apply still enabled, so the
                // edits remain pending.
                Assert.Equal(before, set["snmp.sysLocation"].String);
                Assert.True(Find<Button>(editor, "bApply").Enabled);
            }
        }

        [Fact]
        public void ASimpleConfigLoadsIntoTheObjectsItNames()
        {
            KavSet set = Model();
            string file = Path.GetTempFileName();
            // The file uses simple names that read_config_file maps onto model keys: clock.name
            // "Lab clock 7" fills system.unitname and, lowercased with spaces removed,
            // net.hostname "labclock7"; gps.antenna_cable_delay fills gps.cable_delay and
            // sync.holdover_seconds fills clock.sync_alarm_holdoff.
            File.WriteAllText(file, "# simple\nclock.name: Lab clock 7\ngps.antenna_cable_delay: 55\nsync.holdover_seconds: 600\ntime.localtime.dst.start.type: relative\n"
                + "time.localtime.dst.start.time: 02:30\ntime.localtime.dst.start.month: March\ntime.localtime.dst.start.week: last\ntime.localtime.dst.start.dow: Sunday\n"
                + "time.localtime.dst.end.type: relative\ntime.localtime.dst.end.time: 03:00\ntime.localtime.dst.end.month: July\ntime.localtime.dst.end.week: first\ntime.localtime.dst.end.dow: Sunday\n");
            using (UnitWind editor = new UnitWind(null, set, x => { }))
            {
                KavSet loaded = editor.read_config_file(file);
                Assert.Equal("Lab clock 7", loaded["system.unitname"].String);
                Assert.Equal("labclock7", loaded["net.hostname"].String);
                Assert.Equal("55", loaded["gps.cable_delay"].String);
                Assert.Equal("600", loaded["clock.sync_alarm_holdoff"].String);
                // DST start "relative, 02:30, March, last, Sunday" becomes month 3, hour 2, minute
                // 30, instance 5 and day_of_week 1, so last maps to 5 and Sunday to 1; the end in
                // July gives month 7.
                Assert.Equal(new[] { "3", "2", "30", "5", "1" }, new[] { "month", "time.hour", "time.minute", "instance", "day_of_week" }.Select(k => loaded["localtime.ldt_on." + k].String));
                Assert.Equal("7", loaded["localtime.ldt_off.month"].String);

                // Only what differs from the model and may be written goes to the review.
                KavSet send = editor.loaded_changes(loaded);
                Assert.Contains("gps.cable_delay", send.Keys);
                // The loaded DST start month stays out of the send set, while the cable delay goes
                // in with an Integer base type although the file gave it as text.
                Assert.DoesNotContain("localtime.ldt_on.month", send.Keys);
                Assert.Equal(KavElement.Base.Integer, send["gps.cable_delay"].BaseType);

                // A file with no setting is no configuration at all.
                File.WriteAllText(file, "this is no configuration\n# clock.name: Lab\n");
                // The line beginning with # is not read as a setting, so this file holds none and
                // null comes back, not an empty set.
                Assert.Null(editor.read_config_file(file));
            }
            File.Delete(file);
        }

        [Fact]
        public void ThePrintLeavesOutTheTabsThatTheClockDoesNotHave()
        {
            KavSet set = Model();
            using (UnitWind editor = new UnitWind(null, set, x => { }))
            {
                // The private field tabs is read by reflection, so renaming it in UnitWind breaks
                // this test only when it runs, not when it builds.
                var tabs = (List<UserTabControl>)typeof(UnitWind).GetField("tabs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(editor);
                var sections = PrintConfig.GeneratePrintSections(tabs, set, Program.MyMetadata).Select(x => x.Key).ToList();
                Assert.Contains("GPS", sections);
                Assert.DoesNotContain("BPA", sections);
            }
        }

        [Fact]
        public void AFileForAnotherClockReadsAsNothingAndOneForSeveralKeepsNoSettingsOfOneClock()
        {
            Setup();
            var target = new ClockConnectionInfo { ClockSerial = "F300123", Model = "NTS03G", Name = "lab" };
            // Every ReadCSV call here returns true, even when the file names another clock and the
            // set stays empty; the third argument is the number of targets, 1 or 2.
            Func<string, int, KavSet> read = (text, targets) =>
            {
                KavSet set = new KavSet();
                Assert.True(AdvancedConfig.ReadCSV(Program.MyMetadata, target, targets, set, new MemoryStream(Encoding.UTF8.GetBytes(text)), false));
                return set;
            };

            Assert.Empty(read("target.serial,X999\nsnmp.sysLocation,A\n", 1));
            // The serial match ignores case, so f300123 selects the clock F300123 and its
            // ipv4.address is kept.
            Assert.Equal("10.0.0.9", read("target.serial,f300123\nipv4.address,10.0.0.9\n", 2)["ipv4.address"].String);
            KavSet shared = read("ipv4.address,10.0.0.9\nsnmp.sysLocation,A\n", 2);
            // Without a target line and with two targets the address is dropped while the location
            // stays; with one target the address is kept.
            Assert.False(shared.ContainsKey("ipv4.address"));
            Assert.Equal("A", shared["snmp.sysLocation"].String);
            Assert.True(read("ipv4.address,10.0.0.9\n", 1).ContainsKey("ipv4.address"));
        }
    }
}
