/*
 * Configures two input ports that share one combo box, whose four choices stand for the
 * combinations of two boolean keys, "input.irig.monitor" and "input.event_recording.enable".
 * SetIRIGInput reads the keys and selects the matching item. GetIRIGInput writes the pair back
 * from the selected index. Changing the selection refreshes a colored description of each port in
 * the rich text box. The items must be added in index order 0–3, because all three methods depend
 * on those indices.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using KAV;

namespace Solrenor.UnitWindow
{
    internal partial class TCGPulseInputPort : UserTabControl
    {
        /// <summary>
        /// At least two labels are needed; index 0 names the first port and index 1 the second.
        /// </summary>
        string[] MyPortLabels;
        /// <summary>
        /// Both colors are black, so header and description text currently look the same.
        /// </summary>
        private Color HiLiteColor = Color.Black;
        private Color TextColor = Color.Black;
        public TCGPulseInputPort(string name, KavSet config, HasChanged changed, string[] portLabels)
            :base(config)
        {
            InitializeComponent();
            MyName = name;
            MyChangeFunct = changed;
            MyPortLabels = portLabels;
            // The combo box must stay first in the control list, because SetIRIGInput and
            // GetIRIGInput cast me.Controls.First() to ComboBox.
            MyStaticElements.Add("cbInputType", new UserElement(
                                                    1,
                                                    SetIRIGInput,
                                                    GetIRIGInput,
                                                    new string[] { 
                                                            "input.irig.monitor",
                                                            "input.event_recording.enable"
                                                        },
                                                    new Control[] {
                                                            cbInputType,
                                                            gbIRIGInput
                                                    }));
            // Runs after InitializeComponent, so the combo box exists; it must fill the items
            // before SetIRIGInput reads cb.Items[NewSelection].
            SetIrigInputOptions();
        }
        void SetIrigInputOptions()
        {
            // With labels "A" and "B", this reads "A IRIG-B & B IRIG-B"; {2} fills both slots.
            cbInputType.Items.Add(string.Format("{0} {2} & {1} {2}",MyPortLabels[0],MyPortLabels[1],ResHelpers.R.S("port_tcg_in.option.irigb","IRIG-B")));
            cbInputType.Items.Add(string.Format("{0} {2} & {1} {2}",MyPortLabels[0],MyPortLabels[1],ResHelpers.R.S("port_tcg_in.option.irigb_monitor","IRIG-B (Monitor)")));
            cbInputType.Items.Add(string.Format("{0} {2} & {1} {2}", MyPortLabels[0], MyPortLabels[1], ResHelpers.R.S("port_tcg_in.option.event_recording", "Event Recording")));
            // The only mixed choice: {2} goes to the first port and {3} to the second, as in "A
            // Event Recording & B IRIG-B (Monitor)".
            cbInputType.Items.Add(string.Format("{0} {2} & {1} {3}", MyPortLabels[0], MyPortLabels[1], ResHelpers.R.S("port_tcg_in.option.event_recording","Event Recording"), ResHelpers.R.S("port_tcg_in.option.irigb_monitor","IRIG-B (Monitor)")));
        }
        /// <summary>
        /// Rebuilds the description from scratch. Each localized message is split on '\n' and
        /// rejoined with AppendLine, so line breaks become Environment.NewLine. The trailing '\n'
        /// yields an empty last piece, so each block ends with a blank line; "X\nY\n" becomes "X",
        /// "Y", "" and then three lines.
        /// </summary>
        void SetIrigInputText()
        {
            rtIrigInputText.Clear();
            string irigb;
            StringBuilder SB=new StringBuilder();
            foreach (string item in ResHelpers.R.S("port_tcg_in.message.irigb","Accepts a TTL DCLS IRIG-B signal with C37.118 / IEEE1344.\nNo input alarms.\n").Split('\n'))
            {
                SB.AppendLine(item);
            }
            irigb = SB.ToString();

            string irigm;
            SB.Clear();
            foreach (string item in ResHelpers.R.S("port_tcg_in.message.irigb_monitor","Accepts a TTL DCLS IRIG-B signal with C37.118 / IEEE1344.\nAn alarm is activated when the input is invalid.\n").Split('\n'))
            {
                SB.AppendLine(item);
            }
            irigm = SB.ToString();

            string er;
            SB.Clear();
            foreach (string item in ResHelpers.R.S("port_tcg_in.message.event_recording","Accepts a TTL level pulse corresponding to an external event.\nTime stamps are recorded on the positive  edge of each pulse.\n").Split('\n'))
            {
                SB.AppendLine(item);
            }
            er = SB.ToString();

            // Each case writes a port header in TextColor and then that port's description in
            // HiLiteColor. With no selection (-1), the default branch leaves the box empty.
            switch (cbInputType.SelectedIndex)
            {
                case 0:
                    SerStringsAppend(MyPortLabels[0] + " " + ResHelpers.R.S("port_tcg_in.option.irigb","IRIG-B") + Environment.NewLine,TextColor);
                    SerStringsAppend(irigb, HiLiteColor);
                    SerStringsAppend(MyPortLabels[1] + " " + ResHelpers.R.S("port_tcg_in.option.irigb","IRIG-B") + Environment.NewLine, TextColor);
                    SerStringsAppend(irigb, HiLiteColor);
                    break;
                case 1:
                    SerStringsAppend(MyPortLabels[0] + " " + ResHelpers.R.S("port_tcg_in.option.irigb_monitor","IRIG-B (Monitor)") + Environment.NewLine, TextColor);
                    SerStringsAppend(irigm, HiLiteColor);
                    SerStringsAppend(MyPortLabels[1] + " " + ResHelpers.R.S("port_tcg_in.option.irigb_monitor","IRIG-B (Monitor)") + Environment.NewLine, TextColor);
                    SerStringsAppend(irigm, HiLiteColor);
                    break;
                case 2:
                    SerStringsAppend(MyPortLabels[0] + " " + ResHelpers.R.S("port_tcg_in.option.event_recording","Event Recording") + Environment.NewLine, TextColor);
                    SerStringsAppend(er, HiLiteColor);
                    SerStringsAppend(MyPortLabels[1] + " " + ResHelpers.R.S("port_tcg_in.option.event_recording","Event Recording") + Environment.NewLine, TextColor);
                    SerStringsAppend(er, HiLiteColor);
                    break;
                case 3:
                    SerStringsAppend(MyPortLabels[0] + " " + ResHelpers.R.S("port_tcg_in.option.event_recording","Event Recording") + Environment.NewLine, TextColor);
                    SerStringsAppend(er, HiLiteColor);
                    SerStringsAppend(MyPortLabels[1] + " " + ResHelpers.R.S("port_tcg_in.option.irigb_monitor","IRIG-B (Monitor)") + Environment.NewLine, TextColor);
                    SerStringsAppend(irigm, HiLiteColor);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Moves the caret to the end with zero length, so SelectionColor applies to the text
        /// appended next. The TextColor parameter hides the field of the same name.
        /// </summary>
        void SerStringsAppend(string text, Color TextColor)
        {
            rtIrigInputText.SelectionStart = rtIrigInputText.TextLength;
            rtIrigInputText.SelectionLength = 0;
            rtIrigInputText.SelectionColor = TextColor;
            rtIrigInputText.AppendText("" + text);
        }

        /// <summary>
        /// Missing or invalid keys count as false. The pair maps to an index: neither gives 0,
        /// monitor only gives 1, event only gives 2, and both give 3. The three checks never
        /// overlap. Any exception in this method is caught and dropped.
        /// </summary>
        void SetIRIGInput(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            bool irig_monitor = false;
            bool enable_event = false;
            int NewSelection = 0;
            try
            {
                KavElement kv;
                if (NewData.TryGetValue("input.irig.monitor", out kv)
                    && kv != null && kv.IsValid)
                {
                    irig_monitor = kv.Bool;
                }
                if (NewData.TryGetValue("input.event_recording.enable", out kv)
                    && kv != null && kv.IsValid)
                {
                    enable_event = kv.Bool;
                }
                if (irig_monitor && !enable_event)
                {
                    NewSelection = 1;
                }
                if (!irig_monitor && enable_event)
                {
                    NewSelection = 2;
                }
                if (irig_monitor && enable_event)
                {
                    NewSelection = 3;
                }
                ComboBox cb=(ComboBox)me.Controls.First();
                // On a full load, OldValue becomes the loaded item's text, so GetIRIGInput sees no
                // change until the user picks something else. With UpdateOnly, the earlier
                // baseline is kept.
                if (!UpdateOnly)
                {
                    me.OldValue = cb.Items[NewSelection].ToString();
                }
                // Setting a different index raises SelectedIndexChanged, which refreshes the
                // description text.
                cb.SelectedIndex = NewSelection;
                MyChangeFunct(me.GetVariableNames, me.OldValue, cb.Text);

            }
            catch
            {}
        }
        /// <summary>
        /// With no selection, both keys are written as false, but only when FetchAll is set.
        /// Otherwise the keys are written only when FetchAll is set or the text differs from a
        /// non-null OldValue. Index 0 falls to the default case; for example, changing to index 3
        /// writes true for both keys.
        /// </summary>
        void GetIRIGInput(UserElement me, KavSet data, bool FetchAll)
        {
            ComboBox cb = (ComboBox)me.Controls.First();
            if (cb.SelectedIndex == -1)
            {
                if (FetchAll)
                {
                    data.Set("input.irig.monitor", false);
                    data.Set("input.event_recording.enable", false);
                }
            }
            else
            {
                if (FetchAll || (me.OldValue != null && (me.OldValue != cb.Text)))
                {
                    switch (cb.SelectedIndex)
                    {
                        case 1:
                            data.Set("input.irig.monitor", true);
                            data.Set("input.event_recording.enable", false);
                            break;
                        case 2:
                            data.Set("input.irig.monitor", false);
                            data.Set("input.event_recording.enable", true);
                            break;
                        case 3:
                            data.Set("input.irig.monitor", true);
                            data.Set("input.event_recording.enable", true);
                            break;
                        default:
                            data.Set("input.irig.monitor", false);
                            data.Set("input.event_recording.enable", false);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The base handling runs before the description is rebuilt for the new index.
        /// </summary>
        override internal void cbSelectedIndexChanged(object sender, EventArgs e)
        {
            base.cbSelectedIndexChanged(sender, e);
            SetIrigInputText();
        }
    }
}
