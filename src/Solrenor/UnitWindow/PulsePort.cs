using System;
using System.Linq;
using System.Windows.Forms;
using KAV;

namespace Solrenor.UnitWindow
{
    /// <summary>
    /// A programmable output port. Its payload (output.type.{index}) is a user defined pulse,
    /// IRIG-B (stream A or B, DCLS or Manchester, or AM on AM ports) or DCF77. A pulse is set by
    /// its count per second/minute/hour/day, its duration and offset (hundredths of a second);
    /// the IRIG-B and DCF77 content is set on the shared sub-tabs in tcIrig.
    /// </summary>
    internal partial class PulsePort : SuppressibleOutput
    {
        /// <summary>
        /// The sub-tabs of the IRIG-B generators and DCF77, shared by the ports (set by PortsTab).
        /// </summary>
        public TabControl tcIrig;

        // Set while SetType fills the controls, so their change events report nothing.
        private bool loading;

        internal override void SetCallbackParentWindow(ParentWindowUpdate callthis)
        {
            WindowUpdater = callthis;
        }

        public PulsePort(string name, KavSet config, HasChanged changed, int index = 1, bool isAM = false, string psuCurrentObject = null)
            : base(config, changed, index, isAM)
        {
            InitializeComponent();
            portName = name.Trim();
            MyName = name;
            MyUsesIrig = true;
            psuObjName = psuCurrentObject;
            outputKind = OutputKind.PROGRAMMABLE_PULSE;

            cbPayload.Items.AddRange(new object[] {
                ResHelpers.R.S("port_payload.user_defined_pulse", "User Defined Pulse"),
                ResHelpers.R.S("port_payload.irigb", "IRIG-B"),
                ResHelpers.R.S("port_payload.dcf77", "DCF 77") });
            cbPayload.SelectedIndex = 0;
            if (isAM)
            {
                cbModulation.Items.AddRange(new object[] {
                    ResHelpers.R.S("port.payload.modulation.am_dcls", "AM / DCLS"),
                    ResHelpers.R.S("port.payload.modulation.am_mm", "AM / Manchester"),
                    ResHelpers.R.S("port.payload.modulation_am", "AM") });
            }
            else
            {
                cbModulation.Items.AddRange(new object[] {
                    ResHelpers.R.S("port.payload.modulation.dcls", "DCLS"),
                    ResHelpers.R.S("port.payload.modulation.mm", "Manchester") });
            }
            cbModulation.SelectedIndex = 0;

            MyStaticElements.Add("cbPayload", new UserElement(index, SetType, GetType, new string[] { "output.type.{0}" }, new Control[] { cbPayload, lPayload }));
            MyStaticElements.Add("nudPulses", new UserElement(index, SetNumeric, GetNumeric, new string[] { "output.pulse.frequency.{0}" }, new Control[] { nudPulses, lPulses }));
            MyStaticElements.Add("cbFrequencyBase", new UserElement(index, SetComboBox, GetComboBox, new string[] { "output.pulse.frequency_base.{0}" }, new Control[] { cbFrequencyBase }));
            MyStaticElements.Add("nudDuration", new UserElement(index, SetHundredths, GetHundredths, new string[] { "output.pulse.duration.{0}" }, new Control[] { nudDuration, lDuration }));
            MyStaticElements.Add("nudOffset", new UserElement(index, SetHundredths, GetHundredths, new string[] { "output.pulse.offset.{0}" }, new Control[] { nudOffset, lOffset }));
            MyStaticElements.Add("cbInvert", new UserElement(index, SetBool, GetBool, new string[] { "output.invert.{0}" }, new Control[] { cbInvert }));
            MyStaticElements.Add("cbSuppressWhen", new UserElement(SetSuppressWhen, GetSuppressWhen, new string[] { "output.suppressible_outputs" }, new Control[] { cbSuppressWhen, lSuppressWhen }));

            ShowPayload();
        }

