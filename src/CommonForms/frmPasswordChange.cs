using System;
using System.Drawing;
using System.Windows.Forms;
using KAV;
using ResHelpers;
using Solrenor.Config;

namespace CommonForms
{
    /// <summary>
    /// Asks for a new authentication or privacy password (entered twice) and, with checkPolicy,
    /// holds it to the password policy in the given set, whose user.own.name is the user it is
    /// for. On OK the password is put into the set as password.auth.new or password.priv.new.
    /// The entry, its strength text and its OK/Cancel come from RCMPasswordChange.
    /// </summary>
    public class frmPasswordChange : Solrenor.Windows.RCMPasswordChange
    {
        private readonly KavSet set;
        private readonly string key;
        private readonly PasswordPolicy policy;
        private readonly TextBox tbPassword;
        private readonly TextBox tbConfirm;
        private readonly Label lbPasswordStatus;
        private readonly Button btnOk;

        public frmPasswordChange(KavSet set, bool auth, bool checkPolicy)
            : base(true)
        {
            this.set = set;
            key = auth ? "password.auth.new" : "password.priv.new";
            policy = checkPolicy ? new PasswordPolicy(set) : null;

            tbPassword = (TextBox)Controls.Find("tbPassword", true)[0];
            tbConfirm = (TextBox)Controls.Find("tbConfirm", true)[0];
            lbPasswordStatus = (Label)Controls.Find("lbPasswordStatus", true)[0];
            btnOk = (Button)Controls.Find("btnOk", true)[0];
            Controls.Find("cbEnable", true)[0].Visible = false;
            Text = auth ? R.S("window.password_change.heading.auth", "Authentication Password")
                        : R.S("window.password_change.heading.priv", "Privacy Password");

            // These run after RCMPasswordChange's own handlers of the same events.
            tbPassword.TextChanged += checkPassword;
            tbConfirm.TextChanged += checkPassword;
            btnOk.Click += btnOk_Click;
            checkPassword(this, EventArgs.Empty);
        }

        /// <summary>
        /// The dialog asks only for the new password; it has no entry for the current one to hide.
        /// </summary>
        public void NoCurrent()
        {
        }

        /// <summary>
        /// A password the base form accepts (not empty, confirmed) must also pass the policy.
        /// </summary>
        private void checkPassword(object sender, EventArgs e)
        {
            if (policy == null || !btnOk.Enabled) return;
            KavElement user;
            string refusal = policy.Check(tbPassword.Text, set.TryGetValue("user.own.name", out user) ? user.String : null);
            if (refusal != null)
            {
                lbPasswordStatus.Text = refusal;
                lbPasswordStatus.ForeColor = Color.Red;
                btnOk.Enabled = false;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                set.Set(key, NewPassword);
            }
        }
    }
}
