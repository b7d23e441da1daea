/*
 * Shows configuration changes in a dialog, decides whether they may be accepted, builds the
 * filtered set to apply and prints a change report. The public ShowChanges overload stores the
 * base, loaded and changed sets and the change descriptions, adds status tags to flTags, and fills
 * lvChanges through updateList. The internal overload runs a ConfigTranslator over a change set
 * itself and shows the result with only a Close button. GetChangedConfig reads the fields and the
 * network checkbox state set by the public overload, so it must be called after it. The report
 * handler reads the rows shown in lvChanges together with baseConfig and loadedConfig.
 */
using System;
using System.Drawing;

using Comms;
using System.Windows.Forms;
using System.Collections.Generic;

using System.Linq;

using Solrenor.Config;
using Solrenor.Controls;

using KAV;



namespace Solrenor.Windows
{
    using PrintSections = List<KeyValuePair<string, List<PrintItem>>>;
    internal partial class ChangeWindow : Form
    {
        private ObjectMetadata metaData;
        private KavSet changedConfig;
        private KavSet baseConfig;
        /// <summary>
        /// Set by the public ShowChanges; it supplies the "Stored By" tag and the "implemented by"
        /// report field, and in supervisor mode it replaces the changed set.
        /// </summary>
        private KavSet loadedConfig;
        private List<ConfigTranslator.ChangeDescription> changeDescriptions;
        /// <summary>
        /// Holds the caller's supervisor request, but ShowChanges forces it false unless ProxyInfo
        /// survives the proxy checks.
        /// </summary>
        private bool supervisor;
        public int networkObjects;

        /// <summary>
        /// Must be set before the public ShowChanges: a null value, an invalid one, or one that
        /// fails verify against the loaded set all end up null and turn supervisor mode off.
        /// </summary>
        public KAV.AdvancedConfig.ProxyData ProxyInfo { get; set; }


        internal ChangeWindow()
        {
            InitializeComponent();
        }

        public KavSet BaseConfig { get { return baseConfig; } }

        public KavSet GetChangedConfig()
        {
            string[] exclusions = { "user.own.name", "change.username", "system.username", "system.serial_number", "system.product_code", "system.model", "system.version" };
            KavElement ee;
            KavElement toChange;
            List<string> keys;

            // When the ldt_on day-of-week value is 0, a new element with Error.None is written
            // under the ldt_off day-of-week key, replacing it if present and adding it otherwise.
            if (changedConfig.TryGetValue("localtime.ldt_on.day_of_week", out ee))
            {
                MessageBox.Show(ee.Value.ToString());
                if ((uint)ee.Value == 0) // Need to create ee
                {
                    KavElement eec = new KavElement(changedConfig, KavElement.Error.None);
                    if (changedConfig.TryGetValue("localtime.ldt_off.day_of_week", out toChange))
                        changedConfig.Set("localtime.ldt_off.day_of_week", eec);
                    else
                        changedConfig.Add("localtime.ldt_off.day_of_week", eec);
                }
            }
            // Mirrors the block above in the other direction, and runs after it, so it sees any
            // element that block wrote.
            if (changedConfig.TryGetValue("localtime.ldt_off.day_of_week", out ee))
            {
                MessageBox.Show(ee.Value.ToString());
                if (ee.Value is uint && (uint)ee.Value == 0) // Need to create ee
                {
                    KavElement eec = new KavElement(changedConfig, KavElement.Error.None);
                    if (changedConfig.TryGetValue("localtime.ldt_on.day_of_week", out toChange))
                        changedConfig.Set("localtime.ldt_on.day_of_week", eec);
                    else
                        changedConfig.Add("localtime.ldt_on.day_of_week", eec);
                }
            }


            // Keys are copied into a list so they can be filtered without touching changedConfig.
            keys = changedConfig.Keys.ToList<string>();
            // Identity and version keys in exclusions are dropped only when the base set has a
            // unit name; for example, a changed system.serial_number is kept if baseConfig lacks
            // system.unitname.
            if (baseConfig.TryGetValue("system.unitname", out ee))
                keys.RemoveAll(x => exclusions.Contains(x));
            // With the network box unchecked, keys whose object name has the eth or ipv4 prefix,
            // and net.hostname, are left out of the result.
            if (!cbNetworkSettings.Checked)
            {
                keys.RemoveAll(x => new ObjectName(x).HasPrefix("eth", "ipv4"));

                keys.RemoveAll(x => new ObjectName(x).NameOnly == "net.hostname");
            }

            // Only the listed keys are copied from changedConfig, so the returned set holds just
            // the filtered subset.
            KavSet newSet = new KavSet();
            newSet.Set(changedConfig, keys);
            return newSet;
        }

