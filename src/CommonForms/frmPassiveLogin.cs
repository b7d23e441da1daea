/*
 * Collects a user name and one or two passwords for a connection in a dialog. The connection's
 * password count decides whether the second password row is shown. The OK handler copies the
 * entered values into public fields and then sets an OK result.
 */
using System.Windows.Forms;
using ResHelpers;
using Comms;

namespace CommonForms
{
    internal sealed partial class frmPassiveLogin : System.Windows.Forms.Form
    {
        ResHelper F = new ResHelper("[find]SharedControls", true);

        ClockConnectionInfo connectionInfo;
        /// <summary>
        /// Copied from the connection before InitializeComponent; a value of 1 switches the form to
        /// a single-password layout.
        /// </summary>
        uint passwordCount;

        /// <summary>
        /// These three fields stay null unless OK is clicked.
        /// </summary>
        public string username = null;
        public string authPass = null;
        public string privPass = null;

        public frmPassiveLogin(ClockConnectionInfo connectionInfo)
        {
            this.connectionInfo = connectionInfo;
            this.passwordCount = connectionInfo.PassCount;
            InitializeComponent();
        }
        
        private void frmPassiveLogin_Load(object sender, System.EventArgs e)
        {
            btnOk.BackColor = ApplicationBranding.Branding.ColorBrand;
            btnCancel.BackColor = ApplicationBranding.Branding.ColorBrand;
            show_login();
        }

        private void show_login()
        {
            panelCredentials.Visible = true;

            this.CancelButton = this.btnCancel;
            // Button results are cleared so a click does not close the form by itself; each click
            // handler sets the result explicitly.
            this.btnCancel.DialogResult = DialogResult.None;

            this.AcceptButton = this.btnOk;
            this.btnOk.DialogResult = DialogResult.None;

            // With one password, the second row is hidden and collapsed, and the first password
            // field is relabelled as the single password.
            if (passwordCount == 1)
            {
                lblPriv.Visible = false;
                tbPriv.Visible = false;
                lblAuth.Text = F.S("window.login.label.password", "Password");
                layoutCredentials.RowStyles[0].SizeType = System.Windows.Forms.SizeType.Percent;
                layoutCredentials.RowStyles[0].Height = 100;
                layoutCredentials.RowStyles[3].Height = 0;
            }

            this.lblHeader.Text = F.S("window.login.header_prefix.login", "Login") + ": " + connectionInfo.Model + ": " + connectionInfo.Name;

            // Password fields are always emptied, while a typed user name is kept; focus goes to
            // the user name only when it is empty.
            tbAuth.Text = "";
            tbPriv.Text = "";
            if (tbUser.Text.Length == 0)
            {
                tbUser.Select();
            }
            else
            {
                tbAuth.Select();
            }
        }

        private void btnLoginOk_Click(object sender, System.EventArgs e)
        {
            show_login();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            this.username = tbUser.Text;
            this.authPass = tbAuth.Text;
            // In single-password mode the same text fills both passwords, so privPass is never
            // null after OK.
            this.privPass = tbPriv.Visible ? tbPriv.Text : tbAuth.Text;
            // Setting DialogResult closes a form shown with ShowDialog.
            this.DialogResult = DialogResult.OK;
        }
    }
}
