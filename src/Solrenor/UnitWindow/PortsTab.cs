/*
 * Builds the port settings tab of a unit window: a list of the product's port editors, optional
 * IRIG-B and DCF77 sub-tabs, and a group of clock sync options bound to configuration objects. The
 * constructor asks the product for its port editors, creates any IRIG or DCF77 sub-tabs they need,
 * and registers each sync control as a UserElement with a setter, a getter and the configuration
 * names it maps to. Setters copy polled values into the controls and getters write changed values
 * back. The holdover spinners and the inaccuracy combo share guard fields and recorded indexes so
 * that writing a control from code does not start a chain of event handlers. CanShow must run
 * before the tab is used, because it fills the port list and the IRIG tab control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solrenor.Controls;
using Solrenor.ProductCodes;
using KAV;

namespace Solrenor.UnitWindow
{
    internal class PortsTab : UserTabControl
    {
        /// <summary>
        /// Set when the configuration contains clock.frequency_reference, and used only to choose
        /// the larger maxHoldover limit.
        /// </summary>
        private bool extendedHoldover;
        /// <summary>
        /// True only when the holdover checkbox may be cleared by the user; when false, holdover is
        /// always treated as enabled.
        /// </summary>
        private bool holdoverCanBeDisabled;
        /// <summary>
        /// Upper clamp for the holdover time. Both holdover_changed and SetHoldoverTime use it, and
        /// set_holdover_value splits it into days, hours and minutes for display.
        /// </summary>
        private decimal maxHoldover; // In seconds
        /// <summary>
        /// Re-entrancy guard. While it is true, the three spinner ValueChanged handlers return at
        /// once, so code that writes the spinners does not start another round of rollover and
        /// clamping.
        /// </summary>
        private bool holdoverProcess;

        /// <summary>
        /// Threshold in nanoseconds for each entry of cbInaccuracyOptions, in the same order. Both
        /// hold 19 entries, so a combo index is used directly as an index into this array, and
        /// index 0 means the threshold is off.
        /// </summary>
        private static uint[] AccuracyToInaccuracy =
        {
            0,          // Off
            1,          // 1 ns
            10,         // 10 ns
            25,         // 25 ns
            100,        // 100 ns
            250,        // 250 ns
            1000,       // 1 us
            2500,       // 2.5 us
            10000,      // 10 us
            25000,      // 25 us
            100000,     // 100 us
            250000,     // 250 us
            1000000,    // 1 ms
            2500000,    // 2.5 ms
            10000000,   // 10 ms
            25000000,   // 25 ms
            100000000,  // 100 ms
            250000000,  // 250 ms
            1000000000  // 1 sec
        };

        /// <summary>
        /// Port editors returned by the product; each one becomes a sub-tab and may later appear in
        /// portlistBox.
        /// </summary>
        public List<UserTabControl> AllPortControls;
        /// <summary>
        /// Number of IRIG-B sub-tabs that were built, or 0 when no port uses IRIG; LinkIrig passes
        /// it to every port that uses IRIG.
        /// </summary>
        private int MaxIrig;
        /// <summary>
        /// IRIG-B sub-tabs followed by the optional DCF77 sub-tab, in creation order; CanShow turns
        /// each one into a page of tcIrig.
        /// </summary>
        private List<UserTabControl> AllIrigControls = new List<UserTabControl>();
        private KavSet MyConfig;
        /// <summary>
        /// Taken from clock.frequency_reference when that object exists; otherwise it keeps 1.
        /// </summary>
        private int oscillator = 1;

        /// <summary>
        /// Order matters here: the ports must be collected and the IRIG sub-tabs built before
        /// LinkIrig runs, and all UserElements must be registered before the base access and
        /// availability checks.
        /// </summary>
        public PortsTab(string name, KavSet config, UserTabControl.HasChanged changed) : base(config)
        {
            InitializeComponent();
            MyName = name;
            MyChangeFunct = changed;
            MyConfig = config;
            MyPrintExclude.Add("alarms.active.");
            KavElement currentObject;
            SpecificProduct product = SpecificProduct.GetProductInfo(config);
            AllPortControls = product.GetPortsEditDialogs(changed, config);
            // Finding the frequency reference object switches on the larger holdover limit.
            if (config.TryGetValue("clock.frequency_reference", out currentObject))
            {
                oscillator = currentObject.Int32;
                this.extendedHoldover = true;
            }
            // With the smaller limit, 327670 s is shown as 3 days, 19 hours and 1 minute (327670 −
            // 259200 = 68470; 68470 − 19·3600 = 70; 70 / 60 gives 1).
            this.maxHoldover = this.extendedHoldover ? 83886070 : 327670;
            // Holdover may be switched off only when the firmware version is at least this value
            // and the holdoff object is writable. Otherwise the checkbox is forced on and locked,
            // so get_holdover_value always reads the spinners.
            if (product.versions.netVersion >= 0x03137200 && config.Access("clock.sync_alarm_holdoff") == KavElement.AccessType.ReadWrite)
            {
                this.cbHoldoverEnabled.Enabled = true;
                this.holdoverCanBeDisabled = true;
            }
            else
            {
                this.holdoverCanBeDisabled = false;
                this.cbHoldoverEnabled.Checked = true;
                this.cbHoldoverEnabled.Enabled = false;
            }
            // Counts kept during the loop: numIrig decides whether IRIG sub-tabs are built at all,
            // and numPulsePort decides whether a DCF77 sub-tab is added.
            int numIrig = 0;
            int numPulsePort = 0;
            
            // Each port becomes a sub-tab. Pulse, IRIG and AM IRIG ports are also given the shared
            // tcIrig control so they can reach the IRIG pages.
            foreach (UserTabControl port in AllPortControls)
            {
                MySubTabs.Add(port);
                port.Dock = DockStyle.Fill;
                if (port.UsesIrig)
                    numIrig++;
                if (port is PulsePort)
                {
                    numPulsePort++;
                    (port as PulsePort).tcIrig = tcIrig;
                }
                var portAsIrigPort = port as IRIGPort;
                if (portAsIrigPort != null)
                    portAsIrigPort.tcIrig = tcIrig;
                var portAsAmIRigPortNoConfig = port as AMIRIGPortNoConfig;
                if (portAsAmIRigPortNoConfig != null)
                    portAsAmIRigPortNoConfig.tcIrig = tcIrig;
            }

            // More than one IRIG-using port asks for one IRIG-B tab per matching configuration
            // key; a single IRIG-using port gets exactly one tab.
            if (numIrig > 0)
            {
                MaxIrig = BuildIrigDCF77(numIrig > 1, numPulsePort > 0);
                LinkIrig();
            }
            else
            {
                MaxIrig = 0;
            }

            // Each entry links a control to its configuration object through a setter and a
            // getter. The first control listed matters: GetTestMode reads it, and
            // SetMaximumInaccuracyThreshold casts it to ComboBox.
            MyStaticElements.Add("cbAlwaysReportGood", new UserElement(SetBool, GetBool, new string[] { "clock.suppress_out_of_sync_indicators" }, cbAlwaysReportGood));
            MyStaticElements.Add("cbSuppressOutputs", new UserElement(SetBool, GetBool, new string[] { "clock.suppress_outputs_when_out_of_sync" }, cbSuppressOutputs));
            MyStaticElements.Add("cbSuppressFreeOutputs", new UserElement(SetBool, GetBool, new string[] { "clock.suppress_outputs_when_free_running" }, cbSuppressFreeOutputs));
            MyStaticElements.Add("cbForceInSync", new UserElement(SetTestMode, GetTestMode, new string[] { "clock.force_in_sync" }, cbForceInSync));
            MyStaticElements.Add("nudHoldoverTime", new UserElement(SetHoldoverTime, GetHoldoverTime, new string[] { "clock.sync_alarm_holdoff" }, this.lHoldoverDays, this.lHoldoverHours, this.lHoldoverMinutes, this.nudHoldoverDays, this.nudHoldoverHours, this.nudHoldoverMinutes));
            MyStaticElements.Add("cbHoldoverPersistent", new UserElement(SetBool, GetBool, new string[] { "clock.persistent_holdover_available" }, cbHoldoverPersistent));
            MyStaticElements.Add("cbInaccuracyOptions", new UserElement(SetMaximumInaccuracyThreshold, GetMaximumInaccuracyThreshold, new string[] { "clock.inaccuracy_threshold" }, cbInaccuracyOptions, cbInaccuracyThreshold));
            // The item order must match AccuracyToInaccuracy index for index, because both the
            // setter and the getter convert between them by position.
            var comboItemsList = this.cbInaccuracyOptions.Items;
            comboItemsList.AddRange(new object[]
            {
                "Off",
                "1 nS",
                "10 nS",
                "25 nS",
                "100 nS",
                "250 nS",
                "1 uS",
                "2.5 uS",
                "10 uS",
                "25 uS",
                "100 uS",
                "250 uS",
                "1 mS",
                "2.5 mS",
                "10 mS",
                "25 mS",
                "100 mS",
                "250 mS",
                "1 " + ResHelpers.R.S("config_translator.unit.second", "second")
            });

            // Gathers the PSU current object names of all pulse ports. A polled element is
            // registered only when at least one exists, and SetCurrent routes each value back to
            // the port by name.
            List<string> currentPSUObjects = new List<string>();
            foreach (var pulsePortControl in AllPortControls.OfType<PulsePort>())
            {
                var psuObject = pulsePortControl.PSUCurrentObject;
                if (psuObject != null)
                    currentPSUObjects.Add(psuObject);
            }

            if (currentPSUObjects.Count > 0)
                MyDynamicElements.Add("lCurrent", new UserElement(SetCurrent, UserElement.pollSpeed.Fast, currentPSUObjects.ToArray(), null));

            SetAccessRights();
            CheckFieldAvailability(false);
        }

        /// <summary>
        /// Adds output.suppressible.1 to output.suppressible.7, then the serial and AM IRIG
        /// suppressible objects, to the objects the base class prints.
        /// </summary>
        public override List<string> GetPrintObjects()
        {
            var result = base.GetPrintObjects();
            for (int outId = 1; outId < 8; ++outId)
            {
                result.Add(string.Format("output.suppressible.{0}", outId));
            }
            result.Add("serial.suppressible.1");
            result.Add("output.amirig.suppressible");
            return result;
        }

        /// <summary>
        /// For printing, derives clock.outputs_report_the_true_sync_state as the negation of
        /// clock.suppress_out_of_sync_indicators, but only when that object is available.
        /// </summary>
        public override void GetAdditionalPrintConfig(KavSet config)
        {
            if (config.Access("clock.suppress_out_of_sync_indicators") != KavElement.AccessType.Unavailable)
                config.Set("clock.outputs_report_the_true_sync_state", !config.Get("clock.suppress_out_of_sync_indicators").Bool);
            base.GetAdditionalPrintConfig(config);
        }

        /// <summary>
        /// Sets the current value displayed by any active PSU PulsePort indicators.
        /// </summary>
        /// <param name="me">The <see cref="UserElement"/> that contains the PSU current values.</param>
        /// <param name="newData">The <see cref="KavSet"/> that contains the polled values.</param>
        /// <param name="updateOnly">If true, updates the UI instead of setting the internal "OldValue" of the <see cref="UserElement"/>.</param>
        private void SetCurrent(UserElement me, KavSet newData, bool updateOnly)
        {
            // Values missing from the poll are skipped. A value that is present goes to every
            // pulse port whose PSU current object has the same full name, so two ports sharing a
            // name both receive it.
            foreach (string variableName in me.VariableNames)
            {
                KavElement value;
                if (newData.TryGetValue(variableName, out value))
                {
                    Comms.ObjectName name = new Comms.ObjectName(variableName);
                    foreach (var pulsePort in AllPortControls)
                    {
                        if (pulsePort is PulsePort && (pulsePort as PulsePort).PSUCurrentObject == name.Full)
                            (pulsePort as PulsePort).SetCurrent(value.UInt32);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the boolean into cbSuppressOutputs and reports it through MyChangeFunct. OldValue
        /// is updated only when UpdateOnly is false, and any exception is swallowed.
        /// </summary>
        private void SetSuppressOutputs(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement element;
            if (NewData.TryGetValue(me.VariableNames.First(), out element))
            {
                try
                {
                    bool value = element.Bool;
                    if (!UpdateOnly)
                        me.OldValue = value.ToString();
                    cbSuppressOutputs.Checked = value;
                    MyChangeFunct(me.GetVariableNames, me.OldValue, cbSuppressOutputs.Checked.ToString());
                }
                catch { }
            }
        }

        /// <summary>
        /// Same pattern as SetSuppressOutputs, applied to cbSuppressFreeOutputs.
        /// </summary>
        private void SetSuppressFreeOutputs(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement element;
            if (NewData.TryGetValue(me.VariableNames.First(), out element))
            {
                try
                {
                    bool value = element.Bool;
                    if (!UpdateOnly)
                        me.OldValue = value.ToString();
                    cbSuppressFreeOutputs.Checked = value;
                    MyChangeFunct(me.GetVariableNames, me.OldValue, cbSuppressFreeOutputs.Checked.ToString());
                }
                catch { }
            }
        }

        /// <summary>
        /// Maps a threshold in nanoseconds to the first combo entry whose value is at least as
        /// large. For example, 30 selects index 4 (100 ns) and 0 selects index 0 (Off). A value
        /// above 1000000000 matches no entry and leaves the selection unchanged.
        /// </summary>
        private void SetMaximumInaccuracyThreshold(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement element;
            if (NewData.TryGetValue(me.VariableNames.First(), out element))
            {
                if (!UpdateOnly)
                    me.OldValue = element.UInt32.ToString();
                // Clearing the checkbox here raises cbInaccuracyThreshold_CheckedChanged, which
                // records the current index and reports 0.
                if (element.UInt32.ToString() == "0")
                {
                    // Inaccuracy threashold for sync alarm is disable.
                    this.cbInaccuracyThreshold.Checked = false;
                    this.cbInaccuracyOptions.Enabled = false;
                }
                else
                {
                    this.cbInaccuracyThreshold.Checked = true;
                }
                // Search the inaccuracy value for a matching combobox index value
                for (int i = 0; i < AccuracyToInaccuracy.Length; i++)
                {
                    if (element.UInt32 <= AccuracyToInaccuracy[i])
                    {
                        (me.Controls.First() as ComboBox).SelectedIndex = i;
                        if (i > 0)
                            this.cbInaccuracyThreshold.Checked = true;
                        break;
                    }
                }
                MyChangeFunct(me.GetVariableNames, me.OldValue, element.UInt32.ToString());
            }
        }

        /// <summary>
        /// Copies the force-in-sync value into cbForceInSync. Its CheckedChanged handler then
        /// enables or disables all the other sync options.
        /// </summary>
        private void SetTestMode(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement element;
            if (NewData.TryGetValue(me.VariableNames.First(), out element))
            {
                try
                {
                    bool value = element.Bool;
                    if (!UpdateOnly)
                        me.OldValue = value.ToString();
                    cbForceInSync.Checked = value;
                    MyChangeFunct(me.GetVariableNames, me.OldValue, cbForceInSync.Checked.ToString());
                }
                catch { }
            }
        }

        /// <summary>
        /// Sends 0 when the threshold box is cleared or no valid combo entry is selected; otherwise
        /// it sends the nanosecond value of the selected entry.
        /// </summary>
        private void GetMaximumInaccuracyThreshold(UserElement me, KavSet data, bool FetchAll)
        {
            uint value = 0;

            if (this.cbInaccuracyThreshold.Checked && this.cbInaccuracyOptions.SelectedIndex > -1 &&
                this.cbInaccuracyOptions.SelectedIndex < AccuracyToInaccuracy.Length)
            {
                value = AccuracyToInaccuracy[this.cbInaccuracyOptions.SelectedIndex];
            }

            // Keeps the enable box in step with the value sent. Setting Checked here can raise
            // cbInaccuracyThreshold_CheckedChanged.
            if (value > 0)
            {
                this.cbInaccuracyThreshold.Checked = true;
            }
            else
            {
                this.cbInaccuracyThreshold.Checked = false;
            }

            // Without FetchAll, a value is written only when the element has a stored OldValue and
            // the new value differs from it.
            if (FetchAll || (me.OldValue != null && value.ToString() != me.OldValue))
            {
                data.Set(me.VariableNames.First(), value);
            }
        }

        /// <summary>
        /// Reads the element's first control, whose exact type must be CheckBox or RadioButton; any
        /// other type, including a subclass, yields false.
        /// </summary>
        internal virtual void GetTestMode(UserElement me, KavSet data, bool FetchAll)
        {
            bool value = false;

            if (me.Controls.First().GetType() == typeof(CheckBox))
            {
                value = (me.Controls.First() as CheckBox).Checked;
            }
            else if (me.Controls.First().GetType() == typeof(RadioButton))
            {
                value = (me.Controls.First() as RadioButton).Checked;
            }

            if (FetchAll || (me.OldValue != null && me.OldValue != value.ToString()))
            {
                data.Set(me.VariableNames.First(), value);
            }
        }

        /// <summary>
        /// Passes the help text on to every sub-tab as well as to this tab's own controls.
        /// </summary>
        public override void SetToolTipHelp(System.Collections.IEnumerable top, string tabname, ValvaVia.HelpDictionary.HelpAccessor help)
        {
            base.SetToolTipHelp(top, tabname, help);
            foreach (var port in MySubTabs)
            {
                port.SetToolTipHelp(port.Controls, tabname, help);
            }
        }

        /// <summary>
        /// Gives every IRIG-using port the IRIG-B tab count. Each IRIG-B sub-tab receives the list
        /// of the ports' MyLastIrigDigit handlers; DCF77 sub-tabs are not given the list.
        /// </summary>
        private void LinkIrig()
        {
            List<EventHandler> irigDigit = new List<EventHandler>();
            foreach (var port in AllPortControls)
            {
                if (port.UsesIrig)
                {
                    irigDigit.Add(port.MyLastIrigDigit);
                    port.MaxIRIG = MaxIrig;
                }
            }
            foreach (var irig in AllIrigControls)
            {
                if (irig is IRIGB_SubTab)
                    (irig as IRIGB_SubTab).SetCallBack(irigDigit);
            }
        }

        /// <summary>
        /// Builds the IRIG-B sub-tabs and, when hasDCF77 is set, one DCF77 sub-tab, then returns
        /// the IRIG-B count. With two matching keys it builds "IRIG-B (A)" with index 1 and "IRIG-B
        /// (B)" with index 2; a single tab gets no suffix and index 0. If multiIrig is set and no
        /// key matches, no IRIG-B tab is built and 0 is returned.
        /// </summary>
        private int BuildIrigDCF77(bool multiIrig, bool hasDCF77)
        {
            int irigCount = toolConfig.Count(x => x.Key.StartsWith("output.irig.binary_seconds"));
            if (!multiIrig)
                irigCount = 1;

            for (int x = 0; x < irigCount; ++x)
            {
                string name = ResHelpers.R.S("ports_tab.sub_window_heading.irig_b", "IRIG-B");
                if (irigCount > 1)
                    name += string.Format(" ({0})", (char)(65 + x));
                IRIGB_SubTab newObject = new IRIGB_SubTab(name, irigCount > 1 ? x + 1 : 0, toolConfig, MyChangeFunct);
                AllIrigControls.Add(newObject);
                (newObject).Dock = DockStyle.Fill;
                MySubTabs.Add(AllIrigControls.Last());
                
            }
            if (hasDCF77)
            {
                DCF77_SubTab newObject = new DCF77_SubTab(ResHelpers.R.S("ports_tab.sub_window_heading.dcf77", "DCF77"), toolConfig, MyChangeFunct);
                AllIrigControls.Add(newObject);
                (newObject).Dock = DockStyle.Fill;
                MySubTabs.Add(AllIrigControls.Last());
            }

            return irigCount;
        }

        /// <summary>
        /// Fills the IRIG tab control and the port list with the sub-tabs that report they can
        /// show, and returns whether at least one of them counted. Layout is suspended so that all
        /// the additions cause a single layout pass.
        /// </summary>
        public override bool CanShow()
        {
            Rectangle size = tcIrig.DisplayRectangle;
            bool atLeastOne = false;
            
            this.SuspendLayout();
            tcIrig.SuspendLayout();

            foreach (var irigPort in this.AllIrigControls)
            {
                if (irigPort.CanShow())
                {
                    atLeastOne = true;
                    TabPage page = new TabPage(irigPort.PanelName);
                    page.Tag = irigPort;
                    // Each page is sized to the tab control's display area before the sub-tab is
                    // added to it.
                    irigPort.Size = new Size(size.Width, size.Height);
                    page.Controls.Add(irigPort);
                    tcIrig.Controls.Add(page);
                }
            }
            foreach (var port in AllPortControls)
            {
                if (port.CanShow())
                {
                    if (!((port is AlarmOutputPort) && (port is AlarmNoConfigPort)))
                        atLeastOne = true;
                    portlistBox.BeginUpdate();
                    portlistBox.FormattingEnabled = false;
                    portlistBox.Items.Add(port);
                    portlistBox.EndUpdate();
                    // Lets the port ask this tab to redraw its list entry after the port's
                    // settings change.
                    port.SetCallbackParentWindow(this.ListItemsRefresh);
                }
            }
            // With no IRIG pages, the tab control is hidden and the sync group box is stretched to
            // the same top and height as the I/O ports group.
            if (tcIrig.Controls.Count == 0)
            {
                this.tcIrig.Visible = false;
                this.gbSync.Top = this.gbIoPorts.Top;
                this.gbSync.Height = this.gbIoPorts.Height;
            }

            tcIrig.ResumeLayout();
            this.ResumeLayout();

            return atLeastOne;
        }

        /// <summary>
        /// Set while ListItemsRefresh rewrites list items, so that portlistBox_SelectedIndexChanged
        /// does not rebuild the port panel in the middle of a refresh.
        /// </summary>
        private bool ignoreListChange = false;
        
        /// <summary>
        /// Expects control to be an item of portlistBox. Suppressible outputs that share its
        /// PortIndex are first given its SuppressionMode, and then its own list entry is redrawn.
        /// </summary>
        public void ListItemsRefresh(UserTabControl control)
        {
            ignoreListChange = true;

            //signal an index change for all SuppressibleOutput objects (if the control was one of those items).
            //This forces the other Suppressible outputs in the field to update their selected values to match.
            if (control is SuppressibleOutput)
            {
                var outputControl = control as SuppressibleOutput;
                var suppressibleOutputsInTheList = portlistBox.Items.OfType<SuppressibleOutput>().ToList();
                foreach (var suppressibleOutput in suppressibleOutputsInTheList)
                {
                    if (suppressibleOutput != outputControl && suppressibleOutput.PortIndex == outputControl.PortIndex)
                    {
                        suppressibleOutput.SuppressionMode = outputControl.SuppressionMode;
                    }
                }
            }

            //Reassigning the item to itself makes the listbox refresh the displayed text without changing the selection.
            var itemIndex = portlistBox.Items.IndexOf(control);
            portlistBox.Items[itemIndex] = portlistBox.Items[itemIndex];

            ignoreListChange = false;
        }

        private void cbPortSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox port = (ComboBox)sender;
            pPortContainer.Controls.Clear();
            ComboboxItem item = (ComboboxItem)port.SelectedItem;
        }

        private void cbCheckedChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);
        }

        /// <summary>
        /// Shows the selected port alone in pPortContainer, filling the panel. Pulse ports also
        /// redraw their display of the shared global settings.
        /// </summary>
        private void portlistBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreListChange)
                return;
            this.SuspendLayout();
            pPortContainer.SuspendLayout();
            layoutBottom.SuspendLayout();
            pPortContainer.Controls.Clear();
            UserTabControl port = (UserTabControl)portlistBox.SelectedItem;
            if (port != null)
            {
                pPortContainer.Controls.Add(port);
                port.Dock = DockStyle.Fill;
                if (port is PulsePort)
                    (port as PulsePort).refreshGlobalSettingsDisplay();
            }
            layoutBottom.ResumeLayout();
            pPortContainer.ResumeLayout();
            this.ResumeLayout();
        }

        /// <summary>
        /// Reads the element's second control, unlike GetTestMode, which reads the first; the
        /// CheckBox or RadioButton type must match exactly.
        /// </summary>
        public void GetSyncOverride(UserElement me, KavSet data, bool FetchAll)
        {
            bool value = false;

            if (me.Controls[1].GetType() == typeof(CheckBox))
            {
                value = (me.Controls[1] as CheckBox).Checked;
            }
            else if (me.Controls[1].GetType() == typeof(RadioButton))
            {
                value = (me.Controls[1] as RadioButton).Checked;
            }

            if (FetchAll || (me.OldValue != null && me.OldValue != value.ToString()))
            {
                data.Set(me.VariableNames.First(), value);
            }
        }

        internal override void nudValueChanged(object sender, EventArgs e)
        {
            base.nudValueChanged(sender, e);
        }

        /// <summary>
        /// Returns the holdover value represented by the individual holdover controls.
        /// </summary>
        /// <returns>The holdover value in seconds.</returns>
        private decimal get_holdover_value()
        {
            if (this.cbHoldoverEnabled.Checked)
            {
                decimal days = this.nudHoldoverDays.Value;
                decimal hours = this.nudHoldoverHours.Value;
                decimal minutes = this.nudHoldoverMinutes.Value;

                return (decimal)(minutes * 60 + hours * 3600 + days * 86400);
            }
            else return (decimal)0;
        }

        /// <summary>
        /// Called when the holdover value is changed from the GUI.
        /// </summary>
        private void holdover_changed()
        {
            decimal seconds = (decimal)0;

            // get initial holdover in seconds
            if (this.cbHoldoverEnabled.Checked || !this.holdoverCanBeDisabled)
            {
                seconds = this.get_holdover_value();

                // Keep in bounds
                if (seconds > this.maxHoldover)
                {
                    bool previousProcess = this.holdoverProcess;
                    this.holdoverProcess = true;
                    seconds = this.maxHoldover;
                    this.set_holdover_value(seconds);
                    this.holdoverProcess = previousProcess;
                }
                else if (seconds < (decimal)60)
                {
                    bool previousProcess = this.holdoverProcess;
                    this.holdoverProcess = true;
                    seconds = 60;
                    this.set_holdover_value(seconds);
                    this.holdoverProcess = previousProcess;
                }
            }

            // Mark as changed
            UserElement element;
            // If no OldValue is stored yet, the current value is taken as the baseline, so the
            // report passes equal old and new values.
            if (this.MyStaticElements.TryGetValue("nudHoldoverTime", out element))
            {
                if (element.OldValue == null)
                    element.OldValue = seconds.ToString();
                this.MyChangeFunct(element.GetVariableNames, element.OldValue, seconds.ToString());
            }
        }

        /// <summary>
        /// Sets the GUI holdover controls to represent the given holdover value.
        /// </summary>
        /// <param name="seconds">The holdover value in seconds.</param>
        private void set_holdover_value(decimal seconds)
        {
            decimal totalSeconds = seconds;
            decimal days = Math.Floor(seconds / 86400);
            seconds -= days * 86400;
            decimal hours = Math.Floor(seconds / 3600);
            seconds -= hours * 3600;
            decimal minutes = Math.Floor(seconds / 60);
            this.nudHoldoverDays.Value = days;
            this.nudHoldoverHours.Value = hours;
            this.nudHoldoverMinutes.Value = minutes;
            // A total of 0 clears the holdover checkbox. When the checkbox state does not change,
            // the handler is called directly, so control enabling and holdover_changed still run
            // once.
            bool enable = totalSeconds != 0;
            if (enable != this.cbHoldoverEnabled.Checked)
            {
                this.cbHoldoverEnabled.Checked = enable;
            }
            else this.cbHoldoverEnabled_CheckedChanged(this.cbHoldoverEnabled, new EventArgs());
        }

        /// <summary>
        /// The minutes spinner goes up to 60. Reaching 60 rolls over into one more hour and sets
        /// the minutes back to 0, and the guard keeps the hours spinner's own handler out while it
        /// is written.
        /// </summary>
        private void nudHoldoverMinutes_ValueChanged(object sender, EventArgs e)
        {
            if (this.holdoverProcess)
                return;
            this.holdoverProcess = true;
            decimal value = this.nudHoldoverMinutes.Value;

            // If it's too big, convert to hours
            decimal overflow = Math.Floor(value / 60);
            if (overflow > 0)
            {
                this.nudHoldoverHours.Value += overflow;
                value -= overflow * 60;
                this.nudHoldoverMinutes.Value = value;
            }
            this.holdover_changed();
            this.holdoverProcess = false;
        }

        /// <summary>
        /// The hours spinner goes up to 25. Reaching 24 adds one day and sets the hours back to 0.
        /// </summary>
        private void nudHoldoverHours_ValueChanged(object sender, EventArgs e)
        {
            if (this.holdoverProcess)
                return;
            this.holdoverProcess = true;
            decimal value = this.nudHoldoverHours.Value;

            // If it's too big, convert to days
            decimal overflow = Math.Floor(value / 24);
            if (overflow > 0)
            {
                this.nudHoldoverDays.Value += overflow;
                value -= overflow * 24;
                this.nudHoldoverHours.Value = value;
            }
            this.holdover_changed();
            this.holdoverProcess = false;
        }

        private void nudHoldoverDays_ValueChanged(object sender, EventArgs e)
        {
            if (this.holdoverProcess)
                return;
            this.holdoverProcess = true;
            decimal value = this.nudHoldoverDays.Value;

            // Handle it being too big by going to the maximum
            this.holdover_changed();
            this.holdoverProcess = false;
        }

        /// <summary>
        /// Clamps an incoming value to between 0 and maxHoldover. A clamped value also sets
        /// UpdateOnly, so OldValue keeps the device's earlier value while the clamped value is
        /// reported as the new one. The spinner handlers are held off while the spinners are
        /// written, and any exception is swallowed.
        /// </summary>
        public void SetHoldoverTime(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement element;
            if (NewData.TryGetValue(me.VariableNames.First(), out element))
            {
                try
                {
                    decimal Value = element.Decimal;

                    if (Value < 0)
                    {
                        UpdateOnly = true;
                        Value = 0;
                    }

                    if (Value > this.maxHoldover)
                    {
                        UpdateOnly = true;
                        Value = this.maxHoldover;
                    }

                    if (!UpdateOnly)
                        me.OldValue = Value.ToString();
                    this.holdoverProcess = true;
                    this.set_holdover_value(Value);
                    this.holdoverProcess = false;
                    MyChangeFunct(me.GetVariableNames, me.OldValue, Value.ToString());
                }
                catch { }
            }
        }

        /// <summary>
        /// The decimal seconds total is cast to UInt32; this is the same value that
        /// get_holdover_value returns.
        /// </summary>
        public void GetHoldoverTime(UserElement me, KavSet data, bool FetchAll)
        {
            var value = this.get_holdover_value();
            if (FetchAll || (me.OldValue != null && me.OldValue != value.ToString()))
            {
                data.Set(me.VariableNames.First(), (UInt32)value); //Validator rejects UInt64 type of value
            }
        }

        /// <summary>
        /// Blocks decimal points and minus signs, so only whole, non-negative numbers can be typed
        /// into the holdover spinners.
        /// </summary>
        private void nudHoldoverTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.' || e.KeyChar == '-')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The holdover spinners and labels are enabled only while holdover is on and force-in-sync
        /// is both cleared and enabled. The value is then clamped and reported again through
        /// holdover_changed.
        /// </summary>
        private void cbHoldoverEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbHoldoverEnabled.Checked || !this.holdoverCanBeDisabled)
            {
                bool enable = !this.cbForceInSync.Checked && this.cbForceInSync.Enabled;
                this.lHoldoverDays.Enabled = enable;
                this.lHoldoverHours.Enabled = enable;
                this.lHoldoverMinutes.Enabled = enable;
                this.nudHoldoverDays.Enabled = enable;
                this.nudHoldoverHours.Enabled = enable;
                this.nudHoldoverMinutes.Enabled = enable;
            }
            else
            {
                this.lHoldoverDays.Enabled = false;
                this.lHoldoverHours.Enabled = false;
                this.lHoldoverMinutes.Enabled = false;
                this.nudHoldoverDays.Enabled = false;
                this.nudHoldoverHours.Enabled = false;
                this.nudHoldoverMinutes.Enabled = false;
            }
           
            holdover_changed();
        }

        /// <summary>
        /// Index 6 is the 1 uS entry, which is used again whenever the recorded index is 0.
        /// </summary>
        int recordedInaccuracyThresholdIndex = 6; //Stores the last combobox selected index of the inaccuracyThreashold without turning off the threshold.

        /// <summary>
        /// Choosing an entry records its index and keeps the threshold checkbox in step. Choosing
        /// Off clears the checkbox, whose handler then records index 0 and reports 0.
        /// </summary>
        private void cbInaccuracyOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            var me = MyStaticElements["cbInaccuracyOptions"];
            uint value = 0;
            ComboBox cb = sender as ComboBox;

            if (cb == null)
                return;

            if (cb.SelectedIndex > -1 && cb.SelectedIndex < AccuracyToInaccuracy.Length)
            {
                value = AccuracyToInaccuracy[cb.SelectedIndex];
            }

            recordedInaccuracyThresholdIndex = cb.SelectedIndex;

            this.cbInaccuracyThreshold.Checked = value != 0;

            MyChangeFunct(me.GetVariableNames, me.OldValue, value.ToString());
        }

        /// <summary>
        /// Turning the threshold on restores the last index, using index 6 in place of Off. If the
        /// combo already shows that index, setting SelectedIndex raises no event, so the selection
        /// handler is called directly. The combo's Enabled state follows the checkbox, so it stays
        /// disabled while force-in-sync has the checkbox disabled.
        /// </summary>
        private void cbInaccuracyThreshold_CheckedChanged(object sender, EventArgs e)
        {
            var me = MyStaticElements["cbInaccuracyOptions"];
            uint value = 0;

            if (this.cbInaccuracyThreshold.Checked)
            {
                if (recordedInaccuracyThresholdIndex == 0)
                    recordedInaccuracyThresholdIndex = 6;
                if (cbInaccuracyOptions.SelectedIndex == recordedInaccuracyThresholdIndex)
                    cbInaccuracyOptions_SelectedIndexChanged(cbInaccuracyOptions, e);
                this.cbInaccuracyOptions.SelectedIndex = recordedInaccuracyThresholdIndex;
                this.cbInaccuracyOptions.Enabled = this.cbInaccuracyThreshold.Enabled;
                value = AccuracyToInaccuracy[this.cbInaccuracyOptions.SelectedIndex];
                MyChangeFunct(me.GetVariableNames, me.OldValue, value.ToString());
            }
            else
            {
                this.cbInaccuracyOptions.Enabled = false;
                recordedInaccuracyThresholdIndex = this.cbInaccuracyOptions.SelectedIndex;
                MyChangeFunct(me.GetVariableNames, me.OldValue, 0.ToString());
            }
        }

        /// <summary>
        /// Forcing sync disables every other sync option. The holdover checkbox also needs
        /// holdoverCanBeDisabled, and the holdover spinners and labels also need the holdover
        /// checkbox to be checked.
        /// </summary>
        private void cbForceInSync_CheckedChanged(object sender, EventArgs e)
        {
            this.cbCheckedChanged(sender, e);

            var goodOutOfSync = !this.cbForceInSync.Checked && this.cbForceInSync.Enabled;

            this.cbAlwaysReportGood.Enabled = goodOutOfSync;
            this.cbSuppressOutputs.Enabled = goodOutOfSync;
            this.cbSuppressFreeOutputs.Enabled = goodOutOfSync;
            this.cbHoldoverPersistent.Enabled = goodOutOfSync;
            this.cbInaccuracyThreshold.Enabled = goodOutOfSync;
            this.cbInaccuracyOptions.Enabled = goodOutOfSync;
            this.cbHoldoverEnabled.Enabled = goodOutOfSync && this.holdoverCanBeDisabled;
            this.lHoldoverDays.Enabled = goodOutOfSync && this.cbHoldoverEnabled.Checked;
            this.lHoldoverHours.Enabled = goodOutOfSync && this.cbHoldoverEnabled.Checked;
            this.lHoldoverMinutes.Enabled = goodOutOfSync && this.cbHoldoverEnabled.Checked;
            this.nudHoldoverDays.Enabled = goodOutOfSync && this.cbHoldoverEnabled.Checked;
            this.nudHoldoverHours.Enabled = goodOutOfSync && this.cbHoldoverEnabled.Checked;
            this.nudHoldoverMinutes.Enabled = goodOutOfSync && this.cbHoldoverEnabled.Checked;
        }

        /// <summary>
        /// Stays null unless something assigns it; Dispose releases it only when it is set.
        /// </summary>
        private IContainer components = null;
        private Panel pPortContainer;
        private GroupBox gbSync;
        private CheckBox cbForceInSync;
        private CheckBox cbHoldoverPersistent;
        private CheckBox cbSuppressFreeOutputs;
        private TabControl tcIrig;
        private ListBox portlistBox;
        private GroupBox gbIoPorts;
        private Label lHoldoverMinutes;
        private TableLayoutPanel tableLayoutHoldover;
        private Label lHoldoverHours;
        private Label lHoldoverDays;
        private TableLayoutPanel layoutPorts;
        private TableLayoutPanel layoutTop;
        private TableLayoutPanel layoutBottom;
        private TableLayoutPanel layoutSyncOptions;
        private CustomNumericUpDown nudHoldoverDays;
        private CustomNumericUpDown nudHoldoverMinutes;
        private CustomNumericUpDown nudHoldoverHours;
        private ComboBox cbInaccuracyOptions;
        private CheckBox cbHoldoverEnabled;
        private CheckBox cbInaccuracyThreshold;
        private CheckBox cbSuppressOutputs;
        private CheckBox cbAlwaysReportGood;

        /// <summary>
        /// Releases components only on an explicit dispose, then lets the base class dispose the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Spinner maximums of 60 minutes and 25 hours let the ValueChanged handlers roll 60
        /// minutes into an hour and 24 hours into a day. Each ValueChanged handler is attached
        /// after the spinner's starting Value is set, so setting the defaults runs no handler.
        /// </summary>
        private void InitializeComponent()
        {
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(PortsTab));
            this.layoutPorts = new TableLayoutPanel();
            this.layoutTop = new TableLayoutPanel();
            this.gbSync = new GroupBox();
            this.layoutSyncOptions = new TableLayoutPanel();
            this.tableLayoutHoldover = new TableLayoutPanel();
            this.lHoldoverDays = new Label();
            this.lHoldoverHours = new Label();
            this.lHoldoverMinutes = new Label();
            this.nudHoldoverDays = new CustomNumericUpDown();
            this.nudHoldoverMinutes = new CustomNumericUpDown();
            this.nudHoldoverHours = new CustomNumericUpDown();
            this.cbSuppressFreeOutputs = new CheckBox();
            this.cbForceInSync = new CheckBox();
            this.cbInaccuracyOptions = new ComboBox();
            this.cbHoldoverEnabled = new CheckBox();
            this.cbSuppressOutputs = new CheckBox();
            this.cbAlwaysReportGood = new CheckBox();
            this.cbHoldoverPersistent = new CheckBox();
            this.cbInaccuracyThreshold = new CheckBox();
            this.gbIoPorts = new GroupBox();
            this.portlistBox = new ListBox();
            this.layoutBottom = new TableLayoutPanel();
            this.pPortContainer = new Panel();
            this.tcIrig = new TabControl();
            this.layoutPorts.SuspendLayout();
            this.layoutTop.SuspendLayout();
            this.gbSync.SuspendLayout();
            this.layoutSyncOptions.SuspendLayout();
            this.tableLayoutHoldover.SuspendLayout();
            ((ISupportInitialize)(this.nudHoldoverDays)).BeginInit();
            ((ISupportInitialize)(this.nudHoldoverMinutes)).BeginInit();
            ((ISupportInitialize)(this.nudHoldoverHours)).BeginInit();
            this.gbIoPorts.SuspendLayout();
            this.layoutBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutPorts
            // 
            resources.ApplyResources(this.layoutPorts, "layoutPorts");
            this.layoutPorts.Controls.Add(this.layoutTop, 0, 0);
            this.layoutPorts.Controls.Add(this.layoutBottom, 0, 1);
            this.layoutPorts.Name = "layoutPorts";
            // 
            // layoutTop
            // 
            resources.ApplyResources(this.layoutTop, "layoutTop");
            this.layoutTop.Controls.Add(this.gbSync, 1, 0);
            this.layoutTop.Controls.Add(this.gbIoPorts, 0, 0);
            this.layoutTop.Name = "layoutTop";
            // 
            // gbSync
            // 
            resources.ApplyResources(this.gbSync, "gbSync");
            this.gbSync.Controls.Add(this.layoutSyncOptions);
            this.gbSync.Name = "gbSync";
            this.gbSync.TabStop = false;
            // 
            // layoutSyncOptions
            // 
            resources.ApplyResources(this.layoutSyncOptions, "layoutSyncOptions");
            this.layoutSyncOptions.Controls.Add(this.tableLayoutHoldover, 2, 4);
            this.layoutSyncOptions.Controls.Add(this.cbSuppressFreeOutputs, 1, 2);
            this.layoutSyncOptions.Controls.Add(this.cbForceInSync, 1, 8);
            this.layoutSyncOptions.Controls.Add(this.cbInaccuracyOptions, 2, 6);
            this.layoutSyncOptions.Controls.Add(this.cbHoldoverEnabled, 1, 3);
            this.layoutSyncOptions.Controls.Add(this.cbSuppressOutputs, 1, 1);
            this.layoutSyncOptions.Controls.Add(this.cbAlwaysReportGood, 1, 0);
            this.layoutSyncOptions.Controls.Add(this.cbHoldoverPersistent, 1, 7);
            this.layoutSyncOptions.Controls.Add(this.cbInaccuracyThreshold, 1, 5);
            this.layoutSyncOptions.Name = "layoutSyncOptions";
            // 
            // tableLayoutHoldover
            // 
            resources.ApplyResources(this.tableLayoutHoldover, "tableLayoutHoldover");
            this.tableLayoutHoldover.Controls.Add(this.lHoldoverDays, 0, 0);
            this.tableLayoutHoldover.Controls.Add(this.lHoldoverHours, 2, 0);
            this.tableLayoutHoldover.Controls.Add(this.lHoldoverMinutes, 4, 0);
            this.tableLayoutHoldover.Controls.Add(this.nudHoldoverDays, 1, 1);
            this.tableLayoutHoldover.Controls.Add(this.nudHoldoverMinutes, 5, 1);
            this.tableLayoutHoldover.Controls.Add(this.nudHoldoverHours, 3, 1);
            this.tableLayoutHoldover.Name = "tableLayoutHoldover";
            // 
            // lHoldoverDays
            // 
            resources.ApplyResources(this.lHoldoverDays, "lHoldoverDays");
            this.tableLayoutHoldover.SetColumnSpan(this.lHoldoverDays, 2);
            this.lHoldoverDays.Name = "lHoldoverDays";
            // 
            // lHoldoverHours
            // 
            resources.ApplyResources(this.lHoldoverHours, "lHoldoverHours");
            this.tableLayoutHoldover.SetColumnSpan(this.lHoldoverHours, 2);
            this.lHoldoverHours.Name = "lHoldoverHours";
            // 
            // lHoldoverMinutes
            // 
            resources.ApplyResources(this.lHoldoverMinutes, "lHoldoverMinutes");
            this.tableLayoutHoldover.SetColumnSpan(this.lHoldoverMinutes, 2);
            this.lHoldoverMinutes.Name = "lHoldoverMinutes";
            // 
            // nudHoldoverDays
            // 
            resources.ApplyResources(this.nudHoldoverDays, "nudHoldoverDays");
            this.nudHoldoverDays.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.nudHoldoverDays.Name = "nudHoldoverDays";
            this.nudHoldoverDays.Value = new decimal(new int[] { 60, 0, 0, 0 });
            this.nudHoldoverDays.ValueChanged += new EventHandler(this.nudHoldoverDays_ValueChanged);
            this.nudHoldoverDays.KeyPress += new KeyPressEventHandler(this.nudHoldoverTime_KeyPress);
            // 
            // nudHoldoverMinutes
            // 
            resources.ApplyResources(this.nudHoldoverMinutes, "nudHoldoverMinutes");
            this.nudHoldoverMinutes.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.nudHoldoverMinutes.Name = "nudHoldoverMinutes";
            this.nudHoldoverMinutes.Value = new decimal(new int[] { 60, 0, 0, 0 });
            this.nudHoldoverMinutes.ValueChanged += new EventHandler(this.nudHoldoverMinutes_ValueChanged);
            this.nudHoldoverMinutes.KeyPress += new KeyPressEventHandler(this.nudHoldoverTime_KeyPress);
            // 
            // nudHoldoverHours
            // 
            resources.ApplyResources(this.nudHoldoverHours, "nudHoldoverHours");
            this.nudHoldoverHours.Maximum = new decimal(new int[] { 25, 0, 0, 0 });
            this.nudHoldoverHours.Name = "nudHoldoverHours";
            this.nudHoldoverHours.Value = new decimal(new int[] { 25, 0, 0, 0 });
            this.nudHoldoverHours.ValueChanged += new EventHandler(this.nudHoldoverHours_ValueChanged);
            this.nudHoldoverHours.KeyPress += new KeyPressEventHandler(this.nudHoldoverTime_KeyPress);
            // 
            // cbSuppressFreeOutputs
            // 
            resources.ApplyResources(this.cbSuppressFreeOutputs, "cbSuppressFreeOutputs");
            this.layoutSyncOptions.SetColumnSpan(this.cbSuppressFreeOutputs, 2);
            this.cbSuppressFreeOutputs.Name = "cbSuppressFreeOutputs";
            this.cbSuppressFreeOutputs.UseVisualStyleBackColor = true;
            this.cbSuppressFreeOutputs.CheckedChanged += new EventHandler(this.cbCheckedChanged);
            // 
            // cbForceInSync
            // 
            resources.ApplyResources(this.cbForceInSync, "cbForceInSync");
            this.layoutSyncOptions.SetColumnSpan(this.cbForceInSync, 2);
            this.cbForceInSync.Name = "cbForceInSync";
            this.cbForceInSync.UseVisualStyleBackColor = true;
            this.cbForceInSync.CheckedChanged += new EventHandler(this.cbForceInSync_CheckedChanged);
            // 
            // cbInaccuracyOptions
            // 
            resources.ApplyResources(this.cbInaccuracyOptions, "cbInaccuracyOptions");
            this.cbInaccuracyOptions.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbInaccuracyOptions.FormattingEnabled = true;
            this.cbInaccuracyOptions.Name = "cbInaccuracyOptions";
            this.cbInaccuracyOptions.SelectedIndexChanged += new EventHandler(this.cbInaccuracyOptions_SelectedIndexChanged);
            // 
            // cbHoldoverEnabled
            // 
            resources.ApplyResources(this.cbHoldoverEnabled, "cbHoldoverEnabled");
            this.layoutSyncOptions.SetColumnSpan(this.cbHoldoverEnabled, 2);
            this.cbHoldoverEnabled.Name = "cbHoldoverEnabled";
            this.cbHoldoverEnabled.UseVisualStyleBackColor = true;
            this.cbHoldoverEnabled.CheckedChanged += new EventHandler(this.cbHoldoverEnabled_CheckedChanged);
            // 
            // cbSuppressOutputs
            // 
            resources.ApplyResources(this.cbSuppressOutputs, "cbSuppressOutputs");
            this.layoutSyncOptions.SetColumnSpan(this.cbSuppressOutputs, 2);
            this.cbSuppressOutputs.Name = "cbSuppressOutputs";
            this.cbSuppressOutputs.UseVisualStyleBackColor = true;
            this.cbSuppressOutputs.CheckedChanged += new EventHandler(this.cbCheckedChanged);
            // 
            // cbAlwaysReportGood
            // 
            resources.ApplyResources(this.cbAlwaysReportGood, "cbAlwaysReportGood");
            this.layoutSyncOptions.SetColumnSpan(this.cbAlwaysReportGood, 2);
            this.cbAlwaysReportGood.Name = "cbAlwaysReportGood";
            this.cbAlwaysReportGood.UseVisualStyleBackColor = true;
            this.cbAlwaysReportGood.CheckedChanged += new EventHandler(this.cbCheckedChanged);
            // 
            // cbHoldoverPersistent
            // 
            resources.ApplyResources(this.cbHoldoverPersistent, "cbHoldoverPersistent");
            this.layoutSyncOptions.SetColumnSpan(this.cbHoldoverPersistent, 2);
            this.cbHoldoverPersistent.Name = "cbHoldoverPersistent";
            this.cbHoldoverPersistent.UseVisualStyleBackColor = true;
            this.cbHoldoverPersistent.CheckedChanged += new EventHandler(this.cbCheckedChanged);
            // 
            // cbInaccuracyThreshold
            // 
            resources.ApplyResources(this.cbInaccuracyThreshold, "cbInaccuracyThreshold");
            this.layoutSyncOptions.SetColumnSpan(this.cbInaccuracyThreshold, 2);
            this.cbInaccuracyThreshold.Name = "cbInaccuracyThreshold";
            this.cbInaccuracyThreshold.UseVisualStyleBackColor = true;
            this.cbInaccuracyThreshold.CheckedChanged += new EventHandler(this.cbInaccuracyThreshold_CheckedChanged);
            // 
            // gbIoPorts
            // 
            this.gbIoPorts.Controls.Add(this.portlistBox);
            resources.ApplyResources(this.gbIoPorts, "gbIoPorts");
            this.gbIoPorts.Name = "gbIoPorts";
            this.gbIoPorts.TabStop = false;
            // 
            // portlistBox
            // 
            this.portlistBox.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.portlistBox, "portlistBox");
            this.portlistBox.FormattingEnabled = true;
            this.portlistBox.Name = "portlistBox";
            this.portlistBox.SelectedIndexChanged += new EventHandler(this.portlistBox_SelectedIndexChanged);
            // 
            // layoutBottom
            // 
            resources.ApplyResources(this.layoutBottom, "layoutBottom");
            this.layoutBottom.Controls.Add(this.pPortContainer, 1, 0);
            this.layoutBottom.Controls.Add(this.tcIrig, 0, 0);
            this.layoutBottom.Name = "layoutBottom";
            // 
            // pPortContainer
            // 
            resources.ApplyResources(this.pPortContainer, "pPortContainer");
            this.pPortContainer.Name = "pPortContainer";
            // 
            // tcIrig
            // 
            resources.ApplyResources(this.tcIrig, "tcIrig");
            this.tcIrig.Name = "tcIrig";
            this.tcIrig.SelectedIndex = 0;
            this.tcIrig.SizeMode = TabSizeMode.FillToRight;
            // 
            // PortsTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.layoutPorts);
            this.Name = "PortsTab";
            this.layoutPorts.ResumeLayout(false);
            this.layoutTop.ResumeLayout(false);
            this.layoutTop.PerformLayout();
            this.gbSync.ResumeLayout(false);
            this.layoutSyncOptions.ResumeLayout(false);
            this.layoutSyncOptions.PerformLayout();
            this.tableLayoutHoldover.ResumeLayout(false);
            this.tableLayoutHoldover.PerformLayout();
            ((ISupportInitialize)(this.nudHoldoverDays)).EndInit();
            ((ISupportInitialize)(this.nudHoldoverMinutes)).EndInit();
            ((ISupportInitialize)(this.nudHoldoverHours)).EndInit();
            this.gbIoPorts.ResumeLayout(false);
            this.layoutBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
