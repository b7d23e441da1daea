using System.Collections.Generic;
using System.Windows.Forms;

namespace ValvaVia.Controls
{
    /// <summary>
    /// A drop-down list of intervals given as powers of two: the value n stands for 2^n seconds.
    /// The value 127 stands for "off" and is listed first when the range allows it.
    /// </summary>
    public class LogComboBox : ComboBox
    {
        private const int Off = 127;

        private int minimum;
        private int maximum;
        private int value = Off;
        // The value of each item, by list position.
        private List<int> values = new List<int>();

        public int Minimum { get { return minimum; } }

        public int Maximum { get { return maximum; } }

        /// <summary>
        /// Refills the list with min..max (and "off" first when allowOff) and selects the value
        /// held before, moved into the new range if it no longer fits.
        /// </summary>
        public void SetLogRange(int min, int max, bool allowOff = true)
        {
            int current = Value;
            minimum = min;
            maximum = max;

            BeginUpdate();
            Items.Clear();
            values.Clear();
            if (allowOff)
            {
                values.Add(Off);
                Items.Add(GetString(Off));
            }
            for (int i = min; i <= max; i++)
            {
                values.Add(i);
                Items.Add(GetString(i));
            }
            EndUpdate();

            Value = current;
        }

        /// <summary>
        /// The value of the selected item. A value outside the list selects the nearest end of
        /// the range.
        /// </summary>
        public int Value
        {
            get
            {
                if (SelectedIndex >= 0 && SelectedIndex < values.Count)
                    return values[SelectedIndex];
                return value;
            }
            set
            {
                this.value = value;
                if (values.Count == 0)
                    return;
                int index = values.IndexOf(value);
                if (index < 0)
                    index = values.IndexOf(value < minimum ? minimum : maximum);
                SelectedIndex = index;
            }
        }

        /// <summary>
        /// The text of an item: "Off" for 127, else the interval, e.g. 3 gives "8 s" and -2 gives
        /// "1/4 s".
        /// </summary>
        public string GetString(int value)
        {
            if (value == Off)
                return ResHelpers.R.S("log_combo.off", "Off");
            if (value < 0)
                return string.Format("1/{0} s", 1L << -value);
            return string.Format("{0} s", 1L << value);
        }
    }
}
