using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using KAV;

using Comms;
using ValvaVia;

namespace Solrenor.UnitWindow
{
    /// <summary>
    /// The statistics page of the GNSS tab: what the data logger gathered over the survey (the
    /// satellite trails, the sync-state history, the number of usable satellites per sample, the
    /// average signal strength and the longest run without usable satellites). A survey is set up
    /// with CommissioningSetup (start and duration) and may write the logger's CSV file.
    /// </summary>
    internal partial class GPSStatisticsTab : UserTabControl
    {
        private GPSDataLogger dataLogger;
        // The trails are replayed from the whole history, so they are redrawn at most this often.
        private static readonly TimeSpan trailRefresh = TimeSpan.FromSeconds(10);
        private DateTime lastTrailRefresh = DateTime.MinValue;

        public GPSStatisticsTab(KavSet config, HasChanged changed, GPSDataLogger dataLogger)
            : base(config)
        {
            InitializeComponent();
            MyName = ResHelpers.R.S("gps_tab.statistics.name", "Statistics");
            MyChangeFunct = changed;
            this.dataLogger = dataLogger;

            // In sync, holdover, out of sync: the order of GPSDataLogger.SyncState reversed.
            pieSyncHistory.values.Clear();
            pieSyncHistory.colours.AddRange(new Color[] { Color.Green, Color.Orange, Color.Red });

            dataLogger.satelliteStatsUpdated += StatsUpdated;
            RefreshStatistics();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                lastTrailRefresh = DateTime.MinValue;
                RefreshStatistics();
            }
        }

        private void StatsUpdated(object sender, EventArgs e)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() => RefreshStatistics()));
                return;
            }
            RefreshStatistics();
        }

        /// <summary>
        /// Starts a survey: from start (now when it is less than 5 s away) for duration (no end
        /// when zero). When logFile is given, every sample of the survey is appended to it, after
        /// a new heading.
        /// </summary>
        internal void StartSurvey(DateTime start, TimeSpan duration, string logFile)
        {
            // A heading is written only when the name changes from null.
            dataLogger.LogFileName = null;
            dataLogger.LogFileName = logFile;
            dataLogger.schedule(start, duration);
            lastTrailRefresh = DateTime.MinValue;
            RefreshStatistics();
        }

        private void bStartSurvey_Click(object sender, EventArgs e)
        {
            using (var setup = new CommissioningSetup())
            {
                if (setup.ShowDialog(this) != DialogResult.OK)
                    return;

                string logFile = null;
                using (var save = new SaveFileDialog())
                {
                    save.Title = ResHelpers.R.S("gps_stats.log_file.title", "Save the survey log as (Cancel: no log)");
                    save.Filter = ResHelpers.R.S("gps_stats.log_file.filter", "CSV files (*.csv)|*.csv|All files (*.*)|*.*");
                    save.FileName = "sats_log.csv";
                    if (save.ShowDialog(this) == DialogResult.OK)
                        logFile = save.FileName;
                }
                StartSurvey(setup.StartTime, setup.Duration, logFile);
            }
        }

        /// <summary>
        /// Shows what the data logger holds now.
        /// </summary>
        internal void RefreshStatistics()
        {
            DateTime now = DateTime.Now;

            // Survey state
            string state;
            if (dataLogger.testStart != DateTime.MinValue && now < dataLogger.testStart)
                state = ResHelpers.R.S("gps_stats.survey.scheduled", "Survey starts at {start}.").FormatWith(new { start = dataLogger.testStart });
            else if (dataLogger.TestCompleted)
                state = ResHelpers.R.S("gps_stats.survey.completed", "Survey ran from {start} to {end}.").FormatWith(new { start = dataLogger.testStarted, end = dataLogger.testEnd });
            else
                state = ResHelpers.R.S("gps_stats.survey.running", "Survey running since {start}.").FormatWith(new { start = dataLogger.testStarted });
            if (dataLogger.testEnd != DateTime.MinValue && !dataLogger.TestCompleted)
                state += " " + ResHelpers.R.S("gps_stats.survey.ends", "Ends at {end}.").FormatWith(new { end = dataLogger.testEnd });
            state += " " + ResHelpers.R.S("gps_stats.survey.samples", "{count} samples.").FormatWith(new { count = dataLogger.sampleCount });
            lSurveyState.Text = state;
            lLogFile.Text = dataLogger.LogFileName == null
                ? ResHelpers.R.S("gps_stats.log_file.none", "No log file.")
                : ResHelpers.R.S("gps_stats.log_file.name", "Log file: {file}").FormatWith(new { file = dataLogger.LogFileName });

            // Sync-state history
            double[] seconds = new double[3];
            foreach (StatusPeriod period in dataLogger.syncStateHistory)
            {
                switch (period.state)
                {
                    case GPSDataLogger.SyncState.IN_SYNC: seconds[0] += period.durationInSeconds; break;
                    case GPSDataLogger.SyncState.HOLDOVER: seconds[1] += period.durationInSeconds; break;
                    default: seconds[2] += period.durationInSeconds; break;
                }
            }
            double total = seconds.Sum();
            pieSyncHistory.values.Clear();
            pieSyncHistory.values.AddRange(seconds);
            pieSyncHistory.Visible = total > 0;
            pieSyncHistory.Invalidate();
            string[] names = {
                ResHelpers.R.S("gps_stats.sync.in_sync", "In sync"),
                ResHelpers.R.S("gps_stats.sync.holdover", "Holdover"),
                ResHelpers.R.S("gps_stats.sync.out_of_sync", "Out of sync") };
            StringBuilder legend = new StringBuilder();
            for (int i = 0; i < 3; i++)
            {
                legend.AppendFormat("{0}: {1:F1} % ({2})", names[i], total > 0 ? seconds[i] * 100 / total : 0, TimeSpan.FromSeconds(seconds[i]));
                legend.AppendLine();
            }
            legend.Append(ResHelpers.R.S("gps_stats.sync.changes", "State changes: {count}").FormatWith(new { count = Math.Max(0, dataLogger.syncStateHistory.Count - 1) }));
            lSyncLegend.Text = legend.ToString();

            // Usable satellites per sample
            StringBuilder usage = new StringBuilder();
            for (int count = 0; count < dataLogger.usage.Length; count++)
            {
                if (dataLogger.usage[count] == 0)
                    continue;
                usage.AppendFormat(ResHelpers.R.S("gps_stats.usage.line", "{0} satellites: {1:F1} % of samples"), count, dataLogger.usage[count] * 100.0 / dataLogger.sampleCount);
                usage.AppendLine();
            }
            lUsage.Text = usage.Length > 0 ? usage.ToString() : ResHelpers.R.S("gps_stats.usage.none", "No samples yet.");
            lZeroRun.Text = dataLogger.MaxZeroRunText;

            strengthBar.value = dataLogger.signalToNoiseAverage;
            strengthBar.Invalidate();

            if (Visible && now - lastTrailRefresh >= trailRefresh)
            {
                lastTrailRefresh = now;
                skyTrails.SetFromDataLogger(dataLogger);
            }
        }
    }
}