        /// <summary>
        /// The PSU current object polled for this port, or null when it has none.
        /// </summary>
        public string PSUCurrentObject
        {
            get { return psuObjName; }
        }

        /// <summary>
        /// Shows the polled PSU current in the port's title.
        /// </summary>
        public void SetCurrent(uint milliamps)
        {
            portCurrent = milliamps;
            UpdateName();
        }

        /// <summary>
        /// The output kind the payload, modulation and stream controls make.
        /// </summary>
        private OutputKind SelectedKind()
        {
            switch (cbPayload.SelectedIndex)
            {
                case 1:
                    bool streamB = radioStreamB.Checked;
                    switch (cbModulation.SelectedIndex)
                    {
                        case 1: return streamB ? OutputKind.IRIGB_ALT_MM : OutputKind.IRIGB_MM;
                        case 2: return streamB ? OutputKind.IRIGB_ALT_AM : OutputKind.IRIGB_AM;
                        default: return streamB ? OutputKind.IRIGB_ALT_DCLS : OutputKind.IRIGB_DCLS;
                    }
                case 2:
                    return OutputKind.DCF77;
                default:
                    return OutputKind.PROGRAMMABLE_PULSE;
            }
        }

        /// <summary>
        /// Shows the controls of the chosen payload: modulation and stream for IRIG-B (the stream
        /// only with more than one IRIG-B generator), count, duration and offset for a pulse.
        /// Controls whose object the unit lacks stay hidden.
        /// </summary>
        private void ShowPayload()
        {
            bool known = MyStaticElements.ContainsKey("cbPayload");
            bool irig = known && cbPayload.SelectedIndex == 1;
            // Without output.type the port can only send pulses.
            bool pulse = !known || cbPayload.SelectedIndex == 0;

            lModulation.Visible = cbModulation.Visible = irig;
            lStream.Visible = flowStream.Visible = irig && MaxIRIG > 1;
            lPulses.Visible = nudPulses.Visible = pulse && MyStaticElements.ContainsKey("nudPulses");
            cbFrequencyBase.Visible = pulse && MyStaticElements.ContainsKey("cbFrequencyBase");
            lDuration.Visible = nudDuration.Visible = pulse && MyStaticElements.ContainsKey("nudDuration");
            lOffset.Visible = nudOffset.Visible = pulse && MyStaticElements.ContainsKey("nudOffset");
        }

        public override void CheckFieldAvailability(bool ShowStatic)
        {
            base.CheckFieldAvailability(ShowStatic);
            ShowPayload();
        }

        /// <summary>
        /// Loads output.type.{index} into the payload, modulation and stream controls. OldValue
        /// holds the kind as a number.
        /// </summary>
        private void SetType(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement k;
            if (NewData.TryGetValue(me.VariableNames.First(), out k))
            {
                loading = true;
                try
                {
                    outputKind = (OutputKind)k.Int32;
                    if (!UpdateOnly)
                    {
                        me.OldValue = ((int)outputKind).ToString();
                    }

                    switch (outputKind)
                    {
                        case OutputKind.PROGRAMMABLE_PULSE: cbPayload.SelectedIndex = 0; break;
                        case OutputKind.DCF77: cbPayload.SelectedIndex = 2; break;
                        default: cbPayload.SelectedIndex = 1; break;
                    }
                    switch (outputKind)
                    {
                        case OutputKind.IRIGB_MM:
                        case OutputKind.IRIGB_ALT_MM:
                            cbModulation.SelectedIndex = 1; break;
                        case OutputKind.IRIGB_AM:
                        case OutputKind.IRIGB_ALT_AM:
                            cbModulation.SelectedIndex = cbModulation.Items.Count > 2 ? 2 : 0; break;
                        default:
                            cbModulation.SelectedIndex = 0; break;
                    }
                    radioStreamB.Checked = outputKind == OutputKind.IRIGB_ALT_DCLS || outputKind == OutputKind.IRIGB_ALT_MM || outputKind == OutputKind.IRIGB_ALT_AM;
                    radioStreamA.Checked = !radioStreamB.Checked;

                    ShowPayload();
                    UpdateName();
                    MyChangeFunct(me.GetVariableNames, me.OldValue, ((int)SelectedKind()).ToString());
                }
                catch (Exception)
                {
                }
                loading = false;
            }
        }