        /// <summary>
        /// Order matters here: the proxy checks run first because they decide supervisor, and
        /// supervisor then chooses the tags, the changed set and how updateList fills the list.
        /// </summary>
        public void ShowChanges(KavSet configBase, KavSet configLoaded, KavSet changedConfig, List<ConfigTranslator.ChangeDescription> descriptions, bool isSupervisor)
        {
            supervisor = isSupervisor;

            changeDescriptions = descriptions;
            baseConfig = configBase;
            loadedConfig = configLoaded;


            // Proxy validity-check. If we were passed invalid proxyinfo, don't physically proxy, so the
            // network change checkbox is locked.
            if (ProxyInfo != null && !ProxyInfo.Valid)
                ProxyInfo = null;

            // A proxy that passes the validity check but fails verify against the loaded set adds
            // a red warning tag and is dropped.
            if (ProxyInfo != null && !ProxyInfo.verify(loadedConfig))
            {
                Label l = new Label();
                l.Margin = new Padding(3, 1, 3, 1);
                l.AutoSize = true;
                l.Text = ResHelpers.R.S("window.change_window.value.bad_proxy_data", "Bad proxy data.");
                l.ForeColor = Color.Red;
                flTags.Controls.Add(l);
                ProxyInfo = null;
            }

            if (ProxyInfo == null)
                supervisor = false;


            // If we're not supervising, but there are no actions, then put in the error and disable accept.
            if (!supervisor)
            {
                // When not supervising, Accept is disabled and greyed if no description is in
                // state OK; for example, three descriptions all in other states give a count of 0.
                if (descriptions.Count((x) => x.state == ConfigTranslator.ChangeState.OK) == 0)
                {
                    Label l = new Label();
                    l.Margin = new Padding(3, 1, 3, 1);
                    l.AutoSize = true;
                    l.Text = ResHelpers.R.S("window.change_window.value.no_actionable_changes", "No actionable changes present.");
                    l.ForeColor = Color.Red;
                    flTags.Controls.Add(l);
                    bAccept.Enabled = false;
                    bAccept.BackColor = Color.LightGray;
                }
            }

            // Fixup 'changed' list if we're supervising.
            if (supervisor)
            {
                // In supervisor mode the loaded set becomes the changed set, so GetChangedConfig
                // starts from every key in it.
                this.changedConfig = loadedConfig;
                Label l = new Label();
                l.Margin = new Padding(3, 1, 3, 1);
                l.AutoSize = true;
                l.Text = ResHelpers.R.S("window.change_window.value.supervisor_mode", "Supervisor Mode");
                flTags.Controls.Add(l);

            }
            else
                this.changedConfig = changedConfig;

            {
                // Changed by:
                KavElement by;

                // user.own.name is checked first, so system.username is shown only when
                // user.own.name is absent.
                if (loadedConfig.TryGetValue("user.own.name", out by)       // Normal Change
                    || loadedConfig.TryGetValue("system.username", out by)) // Capability Activation
                {
                    Label l = new Label();

                    l.AutoSize = true;
                    l.Text = string.Format("{0}: {1}", ResHelpers.R.S("window.change_window.value_prefix.stored_by", "Stored By"), by.String);
                    l.Margin = new Padding(3, 1, 3, 1);
                    flTags.Controls.Add(l);
                }
            }

            // The list is filled last, once supervisor and changedConfig are final.
            updateList();
        }

