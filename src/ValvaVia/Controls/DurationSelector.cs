using System;
using System.Windows.Forms;

namespace ValvaVia.Controls
{
    /// <summary>
    /// Picks a length of time as a number and a unit (minutes, hours, days). Value is the length in
    /// minutes. In Duration mode it is read as a TimeSpan (0 = no end); in Offset mode as the time
    /// that lies that far from now.
    /// </summary>
    public class DurationSelector : UserControl
    {
        public enum ControlType
        {
            Duration,
            Offset
        }

        // Minutes per entry of cbUnit.
        private static readonly int[] unitMinutes = { 1, 60, 1440 };

        private ControlType mode = ControlType.Duration;
        private FlowLayoutPanel layout;
        private NumericUpDown nudAmount;
        private ComboBox cbUnit;
        private Label lFromNow;

        public DurationSelector()
        {
            layout = new FlowLayoutPanel();
            nudAmount = new NumericUpDown();
            cbUnit = new ComboBox();
            lFromNow = new Label();
            SuspendLayout();

            nudAmount.Maximum = 9999;
            nudAmount.Width = 60;
            nudAmount.Name = "nudAmount";

            cbUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            cbUnit.Items.AddRange(new object[] {
                ResHelpers.R.S("duration_selector.unit.minutes", "minutes"),
                ResHelpers.R.S("duration_selector.unit.hours", "hours"),
                ResHelpers.R.S("duration_selector.unit.days", "days") });
            cbUnit.SelectedIndex = 0;
            cbUnit.Width = 80;
            cbUnit.Name = "cbUnit";

            lFromNow.AutoSize = true;
            lFromNow.Margin = new Padding(3, 6, 3, 0);
            lFromNow.Text = ResHelpers.R.S("duration_selector.label.from_now", "from now");
            lFromNow.Visible = false;
            lFromNow.Name = "lFromNow";

            layout.Dock = DockStyle.Fill;
            layout.WrapContents = false;
            layout.Controls.Add(nudAmount);
            layout.Controls.Add(cbUnit);
            layout.Controls.Add(lFromNow);

            Controls.Add(layout);
            Name = "DurationSelector";
            Size = new System.Drawing.Size(260, 28);
            ResumeLayout(false);
        }

        public ControlType Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                lFromNow.Visible = mode == ControlType.Offset;
            }
        }

        /// <summary>
        /// The length in minutes. Setting it shows it in the largest unit that divides it, e.g.
        /// 120 as 2 hours.
        /// </summary>
        public int Value
        {
            get { return (int)nudAmount.Value * unitMinutes[Math.Max(0, cbUnit.SelectedIndex)]; }
            set
            {
                int unit = unitMinutes.Length - 1;
                while (unit > 0 && (value == 0 || value % unitMinutes[unit] != 0))
                    unit--;
                cbUnit.SelectedIndex = unit;
                nudAmount.Value = value / unitMinutes[unit];
            }
        }

        public TimeSpan ValueAsTimeSpan
        {
            get { return TimeSpan.FromMinutes(Value); }
        }

        public DateTime ValueAsDateTime
        {
            get { return DateTime.Now + ValueAsTimeSpan; }
        }
    }
}
