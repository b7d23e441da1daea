/*
 * Shows a small modal message built in code: a 32-pixel icon beside a bold heading and a wrapped
 * message, with one or two brand-coloured buttons below. Callers normally use the static Show,
 * which builds, shows and disposes the form and returns the DialogResult of the button pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommonForms
{
    /// <summary>
    /// Message with an icon, a heading and one or two buttons. The first button closes with
    /// DialogResult.Yes, the second with DialogResult.No; closing the window, or Cancel(), gives
    /// DialogResult.Cancel.
    /// </summary>
    internal class frmSimpleMessage : Form
    {
        private TableLayoutPanel layoutWindow;
        private PictureBox pbIcon;
        private Label lHeading;
        private Label lMessage;
        private FlowLayoutPanel layoutButtons;
        private Button bFirst;
        private Button bSecond;

        public frmSimpleMessage(Icon icon, string heading, string message, string button1, string button2 = null)
        {
            InitializeComponent();

            Text = heading;
            lHeading.Text = heading;
            lMessage.Text = message;
            if (icon != null)
            {
                pbIcon.Image = icon.ToBitmap();
            }

            bFirst.Text = button1;
            bFirst.BackColor = ApplicationBranding.Branding.ColorBrand;
            // Enter presses the first button, so it returns DialogResult.Yes.
            AcceptButton = bFirst;
            if (button2 != null)
            {
                bSecond.Text = button2;
                bSecond.BackColor = ApplicationBranding.Branding.ColorBrand;
            }
            else
            {
                // With no second text this button is hidden, so only Yes or Cancel can come back.
                bSecond.Visible = false;
            }
        }

        /// <summary>
        /// Shows the message modally and returns the button pressed.
        /// </summary>
        public static DialogResult Show(Icon icon, string heading, string message, string button1, string button2 = null)
        {
            using (frmSimpleMessage form = new frmSimpleMessage(icon, heading, message, button1, button2))
            {
                return form.ShowDialog();
            }
        }

        /// <summary>
        /// Closes the message as if it had been dismissed.
        /// </summary>
        public void Cancel()
        {
            // Cancel may be called from another thread, so it reposts itself to the form's thread
            // before it sets DialogResult.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Cancel));
                return;
            }

            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The buttons flow right to left, so bSecond, added first, sits at the right edge with
        /// bFirst to its left. The icon spans the heading and message rows, and lMessage wraps at
        /// 480 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutWindow = new TableLayoutPanel();
            this.pbIcon = new PictureBox();
            this.lHeading = new Label();
            this.lMessage = new Label();
            this.layoutButtons = new FlowLayoutPanel();
            this.bFirst = new Button();
            this.bSecond = new Button();
            this.layoutWindow.SuspendLayout();
            this.layoutButtons.SuspendLayout();
            this.SuspendLayout();

            this.layoutWindow.ColumnCount = 2;
            this.layoutWindow.RowCount = 3;
            this.layoutWindow.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.layoutWindow.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layoutWindow.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutWindow.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutWindow.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutWindow.Controls.Add(this.pbIcon, 0, 0);
            this.layoutWindow.Controls.Add(this.lHeading, 1, 0);
            this.layoutWindow.Controls.Add(this.lMessage, 1, 1);
            this.layoutWindow.Controls.Add(this.layoutButtons, 0, 2);
            this.layoutWindow.SetRowSpan(this.pbIcon, 2);
            this.layoutWindow.SetColumnSpan(this.layoutButtons, 2);
            this.layoutWindow.AutoSize = true;
            this.layoutWindow.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.layoutWindow.Padding = new Padding(10);
            this.layoutWindow.BackColor = SystemColors.Window;
            this.layoutWindow.Name = "layoutWindow";

            this.pbIcon.Size = new Size(32, 32);
            this.pbIcon.Margin = new Padding(3, 3, 12, 3);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.TabStop = false;

            this.lHeading.AutoSize = true;
            this.lHeading.Font = new Font(this.Font, FontStyle.Bold);
            this.lHeading.Margin = new Padding(3, 3, 3, 9);
            this.lHeading.Name = "lHeading";

            this.lMessage.AutoSize = true;
            this.lMessage.MaximumSize = new Size(480, 0);
            this.lMessage.Name = "lMessage";

            this.layoutButtons.AutoSize = true;
            this.layoutButtons.Anchor = AnchorStyles.Right;
            this.layoutButtons.FlowDirection = FlowDirection.RightToLeft;
            this.layoutButtons.Margin = new Padding(3, 12, 3, 3);
            this.layoutButtons.Controls.Add(this.bSecond);
            this.layoutButtons.Controls.Add(this.bFirst);
            this.layoutButtons.Name = "layoutButtons";

            this.bFirst.AutoSize = true;
            this.bFirst.MinimumSize = new Size(90, 30);
            this.bFirst.DialogResult = DialogResult.Yes;
            this.bFirst.ForeColor = Color.White;
            this.bFirst.UseVisualStyleBackColor = false;
            this.bFirst.Name = "bFirst";

            this.bSecond.AutoSize = true;
            this.bSecond.MinimumSize = new Size(90, 30);
            this.bSecond.DialogResult = DialogResult.No;
            this.bSecond.ForeColor = Color.White;
            this.bSecond.UseVisualStyleBackColor = false;
            this.bSecond.Name = "bSecond";

            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.layoutWindow);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "frmSimpleMessage";
            this.layoutButtons.ResumeLayout(false);
            this.layoutButtons.PerformLayout();
            this.layoutWindow.ResumeLayout(false);
            this.layoutWindow.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
