/*
 * Shows a unit's PTP clock, parent and per-port status on a tab by registering UserElement entries
 * whose dispatcher methods turn polled KavSet values into label text. The constructor places the
 * control in a TabPage, builds the list of port variables that the config reports as accessible,
 * and adds one entry per display group to MyDynamicElements, each with its poll speed, variable
 * names and target labels. Each dispatcher looks up its values in the incoming set, converts raw
 * integers, byte arrays or nanosecond values scaled by 65536, and writes localized text from
 * ResHelpers. When a value is absent from the set, a label keeps its previous text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using KAV;
using Comms;

namespace Solrenor.UnitWindow
{
    class PtpPanelView : UserTabControl
    {
        /// <summary>
        /// Registers the polled elements and their dispatchers. The config and slaveIndex decide
        /// which port variables are polled, so a unit that lacks a variable never has it requested.
        /// </summary>
        public PtpPanelView(String name, KavSet config, HasChanged changed, int slaveIndex)
            : base(config)
        {
            InitializeComponent();

            MyName = name;
            MyChangeFunct = changed;
            Enabled = true;
            // The tab page is titled from PanelName and hosts this control. Layout is suspended
            // while the control is added, so the page lays out once.
            MyTabPage = new TabPage(PanelName);

            this.SuspendLayout();
            MyTabPage.SuspendLayout();
            MyTabPage.Controls.Add(this);
            MyTabPage.ResumeLayout();
            this.ResumeLayout();

            List<String> poll_list = new List<String>();
            String[] array = { "ptp.port.state", 
                               "ptp.port.peer_mean_path_delay",
                               "ptp.port.delay_mechanism",
                               "ptp.port.mean_path_delay" };
            // Each of the four port variables is probed at array indices 1 and 2, which gives up
            // to eight names. Only names whose full form the config reports as accessible are
            // added, and they are added in their indexed form.
            foreach (String var_name in array)
            {
                ObjectName PTPPortStatusName = new ObjectName(var_name, slaveIndex);
                PTPPortStatusName.ArrayIndex = 1;
                while (PTPPortStatusName.ArrayIndex < 3)
                {
                    if (config.Accessable(PTPPortStatusName.Full))
                    {
                        poll_list.Add(PTPPortStatusName.WithIndex);
                    }
                    PTPPortStatusName.ArrayIndex++;
                }
            }
            // pickup the alt name on old units that we haven't found yet
            if (!config.Accessable("ptp.port.mean_path_delay.1"))
            {
                // The older single-port name is polled in addition to any port names found.
                // SetPortState falls back to it for end-to-end delay when the port-indexed mean
                // path delay is not in the data.
                poll_list.Add("ptp.current.mean_path_delay");
            }

            // The second-port value labels start blank, so that column shows nothing until
            // SetPortState receives port 2 data. Empty text is also the starting value that
            // SetPortState keeps when no port 2 value arrives.
            lValuePathDelayPort2.Text = "";
            lValueStatePort2.Text = "";

            // The own clock identity is polled at Static speed, while every other element is
            // polled at Slow. SetIdentity is shared with the parent and grandmaster entries, and
            // SetAccuracy with the parent accuracy entry.
            MyDynamicElements.Add("lClockIdentity", new UserElement(new NewDispatcher(SetIdentity),
                                                                    UserElement.pollSpeed.Static,
                                                                    new String[] { "ptp.default.clock_identity" },
                                                                    new Control[] { lValueClockIdentity }));

            MyDynamicElements.Add("lClockAccuracy", new UserElement(new NewDispatcher(SetAccuracy),
                                                                    UserElement.pollSpeed.Slow,
                                                                    new String[] { "ptp.default.quality.clock_accuracy" },
                                                                    new Control[] { lValueClockAccuracy }));

            MyDynamicElements.Add("lClockClass", new UserElement(new NewDispatcher(SetClass),
                                                                    UserElement.pollSpeed.Slow,
                                                                    new String[] { "ptp.default.quality.clock_class" },
                                                                    new Control[] { lValueClockClass }));

            // One element drives three labels from the whole poll list. SetPortState looks the
            // port variables up by names it rebuilds itself rather than by their position in this
            // list, and it also writes the second-port labels, which are not listed here.
            MyDynamicElements.Add("lPortState", new UserElement(new NewDispatcher(SetPortState),
                                                                    UserElement.pollSpeed.Slow,
                                                                    poll_list.ToArray(),
                                                                    new Control[] { lValueState,
                                                                                    lValuePathDelay,
                                                                                    lDelay }));

            MyDynamicElements.Add("lParentAccuracy", new UserElement(new NewDispatcher(SetAccuracy),
                                                                    UserElement.pollSpeed.Slow,
                                                                    new String[] { "ptp.parent.gm_quality.clock_accuracy" },
                                                                    new Control[] { lValueGMClockAccuracy }));

            MyDynamicElements.Add("lParentIdentity", new UserElement(new NewDispatcher(SetIdentity),
                                                                    UserElement.pollSpeed.Slow,
                                                                    new String[] { "ptp.parent.clock_identity" },
                                                                    new Control[] { lValueParentIdentity }));

            // The second variable name gives this element two entries. SetIdentity reads that
            // second value as an Int32 and appends it in parentheses when it is positive.
            MyDynamicElements.Add("lGrandmasterId", new UserElement(new NewDispatcher(SetIdentity),
                                                                    UserElement.pollSpeed.Slow,
                                                                    new String[] { "ptp.parent.gm_identity",
                                                                                   "ptp.parent.c37_238.gm_identity" },
                                                                    new Control[] { lValueGrandmasterId }));

            MyDynamicElements.Add("lOffsetFromMaster", new UserElement(new NewDispatcher(SetOffsetFromMaster),
                                                                    UserElement.pollSpeed.Slow,
                                                                    new String[] { "ptp.current.offset_from_master" },
                                                                    new Control[] { lValueOffsetFromMaster }));
        }

        /// <summary>
        /// Copies the string form of the element's first variable into its first control. If
        /// reading or assigning the value throws, the exception is swallowed and the label keeps
        /// its old text.
        /// </summary>
        private void SetMyText(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement element;
            if (NewData.TryGetValue(me.VariableNames.First(), out element))
            {
                try
                {
                    String tString = element.String;
                    me.Controls.First().Text = tString;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// set up the PTP path delay label correctly for p2p or e2e, and get it's value out of the KAV set
        /// </summary>
        /// <param name="me"></param>
        /// <param name="NewData"></param>
        /// <param name="UpdateOnly"></param>
        private void SetPathDelay(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            // The variable names are used by position: [0] is the mean path delay, [1] is the peer
            // mean path delay and [2] is the delay mechanism. If the mechanism is missing, pdMech
            // stays 0, neither case matches and nothing is updated.
            int pdMech = 0;
            byte[] pd_array = null;
            String tLabel = ResHelpers.R.S("net_ptp.label.delay.e2e", "Path Delay");

            KavElement element;
            if (NewData.TryGetValue(me.VariableNames[2], out element))
            {
                pdMech = element.Int32;
            }


            switch (pdMech)
            {
                // === E2E ===
                case 1:
                    if (NewData.TryGetValue(me.VariableNames[0], out element))
                    {
                        tLabel = ResHelpers.R.S("net_ptp.label.delay.e2e", "Path Delay");
                        pd_array = new byte[8];
                        // Only the first 8 bytes of the element are taken, because the value is
                        // treated as a 64-bit integer.
                        Array.Copy(element.ByteArray, pd_array, 8);
                    }
                    break;

                // === P2P ===
                case 2:
                    if (NewData.TryGetValue(me.VariableNames[1], out element))
                    {
                        tLabel = ResHelpers.R.S("net_ptp.label.delay.p2p", "Peer Path Delay");
                        pd_array = new byte[8];
                        Array.Copy(element.ByteArray, pd_array, 8);
                    }
                    break;
            }


            //If we got a path delay value, convert, scale, and set text
            if (pd_array != null)
            {
                // The bytes are treated as big-endian, and reversing them gives the order that
                // BitConverter reads on a little-endian machine.
                Array.Reverse(pd_array);
                Int64 pathDelay = BitConverter.ToInt64(pd_array, 0);

                // The value is in nanoseconds scaled by 65536, so shifting right by 16 drops the
                // fraction. For example, a raw value of 6553600 becomes 100, which is shown as
                // "100 nS".
                pathDelay = pathDelay >> 16;

                int startWidth = lDelay.Width;
                lDelay.Text = tLabel;
                int widthAdjustment = lDelay.Width - startWidth;

                // Moving the label left by however much its width changed keeps its right edge
                // fixed next to the value column. For example, if the width grows from 60 to 90,
                // Left decreases by 30.
                lDelay.Left -= widthAdjustment;

                me.Controls.First().Text = String.Format("{0} {1}", pathDelay, ResHelpers.R.S("unit.prefix.nanoseconds", "nS"));
            }
        }

        private void SetClass(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement element;
            if (NewData.TryGetValue(me.VariableNames.First(), out element))
            {
                String tString = "";
                // The numeric class is always shown, and a localized name in parentheses is added
                // only for the listed values. For example, 6 gives "6 (Primary)", while 100 gives
                // "100 " with a trailing space, because tString stays empty.
                int ClockClass = element.Int32;
                switch (ClockClass)
                {
                    case 6: tString = String.Format("({0})", ResHelpers.R.S("ptp.clock_class.primary", "Primary")); break;
                    case 7: tString = String.Format("({0})", ResHelpers.R.S("ptp.clock_class.holdover", "Holdover")); break;
                    case 52: tString = String.Format("({0})", ResHelpers.R.S("ptp.clock_class.degraded_gm", "Degraded GM")); break;
                    case 187: tString = String.Format("({0})", ResHelpers.R.S("ptp.clock_class.degraded_master", "Degraded Master")); break;
                    case 13: tString = String.Format("({0})", ResHelpers.R.S("ptp.clock_class.alternate", "Alternate Time Source")); break;
                    case 14: tString = String.Format("({0})", ResHelpers.R.S("ptp.clock_class.alternate_holdover", "A.T.S. Holdover")); break;
                    case 58: tString = String.Format("({0})", ResHelpers.R.S("ptp.clock_class.alternate_degraded_gm", "A.T.S. Degraded GM")); break;
                    case 193: tString = String.Format("({0})", ResHelpers.R.S("ptp.clock_class.alternate_degraded_master", "A.T.S. Degraded Master")); break;
                    case 248: tString = String.Format("({0})", ResHelpers.R.S("ptp.clock_class.default", "Default")); break;
                    case 255: tString = String.Format("({0})", ResHelpers.R.S("ptp.clock_class.slave_only", "Slave Only")); break;
                }

                me.Controls.First().Text = String.Format("{0} {1}", ClockClass, tString);
            }
        }

        private void SetAccuracy(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            // The table has 18 entries, which match accuracy codes 32 through 49 in order. The
            // last entry is the BAD text. The strings are rebuilt on every call, so they follow
            // the current resources.
            String[] accuracy_enum = { "25 "+ResHelpers.R.S("unit.prefix.nanoseconds", "nS"),
                                       "100 "+ResHelpers.R.S("unit.prefix.nanoseconds", "nS"), 
                                       "250 "+ResHelpers.R.S("unit.prefix.nanoseconds", "nS"), 
                                       "1 "+ResHelpers.R.S("unit.prefix.microseconds", "uS"),
                                       "2.5 "+ResHelpers.R.S("unit.prefix.microseconds", "uS"),  
                                       "10 "+ResHelpers.R.S("unit.prefix.microseconds", "uS"), 
                                       "25 "+ResHelpers.R.S("unit.prefix.microseconds", "uS"), 
                                       "100 "+ResHelpers.R.S("unit.prefix.microseconds", "uS"), 
                                       "250 "+ResHelpers.R.S("unit.prefix.microseconds", "uS"), 
                                       "1 "+ResHelpers.R.S("unit.prefix.milliseconds", "mS"), 
                                       "2.5 "+ResHelpers.R.S("unit.prefix.milliseconds", "mS"), 
                                       "10 "+ResHelpers.R.S("unit.prefix.milliseconds", "mS"), 
                                       "25 "+ResHelpers.R.S("unit.prefix.milliseconds", "mS"), 
                                       "100 "+ResHelpers.R.S("unit.prefix.milliseconds", "mS"), 
                                       "250 "+ResHelpers.R.S("unit.prefix.milliseconds", "mS"), 
                                       "1 "+ResHelpers.R.S("unit.prefix.seconds", "S"), 
                                       "10 "+ResHelpers.R.S("unit.prefix.seconds", "S"), 
                                       ResHelpers.R.S("ptp.accuracy.bad","BAD")};

            KavElement element;
            if (NewData.TryGetValue(me.VariableNames.First(), out element))
            {
                int ClockAccuracy = element.Int32;

                // Subtracting 32 maps the code range onto the table. For example, 33 selects index
                // 1, "100 nS", and 49 selects index 17, BAD.
                if (ClockAccuracy >= 32 && ClockAccuracy <= 49)
                {
                    me.Controls.First().Text = accuracy_enum[ClockAccuracy - 32];
                }
                else if (ClockAccuracy == 254)
                {
                    me.Controls.First().Text = ResHelpers.R.S("net_ptp.view.accuarcy_unknown", "Unknown");
                }
                else
                {
                    // An unlisted code is shown as the Other text followed by the code as two hex
                    // digits. For example, 50 is shown with "(32)".
                    me.Controls.First().Text = String.Format("{1} ({0:X2})", ClockAccuracy, ResHelpers.R.S("net_ptp.view.accuracy_other", "Other"));
                }
            }
        }

        /// <summary>
        /// Show port state, calculated path delay, and update the label based on delay mode
        /// </summary>
        /// <param name="me"></param>
        /// <param name="NewData"></param>
        /// <param name="UpdateOnly"></param>
        private void SetPortState(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            String[] port_state_enum = { ResHelpers.R.S("ptp.port_state.initializing","Initializing"), 
                                         ResHelpers.R.S("ptp.port_state.faulty","Faulty"),
                                         ResHelpers.R.S("ptp.port_state.disabled","Disabled"), 
                                         ResHelpers.R.S("ptp.port_state.listening","Listening"),
                                         ResHelpers.R.S("ptp.port_state.pre_master","Pre Master"), 
                                         ResHelpers.R.S("ptp.port_state.master","Master"), 
                                         ResHelpers.R.S("ptp.port_state.passive","Passive"),
                                         ResHelpers.R.S("ptp.port_state.uncalibrated","Uncalibrated"), 
                                         ResHelpers.R.S("ptp.port_state.slave","Slave"), 
                                         ResHelpers.R.S("ptp.port_state.passive_slave","Passive Slave") };

            // The arrays start from the current label text, so a port whose state or delay is
            // missing from this update keeps its displayed values. All four labels are written
            // together once both ports have been processed.
            String[] PortStateString = { lValueState.Text, lValueStatePort2.Text };
            String[] PathDelayString = { lValuePathDelay.Text, lValuePathDelayPort2.Text };

            //C37.238 4.6.1
            for (int x = 0; x < 2; x++)
            {
                // The names are rebuilt from SubDeviceIndex with explicit port numbers 1 and 2, so
                // lookups do not depend on the order of the poll list. The delay mechanism name
                // always uses index 1.
                String state_name = new ObjectName(String.Format("ptp.port.state.{0}", (x + 1)), SubDeviceIndex).Full;
                String dm_name = new ObjectName(String.Format("ptp.port.delay_mechanism.{0}", 1), SubDeviceIndex).Full;
                String mpd_i_name = new ObjectName(String.Format("ptp.port.mean_path_delay.{0}", (x + 1)), SubDeviceIndex).Full;
                String mpd_j_name_old = new ObjectName("ptp.current.mean_path_delay", SubDeviceIndex).Full;
                String pmpd_name = new ObjectName(String.Format("ptp.port.peer_mean_path_delay.{0}", (x + 1)), SubDeviceIndex).Full;

                // If no delay mechanism value arrives, peer-to-peer is assumed, and the peer mean
                // path delay is then used.
                uint delayMode = 2;//p2p
                KavElement element;
                if(NewData.TryGetValue(dm_name, out element))
                {
                    delayMode = element.UInt32;
                }

                if (NewData.TryGetValue(state_name, out element))
                {
                    // Valid states 1 through 10 map to the table at index value minus one. For
                    // example, 9 gives Slave. Zero, negative values and values above 10 show
                    // Unknown.
                    if (element.Int32 > 0 && element.Int32 <= 10)
                    {
                        PortStateString[x] = port_state_enum[(element.UInt32) - 1];
                    }
                    else
                    {
                        PortStateString[x] = ResHelpers.R.S("ptp.port_state.unknown", "Unknown");
                    }

                    // Path delay is updated only inside the state branch, so a port whose state is
                    // missing keeps its old delay text even if delay data arrived.
                    byte[] pd_array = null;

                    String r_label = lDelay.Text;

                    switch(delayMode)
                    {
                        case 1://e2e
                            // For end-to-end mode the port-indexed mean path delay is tried first,
                            // and the older single-port name is used when it is missing. The
                            // short-circuit OR leaves element set to whichever lookup succeeded.
                            if (NewData.TryGetValue(mpd_i_name, out element) || NewData.TryGetValue(mpd_j_name_old, out element) )
                            {
                                r_label = ResHelpers.R.S("net_ptp.label.delay.e2e", "Path Delay");
                                pd_array = new byte[8];
                                Array.Copy(element.ByteArray, pd_array, 8);
                            }
                            break;
                        case 2://p2p
                            if (NewData.TryGetValue(pmpd_name, out element))
                            {
                                r_label = ResHelpers.R.S("net_ptp.label.delay.p2p", "Peer Path Delay");
                                pd_array = new byte[8];
                                Array.Copy(element.ByteArray, pd_array, 8);
                            }
                            break;
                    }


                    //If we got a path delay value, convert, scale, and set text
                    if (pd_array != null)
                    {
                        // The conversion is the same as in SetPathDelay: the big-endian bytes are
                        // reversed, read as an Int64, and shifted right by 16 to give whole
                        // nanoseconds.
                        Array.Reverse(pd_array);
                        Int64 pathDelay = BitConverter.ToInt64(pd_array, 0);

                        pathDelay = pathDelay >> 16;

                        int startWidth = lDelay.Width;
                        // Both ports share the single lDelay caption, so the mode processed last
                        // sets its wording. The Left shift keeps the right edge of the caption
                        // aligned as its width changes.
                        lDelay.Text = r_label;
                        int widthAdjustment = lDelay.Width - startWidth;

                        lDelay.Left -= widthAdjustment;

                        PathDelayString[x] = String.Format("{0} {1}", pathDelay, ResHelpers.R.S("unit.prefix.nanoseconds", "nS"));
                    }
                }
            }
            
            lValueState.Text = PortStateString[0];
            lValueStatePort2.Text = PortStateString[1];
            lValuePathDelay.Text = PathDelayString[0];
            lValuePathDelayPort2.Text = PathDelayString[1];
        }

        private void SetIdentity(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement element;
            Int32 portId = 0;

            // The second variable is optional. It is read as an Int32 only when the element lists
            // more than one name, and it is appended in parentheses only when it is greater than
            // zero.
            if (me.VariableNames.Count() > 1 && NewData.TryGetValue(me.VariableNames[1], out element))
            {
                portId = element.Int32;
            }

            if (NewData.TryGetValue(me.VariableNames.First(), out element))
            {
                
                    try
                    {
                        if (portId > 0)
                        {
                            // BitConverter.ToString prints the identity bytes as hyphen-separated
                            // hex pairs. Any exception is swallowed, and the label keeps its
                            // previous text.
                            me.Controls.First().Text = string.Format("{0} ({1})", BitConverter.ToString(element.ByteArray), portId);
                        }
                        else
                        {
                            me.Controls.First().Text = BitConverter.ToString(element.ByteArray);
                        }
                    }
                    catch
                    {
                    }
                
            }
        }

        private void SetOffsetFromMaster(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement element;
            if (NewData.TryGetValue(me.VariableNames.First(), out element))
            {
                String timeScale = ResHelpers.R.S("unit.prefix.nanoseconds", "nS");
                Int64 Offset = 0;
                // The first 8 bytes are read as a big-endian Int64. If the copy or conversion
                // throws, for example because the array is shorter than 8 bytes, the offset is
                // shown as 0.
                try
                {
                    byte[] temp = new byte[8];
                    Array.Copy(element.ByteArray, temp, 8);
                    Array.Reverse(temp);
                    Offset = BitConverter.ToInt64(temp, 0);
                }
                catch
                {
                    Offset = 0;
                }

                // The magnitude is divided by 65536 to give nanoseconds, and the sign is then
                // restored. The thresholds are tested on the magnitude, so negative offsets get
                // the same unit as positive ones.
                decimal Absolute = Offset < 0 ? -Offset : Offset;
                Absolute /= 65536;
                decimal OffsetName = Offset < 0 ? -Absolute : Absolute;

                // The comparisons are strict, so exactly 1000 ns stays "1000 nS". For example, a
                // raw value of 1500000 × 65536 gives 1500000 ns, which passes the millisecond test
                // and is shown as "1.5 mS" after rounding to one decimal place.
                if (Absolute > 1000000000)
                {
                    OffsetName /= 1000000000;
                    timeScale = ResHelpers.R.S("unit.prefix.seconds", "S");
                }
                else if (Absolute > 1000000)
                {
                    OffsetName /= 1000000;
                    timeScale = ResHelpers.R.S("unit.prefix.milliseconds", "mS");
                }
                else if (Absolute > 1000)
                {
                    OffsetName /= 1000;
                    timeScale = ResHelpers.R.S("unit.prefix.microseconds", "uS");
                }

                OffsetName = Math.Round(OffsetName, 1);

                me.Controls.First().Text = string.Format("{0} {1}", OffsetName, timeScale);
            }
        }

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container only when disposing is true keeps managed cleanup out of the
            // finalizer path. The base call then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(PtpPanelView));
            this.layoutPTPView = new System.Windows.Forms.TableLayoutPanel();
            this.gbClockInfo = new System.Windows.Forms.GroupBox();
            this.layoutClockInfo = new System.Windows.Forms.TableLayoutPanel();
            this.lValueClockClass = new System.Windows.Forms.Label();
            this.lClockIdentity = new System.Windows.Forms.Label();
            this.lValueClockAccuracy = new System.Windows.Forms.Label();
            this.lValueClockIdentity = new System.Windows.Forms.Label();
            this.lClockAccuracy = new System.Windows.Forms.Label();
            this.lClockClass = new System.Windows.Forms.Label();
            this.gbParentInfo = new System.Windows.Forms.GroupBox();
            this.layoutParentInfo = new System.Windows.Forms.TableLayoutPanel();
            this.lValueGMClockAccuracy = new System.Windows.Forms.Label();
            this.lIdentity = new System.Windows.Forms.Label();
            this.lValueOffsetFromMaster = new System.Windows.Forms.Label();
            this.lGMClockAccuracy = new System.Windows.Forms.Label();
            this.lValueGrandmasterId = new System.Windows.Forms.Label();
            this.lValueParentIdentity = new System.Windows.Forms.Label();
            this.lGrandMaster = new System.Windows.Forms.Label();
            this.lOffsetFromMaster = new System.Windows.Forms.Label();
            this.gbPortInfo = new System.Windows.Forms.GroupBox();
            this.layoutPortInfo = new System.Windows.Forms.TableLayoutPanel();
            this.lDelay = new System.Windows.Forms.Label();
            this.lValuePathDelay = new System.Windows.Forms.Label();
            this.lState = new System.Windows.Forms.Label();
            this.lValueState = new System.Windows.Forms.Label();
            this.lValuePathDelayPort2 = new System.Windows.Forms.Label();
            this.lValueStatePort2 = new System.Windows.Forms.Label();
            this.layoutPTPView.SuspendLayout();
            this.gbClockInfo.SuspendLayout();
            this.layoutClockInfo.SuspendLayout();
            this.gbParentInfo.SuspendLayout();
            this.layoutParentInfo.SuspendLayout();
            this.gbPortInfo.SuspendLayout();
            this.layoutPortInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutPTPView
            // 
            resources.ApplyResources(this.layoutPTPView, "layoutPTPView");
            this.layoutPTPView.Controls.Add(this.gbClockInfo, 0, 1);
            this.layoutPTPView.Controls.Add(this.gbParentInfo, 0, 3);
            this.layoutPTPView.Controls.Add(this.gbPortInfo, 0, 2);
            this.layoutPTPView.Name = "layoutPTPView";
            // 
            // gbClockInfo
            // 
            resources.ApplyResources(this.gbClockInfo, "gbClockInfo");
            this.gbClockInfo.Controls.Add(this.layoutClockInfo);
            this.gbClockInfo.Name = "gbClockInfo";
            this.gbClockInfo.TabStop = false;
            // 
            // layoutClockInfo
            // 
            resources.ApplyResources(this.layoutClockInfo, "layoutClockInfo");
            this.layoutClockInfo.Controls.Add(this.lValueClockClass, 2, 3);
            this.layoutClockInfo.Controls.Add(this.lClockIdentity, 1, 1);
            this.layoutClockInfo.Controls.Add(this.lValueClockIdentity, 2, 1);
            this.layoutClockInfo.Controls.Add(this.lClockAccuracy, 1, 2);
            this.layoutClockInfo.Controls.Add(this.lClockClass, 1, 3);
            this.layoutClockInfo.Controls.Add(this.lValueClockAccuracy, 2, 2);
            this.layoutClockInfo.Name = "layoutClockInfo";
            // 
            // lValueClockClass
            // 
            resources.ApplyResources(this.lValueClockClass, "lValueClockClass");
            this.lValueClockClass.Name = "lValueClockClass";
            // 
            // lClockIdentity
            // 
            resources.ApplyResources(this.lClockIdentity, "lClockIdentity");
            this.lClockIdentity.Name = "lClockIdentity";
            // 
            // lValueClockAccuracy
            // 
            resources.ApplyResources(this.lValueClockAccuracy, "lValueClockAccuracy");
            this.lValueClockAccuracy.Name = "lValueClockAccuracy";
            // 
            // lValueClockIdentity
            // 
            resources.ApplyResources(this.lValueClockIdentity, "lValueClockIdentity");
            this.lValueClockIdentity.Name = "lValueClockIdentity";
            // 
            // lClockAccuracy
            // 
            resources.ApplyResources(this.lClockAccuracy, "lClockAccuracy");
            this.lClockAccuracy.Name = "lClockAccuracy";
            // 
            // lClockClass
            // 
            resources.ApplyResources(this.lClockClass, "lClockClass");
            this.lClockClass.Name = "lClockClass";
            // 
            // gbParentInfo
            // 
            this.gbParentInfo.Controls.Add(this.layoutParentInfo);
            resources.ApplyResources(this.gbParentInfo, "gbParentInfo");
            this.gbParentInfo.Name = "gbParentInfo";
            this.gbParentInfo.TabStop = false;
            // 
            // layoutParentInfo
            // 
            resources.ApplyResources(this.layoutParentInfo, "layoutParentInfo");
            this.layoutParentInfo.Controls.Add(this.lValueGMClockAccuracy, 2, 4);
            this.layoutParentInfo.Controls.Add(this.lIdentity, 1, 1);
            this.layoutParentInfo.Controls.Add(this.lValueOffsetFromMaster, 2, 3);
            this.layoutParentInfo.Controls.Add(this.lValueGrandmasterId, 2, 2);
            this.layoutParentInfo.Controls.Add(this.lValueParentIdentity, 2, 1);
            this.layoutParentInfo.Controls.Add(this.lGrandMaster, 1, 2);
            this.layoutParentInfo.Controls.Add(this.lOffsetFromMaster, 1, 3);
            this.layoutParentInfo.Controls.Add(this.lGMClockAccuracy, 1, 4);
            this.layoutParentInfo.Name = "layoutParentInfo";
            // 
            // lValueGMClockAccuracy
            // 
            resources.ApplyResources(this.lValueGMClockAccuracy, "lValueGMClockAccuracy");
            this.lValueGMClockAccuracy.Name = "lValueGMClockAccuracy";
            // 
            // lIdentity
            // 
            resources.ApplyResources(this.lIdentity, "lIdentity");
            this.lIdentity.Name = "lIdentity";
            // 
            // lValueOffsetFromMaster
            // 
            resources.ApplyResources(this.lValueOffsetFromMaster, "lValueOffsetFromMaster");
            this.lValueOffsetFromMaster.Name = "lValueOffsetFromMaster";
            // 
            // lGMClockAccuracy
            // 
            resources.ApplyResources(this.lGMClockAccuracy, "lGMClockAccuracy");
            this.lGMClockAccuracy.Name = "lGMClockAccuracy";
            // 
            // lValueGrandmasterId
            // 
            resources.ApplyResources(this.lValueGrandmasterId, "lValueGrandmasterId");
            this.lValueGrandmasterId.Name = "lValueGrandmasterId";
            // 
            // lValueParentIdentity
            // 
            resources.ApplyResources(this.lValueParentIdentity, "lValueParentIdentity");
            this.lValueParentIdentity.Name = "lValueParentIdentity";
            // 
            // lGrandMaster
            // 
            resources.ApplyResources(this.lGrandMaster, "lGrandMaster");
            this.lGrandMaster.Name = "lGrandMaster";
            // 
            // lOffsetFromMaster
            // 
            resources.ApplyResources(this.lOffsetFromMaster, "lOffsetFromMaster");
            this.lOffsetFromMaster.Name = "lOffsetFromMaster";
            // 
            // gbPortInfo
            // 
            this.gbPortInfo.Controls.Add(this.layoutPortInfo);
            resources.ApplyResources(this.gbPortInfo, "gbPortInfo");
            this.gbPortInfo.Name = "gbPortInfo";
            this.gbPortInfo.TabStop = false;
            // 
            // layoutPortInfo
            // 
            resources.ApplyResources(this.layoutPortInfo, "layoutPortInfo");
            this.layoutPortInfo.Controls.Add(this.lDelay, 1, 2);
            this.layoutPortInfo.Controls.Add(this.lValuePathDelay, 2, 2);
            this.layoutPortInfo.Controls.Add(this.lState, 1, 1);
            this.layoutPortInfo.Controls.Add(this.lValueState, 2, 1);
            this.layoutPortInfo.Controls.Add(this.lValuePathDelayPort2, 3, 2);
            this.layoutPortInfo.Controls.Add(this.lValueStatePort2, 3, 1);
            this.layoutPortInfo.Name = "layoutPortInfo";
            // 
            // lDelay
            // 
            resources.ApplyResources(this.lDelay, "lDelay");
            this.lDelay.Name = "lDelay";
            // 
            // lValuePathDelay
            // 
            resources.ApplyResources(this.lValuePathDelay, "lValuePathDelay");
            this.lValuePathDelay.Name = "lValuePathDelay";
            // 
            // lState
            // 
            resources.ApplyResources(this.lState, "lState");
            this.lState.Name = "lState";
            // 
            // lValueState
            // 
            resources.ApplyResources(this.lValueState, "lValueState");
            this.lValueState.Name = "lValueState";
            // 
            // lValuePathDelayPort2
            // 
            resources.ApplyResources(this.lValuePathDelayPort2, "lValuePathDelayPort2");
            this.lValuePathDelayPort2.Name = "lValuePathDelayPort2";
            // 
            // lValueStatePort2
            // 
            resources.ApplyResources(this.lValueStatePort2, "lValueStatePort2");
            this.lValueStatePort2.Name = "lValueStatePort2";
            // 
            // PtpPanelView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.layoutPTPView);
            this.Name = "PtpPanelView";
            this.layoutPTPView.ResumeLayout(false);
            this.layoutPTPView.PerformLayout();
            this.gbClockInfo.ResumeLayout(false);
            this.gbClockInfo.PerformLayout();
            this.layoutClockInfo.ResumeLayout(false);
            this.layoutClockInfo.PerformLayout();
            this.gbParentInfo.ResumeLayout(false);
            this.gbParentInfo.PerformLayout();
            this.layoutParentInfo.ResumeLayout(false);
            this.layoutParentInfo.PerformLayout();
            this.gbPortInfo.ResumeLayout(false);
            this.gbPortInfo.PerformLayout();
            this.layoutPortInfo.ResumeLayout(false);
            this.layoutPortInfo.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox gbPortInfo;
        private System.Windows.Forms.TableLayoutPanel layoutPortInfo;
        /// <summary>
        /// SetPathDelay and SetPortState rewrite this caption's text and Left at runtime, so
        /// designer changes to its anchoring affect how the right-edge alignment behaves.
        /// </summary>
        private System.Windows.Forms.Label lDelay;
        private System.Windows.Forms.Label lValuePathDelay;
        private System.Windows.Forms.Label lState;
        private System.Windows.Forms.Label lValueState;
        /// <summary>
        /// This label and lValueStatePort2 form the second-port column. The constructor blanks
        /// them, and only SetPortState fills them.
        /// </summary>
        private System.Windows.Forms.Label lValuePathDelayPort2;
        private System.Windows.Forms.Label lValueStatePort2;
        private System.Windows.Forms.GroupBox gbParentInfo;
        private System.Windows.Forms.TableLayoutPanel layoutParentInfo;
        private System.Windows.Forms.Label lValueGMClockAccuracy;
        private System.Windows.Forms.Label lIdentity;
        private System.Windows.Forms.Label lValueOffsetFromMaster;
        private System.Windows.Forms.Label lGMClockAccuracy;
        private System.Windows.Forms.Label lValueGrandmasterId;
        private System.Windows.Forms.Label lValueParentIdentity;
        private System.Windows.Forms.Label lGrandMaster;
        private System.Windows.Forms.Label lOffsetFromMaster;
        private System.Windows.Forms.GroupBox gbClockInfo;
        private System.Windows.Forms.TableLayoutPanel layoutClockInfo;
        private System.Windows.Forms.Label lValueClockClass;
        private System.Windows.Forms.Label lClockIdentity;
        private System.Windows.Forms.Label lValueClockAccuracy;
        private System.Windows.Forms.Label lValueClockIdentity;
        private System.Windows.Forms.Label lClockAccuracy;
        private System.Windows.Forms.Label lClockClass;
        /// <summary>
        /// This is the root table. It holds the clock, port and parent group boxes in rows 1, 2 and
        /// 3.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel layoutPTPView;
    }
}
