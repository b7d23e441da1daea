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

        /// <summary>Button kind: 0 OK, 1 Cancel, 2 Yes, 3 No, 4 Abort, 5 Retry, 6 Ignore.</summary>
        public int Index { get; private set; }

        public string Text { get; set; }
    }

    public class FlexibleMessageBox
    {
        private static readonly string[] buttonTexts = { "OK", "Cancel", "Yes", "No", "Abort", "Retry", "Ignore" };
        private static readonly DialogResult[] buttonResults = { DialogResult.OK, DialogResult.Cancel, DialogResult.Yes, DialogResult.No, DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };

        public static event EventHandler<FlexibleMessageBoxButtonTextEventArgs> GetCustomButtonText;

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return Show(null, text, caption, buttons);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            int[] kinds;
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: kinds = new[] { 0, 1 }; break;
                case MessageBoxButtons.YesNo: kinds = new[] { 2, 3 }; break;
                case MessageBoxButtons.YesNoCancel: kinds = new[] { 2, 3, 1 }; break;
                case MessageBoxButtons.RetryCancel: kinds = new[] { 5, 1 }; break;
                case MessageBoxButtons.AbortRetryIgnore: kinds = new[] { 4, 5, 6 }; break;
                default: kinds = new[] { 0 }; break;
            }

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

                for (int i = kinds.Length - 1; i >= 0; i--)
                {
                    FlexibleMessageBoxButtonTextEventArgs args = new FlexibleMessageBoxButtonTextEventArgs(kinds[i], buttonTexts[kinds[i]]);
                    GetCustomButtonText?.Invoke(null, args);

                    Button b = new Button();
                    b.Text = args.Text;
                    b.AutoSize = true;
                    b.DialogResult = buttonResults[kinds[i]];
                    layoutButtons.Controls.Add(b);
                    if (i == 0)
                    {
                        form.AcceptButton = b;
                    }
                    if (b.DialogResult == DialogResult.Cancel || b.DialogResult == DialogResult.No || kinds.Length == 1)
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
