using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Comms
{
    /// <summary>
    /// Event args for the result of an incoming data update.
    /// </summary>
    public class IncomingDataEventArgs : EventArgs
    {
        /// <summary>
        /// Result of last data incoming event.
        /// </summary>
        public int result;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="result">Last data incoming result.</param>
        public IncomingDataEventArgs(int result)
        {
            this.result = result;
        }
    }
    /// <summary>
    /// Event args for satellite total count and position updates.
    /// </summary>
    public class GPSSatUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// The satellite receiver channel number.
        /// </summary>
        public int channel;
        /// <summary>
        /// The satellite information.
        /// </summary>
        public GPSSatellite sat;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="channel">The satellite receiver channel number.</param>
        /// <param name="sat">The satellite information.</param>
        public GPSSatUpdateEventArgs(int channel, GPSSatellite sat)
        {
            this.sat = sat;
            this.channel = channel;
        }
    }
    /// <summary>
    /// Handles the timestamping and logging of GPS specific data.
    /// </summary>
    public class GPSDataLogger
    {
        /// <summary>
        /// Raised once per channel whose complete data was accepted, but only after the first full
        /// set of all channels has been seen.
        /// </summary>
        public EventHandler<GPSSatUpdateEventArgs> satelliteUpdated;
        public EventHandler<EventArgs> satelliteStatsUpdated;
        /// <summary>
        /// Raised with null event args when every channel has a signal-to-noise value pending in
        /// the same batch, and again on each reset.
        /// </summary>
        public EventHandler<EventArgs> satelliteRatiosUpdated;
        public EventHandler<IncomingDataEventArgs> infoIncoming;

        /// <summary>
        /// The name of the file that sample data will be written to.
        /// If this is empty, or null then no data will be logged.
        /// </summary>
        private String logFileName;
        /// <summary>
        /// The log file name accessor method.
        /// </summary>
        public String LogFileName
        {
            get
            {
                lock (logFileLock) { return logFileName; }
            }
            set
            {
                lock (logFileLock) { 
                    // Only a change away from a null name re-arms the heading; switching from one
                    // non-null name to another does not write a new heading.
                    if (logFileName == null) { newLogFile = true; }
                    logFileName = value; 
                }
            }
        }

        /// <summary>
        /// If true, then the log file heading still needs to be written.
        /// </summary>
        private bool newLogFile = true;
        /// <summary>
        /// Lock on LogFileName when reading/writing.
        /// </summary>
        private Object logFileLock = new Object();
        /// <summary>
        /// The base time that the test began.
        /// </summary>
        public DateTime testStarted = DateTime.MinValue;
        /// <summary>
        /// The time that the test is scheduled to end.
        /// </summary>
        public DateTime testEnd = DateTime.MinValue;
        /// <summary>
        /// The time that the test is scheduled to start.
        /// </summary>
        public DateTime testStart = DateTime.MinValue;
        /// <summary>
        /// Ignore incoming data until this date/time has passed.
        /// </summary>
        public DateTime ignoreUpdatesUntil = DateTime.MinValue;
        /// <summary>
        /// The information about each satellite channel.
        /// </summary>
        public GPSSatellite[] channelInfo;
        /// <summary>
        /// The information about each satellite.
        /// The array index corresponds to the satellite number.
        /// </summary>
        public GPSSatellite[] satelliteInfo;
        /// <summary>
        /// The new information about each satellite channel that is about to be accepted.
        /// </summary>
        private GPSSatellite[] newChannelInfo;
        /// <summary>
        /// The skyplot trail for each site
        /// </summary>
        public GPSSatelliteTrail[] satelliteTrail;
        /// <summary>
        /// One entry per change of sync state while a test is in progress; the last entry's
        /// duration grows with each update in the same state.
        /// </summary>
        public List<StatusPeriod> syncStateHistory;
        /// <summary>
        /// The measured clock latitude position.
        /// </summary>
        private double locationLatitude;
        /// <summary>
        /// The measured clock longitude position.
        /// </summary>
        private double locationLongitude;
        /// <summary>
        /// The measured clock height above the geoid.
        /// </summary>
        private double locationHeight;
        private bool alarmNonHoldover;
        private bool alarmHoldover;
        private bool alarmLowSats;
        private bool alarmAntennaLow;
        private bool alarmAntennaHigh;
        /// <summary>
        /// The GPS status of the device
        /// </summary>
        private int gpsStatus;
        /// <summary>
        /// The survey progress as a percentage.
        /// </summary>
        private int gpsSurveyProgress;
        /// <summary>
        /// Whether the device has reported a GPS 3D-dynamic-solution at any point.
        /// </summary>
        public bool gpsSolutionSeen;
        /// <summary>
        /// A string literal representing the GPS status of the device
        /// </summary>
        public string gpsStatusString;
        /// <summary>
        /// A string literal representing the Survey-Status of the device
        /// </summary>
        public string gpsSurveyString;
        /// <summary>
        /// The string representing the state of the device's Antenna.
        /// </summary>
        public string gpsAntennnaString;
        /// <summary>
        /// How many times each possible number of satellites used in a solution was seen.
        /// </summary>
        public uint[] usage;
        /// <summary>
        /// Have new data been logged for a particular channel yet?
        /// Automatically resets after each set has been seen by all channels.
        /// </summary>
        bool[] dataSeen;
        /// <summary>
        /// Did a full set of data for all channels come in the last update?
        /// </summary>
        bool dataComplete;
        /// <summary>
        /// Running sum of signal to noise averages from each test sample.
        /// </summary>
        private double signalToNoiseAccumulator = 0;
        /// <summary>
        /// Running average of the signal to noise over all test samples.
        /// </summary>
        public double signalToNoiseAverage = 0;
        /// <summary>
        /// The time that the current run with zero satellites usable began, or DateTime.MinValue if there is none.
        /// </summary>
        public DateTime zeroRunStarted = DateTime.MinValue;
        /// <summary>
        /// The start-time of the longest run with zero satellites usable.
        /// </summary>
        public DateTime maxZeroRunStarted = DateTime.MinValue;
        /// <summary>
        /// MinValue marks that no zero-satellite run has been measured yet, so the first run of any
        /// length replaces it.
        /// </summary>
        public TimeSpan maxZeroRunSpan = TimeSpan.MinValue;
        /// <summary>
        /// Current state being logged.
        /// </summary>
        private SyncState statePeriodState;
        /// <summary>
        /// The time that the current state period began.
        /// </summary>
        public DateTime statePeriodStarted;
        /// <summary>
        /// How many sets of data have been received in a complete set.
        /// </summary>
        public UInt32 sampleCount = 0;

        /// <summary>
        /// Shared by all instances and replaced by each constructor; it forces '.' as the decimal
        /// separator so CSV numbers never pick up a locale comma.
        /// </summary>
        static System.Globalization.NumberFormatInfo provider;

        /// <summary>
        /// How many channel updates arrived without a complete set of fields.
        /// </summary>
        private int splitData;

        /// <summary>
        /// Default only; the constructor and reset can replace it, and every per-channel array is
        /// sized from it on reset.
        /// </summary>
        int maxChannels = 14;
        int maxSatellites = 100;

        /// <summary>
        /// The minimum elevation (from horizon) that each satellite has been seen at, with a precision of 1 degree.
        /// </summary>
        public double[] minElevationGPS = new double[360];
        /// <summary>
        /// Indexed by whole degree of azimuth (0 to 359); each entry starts at 90 and only ever
        /// decreases until the next reset.
        /// </summary>
        public double[] minElevationGLONASS = new double[360];

        public GPSDataLogger(int maxChannels)
        {
            // Called before the provider is set, so any handler reached from reset that formats
            // text must not rely on the provider yet.
            reset(maxChannels);

            provider = new System.Globalization.NumberFormatInfo();
            provider.NumberDecimalSeparator = ".";
        }

        /// <summary>
        /// The number of channels/satellites this device is configured to use.
        /// </summary>
        public int MaxChannels
        {
            get
            {
                return maxChannels;
            }
        }

        /// <summary>
        /// The timestamp of when the last sample was taken.
        /// </summary>
        public DateTime lastSample = DateTime.MinValue;

        private bool testInProgress = true;
        /// <summary>
        /// An test is currently in progress.
        /// </summary>
        public bool TestInProgress
        {
            get { return testInProgress; }
        }
        /// <summary>
        /// The test has finished, and there are only historical records left.
        /// </summary>
        public bool TestCompleted
        {
            get { DateTime tmp = DateTime.Now; return testEnd != DateTime.MinValue && tmp > testEnd; }
        }

        /// <summary>
        /// The text representation of the zero-satellite-run window (Days, Hours, Minutes) or (Minutes, Seconds)
        /// </summary>
        public string MaxZeroRunSpanText
        {
            get
            {
                string text;
                // For example 3725 seconds gives "1:02:05 hours"; total hours are floored so runs
                // longer than a day still show here as hours.
                if (maxZeroRunSpan.TotalSeconds >= 3600)
                {
                    text = String.Format(provider, "{0}:{1:D2}:{2:D2} {3}", Math.Floor(maxZeroRunSpan.TotalHours), maxZeroRunSpan.Minutes, maxZeroRunSpan.Seconds, ResHelpers.R.S("time_string.postfix.hours", "hours"));
                }
                else if (maxZeroRunSpan.TotalSeconds >= 60)
                {
                    // Uses the Minutes component rather than total minutes, which is valid only
                    // because this branch is under one hour.
                    text = String.Format(provider, "{0}:{1:D2} {2}", maxZeroRunSpan.Minutes, maxZeroRunSpan.Seconds, ResHelpers.R.S("time_string.postfix.minutes", "minutes"));
                }
                else
                {
                    text = String.Format(provider, "{0:F} {1}", maxZeroRunSpan.TotalSeconds, ResHelpers.R.S("time_string.postfix.seconds", "seconds"));
                }
                return text;
            }
        }
        /// <summary>
        /// The text representation of the zero-satellite-run window (Days, Hours, Minutes) or (Minutes, Seconds)
        /// </summary>
        public string MaxZeroRunText
        {
            get
            {
                string text;
                // The start time rather than the span marks "none", because the span starts at
                // MinValue and is only set together with the start.
                if (maxZeroRunStarted == DateTime.MinValue)
                {
                    text = ResHelpers.R.S("gps_stats.max_zero_run.none","No periods observed with zero satellites usable.");
                }
                else
                {
                    text = ResHelpers.R.S("gps_stats.max_zero_run.format", "Longest period with zero usable satellites was\n {span}, starting at {started}.").Replace("\n",Environment.NewLine).FormatWith(new { span = MaxZeroRunSpanText, started = maxZeroRunStarted.ToString() });
                }
                return text;
            }
        }

        /// <summary>
        /// Schedule a delayed start for this logger.
        /// Method has no effect if a test is currently in progress.
        /// </summary>
        /// <param name="start">The time at which the test should start.</param>
        /// <param name="duration">The duration of the test, or TimeSpan.Zero if there is no end date.</param>
        /// <returns>Whether or not the test is now scheduled.</returns>
        public bool schedule(DateTime start, TimeSpan duration)
        {
            DateTime now = DateTime.Now;
            // A start less than five seconds away, or already past, is treated as an immediate
            // start, so the method returns false.
            if (start != DateTime.MinValue && start - now > TimeSpan.FromSeconds(5))
            {
                testStart = start;
            }
            else
            {
                testStart = DateTime.MinValue;
            }
            if (duration.TotalSeconds > 0)
            {
                if (testStart == DateTime.MinValue)
                {
                    // With no delayed start, the duration counts from now; for example a 2 hour
                    // duration at 10:00 ends at 12:00.
                    testEnd = now + duration;
                }
                else
                {
                    testEnd = testStart + duration;
                }
            }
            else
            {
                testEnd = DateTime.MinValue;
            }
            if (testStart != DateTime.MinValue || testEnd != DateTime.MinValue)
            {
                // Clears all history whenever either bound is set; scheduling with no start and no
                // duration leaves existing data untouched.
                reset();
            }
            return testStart != DateTime.MinValue;
        }

        /// <summary>
        /// Reset all satellite data and update time.
        /// </summary>
        public void reset(int newMaxChannels = 0)
        {
            if (newMaxChannels > 0)
            {
                maxChannels = newMaxChannels;
            }
            this.testStarted = DateTime.Now;
            satelliteInfo = new GPSSatellite[maxSatellites];
            channelInfo = new GPSSatellite[maxChannels];
            satelliteTrail = new GPSSatelliteTrail[maxSatellites];
            newChannelInfo = new GPSSatellite[maxChannels];
            dataSeen = new bool[maxChannels];
            // One slot per possible count of active satellites, from 0 up to maxChannels
            // inclusive, hence the extra slot.
            usage = new UInt32[maxChannels+1];
            syncStateHistory = new List<StatusPeriod>();
            statePeriodStarted = DateTime.MinValue;
            dataComplete = false;
            sampleCount = 0;
            signalToNoiseAccumulator = 0;
            signalToNoiseAverage = 0;
            gpsSolutionSeen = false;
            alarmAntennaHigh = false;
            alarmAntennaLow = false;
            alarmHoldover = false;
            alarmLowSats = false;
            alarmNonHoldover = false;
            gpsStatusString = ResHelpers.R.S("gnss.status.startup","Startup");
            gpsSurveyString = null;
            gpsSurveyProgress = 0;
            gpsStatus = 0;
            zeroRunStarted = DateTime.MinValue;
            maxZeroRunSpan = TimeSpan.MinValue;
            maxZeroRunStarted = DateTime.MinValue;
            // The loop stops one short of usage's last slot; the new array is already zeroed, so
            // every element is still zero.
            for (int i = 0; i < maxChannels; i++) { dataSeen[i] = false; usage[i] = 0; }
            for (int i = 0; i < 360; i++) { minElevationGLONASS[i] = 90; minElevationGPS[i] = 90; }
            if (satelliteStatsUpdated != null) { satelliteStatsUpdated(this, new EventArgs()); }
            if (satelliteRatiosUpdated != null) { satelliteRatiosUpdated(this, new EventArgs()); }
        }

        /// <summary>
        /// Record the current time stamp to the log file.
        /// </summary>
        /// <param name="s">The stream to write to.</param>
        private void RecordStamp(Stream s)
        {
            DateTime now = DateTime.UtcNow;
            byte[] buffer = Encoding.UTF8.GetBytes(now.ToString("dd MMM yyyy, HH:mm:ss"));
            s.Write(buffer, 0, buffer.Length);
        }
        /// <summary>
        /// Record the end-of-line to the log file.
        /// </summary>
        /// <param name="s">The stream to write to.</param>
        private void RecordNewLine(Stream s)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(Environment.NewLine);
            s.Write(buffer, 0, buffer.Length);
        }
        /// <summary>
        /// Record all measured sample data from the current test, and append it to the csv file.
        /// If the log file is new, then the file heading is written before the data.
        /// </summary>
        /// <param name="config">The current configuration of the device under test.</param>
        private void RecordSatsLog(KAV.KavSet config)
        {
            String filename = this.LogFileName;
            if (filename != null)
            {
                FileStream stream;
                try
                {
                    // Append mode creates the file if needed; if it cannot be opened, this sample
                    // is skipped without any error being reported.
                    stream = new FileStream(filename, FileMode.Append);
                }
                catch
                {
                    return;
                }
                if (newLogFile)
                {
                    #region Align File Heading and Details
                    KAV.KavElement element;
                    String serialNumber = null;
                    if (config.TryGetValue("host.serial_number", out element))
                    {
                        serialNumber = element.String;
                    }
                    else if (config.TryGetValue("system.serial_number", out element))
                    {
                        serialNumber = element.String;
                    }
                    // A blank serial number or the literal placeholder is reported as not set.
                    if (serialNumber == null || serialNumber.Length == 0 || serialNumber == "*****")
                    {
                        serialNumber = null;
                    }
                    // The writer is flushed but not closed, so the underlying stream stays open
                    // for the data row that follows.
                    StreamWriter writer = new StreamWriter(stream);

                    // Unit Window
                    writer.Write(String.Format(provider,"{0}: {1}, {2}:{3}", ResHelpers.R.S("sats_log.header.id", "Clock Tested"), Solrenor.UnitWindow.UnitWind.UnitIdentifier(config), ResHelpers.R.S("sats_log.header.sn", " SN"), serialNumber == null ? ResHelpers.R.S("serial.not_set","Not Set") : serialNumber));
                    writer.WriteLine();
                    writer.WriteLine();

                    // Main headings
                    writer.Write(ResHelpers.R.S("sats_log.header.date", "Date"));
                    writer.Write(",");
                    writer.Write(ResHelpers.R.S("sats_log.header.time", "Time"));
                    writer.Write(",");
                    writer.Write(ResHelpers.R.S("sats_log.header.latitude", "Latitude"));
                    writer.Write(",");
                    writer.Write(ResHelpers.R.S("sats_log.header.longitude", "Longitude"));
                    writer.Write(",");
                    writer.Write(ResHelpers.R.S("sats_log.header.height", "Height"));
                    writer.Write(",");
                    writer.Write(ResHelpers.R.S("sats_log.header.state", "Rx State"));
                    writer.Write(",");
                    
                    // Leaves a blank column between the position block and the repeating
                    // per-satellite columns, to match the ",," separator used in data rows.
                    writer.Write(",");// Empty column

                    // Satellite column-headings
                    writer.Write(ResHelpers.R.S("sats_log.header.sat_number", "Number"));
                    writer.Write(",");
                    writer.Write(ResHelpers.R.S("sats_log.header.sat_used", "Used"));
                    writer.Write(",");
                    writer.Write(ResHelpers.R.S("sats_log.header.sat_signalstrength", "SignalStrength"));
                    writer.Write(",");
                    writer.Write(ResHelpers.R.S("sats_log.header.azimuth", "Azimuth"));
                    writer.Write(",");
                    writer.Write(ResHelpers.R.S("sats_log.header.elevation", "Elevation"));
                    writer.Write(",,.....");

                    writer.WriteLine();
                    writer.Flush();

                    newLogFile = false;
                    #endregion Align File Heading and Details
                }
                // The stamp uses UTC, while test timing and sample times elsewhere use local time.
                this.RecordStamp(stream);

                // The rest of the time record.
                StringBuilder sats = new StringBuilder();
                sats.Append(", ");
                sats.AppendFormat(provider, "{0}, {1}, {2:F1}, {3}", ToDegMin(locationLatitude, ResHelpers.R.S("latitude.north","North"), ResHelpers.R.S("latitude.south","South")), ToDegMin(locationLongitude, ResHelpers.R.S("longitude.east","East"), ResHelpers.R.S("longitude.west","West")), Math.Round(locationHeight, 2), gpsStatusString);

                #region Satellite Information
                foreach (GPSSatellite sat in channelInfo)
                {
                    // Skips empty channels: any channel with no satellite number or no signal gets
                    // no column group.
                    if (sat.satNumber != 0 && sat.signalToNoise != 0)
                    {
                        // Always true here because the position text was appended first, so every
                        // satellite group is preceded by the blank separator column.
                        if (sats.Length > 0)
                        {
                            sats.Append(",,");
                        }
                        String used = sat.active ? ResHelpers.R.S("sats_log.value.sat_used", "used for time") : ResHelpers.R.S("sats_log.value.sat_not_used","not used");
                        // Negative angles, set to -1 when a channel lacks a position, are written
                        // as 0.
                        sats.AppendFormat(provider, "{0:D2}, {1}, {2:D2}, {3:F1}, {4:F1}", sat.satNumber, used, sat.signalToNoise, sat.azimuth < 0 ? 0 : sat.azimuth, sat.elevation < 0 ? 0 : sat.elevation);
                    }
                }
                #endregion
                byte[] buffer = Encoding.UTF8.GetBytes(sats.ToString());
                stream.Write(buffer, 0, buffer.Length);
                this.RecordNewLine(stream);
                stream.Close();
            }
        }

        /// <summary>
        /// Convert a position to a string showing it's value, and translated to cardinal directions.
        /// </summary>
        /// <param name="value">The value to translate to a string.</param>
        /// <param name="directions">A list of directions. The zero element is to be used if the value is positive, and the 1st element is to be used if the value is negative.</param>
        /// <returns>The Deg/min/sec string interpretation of the provided value.</returns>
        internal static string ToDegMin(double value, params string[] directions)
        {
            double absValue = Math.Abs(value);
            int deg = (int)absValue;
            // Works in seconds to avoid rounding twice; for example 51.5125 gives 51°, then
            // 0.5125*3600 = 1845 s, which is 30' 45.0".
            double sec = (absValue - deg) * 3600;
            int min = (int)(sec / 60);
            sec -= min * 60;
            if (directions.Length >= 2)
            {
                // Zero counts as negative and takes the second direction, so the equator shows as
                // South and the meridian as West.
                return String.Format(provider, "{0}° {1}' {2:F1}\" {3}", deg, min, sec, Math.Sign(value) > 0 ? directions[0] : directions[1]);
            }
            else
            {
                return String.Format(provider, "{0}° {1}' {2:F1}\"", deg, min, sec);
            }
        }

        internal void log(KAV.KavSet staticData, KAV.KavSet dynamicData)
        {
            int result = doLog(staticData, dynamicData);
            if (infoIncoming != null)
            {
                infoIncoming(this, new IncomingDataEventArgs(result));
            }
        }

        /// <summary>
        /// A discrete state for this clock.
        /// </summary>
        public enum SyncState
        {
           OUT_OF_SYNC,HOLDOVER,IN_SYNC
        }

        internal int doLog(KAV.KavSet staticData, KAV.KavSet dynamicData)
        {
            ClockConnectionInfo.NewVersionBreakdown nvb = null;
            // Check that readings haven't been made prior to a reset.
            DateTime now = DateTime.Now;
            int result = 0;
            KAV.KavElement element;
            // Indexing rather than TryGetValue, so these static keys must be present in every
            // call.
            bool snmpProtocol = staticData["system.protocol_version"].Int32 == 1;
            bool ttm = snmpProtocol && staticData["system.is_ttm"].Bool;
            if (staticData.TryGetValue("snmp.sysDescr", out element))
            {
                nvb = new ClockConnectionInfo.NewVersionBreakdown(element.String);
            }
            if (dynamicData.TryGetValue("alarms.active.non_holdover", out element)) { alarmNonHoldover = element.Bool; }
            if (dynamicData.TryGetValue("alarms.active.holdover", out element)) { alarmHoldover = element.Bool; }
            if (dynamicData.TryGetValue("alarms.active.antenna_low", out element)) { alarmAntennaLow = element.Bool; }
            if (dynamicData.TryGetValue("alarms.active.antenna_high", out element)) { alarmAntennaHigh = element.Bool; }
            if (dynamicData.TryGetValue("alarms.active.satellites_low", out element)) { alarmLowSats = element.Bool; }
            // Raw position values are in milliarcseconds (3,600,000 per degree) and height is in
            // centimetres.
            if (dynamicData.TryGetValue("gps.position.longitude", out element)) { locationLongitude = ((double)element.Int32) / 3600000; }
            if (dynamicData.TryGetValue("gps.position.latitude", out element)) { locationLatitude = ((double)element.Int32) / 3600000; }
            if (dynamicData.TryGetValue("gps.position.height", out element)) { locationHeight = ((double)element.Int32) / 100; }
            if (dynamicData.TryGetValue("gps.status", out element)) { gpsStatus = element.Int32; }
            if (dynamicData.TryGetValue("gps.survey_progress", out element)) { gpsSurveyProgress = element.Int32; }
            // The status and position fields above are still taken from data that arrives during
            // the ignore window; everything after this point is skipped.
            if (now < ignoreUpdatesUntil) { return -1; }

            // Only integrate new info if we are in a test period.
            bool wasTestInProgress = testInProgress;
            // Not in progress while the scheduled start is still ahead or the end has passed; with
            // neither bound set, a test is always in progress.
            if (testStart != DateTime.MinValue && testStart >= now)
            {
                testInProgress = false;
            }
            else 
            {
                testInProgress = true;
            }
            if (testEnd != DateTime.MinValue && testEnd <= now)
            {
                testInProgress = false;
            }
            
            // Moving from idle to running clears everything, so data gathered before a delayed
            // start is discarded.
            if (!wasTestInProgress && testInProgress)
            {
                reset();
            }

            // TTM units get their status text from the almanac state below instead of from the
            // receiver status.
            if (!ttm)
            {
                switch(gpsStatus) {
                    case (int)Sat_PUtil_SSt_e.SAT_POS_HOLD:
                        gpsStatusString = ResHelpers.R.S("gnss.satus.position_hold","Position Hold");
                        gpsSolutionSeen = true;
                        break;
                    case (int)Sat_PUtil_SSt_e.SAT_POS_FIX:
                        gpsStatusString = ResHelpers.R.S("gnss.satus.doing_fixes","Doing Fixes");
                        gpsSolutionSeen = true;
                        break;
                    case (int)Sat_PUtil_SSt_e.SAT_POS_SEARCH:
                        gpsStatusString = ResHelpers.R.S("gnss.satus.acquiring","Acquiring");
                        break;
                    case (int)Sat_PUtil_SSt_e.SAT_POS_ERROR:
                        gpsStatusString = ResHelpers.R.S("gnss.satus.bad_geometry","Bad Geometry");
                        break;
                }
            }

            if (snmpProtocol)
            {
                String almanacStatus;
                switch (gpsSurveyProgress)
                {
                    case 0: almanacStatus = ResHelpers.R.S("gnss.almanac_status.incomplete","Almanac Incomplete"); break;
                    // Any nonzero progress counts as a usable almanac and also marks a solution as
                    // seen.
                    default: almanacStatus = ResHelpers.R.S("gnss.almanac_status.ok","Almanac OK"); gpsSolutionSeen = true; break;
                }
                
                if (ttm)
                {
                    gpsSurveyString = null;
                    gpsStatusString = almanacStatus;
                }
                else if (gpsSurveyProgress == 0)
                {
                    gpsSurveyString = almanacStatus;
                }
                else
                {
                    gpsSurveyString = null;
                }
            }
            else if (gpsSurveyProgress < 100)
            {
                gpsSurveyString = String.Format(provider, "{0} {1}%", ResHelpers.R.S("gnss.label.survey_prgress","Progress"), gpsSurveyProgress);
            }
            else
            {
                gpsSurveyString = null;
            }

            if (alarmAntennaLow) { gpsAntennnaString = ResHelpers.R.S("gnss.antenna_status.low","Antenna current low"); }
            else if (alarmAntennaHigh) { gpsAntennnaString = ResHelpers.R.S("gnss.antenna_status.high","Antenna current high"); }
            else { gpsAntennnaString = ResHelpers.R.S("gnss.antenna_status.ok","Antenna OK"); }

            if (testInProgress)
            {
                SyncState newState = SyncState.IN_SYNC;
                if (alarmNonHoldover) { newState = SyncState.OUT_OF_SYNC; }
                else if (alarmHoldover) { newState = SyncState.HOLDOVER; }
                // The MinValue check makes sure a first period is recorded even if the new state
                // equals the field's default.
                if (newState != statePeriodState || statePeriodStarted == DateTime.MinValue)
                {
                    syncStateHistory.Add(new StatusPeriod(newState));
                    statePeriodStarted = DateTime.Now;
                    statePeriodState = newState;
                }
                else if (syncStateHistory.Count > 0)
                {
                    // The duration is whole seconds since the period started, so it is overwritten
                    // each time rather than added to.
                    syncStateHistory.Last().durationInSeconds = (int)(DateTime.Now - statePeriodStarted).TotalSeconds;
                }
            }
            else
            {
                // Sets the state to OUT_OF_SYNC while idle, so a test that starts in sync opens a
                // new period, while one that starts out of sync may continue the last entry.
                statePeriodState = SyncState.OUT_OF_SYNC;
            }


            #region Get received satellite information (and make sure whole dataset is written out at once)
            foreach (KeyValuePair<String, KAV.KavElement> current in dynamicData.Where(x => x.Key.StartsWith("satellite.")))
            {
                int channel;
                // The channel is the last dotted segment of the key, for example "satellite.sv.3"
                // is channel 3.
                if (Int32.TryParse(current.Key.Split(new char[] { '.' }).Last(), out channel))
                {
                    // Channel numbers are one-based
                    channel -= 1;
                    // An out-of-range channel is counted and makes the method return -2, but it
                    // does not stop the other keys.
                    if (channel >= maxChannels || channel >= newChannelInfo.Length || channel < 0) { result++; continue; }

                    GPSSatellite update = newChannelInfo[channel];
                    if (update == null)
                    {
                        update = newChannelInfo[channel] = new GPSSatellite();
                        update.lastUpdate = DateTime.Now;
                    }
                    // Takes the text between the "satellite." prefix (10 characters) and the final
                    // dot, for example "position.azimuth".
                    switch(current.Key.Substring(10,current.Key.LastIndexOf('.')-10)) {
                        case "signal_to_noise":
                            update.signalToNoise = current.Value.Int32;
                            // Field bits: 1 is signal-to-noise, 2 is any position, 4 is usage, 8
                            // is the satellite number, 16 is azimuth and 32 is elevation; all six
                            // make 63.
                            update.fields |= 1;  
                            // The signal value is also pushed straight to the accepted channel, so
                            // ratios update even before a full record arrives.
                            if (channel < channelInfo.Length && channelInfo[channel] != null) { channelInfo[channel].signalToNoise = update.signalToNoise; }
                            break;
                        case "position.elevation":
                            if (current.Value.BaseType == KAV.KavElement.Base.Integer)
                            {
                                update.elevation = current.Value.Int32;
                            }
                            else
                            {
                                // A non-integer value is taken as radians and converted to
                                // degrees.
                                update.elevation = current.Value.Double / (Math.PI / 180);
                            }
                            // limit elevation
                            if (update.elevation >= 90) { update.elevation = 90; }
                            else if (update.elevation < 0) { update.elevation = 0; }
                            update.fields |= 2 | 32;
                            break;
                        case "position.azimuth":
                            if (current.Value.BaseType == KAV.KavElement.Base.Integer)
                            {
                                update.azimuth = current.Value.Int32;
                            }
                            else
                            {
                                update.azimuth = current.Value.Double / (Math.PI / 180);
                            }
                            // A single wrap only; for example -10 becomes 350 and 370 becomes 10.
                            if (update.azimuth >= 360) { update.azimuth = update.azimuth - 360; }
                            else if (update.azimuth < 0) { update.azimuth = update.azimuth + 360; }
                            update.fields |= 2 | 16;
                            break;
                        case "status_flags.bit_used_in_fix":
                            update.usedInSolution = current.Value.Bool;
                            update.fields |= 4;
                            break;
                        case "status_flags.bit_ephemeris_avail":
                            update.ephemeris = current.Value.Bool;
                            break;
                        case "status_flags.bit_almanac_avail":
                            update.almanac = current.Value.Bool;
                            break;
                        case "status_flags.bit_healthy":
                            update.healthy = current.Value.Bool;
                            break;
                        case "status_flags.bit_extradata":
                            update.extradata = current.Value.Bool;
                            break;
                        case "status_flags.msk_quality_mask":
                            update.qualityIndicator = current.Value.UInt32;
                            break;
                        case "status_flags.msk_source_mask":
                            update.dataSource = current.Value.UInt32;
                            break;
                        case "active":
                            update.usedInSolution = current.Value.Bool;
                            update.fields |= 4;
                            break;
                        case "ephemeris":
                            if (current.Value.BaseType == KAV.KavElement.Base.Boolean)
                            {
                                update.ephemeris = current.Value.Bool;
                            }
                            else
                            {
                                update.ephemeris = current.Value.Int32 == 1;
                            }
                            update.fields |= 4;
                            update.usedInSolution = update.ephemeris;
                            break;
                        case "sv":
                            update.satNumber = current.Value.Int32;
                            update.fields |= 8;
                            break;
                    }
                }
            }
            // Compares against maxChannels, so the ratio event is raised only if every channel
            // received a signal value in this same batch.
            if (newChannelInfo.Count(x => x != null && (x.fields & 1) == 1) == maxChannels)
            {
                if (satelliteRatiosUpdated != null) { satelliteRatiosUpdated(this, null); }
            }

            for (int channel = 0; channel < maxChannels; channel++)
            {
                if (newChannelInfo[channel] != null)
                {
                    // Normally a record is accepted only with all six field bits (63); older
                    // non-SNMP firmware, up to the given version number, is also accepted with 31,
                    // meaning no elevation bit.
                    if (newChannelInfo[channel].fields == 63 || (newChannelInfo[channel].fields == 31 && !snmpProtocol && (nvb == null || nvb.netVersion <= 51052543)))
                    {
                        dataSeen[channel] = true;
                        // Satellite numbers index satelliteInfo directly, so numbers outside the
                        // array are kept per channel only.
                        if (newChannelInfo[channel].satNumber >= 0 && newChannelInfo[channel].satNumber < satelliteInfo.Length) { satelliteInfo[newChannelInfo[channel].satNumber] = newChannelInfo[channel]; }
                        channelInfo[channel] = newChannelInfo[channel];
                        // Clearing the pending slot means the next batch for this channel starts
                        // with no fields set.
                        newChannelInfo[channel] = null;
                        if (testInProgress)
                        {
                            // Both azimuth (16) and elevation (32) are needed to plot; records
                            // accepted with 31 fall to the else branch and are marked -1.
                            if ((channelInfo[channel].fields & 48) == 48)
                            {
                                // Rounding to one decimal and then truncating gives a whole-degree
                                // bucket; 359.96 rounds to 360 and is then rejected by the range
                                // check.
                                int azRounded = (int)Math.Round(channelInfo[channel].azimuth, 1);
                                if (azRounded >= 0 && azRounded < 360 && channelInfo[channel].usedInSolution)
                                {
                                    switch (channelInfo[channel].constellation)
                                    {
                                        case GPSSatellite.Constellation.GLONASS:
                                            if (channelInfo[channel].elevation < minElevationGLONASS[azRounded])
                                            {
                                                minElevationGLONASS[azRounded] = channelInfo[channel].elevation;
                                            }
                                            break;
                                        case GPSSatellite.Constellation.GPS:
                                            if (channelInfo[channel].elevation < minElevationGPS[azRounded])
                                            {
                                                minElevationGPS[azRounded] = channelInfo[channel].elevation;
                                            }
                                            break;
                                    }
                                }
                                if (channelInfo[channel].ephemeris && channelInfo[channel].satNumber >= 0 && channelInfo[channel].satNumber < satelliteTrail.Length)
                                {
                                    if (satelliteTrail[channelInfo[channel].satNumber] == null)
                                    {
                                        satelliteTrail[channelInfo[channel].satNumber] = new GPSSatelliteTrail();
                                    }
                                    satelliteTrail[channelInfo[channel].satNumber].update(channelInfo[channel]);
                                }
                            }
                            else
                            {
                                channelInfo[channel].elevation = -1;
                                channelInfo[channel].azimuth = -1;
                            }
                        }
                        if (dataComplete)
                        {
                            if (satelliteUpdated != null) { satelliteUpdated(this, new GPSSatUpdateEventArgs(channel, channelInfo[channel])); }
                        }
                    }
                    else
                    {
                        splitData++;
                    }
                }
            }
            #endregion

            #region Log satellite information (if full snapshot)
            // A sample counts only once every channel has delivered a complete record since the
            // last sample, in any number of calls.
            if (dataSeen.Count(x=>x)==maxChannels) // Make sure all sats have been updated.
            {
                for (int i = 0; i < maxChannels; i++) { dataSeen[i] = false; }
                dataComplete = true;
                if (testInProgress)
                {
                    sampleCount++;
                    lastSample = DateTime.Now;
                    double tmp = 0;
                    int count = 0;
                    foreach (GPSSatellite sat in channelInfo)
                    {
                        // Averages only active satellites with a signal; the active flag is
                        // defined outside this file and may differ from usedInSolution.
                        if (sat.active && sat.signalToNoise != 0)
                        {
                            tmp += sat.signalToNoise;
                            count++;
                        }
                    }
                    if (count != 0)
                    {
                        tmp /= count;
                    }
                    else
                    {
                        tmp = 0;
                    }
                    signalToNoiseAccumulator += tmp;
                    // This is the mean of the per-sample averages, so each sample weighs the same
                    // however many satellites it had.
                    signalToNoiseAverage = signalToNoiseAccumulator / sampleCount;
                    if (count < usage.Length) { usage[count]++; }
                    if (count == 0)
                    {
                        // A run's length is measured from the first zero-satellite sample to the
                        // latest one; a single zero-satellite sample gives a zero span.
                        if (zeroRunStarted == DateTime.MinValue) { zeroRunStarted = DateTime.Now; }
                        TimeSpan runTime = DateTime.Now - zeroRunStarted;
                        if (runTime >= maxZeroRunSpan)
                        {
                            maxZeroRunSpan = runTime;
                            maxZeroRunStarted = zeroRunStarted;
                        }
                    }
                    else
                    {
                        zeroRunStarted = DateTime.MinValue;
                    }
                    // Writes a CSV row only for complete samples taken during a test.
                    RecordSatsLog(staticData); // record the current set of sat data to the log file.

                    if (satelliteStatsUpdated != null) { satelliteStatsUpdated(this, new EventArgs()); }
                }
            }
            #endregion
            // Lets listeners refresh final statistics once, when a test ends.
            if (!testInProgress && wasTestInProgress)
            {
                if (satelliteStatsUpdated != null) { satelliteStatsUpdated(this, new EventArgs()); }
            }

            if (result > 0)
            {
                return -2;
            }
            else
            {
                return 0;
            }
        }
    }
}
