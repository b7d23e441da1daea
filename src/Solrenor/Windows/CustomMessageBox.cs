/*
 * A two-button modal message box. Show overwrites the text, title, button captions and icon only
 * for arguments that are not null, keeping designer defaults for the rest. It then applies the
 * brand colour and runs ShowDialog, returning the DialogResult of the pressed button: OK for the
 * left button and Cancel for the right.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ApplicationBranding;
using ResHelpers;

namespace Solrenor.Windows
{
    public class CustomMessageBox : Form
    {
        private IContainer components;
        private TableLayoutPanel layoutPanel;
        private Label lText;
        private PictureBox pbIcon;
        private FlowLayoutPanel layoutButtons;
        private Button bRight;
        private Button bLeft;

        public CustomMessageBox()
        {
            InitializeComponent();
        }

        public DialogResult Show(object partent, string text, string title, string lText, string rText, Icon icon)
        {
            if (text != null)
                this.lText.Text = text;
            if (title != null)
                this.Text = title;
            if (lText != null)
                this.bLeft.Text = lText;
            if (rText != null)
                this.bRight.Text = rText;
            if (icon != null)
            {
                this.Icon = icon;
                // The icon is used twice: as the window icon and, converted to a bitmap, as the
                // picture shown beside the text.
                this.pbIcon.Image = icon.ToBitmap();
            }

            bLeft.BackColor = Branding.ColorBrand;
            bRight.BackColor = Branding.ColorBrand;

            // No click handlers are attached, so the buttons' preset DialogResult values close the
            // form and become this return value.
            return ShowDialog();
        }

        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SingleAssemblyComponentResourceManager resources = new SingleAssemblyComponentResourceManager(typeof(CustomMessageBox));
            this.layoutPanel = new TableLayoutPanel();
            this.layoutButtons = new FlowLayoutPanel();
            this.bRight = new Button();
            this.bLeft = new Button();
            this.lText = new Label();
            this.pbIcon = new PictureBox();
            this.layoutPanel.SuspendLayout();
            this.layoutButtons.SuspendLayout();
            ((ISupportInitialize)this.pbIcon).BeginInit();
            this.SuspendLayout();

            resources.ApplyResources(this.layoutPanel, "layoutPanel");
            this.layoutPanel.BackColor = SystemColors.ControlLightLight;
            this.layoutPanel.Controls.Add(this.layoutButtons, 1, 2);
            this.layoutPanel.Controls.Add(this.lText, 1, 1);
            this.layoutPanel.Controls.Add(this.pbIcon, 0, 1);
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.Paint += new PaintEventHandler(this.tableLayoutPanel1_Paint);

            resources.ApplyResources(this.layoutButtons, "layoutButtons");
            this.layoutButtons.BackColor = Color.Transparent;
            this.layoutPanel.SetColumnSpan(this.layoutButtons, 2);
            this.layoutButtons.Controls.Add(this.bRight);
            this.layoutButtons.Controls.Add(this.bLeft);
            this.layoutButtons.Name = "layoutButtons";

            this.bRight.BackColor = Color.DarkGray;
            this.bRight.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.bRight, "bRight");
            this.bRight.ForeColor = Color.White;
            this.bRight.Name = "bRight";
            this.bRight.UseVisualStyleBackColor = false;

            resources.ApplyResources(this.bLeft, "bLeft");
            this.bLeft.BackColor = Color.DarkGray;
            this.bLeft.DialogResult = DialogResult.OK;
            this.bLeft.ForeColor = Color.White;
            this.bLeft.Name = "bLeft";
            this.bLeft.UseVisualStyleBackColor = false;

            resources.ApplyResources(this.lText, "lText");
            this.lText.Name = "lText";

            resources.ApplyResources(this.pbIcon, "pbIcon");
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.TabStop = false;

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.layoutPanel);
            this.Name = "CustomMessageBox";
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.layoutButtons.ResumeLayout(false);
            this.layoutButtons.PerformLayout();
            ((ISupportInitialize)this.pbIcon).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
