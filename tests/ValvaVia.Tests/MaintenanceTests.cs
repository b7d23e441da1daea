/*
 * Drives the program's windows against StandInClock processes with helpers imported from
 * WindowTests. Setup and OpenDiscovery start each test, Connect opens a logged-in UnitWind editor,
 * Find fetches controls by name, and Answer handles the forms that appear while its using block is
 * open. OnMaintenanceTab first applies a new unit name, so the log, restart and reset tests have a
 * known change to look for. Results are checked in the window and on the clock through
 * CommsTests.ReadBack. SPIDecoderTests builds raw log storage byte by byte and checks how
 * SPIDecoder orders, dates and names the entries it yields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CommonForms;
using Comms;
using KAV;
using Solrenor.Controls;
using Solrenor.UnitWindow;
using Solrenor.Windows;
using Xunit;
using static ValvaVia.Tests.WindowTests;

namespace ValvaVia.Tests
{
    /// <summary>The maintenance tab against the stand-in clock, its event log, and the BPA tab of a BPA clock.</summary>
    public class MaintenanceTests
    {
        /// <summary>Connects to a fresh stand-in, applies a new unit name on the maintenance tab, runs the body, closes.</summary>
        static void OnMaintenanceTab(Action<StandIn, UnitWind> body)
        {
            // Each call gets its own clock, so the unit name and boot count start from known
            // values.
            using (var clock = new StandIn())
            {
                Setup(clock);
                Discovery discovery = OpenDiscovery();
                UnitWind editor = null;
                try
                {
                    // If Connect throws, editor stays null and the finally block only disposes
                    // discovery.
                    editor = Connect(discovery, clock.Address, "Password");
                    TabControl tabs = Find<TabControl>(editor, "tcTabs");
                    tabs.SelectedTab = tabs.TabPages["MaintenanceTab"];
                    Find<TextBox>(editor, "tbDesignation").Text = "Lab clock 7";
                    // Accept answers only the dialogs that Apply raises inside this block.
                    using (Answer(Accept))
                    {
                        Find<Button>(editor, "bApply").PerformClick();
                    }
                    // Waits for Apply to turn disabled, with 5000 as Until's limit, and takes that
                    // as the new name having been sent before body runs.
                    Assert.True(Until(() => !Find<Button>(editor, "bApply").Enabled, 5000));
                    body(clock, editor);
                }
                finally
                {
                    // Skipped when Connect failed, so the original exception is not replaced by a
                    // null reference.
                    if (editor != null)
                    {
                        editor.Close();
                    }
                    // Discovery is disposed after the editor closes; the clock process is killed
                    // last, when the using block ends.
                    discovery.Dispose();
                }
            }
        }

        [Fact]
        public void TheLogTheClockServesShowsTheAppliedChangeAndSavesAsCsv()
        {
            OnMaintenanceTab((clock, editor) =>
            {
                // Filled by the handler while the log window is open and checked after it closes.
                List<string[]> rows = null;
                string csv = null;
                using (Answer(f =>
                {
                    if (f is frmLogView)
                    {
                        // The list is cast to ChangeLog so that its save method can be called.
                        var log = (ChangeLog)Find<ListView>(f, "changeLog1");
                        // Each row becomes the texts of its subitems, in column order.
                        rows = log.Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToList();
                        var file = new MemoryStream();
                        // Saves into memory rather than a file, and the bytes are then decoded as
                        // UTF-8 for the checks.
                        log.save(file, true);
                        csv = Encoding.UTF8.GetString(file.ToArray());
                        // Closes the log window once it has been read.
                        Find<Button>(f, "btnOk").PerformClick();
                    }
                }))
                {
                    Find<Button>(editor, "btnLog").PerformClick();
                }

                // Time, record, user, setting, new value, old value; the boot has the clock's date.
                Assert.Contains(rows, r => r[2] == "admin" && r[3] == "Unit name" && r[4] == "Lab clock 7");
                // Single also fails if the log shows more than one boot row.
                string[] boot = rows.Single(r => r[3] == "SNMP engineBoots");
                // Only the year is compared, because the boot time comes from the clock at run
                // time.
                Assert.Equal(DateTime.UtcNow.Year, DateTime.Parse(boot[0]).Year);
                // The CSV starts with the column header and holds the applied change as a
                // comma-separated row.
                Assert.StartsWith("Time,Record,User,Setting,New value,Old value", csv);
                Assert.Contains(",admin,Unit name,Lab clock 7,", csv);
            });
        }

        [Fact]
        public void ARestartAndAFactoryResetReachTheClockAndTheWindowReconnects()
        {
            OnMaintenanceTab((clock, editor) =>
            {
                // Counts "Connection Lost" messages; the restart and the reset each drop the
                // connection once.
                int lost = 0;
                // The login handler runs first for every form, so the login after each reconnect
                // is answered.
                Action<Form> login = LogIn("Password", "Password");
                using (Answer(f =>
                {
                    login(f);
                    if (f is CustomMessageBox)
                    {
                        // bLeft confirms the restart or reset question.
                        Find<Button>(f, "bLeft").PerformClick();
                    }
                    else if (f is frmSimpleMessage && f.Text == "Connection Lost")
                    {
                        lost++;
                        // bFirst dismisses the message; the test then waits for the dispatcher to
                        // come back online.
                        Find<Button>(f, "bFirst").PerformClick();
                    }
                }))
                {
                    Find<Button>(editor, "bRestartUnit").PerformClick();
                    // Waits for exactly one lost connection and for the dispatcher to be online
                    // again.
                    Assert.True(Until(() => lost == 1 && editor.MyDispatcher.Online));
                    // The start made one boot and the restart a second, and the applied name
                    // survives the restart.
                    Assert.Equal(2, CommsTests.ReadBack(clock.Address)["snmp.engineBoots"].Int32);
                    Assert.Equal("Lab clock 7", CommsTests.ReadBack(clock.Address)["system.unitname"].String);

                    Find<Button>(editor, "bFactoryReset").PerformClick();
                    // The reset must also be finished, which means no CommsActionInProgress form
                    // is still open.
                    Assert.True(Until(() => lost == 2 && editor.MyDispatcher.Online && !Application.OpenForms.OfType<CommsActionInProgress>().Any()));
                    // After the reset the editor flags that its values must be read again.
                    Assert.True(editor.RequireRefresh);
                }
                KavSet after = CommsTests.ReadBack(clock.Address);
                // Three boots after the restart and the reset; the unit name is back to the model
                // name, the clock's default.
                Assert.Equal(3, after["snmp.engineBoots"].Int32);
                Assert.Equal("NTS200", after["system.unitname"].String);
            });
        }

        [Fact]
        public void ALicenceKeyIsSentAndRefused()
        {
            OnMaintenanceTab((clock, editor) =>
            {
                bool refused = false;
                using (Answer(f =>
                {
                    // The licence agreement is accepted through its AcceptButton.
                    if (f.Text == "Confirm Eula")
                    {
                        f.AcceptButton.PerformClick();
                    }
                    else if (f is frmSimpleMessage && f.Text == "Failure")
                    {
                        // The clock refuses the key and a failure message appears; bSecond closes
                        // it.
                        refused = true;
                        Find<Button>(f, "bSecond").PerformClick();
                    }
                }))
                {
                    Find<TextBox>(editor, "tbLicenseEntry").Text = "ABCD-1234";
                    Find<Button>(editor, "bLicense").PerformClick();
                }
                Assert.True(refused);
                // The entry box is cleared after the attempt.
                Assert.Equal("", Find<TextBox>(editor, "tbLicenseEntry").Text);
                // The clock stores "failure" as its install result, read back here directly.
                Assert.Equal("failure", CommsTests.ReadBack(clock.Address)["system.licenses.install"].String);
            });
        }

        [Fact]
        public void ABannerAppliedIsTheBannerTheNextLoginShows()
        {
            // Does not use OnMaintenanceTab, because this test closes the editor and logs in again
            // partway through.
            using (var clock = new StandIn())
            {
                Setup(clock);
                using (Discovery discovery = OpenDiscovery())
                {
                    UnitWind editor = Connect(discovery, clock.Address, "Password");
                    TabControl tabs = Find<TabControl>(editor, "tcTabs");
                    tabs.SelectedTab = tabs.TabPages["MaintenanceTab"];
                    // Fills in and confirms the banner dialog; Accept then sees every form,
                    // including the confirmations that Apply raises.
                    using (Answer(f =>
                    {
                        if (f is BannerWindow)
                        {
                            Find<TextBox>(f, "tbBanner").Text = "Authorised users only";
                            Find<Button>(f, "pbOK").PerformClick();
                        }
                        Accept(f);
                    }))
                    {
                        // The banner dialog comes first, then Apply sends the banner.
                        Find<Button>(editor, "bLoginBanner").PerformClick();
                        Find<Button>(editor, "bApply").PerformClick();
                    }
                    // Closing ends the session, so the next Connect performs a fresh login.
                    editor.Close();

                    string shown = null;
                    using (Answer(f =>
                    {
                        if (f is CustomMessageBox)
                        {
                            // Reads the banner text from the login message before bLeft lets the
                            // login go on.
                            shown = Find<Label>(f, "lText").Text;
                            Find<Button>(f, "bLeft").PerformClick();
                        }
                    }))
                    {
                        // Connect runs inside Answer so that the banner shown during login is
                        // captured.
                        editor = Connect(discovery, clock.Address, "Password");
                    }
                    Assert.Equal("Authorised users only", shown);
                    editor.Close();
                }
            }
        }

        [Fact]
        public void ABpaClockShowsTheBpaTabAndAStationIdAppliedThereReachesTheClock()
        {
            // A clock started with the BPA model must show a BpaTab page titled BPA.
            using (var clock = new StandIn("TCG02G-BPA"))
            {
                Setup(clock);
                using (Discovery discovery = OpenDiscovery())
                {
                    UnitWind editor = Connect(discovery, clock.Address, "Password");
                    TabControl tabs = Find<TabControl>(editor, "tcTabs");
                    tabs.SelectedTab = tabs.TabPages["BpaTab"];
                    Assert.Equal("BPA", tabs.SelectedTab.Text);
                    Find<NumericUpDown>(editor, "nudStationID").Value = 10;
                    // 10 in decimal is 0xA, and the label follows the number box at once.
                    Assert.Equal("Hex: 0xA", Find<Label>(editor, "lStationHex").Text);
                    using (Answer(Accept))
                    {
                        Find<Button>(editor, "bApply").PerformClick();
                    }
                    Assert.True(Until(() => !Find<Button>(editor, "bApply").Enabled, 5000));
                    // After Apply, the first station id on the clock reads 10.
                    Assert.Equal(10, CommsTests.ReadBack(clock.Address)["serial.bpa.station_id.1"].Int32);
                    editor.Close();
                }
            }
        }
    }

    public class SPIDecoderTests
    {
        /// <summary>
        /// Decode passes this size to SPIDecoder; four blocks make 256 bytes of storage.
        /// </summary>
        const int BlockSize = 64;
        /// <summary>
        /// Resolves names such as system.unitname to object ids.
        /// </summary>
        static readonly ObjectMetadata Meta = CommsTests.Metadata();

        static byte[] Record(string key, uint time, int slot, byte[] data)
        {
            ObjectInfo info;
            // Known names take their object id. Anything else, such as "0x8002", is parsed as hex,
            // which Convert accepts with the 0x prefix.
            uint oid = Meta.TryGetValue(new ObjectName(key), out info) ? info.Id : Convert.ToUInt32(key, 16);
            // Record layout, in host byte order: a 2-byte id, a 4-byte time, a 2-byte field with
            // the data length in its low 12 bits and the slot in its top 4, then the data. For
            // example, Name("AB") is 8 + 2 = 10 bytes with field 0x0002, and slot 1 with 4 data
            // bytes gives field 0x1004.
            return BitConverter.GetBytes((ushort)oid).Concat(BitConverter.GetBytes(time))
                .Concat(BitConverter.GetBytes((ushort)(data.Length | slot << 12))).Concat(data).ToArray();
        }

        static byte[] Block(byte id, params byte[][] records)
        {
            // Bytes left at 0xFF follow the last record, as in erased storage. Byte 0 holds the
            // block id and records start at byte 1, so more than 63 bytes of records makes CopyTo
            // throw.
            byte[] block = Enumerable.Repeat((byte)0xFF, BlockSize).ToArray();
            block[0] = id;
            records.SelectMany(x => x).ToArray().CopyTo(block, 1);
            return block;
        }

        static List<SPIDecoder.LogEntry> Decode(params byte[][] blocks)
        {
            // Four blocks of storage; those not given are erased.
            byte[] log = Enumerable.Repeat((byte)0xFF, 4 * BlockSize).ToArray();
            // Blocks are placed in the order given, so a test sets their position and their ids
            // independently. A fifth block would not fit and makes CopyTo throw.
            blocks.SelectMany(x => x).ToArray().CopyTo(log, 0);
            var decoder = new SPIDecoder(Meta, new MemoryStream(log), BlockSize);
            var entries = new List<SPIDecoder.LogEntry>();
            // Next returns null at the end; every entry before that is kept in order.
            for (var e = decoder.Next(); e != null; e = decoder.Next())
            {
                entries.Add(e);
            }
            return entries;
        }

        static byte[] Name(string s)
        {
            // Every name record gets time 5 and slot 0.
            return Record("system.unitname", 5, 0, Encoding.UTF8.GetBytes(s));
        }

        [Fact]
        public void AWrappedRingIsReadOldestBlockFirst()
        {
            // Ids 4, 5, 2, 3 in storage order: reading starts at the lowest id, 2, and wraps to
            // the start of storage, which gives ABCD.
            var entries = Decode(Block(4, Name("C")), Block(5, Name("D")), Block(2, Name("A")), Block(3, Name("B")));
            Assert.Equal("ABCD", String.Concat(entries.Select(x => x.value.String)));
        }

        [Fact]
        public void ABlockOutOfSequenceIsSkippedAndReportedLast()
        {
            // Ids 0 and 1 are read in order; id 3 stands where 2 should follow, and the fourth
            // block is erased.
            var entries = Decode(Block(0, Name("A")), Block(1, Name("B")), Block(3, Name("C")));
            Assert.Equal(new[] { "system.unitname", "system.unitname", "error" }, entries.Select(x => x.key));
            // The error entry comes after all good entries, with both ids in its text.
            Assert.Equal("Unexpected block ID 3/2", entries.Last().value.String);
        }

        [Fact]
        public void RecordKindsDecodeIntoBootVersionFlagsUsersSettingsAndSyslog()
        {
            var start = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
            // Seconds since the Unix epoch; the date record carries only its low 6 bytes.
            long seconds = (long)(start - new DateTime(1970, 1, 1)).TotalSeconds;
            var entries = Decode(Block(0,
                Record("snmp.engineBoots", 0x03167201, 1, BitConverter.GetBytes(7)),   // boot 7 of firmware 3.22r1
                Record("0x8002", 0, 0, BitConverter.GetBytes(seconds).Take(6).ToArray()),   // the clock's date at uptime 0
                Record("system.security_policy.flag", 1, 0, BitConverter.GetBytes(0u)),
                Record("user.name.1", 1, 0, Encoding.UTF8.GetBytes("admin"))),
                Block(1,
                Record("system.unitname", 30, 1, Encoding.UTF8.GetBytes("Lab")),
                Record("0x8100", 31, 0, Encoding.UTF8.GetBytes("hello"))));

            // The boot record yields two entries, engineBoots and system.version; the date record
            // yields none; the flag record of 0 yields one entry per named flag, here two.
            Assert.Equal(new[] { "snmp.engineBoots", "system.version", "system.security_policy.flag.insecure", "system.security_policy.flag.frp_enable",
                "user.name.1", "system.unitname", "syslog" }, entries.Select(x => x.key));
            // The version comes from the boot record's time field.
            Assert.Equal("3.22r1", entries[1].value.String);
            // Entries in both blocks carry boot 7 from the boot record and a valid time.
            Assert.True(entries.All(x => x.boot == 7 && x.timeValid));
            // The boot record's time field holds the version, so its time is taken from the date
            // record at uptime 0, which is exactly start.
            Assert.Equal(start, entries[0].time);
            var lab = entries[5];
            // Slot 1 on the unit-name record ties it to user.name.1, so the change is credited to
            // admin.
            Assert.Equal("admin", lab.userName);
            // Uptime 30, with start at uptime 0, gives start plus 30 s.
            Assert.Equal(start.AddSeconds(30), lab.time);
            // The 0x8100 record becomes a syslog entry that carries its text.
            Assert.Equal("hello", entries[6].value.String);
        }

        [Fact]
        public void PaddingAnEmptyLogAndUptimesOverSevenMinutesDecode()
        {
            // Storage that is all 0xFF yields no entries.
            Assert.Empty(Decode());
            var start = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
            long seconds = (long)(start - new DateTime(1970, 1, 1)).TotalSeconds;
            var entries = Decode(Block(0, Name("A"), new byte[2],   // padding before the boot record
                Record("snmp.engineBoots", 0x03167201, 1, BitConverter.GetBytes(7)),
                Record("0x8002", 500, 0, BitConverter.GetBytes(seconds).Take(6).ToArray()),   // the clock's date at uptime 500
                Record("system.unitname", 1000, 0, Encoding.UTF8.GetBytes("Lab"))));

            // Every entry gets boot 7, including A, which comes before the boot record and the
            // padding.
            Assert.True(entries.All(x => x.boot == 7));
            // The date record sets start at uptime 500, so the name at uptime 1000 is start plus
            // 500 s, more than seven minutes (420 s).
            Assert.Equal(start.AddSeconds(500), entries.Last().time);
        }
    }
}