        /// <summary>
        /// Popup mode: a null base or metadata argument leaves the stored field as it was.
        /// </summary>
        internal void ShowChanges(KavSet baseConfig, ObjectMetadata metaData, KavSet changes, bool all)
        {

            if (baseConfig != null)
                this.baseConfig = baseConfig;   // cache it for report generation

            if (metaData != null)
                this.metaData = metaData;

            bCancel.Visible = false;            // Button for 'update changes' under ApplyTab - is not required
            bReport.Visible = false;            // Button for Printing under ApplyTab - also not required
            cbNetworkSettings.Visible = false;  // Checkbox to show 'network' settings - i.e. not locked down to the proxy supervisors.
            bAccept.Text = ResHelpers.R.S("button.close", "Close");                   // 'Register Popup' mode only has an 'accept' button (now 'close').

            // With no change set, the list is simply cleared.
            if (changes != null)
            {


                ConfigTranslator trans = new ConfigTranslator(metaData, ValvaVia.Program.ObjectFormatters(), false, false, false, false);
                // Friendly objects are added to both sets before interperet_changes and removed
                // after groupChanges, so both sets leave this method without them.
                ConfigTranslator.add_friendly_objects(baseConfig, changes);
                ConfigTranslator.add_friendly_objects(baseConfig, baseConfig);

                KavSet new2;
                // The all flag is passed through both to the translator and to lvChanges.update.
                List<ConfigTranslator.ChangeDescription> descriptions = trans.interperet_changes(baseConfig, changes, out new2, all
                    /* all */, false /* do not deref bitsets */, false /* show actions */);

                trans.groupChanges(descriptions, true);
                ConfigTranslator.remove_friendly_objects(baseConfig);
                ConfigTranslator.remove_friendly_objects(changes);

                // newNetwork starts true and its returned value is not read, because the network
                // checkbox is hidden in this mode.
                bool newNetwork = true; ;
                lvChanges.update(descriptions, all, ref newNetwork);
            }
            else
                lvChanges.Items.Clear();
        }

        /// <summary>
        /// lvChanges.update receives the checkbox state by ref and may set it false. When
        /// supervising, or when it comes back false, the box is locked and set to the supervisor
        /// flag. Setting Checked raises CheckedChanged only if the value changes, so the nested
        /// updateList runs at most once. For example: checked, not supervising, update returns
        /// false, so Checked is set false; the nested call then passes false and locks the box
        /// again with no further event.
        /// </summary>
        void updateList()
        {
            bool newNetwork = cbNetworkSettings.Checked;
            lvChanges.update(changeDescriptions, supervisor, ref newNetwork);
            if (supervisor || !newNetwork)
            {
                cbNetworkSettings.Enabled = false;
                cbNetworkSettings.Checked = supervisor;
            }

        }

        /// <summary>
        /// The report heading uses system.unitname, falling back to a localised default when the
        /// key is missing or its string is empty.
        /// </summary>
        private void bReport_Click(object sender, EventArgs e)
        {
            string cName = "";

            KavElement name;
            if (baseConfig.TryGetValue("system.unitname", out name))
            {
                cName = name.String;
            }


            if (cName == "")
                cName = ResHelpers.R.S("window.change_window.report_header_unknown_name", "Clock");


            var s = new PrintSections();

            // Heading
            s.Add(PrintHeader(cName));

            // Changes
            List<PrintItem> changes = new List<PrintItem>();
            // Rows are read back from lvChanges as displayed, with each Tag cast to a ChangeState.
            foreach (ListViewItem i in lvChanges.Items)
            {
                // Heading rows print their text with an empty value.
                if ((ConfigTranslator.ChangeState)i.Tag == ConfigTranslator.ChangeState.HEADING)
                {
                    changes.Add(new PrintItem(i.SubItems[0].Text, ""));
                    continue;
                }

                // Other rows print as "old → new" from subitems 1 and 2, and only when supervising
                // or when the row is OK.
                if (supervisor || (ConfigTranslator.ChangeState)i.Tag == ConfigTranslator.ChangeState.OK)
                {
                    changes.Add(new PrintItem(i.SubItems[0].Text, string.Format("{0} → {1}",
                        i.SubItems[1].Text, i.SubItems[2].Text)
                        ));
                }
            }

            // An empty section still prints one line saying there are no actionable changes.
            if (changes.Count == 0)
                changes.Add(new PrintItem(ResHelpers.R.S("window.change_window.value.no_actionable_changes", "No actionable changes present."), (string)null));


            s.Add(new KeyValuePair<string, List<PrintItem>>(ResHelpers.R.S("window.change_window.report_section.changes", "Changes"), changes));

            // PrintConfig is disposed once ConfigureAndPrint returns.
            using (var p = new PrintConfig(s, baseConfig, null))
                p.ConfigureAndPrint(this);

        }

