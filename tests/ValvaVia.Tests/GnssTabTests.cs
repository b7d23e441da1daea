using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Comms;
using KAV;
using Solrenor.UnitWindow;
using Xunit;

namespace ValvaVia.Tests
{
    /// <summary>The GNSS tab against the stand-in clock, and the data logger's rules behind it.</summary>
    public class GnssTabTests
    {
        /// <summary>Connects to a stand-in, shows the GNSS tab and hands the window to the check.</summary>
        static void WithGnssTab(Action<UnitWind> check)
        {
            using (var a = new StandIn())
            {
                WindowTests.Setup(a);
                using (Discovery discovery = WindowTests.OpenDiscovery())
                {
                    UnitWind editor = WindowTests.Connect(discovery, a.Address, "Password");
                    Assert.NotNull(editor);
                    var tabs = WindowTests.Find<TabControl>(editor, "tcTabs");
                    tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Tag is GpsTab);
                    try
                    {
                        check(editor);
                    }
                    finally
                    {
                        editor.Close();
                    }
                }
            }
        }

        [Fact]
        public void PolledValuesShowTheSatellitesAndTheSyncHistory()
        {
            WithGnssTab(editor =>
            {
                Label usage = WindowTests.Find<Label>(editor, "lUsage");
                // The stand-in has eight satellites in view, six of them used for time.
                Label sync = WindowTests.Find<Label>(editor, "lSyncLegend");
                // The in-sync period has a length from the second sample on.
                Assert.True(WindowTests.Until(() => usage.Text.StartsWith("6 satellites: 100.0 %") && sync.Text.StartsWith("In sync: 100.0 %"), 30000), usage.Text + sync.Text);
                Assert.Equal("GPS Doing Fixes", WindowTests.Find<Label>(editor, "lAlmanac").Text.Split('(')[0].Trim());
                Assert.Contains("N", WindowTests.Find<Label>(editor, "lLocation").Text);
            });
        }

        [Fact]
        public void AScheduledSurveyWritesTheCsvWithTheUnitIdentifier()
        {
            string file = Path.Combine(Path.GetTempPath(), "gnss_survey_" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                WithGnssTab(editor =>
                {
                    GPSStatisticsTab stats = editor.FindTabs<GPSStatisticsTab>().Single();
                    stats.StartSurvey(DateTime.Now, TimeSpan.FromSeconds(12), file);
                    Label state = WindowTests.Find<Label>(editor, "lSurveyState");
                    Assert.Contains("Ends at", state.Text);
                    Assert.True(WindowTests.Until(() => state.Text.StartsWith("Survey ran from"), 30000), state.Text);
                });
                string[] lines = File.ReadAllLines(file);
                Assert.StartsWith("Clock Tested: NTS200,", lines[0]);
                Assert.StartsWith("Date,Time,Latitude", lines[2]);
                Assert.True(lines.Length > 3);
                // Eight satellites a row: the first six used for time.
                Assert.All(lines.Skip(3), row => Assert.Equal(6, row.Split(new[] { "used for time" }, StringSplitOptions.None).Length - 1));
            }
            finally
            {
                File.Delete(file);
            }
        }

        static readonly KavBitMaskConstraints statusFlags = new KavBitMaskConstraints("bit_used_in_fix=0,bit_ephemeris_avail=1,bit_healthy=3");

        /// <summary>One complete poll of all channels: (satellite number, SNR, status flags) each.</summary>
        static KavSet Poll(params int[][] channels)
        {
            var set = new KavSet();
            for (int i = 1; i <= channels.Length; i++)
            {
                set.Set("satellite.sv." + i, channels[i - 1][0]);
                set.Set("satellite.signal_to_noise." + i, channels[i - 1][1]);
                set.Set("satellite.position.azimuth." + i, 40 * i);
                set.Set("satellite.position.elevation." + i, 30);
                set.Set("satellite.status_flags." + i, (uint)channels[i - 1][2]);
                statusFlags.update_sub_values(set, "satellite.status_flags." + i, set["satellite.status_flags." + i]);
            }
            return set;
        }

        static KavSet Static()
        {
            var set = new KavSet();
            set.Set("system.protocol_version", 2);
            return set;
        }

        [Fact]
        public void OnlyASatelliteUsedInTheFixWithAGoodSignalCountsAsUsable()
        {
            var logger = new GPSDataLogger(3);
            // Used with a good signal; used with a weak one; a good signal not used in the fix.
            logger.log(Static(), Poll(new[] { 5, 40, 0x0B }, new[] { 8, 30, 0x0B }, new[] { 11, 45, 0x0A }));

            Assert.Equal(1u, logger.sampleCount);
            Assert.Equal(new[] { true, false, false }, logger.channelInfo.Select(s => s.active));
            Assert.True(logger.channelInfo[2].healthy && logger.channelInfo[2].ephemeris && !logger.channelInfo[2].usedInSolution);
            Assert.Equal(1u, logger.usage[1]);
            Assert.Equal(40, logger.signalToNoiseAverage);
            Assert.Same(logger.channelInfo[0], logger.satelliteInfo[5]);
        }

        [Fact]
        public void AZeroSatelliteRunIsMeasuredFromItsFirstSampleAndEndsWithAUsableOne()
        {
            var logger = new GPSDataLogger(2);
            Assert.Equal("No periods observed with zero satellites usable.", logger.MaxZeroRunText);

            logger.log(Static(), Poll(new[] { 5, 20, 0x0B }, new[] { 8, 0, 0 }));
            DateTime started = logger.zeroRunStarted;
            Assert.NotEqual(DateTime.MinValue, started);
            Thread.Sleep(100);
            logger.log(Static(), Poll(new[] { 5, 25, 0x0B }, new[] { 8, 0, 0 }));
            logger.log(Static(), Poll(new[] { 5, 40, 0x0B }, new[] { 8, 0, 0 }));

            Assert.Equal(DateTime.MinValue, logger.zeroRunStarted);
            Assert.Equal(started, logger.maxZeroRunStarted);
            Assert.True(logger.maxZeroRunSpan >= TimeSpan.FromMilliseconds(100));
            Assert.Equal(new uint[] { 2, 1, 0 }, logger.usage);
            Assert.StartsWith("Longest period with zero usable satellites was", logger.MaxZeroRunText);
        }
    }
}
