/*
 * A modal dialog that collects a write password and one of three radio choices, and reports the
 * outcome through DialogResult and two read-only properties. The constructor preselects one of the
 * first two choices and may prefill the password. The radio handler and the text handler work
 * together to keep OK enabled only when a password is present or the third choice is selected.
 * Clicking OK copies the text into password and records the choice as 2, 1 or 0 in sections, so
 * Password and EncryptAll are meaningful only after the dialog has closed through OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ApplicationBranding;
using ResHelpers;
using ValvaVia;

namespace Solrenor.Windows
{
    /// <summary>
    /// Defines a form that prompts the user for the advanced config write password, and which sections are to be encrypted
    /// </summary>
    public class AdvConfigWritePassword : Form
    {
        /// <summary>
        /// Stays null until OK is clicked, so Password returns null after a Cancel or an Advanced
        /// close.
        /// </summary>
        private string password;
        /// <summary>
        /// Holds 2 for rbAll, 1 for rbSensitive and 0 for rbNotEncrypted, and stays 0 until OK is
        /// clicked.
        /// </summary>
        private int sections;

        private IContainer components;
        private Label lPassword;
        private TextBox tbPassword;
        private Button btnOK;
        private Button btnCancel;
        private Label lMsg;
        private TableLayoutPanel layoutWindow;
        private FlowLayoutPanel layoutButtons;
        private RadioButton rbAll;
        private RadioButton rbSensitive;
        private RadioButton rbNotEncrypted;
        private Button bAdvanced;

        /// <summary>
        /// The write password entered by the user
        /// </summary>
        public string Password
        {
            get { return password; }
        }

        /// <summary>
        /// Indicates if the config is to be altered to encrypt all known sections
        /// </summary>
        public bool EncryptAll
        {
            // Only the value 2 gives true, so the sensitive choice (1) and the no-encryption
            // choice (0) both read as false; callers tell them apart by the Yes or No
            // DialogResult.
            get { return sections == 2; }
        }

        /// <summary>
        /// Windows form constructor
        /// </summary>
        /// <param name="advanced">Flag to indicate this is for advanced config</param>
        /// <param name="defaultPassword">The write password to default to when entering this form</param>
        /// <param name="defaultEncryptAll">The default for encrypting all known sections</param>
        public AdvConfigWritePassword(bool advanced = false, string defaultPassword = null, bool defaultEncryptAll = false)
        {
            InitializeComponent();
            btnOK.BackColor = Color.LightGray;
            btnCancel.BackColor = Branding.ColorBrand;
            bAdvanced.BackColor = Branding.ColorBrand;
            // The program-wide flag decides visibility here, and the advanced check below can
            // still hide the button, so it shows only when both are true.
            bAdvanced.Visible = Program.activateBulkConfig;

            // Setting the text raises TextChanged, which enables and colours OK when the default
            // is not empty.
            if (defaultPassword != null)
                tbPassword.Text = defaultPassword;
            // Checking either button raises rbYes_CheckedChanged, which shows the password field
            // and sets OK's state; rbNotEncrypted therefore always starts unchecked.
            if (defaultEncryptAll)
                rbAll.Checked = true;
            else
                rbSensitive.Checked = true;

            if (!advanced)
                bAdvanced.Visible = false;
        }

        /// <summary>
        /// Accept the entered password and the selected sections to encrypt
        /// </summary>
        /// <param name="sender">N/A</param>
        /// <param name="e">N/A</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The text is copied even when no encryption is chosen and the field is hidden.
            password = tbPassword.Text;

            if (rbAll.Checked) sections = 2;
            else if (rbSensitive.Checked) sections = 1;
            else sections = 0;

            // Either encrypting choice closes with Yes, and no encryption closes with No.
            if (rbAll.Checked || rbSensitive.Checked)
                DialogResult = DialogResult.Yes;
            else
                DialogResult = DialogResult.No;
        }

        /// <summary>
        /// Quit this window by automatically setting the DialogResult to Cancel
        /// </summary>
        /// <param name="sender">N/A</param>
        /// <param name="e">N/A</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Update the user interface if the password is changed
        /// </summary>
        /// <param name="sender">N/A</param>
        /// <param name="e">N/A</param>
        private void tbPassword_TextChanged(object sender, EventArgs e)
        {
            // This runs on every keystroke, so clearing the box greys OK out again at once.
            btnOK.Enabled = tbPassword.Text.Length > 0;
            if (btnOK.Enabled)
                btnOK.BackColor = Branding.ColorBrand;
            else
                btnOK.BackColor = Color.LightGray;
        }

        /// <summary>
        /// Handle encryption selection changed
        /// </summary>
        /// <param name="sender">N/A</param>
        /// <param name="e">N/A</param>
        private void rbYes_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the button being cleared and for the one being set, so
            // only the newly checked sender updates the form.
            if ((sender as RadioButton).Checked)
            {
                if ((sender as RadioButton) == rbAll || (sender as RadioButton) == rbSensitive)
                {
                    tbPassword.Visible = true;
                    lPassword.Visible = true;
                    btnOK.Enabled = tbPassword.Text.Length > 0;
                }
                else
                {
                    tbPassword.Visible = false;
                    lPassword.Visible = false;
                    // No password is needed without encryption, so OK is enabled even when the box
                    // is empty.
                    btnOK.Enabled = true;
                }

                if (btnOK.Enabled)
                    btnOK.BackColor = Branding.ColorBrand;
                else
                    btnOK.BackColor = Color.LightGray;
            }
        }

        /// <summary>
        /// Set the focus on the text box if it requires a password to be entered
        /// </summary>
        /// <param name="sender">N/A</param>
        /// <param name="e">N/A</param>
        private void AdvConfigWritePassword_Shown(object sender, EventArgs e)
        {
            // The password box is focused only when it is visible, which is the case for either
            // encrypting choice.
            if (!rbNotEncrypted.Checked) tbPassword.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// All three radio buttons share one handler, and bAdvanced closes the dialog with Retry
        /// through its DialogResult alone, without a click handler.
        /// </summary>
        private void InitializeComponent()
        {
            SingleAssemblyComponentResourceManager resources = new SingleAssemblyComponentResourceManager(typeof(AdvConfigWritePassword));
            this.lPassword = new Label();
            this.tbPassword = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lMsg = new Label();
            this.layoutWindow = new TableLayoutPanel();
            this.rbNotEncrypted = new RadioButton();
            this.layoutButtons = new FlowLayoutPanel();
            this.rbAll = new RadioButton();
            this.rbSensitive = new RadioButton();
            this.bAdvanced = new Button();
            this.layoutWindow.SuspendLayout();
            this.layoutButtons.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.lPassword, "lPassword");
            this.lPassword.Name = "lPassword";

            resources.ApplyResources(this.tbPassword, "tbPassword");
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.UseSystemPasswordChar = true;
            this.tbPassword.TextChanged += new EventHandler(this.tbPassword_TextChanged);

            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackColor = Color.Gray;
            this.btnOK.ForeColor = Color.White;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackColor = Color.Gray;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.ForeColor = Color.White;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            resources.ApplyResources(this.lMsg, "lMsg");
            this.lMsg.Name = "lMsg";

            resources.ApplyResources(this.layoutWindow, "layoutWindow");
            this.layoutWindow.Controls.Add(this.rbNotEncrypted, 1, 3);
            this.layoutWindow.Controls.Add(this.lPassword, 0, 5);
            this.layoutWindow.Controls.Add(this.tbPassword, 1, 5);
            this.layoutWindow.Controls.Add(this.layoutButtons, 1, 6);
            this.layoutWindow.Controls.Add(this.lMsg, 0, 1);
            this.layoutWindow.Controls.Add(this.rbAll, 1, 1);
            this.layoutWindow.Controls.Add(this.rbSensitive, 1, 2);
            this.layoutWindow.Controls.Add(this.bAdvanced, 0, 6);
            this.layoutWindow.Name = "layoutWindow";

            resources.ApplyResources(this.rbNotEncrypted, "rbNotEncrypted");
            this.rbNotEncrypted.Name = "rbNotEncrypted";
            this.rbNotEncrypted.TabStop = true;
            this.rbNotEncrypted.UseVisualStyleBackColor = true;
            this.rbNotEncrypted.CheckedChanged += new EventHandler(this.rbYes_CheckedChanged);

            resources.ApplyResources(this.layoutButtons, "layoutButtons");
            this.layoutButtons.Controls.Add(this.btnCancel);
            this.layoutButtons.Controls.Add(this.btnOK);
            this.layoutButtons.Name = "layoutButtons";

            resources.ApplyResources(this.rbAll, "rbAll");
            this.rbAll.Name = "rbAll";
            this.rbAll.TabStop = true;
            this.rbAll.UseVisualStyleBackColor = true;
            this.rbAll.CheckedChanged += new EventHandler(this.rbYes_CheckedChanged);

            resources.ApplyResources(this.rbSensitive, "rbSensitive");
            this.rbSensitive.Name = "rbSensitive";
            this.rbSensitive.TabStop = true;
            this.rbSensitive.UseVisualStyleBackColor = true;
            this.rbSensitive.CheckedChanged += new EventHandler(this.rbYes_CheckedChanged);

            resources.ApplyResources(this.bAdvanced, "bAdvanced");
            this.bAdvanced.BackColor = Color.Gray;
            this.bAdvanced.DialogResult = DialogResult.Retry;
            this.bAdvanced.ForeColor = Color.White;
            this.bAdvanced.Name = "bAdvanced";
            this.bAdvanced.UseVisualStyleBackColor = false;

            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.layoutWindow);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "AdvConfigWritePassword";
            this.Shown += new EventHandler(this.AdvConfigWritePassword_Shown);
            this.layoutWindow.ResumeLayout(false);
            this.layoutWindow.PerformLayout();
            this.layoutButtons.ResumeLayout(false);
            this.layoutButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
