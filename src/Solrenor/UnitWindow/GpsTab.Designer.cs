using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;    // Added to allow use of IContainer following change to VS2010.

namespace Solrenor.UnitWindow
{
    using KAV;

    internal class GpsTab : UserTabControl
    {
        bool GPSDisabled = false;
        GPSLiveTab panelLive;
        GPSStatisticsTab panelStatistics;
        Comms.GPSDataLogger dataLogger;
        internal override string CanBeVisableString => "gps.maskangle";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        string GNSS = ResHelpers.R.S("gnss.constellation.gps", "GPS");
        int maxChannels = 14;   // The maximum number of possible channels.

        #region Constructor and Destructor

        /// <summary>
        /// Builds the dynamic parts of the Constellation Tab from the parts of the KavSet passed to it.
        /// </summary>
        public GpsTab(string name, KavSet config, Comms.GPSDataLogger dataLogger, UserTabControl.HasChanged changed)
            : base(config)
        {

            //
            // Designer support initialisation.
            //
            InitializeComponent();

            //
            // Setup the base class.
            //
            MyName = name;
            MyChangeFunct = changed;

            //
            // Pass the data logger accross to our sub controls.
            //
            this.dataLogger = dataLogger;

            // Set our max channels, but only if we were provided a size in the config.
            //
            if (toolConfig.ContainsKey("MaxSats"))
            {
                maxChannels = toolConfig["MaxSats"].Int32;
            }

            // Pause real drawing until we are done laying out.
            SuspendLayout();
            panelControls.SuspendLayout();

            //
            // Build the sub tabs for later use.
            //
            panelLive = new GPSLiveTab(config, changed, dataLogger); 
            panelStatistics = new GPSStatisticsTab(config, changed, dataLogger); 
            panelStatistics.Visible = false;
            panelLive.Visible = true;

            MySubTabs.Add(panelLive);
            MySubTabs.Add(panelStatistics);

            //
            // Dock our sub tabs.
            //
            panelControls.Controls.Add(panelLive);
            panelControls.Controls.Add(panelStatistics);
            panelLive.Dock = DockStyle.Fill;
            panelStatistics.Dock = DockStyle.Fill;

            // Resume real drawing.
            panelControls.ResumeLayout();
            ResumeLayout();

            //
            // Parse the system description version, if available.
            //
            if (toolConfig.TryGetValue("snmp.sysDescr", out KavElement SysVar))
            {
                new Comms.ClockConnectionInfo.NewVersionBreakdown(SysVar.String);
            }

            //
            // Setup self updating elements.
            //
            MyStaticElements.Add("DisableGPSReporting", new UserElement(SetGPSDisabled, null, new string[] { "gps.disable" }, new Control[0]));
            MyStaticElements.Add("cbConstellation", new UserElement(SetConstellation, null, new string[] { "gps.constellation" }, null));

            // Get the list of variables we are interested in:
            System.Collections.Generic.List<string> SatVisibility = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> SatSnr = new System.Collections.Generic.List<string>();
            for (int i = 1; i <= maxChannels; i++)
            {
                if (toolConfig.ContainsKey(string.Format("satellite.status_flags.{0}", i)))
                {
                    // New version:
                    SatVisibility.AddRange(new string[]{
                        string.Format("satellite.sv.{0}", i),
                        string.Format("satellite.status_flags.{0}", i),
                        string.Format("satellite.position.azimuth.{0}", i),
                        string.Format("satellite.position.elevation.{0}", i)});
                } else if (toolConfig.ContainsKey(string.Format("satellite.active.{0}", i)))
                {
                    // Legacy version (Supported until we have completly removed the "satellite.active.#" variable)
                    SatVisibility.AddRange(new string[]{
                        string.Format("satellite.sv.{0}", i),
                        string.Format("satellite.active.{0}", i),
                        string.Format("satellite.position.azimuth.{0}", i),
                        string.Format("satellite.position.elevation.{0}", i)});
                } else
                {
                    SatVisibility.AddRange(new string[]{
                        string.Format("satellite.sv.{0}", i),
                        string.Format("satellite.ephemeris.{0}", i),
                        string.Format("satellite.position.azimuth.{0}", i),
                        string.Format("satellite.position.elevation.{0}", i)});
                }

                SatSnr.Add(string.Format("satellite.signal_to_noise.{0}", i));
            }
            

            MyDynamicElements.Add("SatVisibility", new UserElement(null, UserElement.pollSpeed.Slow, SatVisibility.ToArray(), null));
            MyDynamicElements.Add("SatSnr", new UserElement(null, UserElement.pollSpeed.Fast, SatSnr.ToArray(), null));
            rbLive.Checked = true;

            //
            // Pass any rights changes down.
            //
            SetAccessRights();

            //
            // Check if we should lock out fields.
            //
            CheckFieldAvailability(false);
        }
        #endregion

