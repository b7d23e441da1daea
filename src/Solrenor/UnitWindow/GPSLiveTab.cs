/*
 * Shows a live satellite-receiver view for one unit: signal bars per channel, a sky plot,
 * position, receiver status and a set of receiver settings. The constructor ties controls to unit
 * variable names in two tables. Dynamic elements redraw the location and status groups on the slow
 * poll. Static elements carry a setter and getter pair that move each setting between the unit's
 * data set and its control. GPSDataLogger events push satellite positions, channel signal ratios
 * and data-arrival results straight into the charts and the activity dot. The constellation and
 * disable setters rewrite the shared GNSS label, which feeds the tab title, status text and reset
 * button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using KAV;

using ExtensionMethods;
using ApplicationBranding;

using Solrenor.Windows;

using Comms;

namespace Solrenor.UnitWindow
{
    class GPSLiveTab : UserTabControl
    {
        private IContainer components;
        private GroupBox gbConfig;
        /// <summary>
        /// Number of signal bars. It comes from MaxSats in the constructor, and 0 is replaced by
        /// 14, so only a negative MaxSats makes it drop below 1 and hide the reception and
        /// visibility groups.
        /// </summary>
        private int maxChannels = 14;
        /// <summary>
        /// MyLongitude, MyLatitude and MyAltitude keep the last decoded values between polls, so a
        /// poll that carries only some of the three position variables still produces a full
        /// location line.
        /// </summary>
        private double MyLongitude;
        private double MyLatitude;
        private double MyAltitude;
        /// <summary>
        /// Last gps.disable value seen; SetGPSDisabled acts only when the incoming value differs
        /// from it.
        /// </summary>
        private bool GPSDisabled = false;
        /// <summary>
        /// Label prefix shared by the tab title, status line, reset button and reset error; the
        /// constructor and SetGNSS both overwrite it.
        /// </summary>
        private string GNSS = ResHelpers.R.S("gnss.constellation.gps", "GPS");
        private GPSDataLogger dataLogger;
        /// <summary>
        /// Selects the scale for raw position integers in SetGpsLocation: when false they are
        /// divided by 3,600,000, when true by 10,000,000.
        /// </summary>
        private bool locationInDegrees = false;
        private TableLayoutPanel layoutLHS;
        private TableLayoutPanel layoutRHS;
        private GroupBox gbReception;
        private Solrenor.Controls.BarChart barChart1;
        private GroupBox gbLocation;
        private Label lLocation;
        private GroupBox gbStatus;
        private Label lAlmanac;
        private Label lAntennaStatus;
        private GroupBox gbSatVisability;
        private Solrenor.Controls.Dot dot1;
        private Solrenor.Controls.SkyChart skyChart1;
        private Label lGLONASSColor;
        private Panel pGLONASSColor;
        private Label lGPSColor;
        private Panel pGPSColor;
        private TableLayoutPanel layoutConfig;
        private Controls.CustomNumericUpDown nudLowSats;
        private Label lLowSats;
        private ComboBox cbConstellation;
        private Label lConstellation;
        private Controls.CustomNumericUpDown nudMinimumSN;
        private Label lMinimumSN;
        private Label lMaskAngle;
        private Controls.CustomNumericUpDown nudMaskAngle;
        private Controls.CustomNumericUpDown nudCableDelay;
        private CheckBox cbMobileGPS;
        private CheckBox cbAntiJamming;
        private Label lCableDelay1;
        private Label lCableDelay;
        private Label lMaskAngle1;
        private Button bResetGPS;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel layoutSatView;

        /// <summary>
        /// Variable whose accessibility CanShow checks once MaxSats has passed.
        /// </summary>
        internal override string CanBeVisableString { get { return "gps.maskangle"; } }

        /// <summary>
        /// Controls must exist before anything below touches them, so InitializeComponent runs
        /// first, and the logger events are wired last, after the charts are configured.
        /// </summary>
        public GPSLiveTab(KavSet config, HasChanged changed, GPSDataLogger data)
            : base(config)
        {
            InitializeComponent();
            MyName = ResHelpers.R.S("gps_tab.live.name", "Live");
            MyChangeFunct = changed;

            dataLogger = data;

            pGPSColor.BackColor = Branding.ColorBrand;
            pGLONASSColor.BackColor = ApplicationBranding.Branding.ColorGLONASS;

            KavElement elem;
            if (toolConfig.TryGetValue("snmp.sysDescr", out elem))
            {
                var pdb = new ClockConnectionInfo.NewVersionBreakdown(elem.String);
                uint? netVersion = pdb.netVersion;
            }
            if (toolConfig.ContainsKey("MaxSats"))
                maxChannels = toolConfig["MaxSats"].Int32;
            else
                maxChannels = 14; // Default to 14 channels.
            if (maxChannels == 0) maxChannels = 14; // Some units (Mini-T GPS) do not report the MaxSats variable.
            // The bar chart is sized before its selection event is wired, so the handler only ever
            // sees bars that already exist.
            barChart1.Initialize(maxChannels);
            barChart1.BarSelectionChanged += BarSelected;

            // Dynamic elements allow multiple variables for which any can cause the display to be updated.
            // If no variables are specified, this item only updates on startup and then never again.
            MyDynamicElements.Add("gbLocation", new UserElement(SetGpsLocation, UserElement.pollSpeed.Slow,
               new string[] { "gps.position.longitude", "gps.position.latitude", "gps.position.height" },
               new Control[] { gbLocation }));

            // SetGpsStatus takes its text from the data logger rather than from the polled values,
            // so these three variables only decide when it is redrawn.
            MyDynamicElements.Add("gbStatus", new UserElement(SetGpsStatus, UserElement.pollSpeed.Slow,
               new string[] { "gps.status", "gps.survey_progress", "status.text.antenna" },
               new Control[] { gbStatus }));
            // Because 0 was replaced by 14 above, this branch is reached only for a negative
            // MaxSats.
            if (maxChannels < 1)
            {
                gbSatVisability.Visible = false;
                gbReception.Visible = false;
            }
            else
            {
                // The channel count is substituted into the placeholder, so 14 channels gives "...
                // (14 Channels)".
                gbReception.Text = ResHelpers.R.S("gps_tab.live.label.reception", "Satellite Signal Reception ({channelcount} Channels)")
                    .FormatWith(new 
                    {
                        channelcount = maxChannels
                    });
            }

            // Static Elements only run when the tab is first shown, any dynamic element on the page 
            // can then change their values as the tab is shown. This is used to turn setup fields 
            // disabled.
            int subIndex = 0; // GPS does not use multiple-instance hardware (160 series) so do not show reset as it resets all sub-systems.
            if (toolConfig.TryGetValue("system.sub_device_index", out elem))
                subIndex = elem.Int32;
            // When the button is hidden here, no "system.restart" static element exists, and
            // SetOfflineMode's ContainsKey check then keeps the button hidden after going back
            // online.
            if (subIndex == 0)
                MyStaticElements.Add("system.restart", new UserElement(null, null, new string[] { "system.restart" }, new Control[] { bResetGPS }));
            else
                bResetGPS.Visible = false;
            // SetSignalLevel also passes the chosen minimum to the bar chart as its good-signal
            // threshold.
            MyStaticElements.Add("nudMinimumSN", new UserElement(SetSignalLevel, GetNumeric, new string[] { "gps.minimum_sn" }, new Control[] { nudMinimumSN, lMinimumSN }));
            MyStaticElements.Add("cbAntiJamming", new UserElement(SetBool, GetBool, new string[] { "gps.anti_jamming_mode" }, new Control[] { cbAntiJamming }));
                // Three models bind the checkbox to the position/velocity/time variable and every
                // other model binds it to gps.mobile_gps. Both branches use the key "cbMobileGPS",
                // so exactly one element drives the checkbox.
                if (toolConfig.TryGetValue("system.model", out elem) && 
                    (elem.String.Equals("TTM01-G") || elem.String.Equals("NTS100") || elem.String.Equals("TSC-100")))
                {
                    MyStaticElements.Add("cbMobileGPS", new UserElement(SetBool, GetBool, new string[] { "gps.position_velocity_time_mode" }, new Control[] { cbMobileGPS }));
                    cbMobileGPS.Text = "Mobile GNSS";
                }
                else
                {
                    MyStaticElements.Add("cbMobileGPS", new UserElement(SetBool, GetBool, new string[] { "gps.mobile_gps" }, new Control[] { cbMobileGPS }));
                    cbMobileGPS.Text = "Mobile GPS";
                }
            MyStaticElements.Add("nudMaskAngle", new UserElement(SetMaskNumeric, GetNumeric, new string[] { "gps.maskangle" }, new Control[] { nudMaskAngle, lMaskAngle, lMaskAngle1, gbConfig }));
            MyStaticElements.Add("nudCableDelay", new UserElement(SetNumeric, GetNumeric, new string[] { "gps.cable_delay" }, new Control[] { nudCableDelay, lCableDelay, lCableDelay1 }));
            MyStaticElements.Add("nudLowSats", new UserElement(SetNumeric, GetNumeric, new string[] { "gps.sat_count.warning" }, new Control[] { nudLowSats, lLowSats }));
            MyStaticElements.Add("cbConstellation", new UserElement(SetConstellation, GetConstellation, new string[] { "gps.constellation" }, new Control[] { cbConstellation, lConstellation }));
            // No getter and no controls, so this value is only read from the unit; it exists to
            // run SetGPSDisabled.
            MyStaticElements.Add("DisableGPSReporting", new UserElement(SetGPSDisabled, null, new string[] { "gps.disable" }, new Control[0]));

            // Only a stored value of 1, which SetConstellation treats as GPS only, or a missing
            // key gives "GPS"; any other value gives "GNSS".
            if (toolConfig.ContainsKey("gps.constellation") && toolConfig["gps.constellation"].Int32 != 1)
                GNSS = "GNSS";
            else
                GNSS = "GPS";


            dataLogger.satelliteRatiosUpdated += UpdateRatios;
            dataLogger.satelliteUpdated += UpdateSatellite;
            dataLogger.infoIncoming += DataIncoming;

            skyChart1.Reset();
        }

        /// <summary>
        /// Result codes 0, -1 and -2 pick green, yellow and red. Any other code keeps the previous
        /// colour, but the dot is still switched on with 200 for every event.
        /// </summary>
        private void DataIncoming(object sender, IncomingDataEventArgs e)
        {
            switch (e.result) 
            {
            case 0: dot1.OnColor = Color.Green; break;
            case -1: dot1.OnColor = Color.Yellow; break;
            case -2: dot1.OnColor = Color.Red; break;
            }
            dot1.On(200);
        }

        /// <summary>
        /// The visibility changes run only on a real change of mode, while the base call runs every
        /// time. Going offline hides the parts that need a live unit, and keeps location and sky
        /// view only when the logger holds samples. Going online rebuilds visibility from the
        /// element tables and the channel count.
        /// </summary>
        public override void SetOfflineMode(bool offline)
        {
            if (offline != MyOfflineMode)
            {
                if (offline)
                {
                    bResetGPS.Visible = false;
                    gbReception.Visible = false;
                    gbStatus.Visible = false;
                    if (dataLogger.sampleCount == 0)
                    {
                        gbLocation.Visible = false;
                        gbSatVisability.Visible = false;
                    }
                }
                else
                {
                    bResetGPS.Visible = MyStaticElements.ContainsKey("system.restart") && MyStaticElements["system.restart"].AnyVisable;
                    gbReception.Visible = maxChannels >= 1;
                    gbSatVisability.Visible = maxChannels >= 1;
                    gbLocation.Visible = MyDynamicElements.ContainsKey("gbLocation") && MyDynamicElements["gbLocation"].AnyVisable;
                    gbStatus.Visible = MyDynamicElements.ContainsKey("gbStatus") && MyDynamicElements["gbStatus"].AnyVisable;
                }
            }
            base.SetOfflineMode(offline);
        }

        /// <summary>
        /// Stricter than the constructor: a missing or zero MaxSats hides the tab here, although
        /// the constructor would treat 0 as 14 channels.
        /// </summary>
        public override bool CanShow()
        {
            KavElement elem;
            if (!toolConfig.TryGetValue("MaxSats", out elem) || elem.Int32 <= 0)
                return false;

            return toolConfig.Accessable(CanBeVisableString);
        }

        /// <summary>
        /// Selecting a bar highlights the same satellite number on the sky chart.
        /// </summary>
        private void BarSelected(object sender, Controls.BarSelectionChangedArgs eventArgs)
        {
            skyChart1.SelectedSatellite = eventArgs.SatNumber;
        }

        public void UpdateSatellite(object sender, GPSSatUpdateEventArgs args)
        {
            skyChart1.UpdateSatPos(args.sat.satNumber, args.sat.azimuth, args.sat.elevation, args.sat.active, default(DateTime), false);
        }

        /// <summary>
        /// Bars are numbered from 1 in channelInfo order, and an empty slot zeroes its bar. Suspend
        /// and Resume bracket the loop so the chart takes all channel updates as one batch.
        /// </summary>
        public void UpdateRatios(object sender, EventArgs args)
        {
            barChart1.Suspend();
            int bar = 1;
            foreach (GPSSatellite s in dataLogger.channelInfo)
            {
                if (s == null)
                    barChart1.SetHeight(bar, 0, 0, 0, false);
                else
                    barChart1.SetHeight(bar, s.satNumber, (int)s.constellation, s.signalToNoise, s.usedInSolution);
                bar++;
            }
            barChart1.Resume();
        }

        /// <summary>
        /// Takes the combo index, not the unit value. Index 0 is GPS only and index 1 is the second
        /// single system, and both hide the colour legend; index 2 is combined and shows it. The
        /// low-satellite limit is raised from the designer's 13 to 32, and any failure is swallowed
        /// so a bad page cannot stop the form.
        /// </summary>
        public void SetGNSS(int Constelation)
        {
            nudLowSats.Maximum = 32;

            try
            {
                switch (Constelation)
                {
                case 0:
                    GNSS = ResHelpers.R.S("gnss.constellation.gps", "GPS");
                    pGPSColor.Visible = false;
                    lGPSColor.Visible = false;
                    pGLONASSColor.Visible = false;
                    lGLONASSColor.Visible = false;
                    break;
                case 1:
                    GNSS = ResHelpers.R.S("gnss.constellation.multi", "GNSS");
                    pGPSColor.Visible = false;
                    lGPSColor.Visible = false;
                    pGLONASSColor.Visible = false;
                    lGLONASSColor.Visible = false;
                    break;

                case 2:
                    GNSS = ResHelpers.R.S("gnss.constellation.multi", "GNSS");
                    pGPSColor.Visible = true;
                    lGPSColor.Visible = true;
                    pGLONASSColor.Visible = true;
                    lGLONASSColor.Visible = true;
                    break;
                }

                // The sky chart receives the same combo index used to choose the legend.
                skyChart1.Constellation = Constelation;

                bResetGPS.Text = ResHelpers.R.S("tab_gps.live.button.reset_gnss_prefix", "Reset") + " " + GNSS;

                // Update Tab Title
                MyName = GNSS;
                BaseTabPage.Text = GNSS;
            }
            catch { }             // Ignore issues in the page, don't lock up the form. :)
        }

        /// <summary>
        /// The base setter loads the control first, so the value read back from nudMinimumSN, the
        /// element's first control, is the new one.
        /// </summary>
        public void SetSignalLevel(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            base.SetNumeric(me, NewData, UpdateOnly);
            barChart1.SetGoodSignalLevel((double)((NumericUpDown)me.Controls.First()).Value);
        }

        /// <summary>
        /// Same order as SetSignalLevel: the control is loaded, then its value becomes the sky
        /// chart's mask angle.
        /// </summary>
        public void SetMaskNumeric(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            base.SetNumeric(me, NewData, UpdateOnly);
            skyChart1.MaskAngle = (double)((NumericUpDown)me.Controls.First()).Value;
        }

        /// <summary>
        /// Maps the unit value to a combo index: 1 gives 0, 2 gives 1, and 3 or anything else gives
        /// 2. For example, a unit value of 2 selects item 1 and calls SetGNSS(1). The combo and
        /// legend change only when the item text differs from OldValue. An update-only call leaves
        /// OldValue alone, so a later GetConstellation still sees the difference. The change
        /// callback runs on every call.
        /// </summary>
        public void SetConstellation(UserElement me, KavSet NewData, bool updateOnly)
        {
            KavElement elem;
            if (NewData.TryGetValue(me.VariableNames.First(), out elem))
            {
                try
                {
                    int index;
                    switch (elem.Int32)
                    {
                    case 1: index = 0; break; // GPS
                    case 2: index = 1; break; // GLONASS
                    case 3: 
                    default: index = 2; break; // GPS + GLONASS
                    }

                    var combo = (ComboBox)me.Controls.First();

                    string item = combo.Items[index].ToString();
                    if (me.OldValue != item)
                    {
                        combo.SelectedIndex = index;
                        SetGNSS(index);
                    }
                    if (!updateOnly)
                        me.OldValue = item;

                    MyChangeFunct(me.GetVariableNames, me.OldValue, combo.Text);  // call SettingsTab SomethingChanged function to update Readme property page
                }
                catch { }
            }
        }

        /// <summary>
        /// Reverses SetConstellation by sending index + 1, so item 2 is written as 3. A selection
        /// is sent only on a full fetch or when its text differs from the stored OldValue.
        /// </summary>
        public void GetConstellation(UserElement me, KavSet data, bool FetchAll)
        {
            var NudControl = ((ComboBox)me.Controls.First());

            if (NudControl.SelectedIndex == -1)
            {
                if (FetchAll)
                    data.Set(NudControl.Name, (int)0);
            }
            else if (FetchAll || (me.OldValue != null && me.OldValue != NudControl.Text))
                data.Set(me.VariableNames.First(), NudControl.SelectedIndex + 1);
        }

        /// <summary>
        /// Acts only when the flag changes. Disabling marks the bar chart, adds a "(Disabled)"
        /// suffix to the tab title and turns off every control of every static element, gbConfig
        /// included. Re-enabling calls CheckFieldAvailability(false) so each field gets back its
        /// own availability instead of all being enabled at once.
        /// </summary>
        public void SetGPSDisabled(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement elem;
            if (NewData.TryGetValue(me.VariableNames.First(), out elem))
            {
                try
                {
                    bool disabled = elem.Bool;
                    if (GPSDisabled != disabled)
                    {
                        GPSDisabled = disabled;
                        barChart1.GPSDisabled = GPSDisabled;
                        if (BaseTabPage != null)
                        {
                            if (GPSDisabled)
                                BaseTabPage.Text = String.Format("{0} ({1})", GNSS, ResHelpers.R.S("gnss.disabled", "Disabled"));
                            else
                                BaseTabPage.Text = GNSS;
                        }

                        // Ensure related config stuff gets turned off when GPS is disabled.
                        if (GPSDisabled)
                        {
                            foreach (KeyValuePair<string, UserElement> element in MyStaticElements)
                            {
                                if (element.Value.Controls != null)
                                    foreach (Control ctrl in element.Value.Controls)
                                        ctrl.Enabled = false;
                            }
                        }
                        else
                            CheckFieldAvailability(false);
                    }
                }
                catch { }
            }
        }


        public void SetGpsStatus(UserElement me, KavSet DynamicData, bool UpdateOnly)
        {
            bool ttm;
            if (toolConfig["system.protocol_version"].Int32 == 1)
            {
                ttm = toolConfig["system.is_ttm"].Bool;
            }
            else
            {
                ttm = false;
            }
            // The survey text is added in parentheses only when the logger has one, giving "GPS
            // <status> (<survey>)" against "GPS <status>".
            lAlmanac.Text = dataLogger.gpsSurveyString == null ?
                String.Format("{0} {1}", GNSS, dataLogger.gpsStatusString) :
                String.Format("{0} {1} ({2})", GNSS, dataLogger.gpsStatusString, dataLogger.gpsSurveyString);
            lAntennaStatus.Text = dataLogger.gpsAntennnaString;
        }

        /// <summary>
        /// Each variable is matched on its last dotted segment. With locationInDegrees false, a raw
        /// latitude of 180000000 becomes 180000000 / 3600000 = 50.0, and a height of 12345 becomes
        /// 123.45 m. The cached values update on every poll, but the text stays "Unknown" until the
        /// logger reports a position solution.
        /// </summary>
        public void SetGpsLocation(UserElement me, KavSet DynamicData, bool UpdateOnly)
        {
            try
            {
                foreach (string varname in me.VariableNames)
                {
                    KavElement elem;
                    if (DynamicData.TryGetValue(varname, out elem))
                        switch (varname.Split('.').Last())
                        {
                        case "longitude":
                            if (locationInDegrees) MyLongitude = elem.Int32 / 10000000.0;
                            else MyLongitude = elem.Int32 / 3600000.0;
                            break;
                        case "latitude":
                            if (locationInDegrees) MyLatitude = elem.Int32 / 10000000.0;
                            else MyLatitude = elem.Int32 / 3600000.0;
                            break;
                        case "height":
                            MyAltitude = elem.Int32 / 100.0;
                            break;
                        }
                }
                // In the format string, {3} is the elevation label and {2} is the altitude, so the
                // label is printed before the number. The altitude is rounded to 2 places and then
                // shown with one.
                if (dataLogger.gpsSolutionSeen)
                    lLocation.Text = String.Format("{0}, {1}, {3} {2:F1} m",
                        GPSDataLogger.ToDegMin(MyLatitude, new string[] { "N", "S" }),
                        GPSDataLogger.ToDegMin(MyLongitude, new string[] { "E", "W" }),
                        Math.Round(MyAltitude, 2),
                        ResHelpers.R.S("gps_tab.live.label.elevation", "elev"));
                else 
                    lLocation.Text = ResHelpers.R.S("gps_tab.live.label.location_unknown", "Unknown");
            }
            catch { } 

        }

        internal override void nudValueChanged(object sender, EventArgs e)
        {
            base.nudValueChanged(sender, e);
        }

        /// <summary>
        /// Updates the sky chart's mask as the user edits, before the value is sent, on top of the
        /// base change tracking.
        /// </summary>
        private void nudMask_ValueChanged(object sender, EventArgs e)
        {
            var b = (NumericUpDown)sender;
            base.nudValueChanged(sender, e);
            skyChart1.MaskAngle = (double)b.Value;
        }

        /// <summary>
        /// Sends the restart request and shows a modal progress dialog while it runs. The
        /// continuation may run off the UI thread, so it marshals through Invoke. That call is
        /// served once ShowDialog's message loop is running. On success the dialog closes, both
        /// charts and the logger are cleared, and logger updates are ignored for 20 seconds so old
        /// data does not refill the view at once. On failure the error text goes to the dialog.
        /// </summary>
        private void bResetGPS_Click(object sender, EventArgs e)
        {
            Dispatcher D = GetDispatcher();
            if (D != null)
            {
                using (var store = new CommsActionInProgress(D, null, null))
                {
                    KavSet send = new KavSet();
                    send.Set("system.restart", 85);
                    D.Set(send)
                        .ContinueWith(
                            x =>
                            {
                                Invoke((MethodInvoker)(() =>
                                {
                                    if (x.Result == Result.OK)
                                    {
                                        store.Close();

                                        // Reset GPS View (blank bars and sky)

                                        skyChart1.Reset();
                                        dataLogger.reset(dataLogger.MaxChannels);

                                        dataLogger.ignoreUpdatesUntil = DateTime.Now.AddSeconds(20);
                                        lAlmanac.Text = String.Format("{0} {1}", GNSS, dataLogger.gpsStatusString);
                                    }
                                    else
                                        store.Result(ResHelpers.R.S("gps_tab.live.reset.error",  
                                            "Error sending {gnss} reset request.".FormatWith (new { gnss = GNSS })));
                                }));
                            }); 

                    store.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Bound by the designer to cbConstellation; it only forwards to the base change tracking.
        /// </summary>
        internal override void cbSelectedIndexChanged(object sender, EventArgs e)
        {
            base.cbSelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Shared by both checkboxes; it passes the event to the base checked-change handler.
        /// </summary>
        private void cbCheckChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and text come mostly from the resource manager. The numeric limits set here are
        /// the starting values, and SetGNSS later raises the low-satellite maximum. The mask-angle
        /// box is wired to nudMask_ValueChanged so the sky chart follows it, while the other
        /// numeric boxes use nudValueChanged.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(GPSLiveTab));
            this.layoutLHS = new System.Windows.Forms.TableLayoutPanel();
            this.layoutRHS = new System.Windows.Forms.TableLayoutPanel();
            this.gbReception = new System.Windows.Forms.GroupBox();
            this.barChart1 = new Solrenor.Controls.BarChart();
            this.gbLocation = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lLocation = new System.Windows.Forms.Label();
            this.gbStatus = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lAntennaStatus = new System.Windows.Forms.Label();
            this.lAlmanac = new System.Windows.Forms.Label();
            this.gbSatVisability = new System.Windows.Forms.GroupBox();
            this.layoutSatView = new System.Windows.Forms.TableLayoutPanel();
            this.skyChart1 = new Solrenor.Controls.SkyChart();
            this.pGPSColor = new System.Windows.Forms.Panel();
            this.lGLONASSColor = new System.Windows.Forms.Label();
            this.lGPSColor = new System.Windows.Forms.Label();
            this.pGLONASSColor = new System.Windows.Forms.Panel();
            this.dot1 = new Solrenor.Controls.Dot();
            this.gbConfig = new System.Windows.Forms.GroupBox();
            this.layoutConfig = new System.Windows.Forms.TableLayoutPanel();
            this.nudLowSats = new Solrenor.Controls.CustomNumericUpDown();
            this.lLowSats = new System.Windows.Forms.Label();
            this.cbConstellation = new System.Windows.Forms.ComboBox();
            this.lConstellation = new System.Windows.Forms.Label();
            this.nudMinimumSN = new Solrenor.Controls.CustomNumericUpDown();
            this.lMinimumSN = new System.Windows.Forms.Label();
            this.lMaskAngle = new System.Windows.Forms.Label();
            this.nudMaskAngle = new Solrenor.Controls.CustomNumericUpDown();
            this.nudCableDelay = new Solrenor.Controls.CustomNumericUpDown();
            this.cbMobileGPS = new System.Windows.Forms.CheckBox();
            this.cbAntiJamming = new System.Windows.Forms.CheckBox();
            this.lCableDelay1 = new System.Windows.Forms.Label();
            this.lCableDelay = new System.Windows.Forms.Label();
            this.lMaskAngle1 = new System.Windows.Forms.Label();
            this.bResetGPS = new System.Windows.Forms.Button();
            this.layoutLHS.SuspendLayout();
            this.layoutRHS.SuspendLayout();
            this.gbReception.SuspendLayout();
            this.gbLocation.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.gbStatus.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.gbSatVisability.SuspendLayout();
            this.layoutSatView.SuspendLayout();
            this.gbConfig.SuspendLayout();
            this.layoutConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLowSats)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinimumSN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaskAngle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCableDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutLHS
            // 
            resources.ApplyResources(this.layoutLHS, "layoutLHS");
            this.layoutLHS.Controls.Add(this.layoutRHS, 1, 0);
            this.layoutLHS.Controls.Add(this.gbSatVisability, 0, 0);
            this.layoutLHS.Controls.Add(this.gbConfig, 0, 1);
            this.layoutLHS.Name = "layoutLHS";
            // 
            // layoutRHS
            // 
            resources.ApplyResources(this.layoutRHS, "layoutRHS");
            this.layoutRHS.Controls.Add(this.gbReception, 0, 1);
            this.layoutRHS.Controls.Add(this.gbLocation, 0, 3);
            this.layoutRHS.Controls.Add(this.gbStatus, 0, 5);
            this.layoutRHS.Name = "layoutRHS";
            // 
            // gbReception
            // 
            resources.ApplyResources(this.gbReception, "gbReception");
            this.gbReception.Controls.Add(this.barChart1);
            this.gbReception.Name = "gbReception";
            this.gbReception.TabStop = false;
            // 
            // barChart1
            // 
            resources.ApplyResources(this.barChart1, "barChart1");
            this.barChart1.BackColor = System.Drawing.Color.White;
            this.barChart1.ForeColor = System.Drawing.Color.White;
            this.barChart1.GPSDisabled = false;
            this.barChart1.Name = "barChart1";
            // 
            // gbLocation
            // 
            resources.ApplyResources(this.gbLocation, "gbLocation");
            this.gbLocation.Controls.Add(this.tableLayoutPanel1);
            this.gbLocation.Name = "gbLocation";
            this.gbLocation.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lLocation, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lLocation
            // 
            resources.ApplyResources(this.lLocation, "lLocation");
            this.lLocation.Name = "lLocation";
            // 
            // gbStatus
            // 
            resources.ApplyResources(this.gbStatus, "gbStatus");
            this.gbStatus.Controls.Add(this.tableLayoutPanel2);
            this.gbStatus.Name = "gbStatus";
            this.gbStatus.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.lAntennaStatus, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.lAlmanac, 0, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // lAntennaStatus
            // 
            resources.ApplyResources(this.lAntennaStatus, "lAntennaStatus");
            this.lAntennaStatus.Name = "lAntennaStatus";
            // 
            // lAlmanac
            // 
            resources.ApplyResources(this.lAlmanac, "lAlmanac");
            this.lAlmanac.Name = "lAlmanac";
            // 
            // gbSatVisability
            // 
            resources.ApplyResources(this.gbSatVisability, "gbSatVisability");
            this.gbSatVisability.Controls.Add(this.layoutSatView);
            this.gbSatVisability.Controls.Add(this.dot1);
            this.gbSatVisability.Name = "gbSatVisability";
            this.gbSatVisability.TabStop = false;
            // 
            // layoutSatView
            // 
            resources.ApplyResources(this.layoutSatView, "layoutSatView");
            this.layoutSatView.Controls.Add(this.skyChart1, 0, 0);
            this.layoutSatView.Controls.Add(this.pGPSColor, 1, 1);
            this.layoutSatView.Controls.Add(this.lGLONASSColor, 5, 1);
            this.layoutSatView.Controls.Add(this.lGPSColor, 2, 1);
            this.layoutSatView.Controls.Add(this.pGLONASSColor, 4, 1);
            this.layoutSatView.Name = "layoutSatView";
            // 
            // skyChart1
            // 
            this.skyChart1.BackColor = System.Drawing.Color.Transparent;
            this.layoutSatView.SetColumnSpan(this.skyChart1, 7);
            this.skyChart1.Constellation = 2;
            resources.ApplyResources(this.skyChart1, "skyChart1");
            this.skyChart1.MaskAngle = 0D;
            this.skyChart1.Name = "skyChart1";
            this.skyChart1.SelectedSatellite = 0;
            this.skyChart1.ShowHorizon = true;
            this.skyChart1.ShowSatellites = true;
            this.skyChart1.ShowTrails = true;
            // 
            // pGPSColor
            // 
            this.pGPSColor.BackColor = System.Drawing.Color.DarkCyan;
            this.pGPSColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pGPSColor, "pGPSColor");
            this.pGPSColor.Name = "pGPSColor";
            // 
            // lGLONASSColor
            // 
            resources.ApplyResources(this.lGLONASSColor, "lGLONASSColor");
            this.lGLONASSColor.Name = "lGLONASSColor";
            // 
            // lGPSColor
            // 
            resources.ApplyResources(this.lGPSColor, "lGPSColor");
            this.lGPSColor.Name = "lGPSColor";
            // 
            // pGLONASSColor
            // 
            this.pGLONASSColor.BackColor = System.Drawing.Color.Indigo;
            this.pGLONASSColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pGLONASSColor, "pGLONASSColor");
            this.pGLONASSColor.Name = "pGLONASSColor";
            // 
            // dot1
            // 
            this.dot1.ForeColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.dot1, "dot1");
            this.dot1.Name = "dot1";
            this.dot1.OffColor = System.Drawing.Color.Transparent;
            this.dot1.OnColor = System.Drawing.Color.Green;
            // 
            // gbConfig
            // 
            resources.ApplyResources(this.gbConfig, "gbConfig");
            this.layoutLHS.SetColumnSpan(this.gbConfig, 2);
            this.gbConfig.Controls.Add(this.layoutConfig);
            this.gbConfig.Name = "gbConfig";
            this.gbConfig.TabStop = false;
            // 
            // layoutConfig
            // 
            resources.ApplyResources(this.layoutConfig, "layoutConfig");
            this.layoutConfig.Controls.Add(this.nudLowSats, 7, 1);
            this.layoutConfig.Controls.Add(this.lLowSats, 6, 1);
            this.layoutConfig.Controls.Add(this.cbConstellation, 1, 2);
            this.layoutConfig.Controls.Add(this.lConstellation, 0, 2);
            this.layoutConfig.Controls.Add(this.nudMinimumSN, 7, 0);
            this.layoutConfig.Controls.Add(this.lMinimumSN, 6, 0);
            this.layoutConfig.Controls.Add(this.lMaskAngle, 0, 0);
            this.layoutConfig.Controls.Add(this.nudMaskAngle, 1, 0);
            this.layoutConfig.Controls.Add(this.nudCableDelay, 1, 1);
            this.layoutConfig.Controls.Add(this.cbMobileGPS, 4, 1);
            this.layoutConfig.Controls.Add(this.cbAntiJamming, 4, 0);
            this.layoutConfig.Controls.Add(this.lCableDelay1, 2, 1);
            this.layoutConfig.Controls.Add(this.lCableDelay, 0, 1);
            this.layoutConfig.Controls.Add(this.lMaskAngle1, 2, 0);
            this.layoutConfig.Controls.Add(this.bResetGPS, 9, 1);
            this.layoutConfig.Name = "layoutConfig";
            // 
            // nudLowSats
            // 
            resources.ApplyResources(this.nudLowSats, "nudLowSats");
            this.nudLowSats.Maximum = new decimal(new int[] {
            13,
            0,
            0,
            0});
            this.nudLowSats.Name = "nudLowSats";
            this.nudLowSats.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLowSats.ValueChanged += new System.EventHandler(this.nudValueChanged);
            // 
            // lLowSats
            // 
            resources.ApplyResources(this.lLowSats, "lLowSats");
            this.lLowSats.Name = "lLowSats";
            // 
            // cbConstellation
            // 
            resources.ApplyResources(this.cbConstellation, "cbConstellation");
            this.layoutConfig.SetColumnSpan(this.cbConstellation, 2);
            this.cbConstellation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbConstellation.FormattingEnabled = true;
            this.cbConstellation.Items.AddRange(new object[] {
            resources.GetString("cbConstellation.Items"),
            resources.GetString("cbConstellation.Items1"),
            resources.GetString("cbConstellation.Items2")});
            this.cbConstellation.Name = "cbConstellation";
            this.cbConstellation.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
            // 
            // lConstellation
            // 
            resources.ApplyResources(this.lConstellation, "lConstellation");
            this.lConstellation.Name = "lConstellation";
            // 
            // nudMinimumSN
            // 
            resources.ApplyResources(this.nudMinimumSN, "nudMinimumSN");
            this.nudMinimumSN.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nudMinimumSN.Name = "nudMinimumSN";
            this.nudMinimumSN.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMinimumSN.ValueChanged += new System.EventHandler(this.nudValueChanged);
            // 
            // lMinimumSN
            // 
            resources.ApplyResources(this.lMinimumSN, "lMinimumSN");
            this.lMinimumSN.Name = "lMinimumSN";
            // 
            // lMaskAngle
            // 
            resources.ApplyResources(this.lMaskAngle, "lMaskAngle");
            this.lMaskAngle.Name = "lMaskAngle";
            // 
            // nudMaskAngle
            // 
            resources.ApplyResources(this.nudMaskAngle, "nudMaskAngle");
            this.nudMaskAngle.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.nudMaskAngle.Name = "nudMaskAngle";
            this.nudMaskAngle.Value = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.nudMaskAngle.ValueChanged += new System.EventHandler(this.nudMask_ValueChanged);
            // 
            // nudCableDelay
            // 
            resources.ApplyResources(this.nudCableDelay, "nudCableDelay");
            this.nudCableDelay.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudCableDelay.Name = "nudCableDelay";
            this.nudCableDelay.Value = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.nudCableDelay.ValueChanged += new System.EventHandler(this.nudValueChanged);
            // 
            // cbMobileGPS
            // 
            resources.ApplyResources(this.cbMobileGPS, "cbMobileGPS");
            this.cbMobileGPS.Name = "cbMobileGPS";
            this.cbMobileGPS.UseVisualStyleBackColor = true;
            this.cbMobileGPS.CheckedChanged += new System.EventHandler(this.cbCheckChanged);
            // 
            // cbAntiJamming
            // 
            resources.ApplyResources(this.cbAntiJamming, "cbAntiJamming");
            this.cbAntiJamming.Name = "cbAntiJamming";
            this.cbAntiJamming.UseVisualStyleBackColor = true;
            this.cbAntiJamming.CheckedChanged += new System.EventHandler(this.cbCheckChanged);
            // 
            // lCableDelay1
            // 
            resources.ApplyResources(this.lCableDelay1, "lCableDelay1");
            this.lCableDelay1.Name = "lCableDelay1";
            // 
            // lCableDelay
            // 
            resources.ApplyResources(this.lCableDelay, "lCableDelay");
            this.lCableDelay.Name = "lCableDelay";
            // 
            // lMaskAngle1
            // 
            resources.ApplyResources(this.lMaskAngle1, "lMaskAngle1");
            this.lMaskAngle1.Name = "lMaskAngle1";
            // 
            // bResetGPS
            // 
            resources.ApplyResources(this.bResetGPS, "bResetGPS");
            this.bResetGPS.Name = "bResetGPS";
            this.layoutConfig.SetRowSpan(this.bResetGPS, 2);
            this.bResetGPS.UseVisualStyleBackColor = true;
            this.bResetGPS.Click += new System.EventHandler(this.bResetGPS_Click);
            // 
            // GPSLiveTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.layoutLHS);
            this.Name = "GPSLiveTab";
            this.layoutLHS.ResumeLayout(false);
            this.layoutLHS.PerformLayout();
            this.layoutRHS.ResumeLayout(false);
            this.layoutRHS.PerformLayout();
            this.gbReception.ResumeLayout(false);
            this.gbReception.PerformLayout();
            this.gbLocation.ResumeLayout(false);
            this.gbLocation.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.gbStatus.ResumeLayout(false);
            this.gbStatus.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.gbSatVisability.ResumeLayout(false);
            this.gbSatVisability.PerformLayout();
            this.layoutSatView.ResumeLayout(false);
            this.layoutSatView.PerformLayout();
            this.gbConfig.ResumeLayout(false);
            this.gbConfig.PerformLayout();
            this.layoutConfig.ResumeLayout(false);
            this.layoutConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLowSats)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinimumSN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaskAngle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCableDelay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
