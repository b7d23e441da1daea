/*
 * Dialog that lets the user pick one of the listed target or credential attributes and type a
 * value for it. The constructor builds `attributes` as pairs of a localized label and a key, and
 * fills the combo box with the labels in the same order. Changes to the combo box and text box
 * keep OK enabled only while an attribute is chosen and the value isn't blank. Password-type
 * attributes mask the value unless "show password" is checked. On OK, the caller reads `Value`,
 * `Friendly` (the label) and `Attribute` (the key).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ResHelpers;
using ApplicationBranding;

namespace CommonForms
{
    internal partial class frmAddSpecial : Form
    {
        public string Value { get; set; }
        public string Attribute { get; set; }

        public string Friendly { get; set; }

        readonly ResHelper F = new ResHelper("[find]SharedControls", true);
        /// <summary>
        /// `Item1` is the label shown in `cbAttribute` and `Item2` is the key returned in
        /// `Attribute`. Positions must match the combo indices, because `bOK_Click` and
        /// `cbAttribute_SelectedIndexChanged` index this list by `SelectedIndex`.
        /// </summary>
        public List<Tuple<string, string>> attributes = new List<Tuple<string, string>> { };

        public frmAddSpecial()
        {
            InitializeComponent();

            if (attributes.Count == 0)
            {
                attributes.Add(new Tuple<string, string>(F.S("special_object.target.serial_number", "Target: Serial Number"), "target.serial"));
                attributes.Add(new Tuple<string, string>(F.S("special_object.target.unit_name", "Target: Unit Name"), "target.unitname"));
                attributes.Add(new Tuple<string, string>(F.S("special_object.target.credentials.username", "Credentials: Username"), "credentials.username"));
                attributes.Add(new Tuple<string, string>(F.S("special_object.target.credentials.password", "Credentials: Password"), "credentials.password"));
                attributes.Add(new Tuple<string, string>(F.S("special_object.target.credentials.auth_password", "Credentials: Authentication Password"), "credentials.auth_password"));
                attributes.Add(new Tuple<string, string>(F.S("special_object.target.credentials.priv_password", "Credentials: Privacy Password"), "credentials.priv_password"));

            }

            // Drops the items the designer loaded from resources, so the combo holds exactly the
            // labels of `attributes`.
            cbAttribute.Items.Clear();
            cbAttribute.Items.AddRange(attributes.Select(x => x.Item1).ToArray());

            btnClose.BackColor = Branding.ColorBrand;
            update_ok_button();

            if (cbAttribute.SelectedIndex == -1)
            {
                // Setting the index raises `SelectedIndexChanged`, which rechecks OK and applies
                // masking for the first attribute. OK stays disabled because the text is still
                // empty.
                cbAttribute.SelectedIndex = 0;
            }
        }

        private void update_ok_button()
        {
            // Whitespace-only text such as "  " counts as blank and keeps OK disabled.
            if (cbAttribute.SelectedIndex != -1 &&
                !String.IsNullOrWhiteSpace(tbValue.Text))
            {
                bOK.BackColor = Branding.ColorBrand;
                bOK.Enabled = true;
            }
            else
            {
                bOK.BackColor = Color.LightGray;
                bOK.Enabled = false;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            if (cbAttribute.SelectedIndex != -1)
            {
                Value = tbValue.Text;
                Friendly = attributes[cbAttribute.SelectedIndex].Item1;
                Attribute = attributes[cbAttribute.SelectedIndex].Item2;
                DialogResult = DialogResult.OK;
            }
        }

        private void cbAttribute_SelectedIndexChanged(object sender, EventArgs e)
        {
            update_ok_button();

            // While "show password" is checked, the mask and text are left untouched.
            if (!cbShowPassword.Checked)
            {
                if (cbAttribute.SelectedIndex != -1 &&
                    attributes[cbAttribute.SelectedIndex].Item2.Contains("password"))
                {
                    // Text is cleared only when masking actually switches. Going from Unit Name to
                    // Password clears "abc"; going from Password to Auth Password keeps it, since
                    // each of the three password keys contains "password".
                    if (!tbValue.UseSystemPasswordChar)
                    {
                        tbValue.Text = "";
                    }
                    tbValue.UseSystemPasswordChar = true;


                }
                else
                {
                    if (tbValue.UseSystemPasswordChar)
                    {
                        tbValue.Text = "";
                    }

                    tbValue.UseSystemPasswordChar = false;
                }
            }
        }

        private void tbValue_TextChanged(object sender, EventArgs e)
        {
            update_ok_button();
        }

        private void cbShowPassword_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox sets masking directly, whichever attribute is selected.
            if (cbShowPassword.Checked)
            {
                tbValue.UseSystemPasswordChar = false;
            }
            else
            {
                tbValue.UseSystemPasswordChar = true;
            }
        }
    }
}