        public override void SetToolTipHelp(System.Collections.IEnumerable top, string tabname, ValvaVia.HelpDictionary.HelpAccessor help)
        {
            /* base class has children inside Controls but they are panels */
            base.SetToolTipHelp(top, tabname, help);

            foreach (UserTabControl u in MySubTabs)
            {
                u.SetToolTipHelp(u.Controls, tabname, help);
            }
        }

        public override bool CanShow()
        {
            if (toolConfig.TryGetValue("MaxSats", out KavElement testValue))
            {
                if (testValue.Int32 > 0)
                {
                    return toolConfig.Accessable(CanBeVisableString);
                }
            }
            return false;

        }

        #region Event Handlers

        public override void SetOfflineMode(bool offline)
        {
            if (offline != MyOfflineMode)
            {
                if (offline)
                {
                    //
                    // If offline and no logged data is available, then show the live view
                    // and hide the tab selector.
                    //
                    if (dataLogger.sampleCount == 0)
                    {
                        rbLive.Checked = true;
                        rbStatistics.Checked = false;
                        layoutTabSelect.Visible = false;
                    }
                }
                else
                {
                    //
                    // Switching back to live, so show the tab selector.
                    //
                    layoutTabSelect.Visible = true;
                }
            }

            // Recurse down to the children - we will get back to our panels soon:
            base.SetOfflineMode(offline);
        }

        public void SetGNSS(int Constelation)
        {
            try
            {
                switch (Constelation)
                {
                    case 0:
                        GNSS = ResHelpers.R.S("gnss.constellation.gps", "GPS");
                        MyName = ResHelpers.R.S("tab_name.gps", "GPS");
                        break;

                    case 1:
                        GNSS = ResHelpers.R.S("gnss.constellation.multi", "GNSS");
                        MyName = ResHelpers.R.S("tab_name.gnss", "GNSS");
                        break;

                    case 2:
                        GNSS = ResHelpers.R.S("gnss.constellation.multi", "GNSS");
                        MyName = ResHelpers.R.S("tab_name.gnss", "GNSS");
                        break;
                }
                if (GPSDisabled)
                {
                    BaseTabPage.Text = string.Format("{0} ({1})", MyName, ResHelpers.R.S("gnss.disabled", "Disabled"));
                }
                else
                {
                    BaseTabPage.Text = MyName;
                }
            }
            catch { }

        }

        public void SetConstellation(UserElement me, KavSet NewData, bool updateOnly)
        {
            if (NewData.TryGetValue(me.VariableNames.First(), out KavElement value))
            {
                int Constelation = 2;
                switch (value.Int32)
                {
                    case 1: //GPS
                        Constelation = 0;
                        break;
                    case 2: //GNSS
                        Constelation = 1;
                        break;
                    case 3:
                        Constelation = 2;
                        break;
                }

                string newValue = string.Format("{0}", Constelation);
                if (me.OldValue != newValue)
                {
                    SetGNSS(Constelation);
                }

                if (!updateOnly)
                {
                    me.OldValue = newValue;
                }
            }
        }

