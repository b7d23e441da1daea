/*
 * Moves configuration values between a KavSet and this tab's controls. Each Set method looks up
 * the element's first variable name and shows the converted value in its control. Unless
 * UpdateOnly is set, it also records that value as OldValue, then reports old and new text through
 * MyChangeFunct. Each Get method writes back only when FetchAll is true or the control differs
 * from OldValue, so OldValue is the baseline for change detection. Large numbers travel as
 * big-endian two's-complement byte arrays.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using KAV;
using Solrenor.Controls;
using ValvaVia.Controls;
using Solrenor.UnitSurveillance;

namespace Solrenor.UnitWindow
{
    partial class PtpAdvancedTab : UserTabControl
    {
        internal override void SetNumeric(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            base.SetNumeric(me, NewData, UpdateOnly);
        }

        /// <summary>
        /// Index 1 is chosen only when the raw value equals 0xb5; every other value selects index
        /// 0. A missing variable returns early, and any exception is swallowed, skipping the
        /// remaining steps.
        /// </summary>
        internal void SetDegradation(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement Value;
            ComboBox ctrl = (ComboBox)me.Controls.First();
            if (!NewData.TryGetValue(me.VariableNames.First(), out Value)) return;

            try
            {
                UInt32 raw = Value.UInt32;

                int index = 0;

                if (raw == 0x000000b5)
                {
                    index = 1;
                }

                if (UpdateOnly == false)
                {
                    me.OldValue = ctrl.Items[index].ToString();
                }

                ctrl.SelectedIndex = index;

                MyChangeFunct(me.GetVariableNames, me.OldValue, ctrl.Text);
            }
            catch { }

        }

        /// <summary>
        /// Writes the selected item's text, not the number read by SetDegradation. While OldValue
        /// is null, no baseline has been recorded, so nothing is written unless FetchAll is set.
        /// </summary>
        internal void GetDegradation(UserElement me, KavSet data, bool FetchAll)
        {
            ComboBox ctrl = (ComboBox)me.Controls.First();
            if (FetchAll || (me.OldValue != null && me.OldValue != ctrl.Text))
            {
                data.Set(me.VariableNames.First(), ctrl.Text);

            }
        }

        internal override void SetGroupedBool(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            base.SetGroupedBool(me, NewData, UpdateOnly);
        }

        /// <summary>
        /// Uses the same byte conversion as SetBigNum.
        /// </summary>
        private void SetOffsetFromM(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement Value;
            if (!NewData.TryGetValue(me.VariableNames.First(), out Value)) return;

            try
            {
                Byte[] raw = Value.ByteArray;
                Array.Reverse(raw);
                System.Numerics.BigInteger BigNum = new System.Numerics.BigInteger(raw);

                if (UpdateOnly == false)
                {
                    me.OldValue = BigNum.ToString();
                }

                me.Controls.First().Text = BigNum.ToString();
                MyChangeFunct(me.GetVariableNames, me.OldValue, BigNum.ToString());
            }
            catch { }
        }

        internal void GetOffsetFromM(UserElement me, KavSet data, bool FetchAll)
        {
            NumericUpDown ctrl = (NumericUpDown)me.Controls.First();

            if (FetchAll || (me.OldValue != null && me.OldValue != ctrl.Value.ToString()))
            {
                System.Numerics.BigInteger BigNum = System.Numerics.BigInteger.Parse(ctrl.Value.ToString());

                byte[] raw = BigNum.ToByteArray();

                int len = raw.Length;
                // Same sign extension as GetBigNum, but the stored field is six bytes wide.
                Array.Resize<byte>(ref raw, 6);
                for (int i = len; i < 6 && BigNum.Sign < 0; i++) raw[i] = 0xFF;

                Array.Reverse(raw);

                data.Set(me.VariableNames.First(), raw);

            }

        }

        private void SetBigNum(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement Value;
            if (!NewData.TryGetValue(me.VariableNames.First(), out Value)) return;

            try
            {
                Byte[] raw = Value.ByteArray;
                // The stored bytes are big-endian, and reversing them gives the little-endian
                // order BigInteger expects. The top bit becomes the sign, so {0xFF, 0xFE} reads as
                // -2.
                Array.Reverse(raw);
                System.Numerics.BigInteger BigNum = new System.Numerics.BigInteger(raw);

                if (UpdateOnly == false)
                {
                    // A refresh with UpdateOnly keeps the earlier baseline, so a pending user edit
                    // still counts as changed.
                    me.OldValue = BigNum.ToString();
                }

                me.Controls.First().Text = BigNum.ToString();
                MyChangeFunct(me.GetVariableNames, me.OldValue, BigNum.ToString());
            }
            catch { }
        }

        private void GetBigNum(UserElement me, KavSet data, bool FetchAll)
        {
            NumericUpDown ctrl = (NumericUpDown)me.Controls.First();

            if (FetchAll || (me.OldValue != null && me.OldValue != ctrl.Value.ToString()))
            {
                System.Numerics.BigInteger BigNum = System.Numerics.BigInteger.Parse(ctrl.Value.ToString());

                // ToByteArray gives the shortest little-endian two's-complement form. Resize pads
                // with zeros, which is correct for positive values, and the loop turns the padding
                // into 0xFF for negative ones. For -2, {0xFE} becomes FE FF FF FF FF FF FF FF,
                // then reversed to FF FF FF FF FF FF FF FE.
                byte[] raw = BigNum.ToByteArray();

                int len = raw.Length;
                Array.Resize<byte>(ref raw, 8);
                for (int i = len; i < 8 && BigNum.Sign < 0; i++) raw[i] = 0xFF;

                Array.Reverse(raw);

                data.Set(me.VariableNames.First(), raw);

            }

        }

        /// <summary>
        /// The designer wires these handlers to the controls; each override only forwards to the
        /// base class.
        /// </summary>
        internal override void cbGrouped_CheckedChanged(object sender, EventArgs e)
        {
            base.cbGrouped_CheckedChanged(sender, e);
        }

        internal override void cbCheckedChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);
        }

        internal override void cbSelectedIndexChanged(object sender, EventArgs e)
        {
            base.cbSelectedIndexChanged(sender, e);
        }

        internal override void nudValueChanged(object sender, EventArgs e)
        {
            base.nudValueChanged(sender, e);
        }

    }
}
