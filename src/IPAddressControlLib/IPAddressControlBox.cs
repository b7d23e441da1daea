/*
 * Builds an IPv4 entry control from four borderless text boxes laid out in a row, with the dots
 * painted between them rather than being controls. Key presses let only digits through and move
 * focus between boxes on a dot, a space or a leading Backspace. Each box's text change clamps its
 * value to 255 and jumps to the next box after a third typed digit. The Text setter fills all four
 * boxes under the updating flag, so it raises one TextChanged instead of one per box. LayoutFields
 * recomputes box and dot positions whenever size, font or border changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IPAddressControlLib
{
    /// <summary>
    /// IPv4 address entry: four small numeric boxes (0..255) with dots between them. Text is the
    /// dotted address ("..." when empty); TextChanged is raised when any box changes and Click
    /// when any box is clicked.
    /// </summary>
    public class IPAddressControl : ContainerControl
    {
        private readonly TextBox[] fields = new TextBox[4];
        private readonly Rectangle[] dots = new Rectangle[3];
        private BorderStyle borderStyle = BorderStyle.Fixed3D;
        private bool allowInternalTab;
        private bool autoHeight = true;
        private bool readOnly;
        /// <summary>
        /// Set only while the Text setter fills the boxes; Field_TextChanged then skips its focus
        /// jump and its own TextChanged, but still clamps values over 255.
        /// </summary>
        private bool updating;

        public IPAddressControl()
        {
            SuspendLayout();
            for (int i = 0; i < fields.Length; i++)
            {
                TextBox tb = new TextBox();
                tb.BorderStyle = BorderStyle.None;
                tb.MaxLength = 3;
                tb.TextAlign = HorizontalAlignment.Center;
                // Only the first box is a tab stop, so Tab enters the control there and the next
                // Tab leaves it, unless AllowInternalTab turns on the other three.
                tb.TabStop = (i == 0);
                tb.KeyPress += Field_KeyPress;
                tb.TextChanged += Field_TextChanged;
                tb.Click += (s, e) => OnClick(e);
                fields[i] = tb;
                Controls.Add(tb);
            }
            BackColor = SystemColors.Window;
            ResumeLayout(false);
            // The first layout waits until all four boxes exist; LayoutFields returns early while
            // fields[3] is still null.
            LayoutFields();
        }

        public bool AllowInternalTab
        {
            get { return allowInternalTab; }
            set
            {
                allowInternalTab = value;
                for (int i = 1; i < fields.Length; i++)
                {
                    fields[i].TabStop = value;
                }
            }
        }

        public bool AutoHeight
        {
            get { return autoHeight; }
            set { autoHeight = value; LayoutFields(); }
        }

        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; LayoutFields(); Invalidate(); }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                foreach (TextBox tb in fields)
                {
                    tb.ReadOnly = value;
                }
            }
        }

        public override string Text
        {
            // Boxes are joined as typed, so an empty or partly filled box shows up as an empty or
            // short part.
            get { return String.Join(".", Array.ConvertAll(fields, f => f.Text)); }
            set
            {
                // Missing parts blank the remaining boxes and extra parts are ignored: "10.0"
                // gives 10, 0, "", "", and "1.2.3.4.5" drops the 5.
                string[] parts = (value ?? "").Split('.');
                updating = true;
                for (int i = 0; i < fields.Length; i++)
                {
                    fields[i].Text = (i < parts.Length) ? parts[i].Trim() : "";
                }
                updating = false;
                OnTextChanged(EventArgs.Empty);
            }
        }

        public byte[] GetAddressBytes()
        {
            byte[] bytes = new byte[4];
            for (int i = 0; i < fields.Length; i++)
            {
                int v;
                // A blank box reads as 0; the clamp keeps any parsed value within a byte.
                bytes[i] = int.TryParse(fields[i].Text, out v) ? (byte)Math.Min(255, Math.Max(0, v)) : (byte)0;
            }
            return bytes;
        }

        public uint GetAddress()
        {
            byte[] b = GetAddressBytes();
            return ((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | b[3];
        }

        public void SetAddressBytes(byte[] bytes)
        {
            // An array shorter than four leaves the remaining boxes empty through the Text setter.
            Text = String.Join(".", Array.ConvertAll(bytes, b => b.ToString()));
        }

        public override string ToString()
        {
            return Text;
        }

        private void Field_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            int index = Array.IndexOf(fields, tb);

            // A dot or space is never inserted; it only moves to the next box, and only when this
            // box has text that is not all selected.
            if (e.KeyChar == '.' || e.KeyChar == ' ')
            {
                e.Handled = true;
                // Not in a field just entered by a full one before it (all selected): the dot
                // typed after "192" stays in the second field.
                if (index < fields.Length - 1 && tb.Text.Length > 0 && tb.SelectionLength < tb.Text.Length)
                {
                    fields[index + 1].Focus();
                    fields[index + 1].SelectAll();
                }
            }
            else if (e.KeyChar == '\b' && tb.SelectionStart == 0 && tb.SelectionLength == 0 && index > 0)
            {
                // The caret goes to the end of the previous box, so a further Backspace deletes
                // that box's last digit.
                fields[index - 1].Focus();
                fields[index - 1].SelectionStart = fields[index - 1].Text.Length;
            }
            else if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar))
            {
                // Any other printable character is dropped; control keys such as Backspace and
                // clipboard shortcuts still reach the box.
                e.Handled = true;
            }
        }

        private void Field_TextChanged(object sender, EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            int v;
            if (int.TryParse(tb.Text, out v) && v > 255)
            {
                // Typing "300" sets "255", which re-enters this handler to do the focus jump and
                // raise the event; returning here keeps that from happening twice.
                tb.Text = "255";
                return;
            }
            if (updating)
            {
                return;
            }
            int index = Array.IndexOf(fields, tb);
            // Only a box the user is typing in jumps ahead, so text set from code never moves
            // focus.
            if (tb.Focused && tb.Text.Length == 3 && index < fields.Length - 1)
            {
                fields[index + 1].Focus();
                fields[index + 1].SelectAll();
            }
            OnTextChanged(EventArgs.Empty);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // The boxes have no border of their own and take the control's background so they
            // blend into it.
            foreach (Control c in Controls)
            {
                c.BackColor = BackColor;
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            LayoutFields();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutFields();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (Rectangle dot in dots)
            {
                TextRenderer.DrawText(e.Graphics, ".", Font, dot, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            if (borderStyle == BorderStyle.Fixed3D)
            {
                ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Sunken);
            }
            else if (borderStyle == BorderStyle.FixedSingle)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
            }
        }

        private void LayoutFields()
        {
            if (fields[3] == null)
            {
                return;
            }
            // Any style other than None reserves 2 pixels on each side for the painted border.
            int border = (borderStyle == BorderStyle.None) ? 0 : 2;
            int textHeight = fields[0].PreferredHeight;
            // Setting Height raises OnResize, which calls LayoutFields again; the inequality stops
            // that second call from setting it once more.
            if (autoHeight && Height != textHeight + 2 * border + 2)
            {
                // A layout that keeps the height (a table cell) must still get its fields placed.
                Height = textHeight + 2 * border + 2;
            }
            int dotWidth = TextRenderer.MeasureText(".", Font).Width + 4;
            // Each box gets a quarter of what is left after the border and three dots, at least 8
            // pixels: width 130, border 2, dot width 10 gives (130 - 4 - 30) / 4 = 24.
            int fieldWidth = Math.Max(8, (Width - 2 * border - 3 * dotWidth) / 4);
            // Centers the row vertically but never above the top border.
            int top = Math.Max(border, (Height - textHeight) / 2);
            int x = border;
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i].SetBounds(x, top, fieldWidth, textHeight);
                x += fieldWidth;
                if (i < dots.Length)
                {
                    dots[i] = new Rectangle(x, top, dotWidth, textHeight);
                    x += dotWidth;
                }
            }
            // The dot rectangles have moved, so the painted dots must be redrawn.
            Invalidate();
        }
    }
}