        /// <summary>
        /// Each field appears only when its key exists, except the tool version and the print time,
        /// which are added in every case.
        /// </summary>
        KeyValuePair<string, List<PrintItem>> PrintHeader(string name)
        {
            List<PrintItem> r = new List<PrintItem>();
            KavElement d;
            if (baseConfig.TryGetValue("user.own.name", out d))
                r.Add(new PrintItem(ResHelpers.R.S("window.change_window.report_field.actioned_by", "Changes actioned by"), d.String));

            // The implementer comes from the loaded set, preferring system.username over
            // user.own.name.
            if (loadedConfig.TryGetValue("system.username", out d) || loadedConfig.TryGetValue("user.own.name", out d))
                r.Add(new PrintItem(ResHelpers.R.S("window.change_window.report_field.implemented_by", "Changes implemented by"), d.String));

            // This row shows the name argument, so if unitname exists but is empty it prints the
            // fallback text.
            if (baseConfig.TryGetValue("system.unitname", out d))
                r.Add(new PrintItem(ResHelpers.R.S("window.change_window.report_field.clock_name", "Clock name"), name));

            if (baseConfig.TryGetValue("system.model", out d))
                r.Add(new PrintItem(ResHelpers.R.S("window.change_window.report_field.clock_type", "Clock type"), d.String));

            if (baseConfig.TryGetValue("system.product_code", out d))
                r.Add(new PrintItem(ResHelpers.R.S("window.change_window.report_field.product_code", "Product code"), d.String));

            r.Add(new PrintItem(ResHelpers.R.S("window.change_window.report_field.config_tool_version", "Configuration tool version"), Application.ProductVersion));

            if (baseConfig.TryGetValue("system.version", out d))
                r.Add(new PrintItem(ResHelpers.R.S("window.change_window.report_field.firmware_version", "Firmware version"), d.String));

            // clock_serial_number is preferred over serial_number.
            if (baseConfig.TryGetValue("system.clock_serial_number", out d) || baseConfig.TryGetValue("system.serial_number", out d))
                r.Add(new PrintItem(ResHelpers.R.S("window.change_window.unit_serial", "Unit serial number"), d.String));

            r.Add(new PrintItem(ResHelpers.R.S("window.change_window.report_field.printed_date", "Report printed"), DateTime.Now.ToString()));

            return new KeyValuePair<string, List<PrintItem>>(ResHelpers.R.S("window.change_window.report_header", "Clock Configuration Change Report"), r);
        }


        /// <summary>
        /// Each button gets the brand colour if enabled at load and grey otherwise, so an Accept
        /// disabled by ShowChanges before the form is shown stays grey.
        /// </summary>
        private void ChangeListTab_Load(object sender, EventArgs e)
        {
            bAccept.BackColor = bAccept.Enabled ? ApplicationBranding.Branding.ColorBrand : Color.LightGray;
            bCancel.BackColor = bCancel.Enabled ? ApplicationBranding.Branding.ColorBrand : Color.LightGray;
            bReport.BackColor = bReport.Enabled ? ApplicationBranding.Branding.ColorBrand : Color.LightGray;
        }



        /// <summary>
        /// Re-filters the list whenever the network setting is toggled.
        /// </summary>
        private void cbNetworkSettings_CheckedChanged(object sender, EventArgs e)
        {
            updateList();
        }
    }
}
