using System.Windows.Forms;

namespace ValvaVia.Controls
{
    /// <summary>
    /// A drop-down list whose selection is read and set by list position through MySelectedIndex.
    /// </summary>
    public class BoundComboBox : ComboBox
    {
        public int MySelectedIndex
        {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }
    }

    /// <summary>
    /// An entry of a BoundComboBox: the text shown and the value it stands for.
    /// </summary>
    public class ListItem
    {
        public string Text;
        public int Value;

        public ListItem(string text, int value)
        {
            Text = text;
            Value = value;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
