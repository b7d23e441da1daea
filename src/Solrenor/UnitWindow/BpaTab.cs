/*
 * Builds a settings tab that binds a station number, baud rate, parity and a DST-inhibit checkbox
 * to configuration keys through UserElement entries registered with the base class. Both the
 * station setter and the station ValueChanged handler refresh the hex label, so it follows loaded
 * data as well as user edits.
 */
using System;
using System.Windows.Forms;
using System.Linq;
namespace Solrenor.UnitWindow
{
    partial class BpaTab : UserTabControl
    {
        internal override string CanBeVisableString
        {
            get { return "host.options.bpa"; }
        }
        public BpaTab(string name, KAV.KavSet config, HasChanged changed) : base(config)
        {
            InitializeComponent();

            MyName = name;
            MyChangeFunct = changed;
            // The station entry's first control must be the NumericUpDown, because SetStationID
            // casts Controls.First() to that type.
            MyStaticElements.Add("nudStationID", new UserElement(SetStationID, GetNumeric, new[] { "serial.bpa.station_id.1" }, new Control[] { nudStationID, lStationID, lStationHex }));
            MyStaticElements.Add("cbBaudRate", new UserElement(SetComboBox, GetComboBox, new[] { "serial.baud_rate.1" }, new Control[] { cbBaudRate, lBaudRate }));
            MyStaticElements.Add("cbParity", new UserElement(SetComboBox, GetComboBox, new[] { "serial.parity.1" }, new Control[] { cbParity, lParity }));
            MyStaticElements.Add("cbInhibitAutoDSTUpdates", new UserElement(SetBool, GetBool, new[] { "time.local.suppress_automatic_dst" }, new Control[] { cbInhibitAutoDSTUpdates }));

            SetAccessRights();
            CheckFieldAvailability(false);

            // Widens the 10-pixel spacer column to the checkbox glyph width plus 6, so the
            // right-aligned check of the checkbox spanning columns 0–1 has room. For example, a
            // 13-pixel glyph makes the column 19 pixels wide.
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(cbInhibitAutoDSTUpdates.Handle))
            {
                System.Drawing.Size textSize = System.Windows.Forms.CheckBoxRenderer.GetGlyphSize(g, System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                layoutSettings.ColumnStyles[1].Width = textSize.Width + 6;
            }

        }
        private void SetStationID(UserElement me, KAV.KavSet NewData, bool UpdateOnly)
        {
            base.SetNumeric(me, NewData, UpdateOnly);
            ConvertHexStationID((NumericUpDown)me.Controls.First());
        }
        private void ConvertHexStationID(NumericUpDown nud)
        {
            // The designer limits the value to 1–255, so the hex text has one or two digits with
            // no padding. For example, 200 gives "Hex: 0xC8" and 10 gives "Hex: 0xA".
            int val = Convert.ToInt32(nud.Value);
            lStationHex.Text = "Hex: 0x" + val.ToString("X");
        }
        public override bool CanShow()
        {
            KAV.KavElement ke;
            // The tab is hidden both when the key is missing and when it is false. Otherwise it is
            // shown only if at least one registered element is visible.
            if(toolConfig.TryGetValue(CanBeVisableString, out ke))
            {
                if(!ke.Bool)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            foreach (System.Collections.Generic.KeyValuePair<string, UserElement> pair in MyStaticElements)
            {
                if (pair.Value.AnyVisable)
                {
                    return true;
                }
            }
            return false;
        }

        private void nudStationID_ValueChanged(object sender, EventArgs e)
        {
            // The shared base handler runs first, then the hex label is updated from the new
            // value.
            nudValueChanged(sender, e);
            ConvertHexStationID((NumericUpDown)sender);
        }
        internal override void cbSelectedIndexChanged(object sender, EventArgs e)
        {
            base.cbSelectedIndexChanged(sender, e);
        }
        internal override void cbCheckedChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);
        }
    }
}