        private void GetType(UserElement me, KavSet data, bool FetchAll)
        {
            string kind = ((int)SelectedKind()).ToString();
            if (FetchAll || (me.OldValue != null && me.OldValue != kind))
            {
                data.Set(me.VariableNames.First(), (int)SelectedKind());
            }
        }

        /// <summary>
        /// Loads a time in hundredths of a second into a NumericUpDown that shows seconds, e.g. 150
        /// as 1.50. OldValue and the change reports hold the hundredths.
        /// </summary>
        private void SetHundredths(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement k;
            if (NewData.TryGetValue(me.VariableNames.First(), out k))
            {
                try
                {
                    NumericUpDown nud = (NumericUpDown)me.Controls.First();
                    decimal value = Math.Min(k.UInt32 / 100m, nud.Maximum);
                    if (!UpdateOnly) me.OldValue = Hundredths(value);
                    nud.Value = value;
                    MyChangeFunct(me.GetVariableNames, me.OldValue, Hundredths(nud.Value));
                }
                catch
                { }
            }
        }

        private void GetHundredths(UserElement me, KavSet data, bool FetchAll)
        {
            NumericUpDown nud = (NumericUpDown)me.Controls.First();
            if (FetchAll || (me.OldValue != null && me.OldValue != Hundredths(nud.Value)))
            {
                data.Set(me.VariableNames.First(), (uint)Math.Round(nud.Value * 100));
            }
        }

        private static string Hundredths(decimal seconds)
        {
            return ((uint)Math.Round(seconds * 100)).ToString();
        }

        private void nudHundredths_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown nud = (NumericUpDown)sender;
            UserElement me;
            if (MyStaticElements.TryGetValue(nud.Name, out me))
            {
                if (me.OldValue == null)
                    me.OldValue = Hundredths(nud.Value);
                MyChangeFunct(me.GetVariableNames, me.OldValue, Hundredths(nud.Value));
            }
        }

        /// <summary>
        /// Selects the sub-tab in tcIrig that holds the settings of this port's payload: the
        /// IRIG-B generator of the chosen stream (channel 0 when there is only one) or DCF77.
        /// </summary>
        public void refreshGlobalSettingsDisplay()
        {
            ShowPayload();
            if (tcIrig == null)
            {
                return;
            }

            OutputKind kind = SelectedKind();
            int channel = MaxIRIG > 1 ? (radioStreamB.Checked ? 2 : 1) : 0;
            foreach (TabPage page in tcIrig.TabPages)
            {
                bool match = kind == OutputKind.DCF77
                    ? page.Controls.OfType<DCF77_SubTab>().Any()
                    : kind != OutputKind.PROGRAMMABLE_PULSE && page.Controls.OfType<IRIGB_SubTab>().Any(x => x.channelNumber == channel);
                if (match)
                {
                    tcIrig.SelectedTab = page;
                    return;
                }
            }
        }

        /// <summary>
        /// Payload, modulation and stream edits all change output.type.{index}.
        /// </summary>
        private void typeChanged(object sender, EventArgs e)
        {
            UserElement me;
            if (!loading && MyStaticElements.TryGetValue("cbPayload", out me))
            {
                outputKind = SelectedKind();
                refreshGlobalSettingsDisplay();
                UpdateName();
                MyChangeFunct(me.GetVariableNames, me.OldValue, ((int)outputKind).ToString());
            }
        }

        private void cbSuppressWhen_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbSuppressWhenChanged(sender, e);
        }
    }
}
