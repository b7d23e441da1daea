// Stand-in for the outside FlexibleMessageBox (JR.Utils.GUI.Forms), which is not part of the
// sources: a small message box that fits long texts (a scrollable read-only text) and lets the
// caller relabel its buttons through GetCustomButtonText. Written from its callers
// (Discovery.cs, MaintenanceTab.cs); only the members they use.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JR.Utils.GUI.Forms
{
    public class FlexibleMessageBoxButtonTextEventArgs : EventArgs
    {
        public FlexibleMessageBoxButtonTextEventArgs(int index, string text)
        {
            Index = index;
            Text = text;
        }

        /// <summary>Button kind: 2 Yes, 3 No.</summary>
        public int Index { get; private set; }

        public string Text { get; set; }
    }

    public class FlexibleMessageBox
    {
        public static event EventHandler<FlexibleMessageBoxButtonTextEventArgs> GetCustomButtonText;

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return Show(null, text, caption, buttons);
        }

        /// <summary>Both callers ask for MessageBoxButtons.YesNo, the only buttons shown.</summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            using (Form form = new Form())
            {
                form.Text = caption;
                form.StartPosition = (owner == null) ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
                form.ShowInTaskbar = false;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ClientSize = new Size(560, 420);

                TextBox tbText = new TextBox();
                tbText.Multiline = true;
                tbText.ReadOnly = true;
                tbText.ScrollBars = ScrollBars.Vertical;
                tbText.BackColor = SystemColors.Window;
                tbText.Dock = DockStyle.Fill;
                tbText.Text = (text ?? "").Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
                tbText.Select(0, 0);

                FlowLayoutPanel layoutButtons = new FlowLayoutPanel();
                layoutButtons.FlowDirection = FlowDirection.RightToLeft;
                layoutButtons.Dock = DockStyle.Bottom;
                layoutButtons.AutoSize = true;
                layoutButtons.Padding = new Padding(6);

                // Right to left: No, then Yes.
                foreach (bool yes in new[] { false, true })
                {
                    FlexibleMessageBoxButtonTextEventArgs args = new FlexibleMessageBoxButtonTextEventArgs(yes ? 2 : 3, yes ? "Yes" : "No");
                    if (GetCustomButtonText != null) GetCustomButtonText(null, args);

                    Button b = new Button();
                    b.Text = args.Text;
                    b.AutoSize = true;
                    b.DialogResult = yes ? DialogResult.Yes : DialogResult.No;
                    layoutButtons.Controls.Add(b);
                    if (yes)
                    {
                        form.AcceptButton = b;
                    }
                    else
                    {
                        form.CancelButton = b;
                    }
                }

                form.Controls.Add(tbText);
                form.Controls.Add(layoutButtons);

                return (owner == null) ? form.ShowDialog() : form.ShowDialog(owner);
            }
        }
    }
}