        public void SetGPSDisabled(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            if (NewData.TryGetValue(me.VariableNames.First(), out KavElement value))
            {
                try
                {
                    bool newGPSDisabled = value.Bool;
                    if (GPSDisabled != newGPSDisabled)
                    {
                        GPSDisabled = newGPSDisabled;
                        if (BaseTabPage != null)
                        {
                            if (GPSDisabled)
                            {
                                BaseTabPage.Text = string.Format("{0} ({1})", GNSS, ResHelpers.R.S("gnss.disabled", "Disabled"));
                            }
                            else
                            {
                                BaseTabPage.Text = GNSS;
                            }
                        }
                    }
                }
                catch { }
            }
        }

        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is RadioButton && ((RadioButton)sender).Checked)
            {
                switch (((RadioButton)sender).Name)
                {
                    case "rbLive":
                        panelLive.Visible = true;
                        panelStatistics.Visible = false;
                        panelLive.Invalidate();
                        break;
                    case "rbStatistics":
                        panelStatistics.Visible = true;
                        panelLive.Visible = false;
                        panelStatistics.Invalidate();
                        break;
                }
            }
        }

        public override void SetDynamicValues(KavSet NewData)
        {

            //
            // Log the gps data.
            //
            dataLogger.log(toolConfig, NewData);

            //
            // Pass it along to the sub tabs for processing.
            //
            base.SetDynamicValues(NewData);
        }

        public override void CheckFieldAvailability(bool ShowStatic)
        {
            //
            // Get handles to our existing variables for easy access.
            //
            UserElement myDynamicVariables = MyDynamicElements["SatVisibility"];

            if (toolConfig.MaximumAccess(myDynamicVariables.VariableNames) == KAV.KavElement.AccessType.None)
            {
                rbLive.Enabled = false;
                rbStatistics.Enabled = false;
            }

            //
            // Now call the base class to do the rest.
            //
            base.CheckFieldAvailability(ShowStatic);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(GpsTab));
            this.layoutTabSelect = new System.Windows.Forms.FlowLayoutPanel();
            this.rbLive = new System.Windows.Forms.RadioButton();
            this.rbStatistics = new System.Windows.Forms.RadioButton();
            this.panelControls = new System.Windows.Forms.Panel();
            this.layoutTabSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutTabSelect
            // 
            resources.ApplyResources(this.layoutTabSelect, "layoutTabSelect");
            this.layoutTabSelect.Controls.Add(this.rbLive);
            this.layoutTabSelect.Controls.Add(this.rbStatistics);
            this.layoutTabSelect.Name = "layoutTabSelect";
            // 
            // rbLive
            // 
            resources.ApplyResources(this.rbLive, "rbLive");
            this.rbLive.Name = "rbLive";
            this.rbLive.TabStop = true;
            this.rbLive.UseVisualStyleBackColor = true;
            this.rbLive.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // rbStatistics
            // 
            resources.ApplyResources(this.rbStatistics, "rbStatistics");
            this.rbStatistics.Name = "rbStatistics";
            this.rbStatistics.TabStop = true;
            this.rbStatistics.UseVisualStyleBackColor = true;
            this.rbStatistics.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // panelControls
            // 
            resources.ApplyResources(this.panelControls, "panelControls");
            this.panelControls.Name = "panelControls";
            // 
            // GpsTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.layoutTabSelect);
            this.Controls.Add(this.panelControls);
            this.Name = "GpsTab";
            this.layoutTabSelect.ResumeLayout(false);
            this.layoutTabSelect.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private FlowLayoutPanel layoutTabSelect;
        private RadioButton rbLive;
        private RadioButton rbStatistics;
        private Panel panelControls;

        #endregion
    }
}
