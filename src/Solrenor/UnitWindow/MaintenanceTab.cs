/*
 * Builds a Windows Forms tab that shows a unit's system details and licences, edits its name, SNMP
 * location and contact, and option flags, and runs licence install, login banner editing, factory
 * reset, restart and log retrieval. The constructor registers each group of controls as a
 * UserElement keyed by configuration names, pairing a setter that fills the controls from incoming
 * KavSet data with an optional getter. Which action buttons appear depends on the sub-device
 * index, the protocol version and the net version parsed from snmp.sysDescr, and SetOfflineMode
 * recomputes the same rules when the tab comes back online. Setters for the read-only boxes merge
 * new values into the lines already shown. User edits are reported through MyChangeFunct with the
 * element's old value. Each action gets a Dispatcher, sends a KavSet, and shows a modal progress
 * window that a task continuation closes on the UI thread through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CommonForms;
using ExtensionMethods;
using JR.Utils.GUI.Forms;
using ResHelpers;
using Solrenor.Windows;
using ValvaVia;
using ValvaVia.Properties;
using Comms;
using KAV;
using Solrenor;
using static Comms.ClockConnectionInfo;

namespace Solrenor.UnitWindow
{
    internal class MaintenanceTab : UserTabControl
    {
        #region Variable

        /// <summary>
        /// True when system.protocol_version is below 2; left false if that key is absent.
        /// </summary>
        bool isV1;
        /// <summary>
        /// Set from user.own.supervisor; a supervisor gets no login banner element and a disabled
        /// banner button.
        /// </summary>
        bool isSupervisor;
        /// <summary>
        /// True when system.sub_device_index is above zero; SetSysInfo uses it to choose the
        /// firmware labels.
        /// </summary>
        bool isSubDevice;
        /// <summary>
        /// Parsed from snmp.sysDescr in the constructor and stays null if that key is missing;
        /// btnLog_Click reads its device type.
        /// </summary>
        NewVersionBreakdown systemInfo;

        /// <summary>
        /// Banner text being edited; SetLoginBanner and bLoginBanner_Click write it, and
        /// GetLoginBanner sends it back out.
        /// </summary>
        string loginBanner;

        #endregion

        /// <summary>
        /// Also the key CanShow checks, so the tab's visibility follows the access level of
        /// system.restart.
        /// </summary>
        internal override string CanBeVisableString
        {
            get { return "system.restart"; }
        }

        public MaintenanceTab(string name, KavSet config, HasChanged changed)
            : base(config)
        {
            InitializeComponent();

            MyName = name;
            MyChangeFunct = changed;

            KavElement ele;
            // Only a present and true value marks the user as supervisor; a missing key leaves
            // isSupervisor false.
            if (config.TryGetValue("user.own.supervisor", out ele) && ele.Bool)
            {
                isSupervisor = true;
            }

            // These are the same four keys SetSysInfo reads into the system information box.
            MyPrintExclude.AddRange(new string[] { "system.product_code",  "system.version", "host.version", "system.model" });

            // No getter is given, so nothing from the system information box is written back.
            MyStaticElements.Add("tbSysInfo", new UserElement(SetSysInfo, null, new string[] {"system.model", "system.product_code", "host.version", "system.version" }, new Control[] {tbSysInfo, gbSystemInfo }));
            
            // Keeps only licence keys the configuration allows access to; for example, if only ntp
            // and ptp are accessible the array is system.licenses.ntp and system.licenses.ptp.
            string[] licences = (new string[] {"ntp", "ptp", "block_insecure", "soft_prp"}).Select(x => "system.licenses." + x).Where(x => config.Accessable(x)).ToArray();
            MyStaticElements.Add("tbLicenses", new UserElement(SetLicenses, null, licences, new System.Windows.Forms.Control[] { tbLicenses, lLicenses }));

            if (!isSupervisor)
            {
                // The banner has no visible text control; SetLoginBanner and GetLoginBanner work
                // through the loginBanner field instead.
                MyStaticElements.Add("bLoginBanner", new UserElement(SetLoginBanner, GetLoginBanner, new string[] { "system.login_banner" }, new Control[] { bLoginBanner }));
            }
            else
            {
                bLoginBanner.Enabled = false;
            }

            // With no setter or getter, this element only ties the log button to file.size.log;
            // SetOfflineMode reads its AnyVisable flag.
            MyStaticElements.Add("btnLog", new UserElement(null, null, new string[] { "file.size.log" }, new Control[] { btnLog }));

            MyStaticElements.Add("tbDesignation", new UserElement(SetText, GetText, new String[] { "system.unitname" }, new Control[] { tbDesignation, lDesignation }));
            MyStaticElements.Add("tbLocation", new UserElement(SetText, GetText, new String[] { "snmp.sysLocation" }, new Control[] { tbLocation, lLocation }));
            MyStaticElements.Add("tbContact", new UserElement(SetText, GetText, new String[] { "snmp.sysContact" }, new Control[] { tbContact, lContact }));
            // These keys are disable or suppress flags, so the inverted setter and getter leave
            // the "enable" box checked when the key is false.
            MyStaticElements.Add("cbEnabelGPSReporting", new UserElement(SetInvertedBool, GetInvertedBool, new string[] { "gps.disable" }, new Control[] { cbEnabelGPSReporting }));
            // Reads through SetInsecure, which inverts the value and can also lock the box, but
            // writes back through the plain inverted getter.
            MyStaticElements.Add("cbEnableSecurity", new UserElement(SetInsecure, GetInvertedBool, new String[] { "system.security_policy.insecure" }, new Control[] { cbEnableSecurity }));
            MyStaticElements.Add("cbEnableEtherConfig", new UserElement(SetInvertedBool, GetInvertedBool, new String[] { "config.disable_network_config" }, new Control[] { cbEnableEtherConfig }));
            MyStaticElements.Add("cbEnableSerialConfig", new UserElement(SetInvertedBool, GetInvertedBool, new String[] { "config.disable_serial_config" }, new Control[] { cbEnableSerialConfig }));
            MyStaticElements.Add("cbEnablePowerAlarms", new UserElement(SetInvertedBool, GetInvertedBool, new String[] { "alarms.suppress.power" }, new Control[] { cbEnablePowerAlarms }));
            MyStaticElements.Add("cbSupervisorMode", new UserElement(SetBool, GetBool, new string[] {"config.supervisor_mode"}, new Control[] { cbSupervisorMode }));
            MyStaticElements.Add("cbEnableFRP", new UserElement(SetBool, GetBool, new string[] { "system.security_policy.frp.enable" }, new Control[] { cbEnableFRP }));

            int subIndex = 0;
            uint netVersion = 0;
            // 14 is the default when the tool configuration has no MaxSats entry.
            int maxSats = 14;

            if (toolConfig.TryGetValue("MaxSats", out ele))
            {
                maxSats = ele.Int32;
            }

            // For example, MaxSats of 16 relabels the reporting checkbox from GPS to GNSS, while
            // 14 or less keeps the original text.
            if(maxSats > 14)
            {
                cbEnabelGPSReporting.Text = cbEnabelGPSReporting.Text.Replace("GPS", "GNSS");
            }

            if (toolConfig.TryGetValue("system.sub_device_index", out ele))
            {
                subIndex = ele.Int32;
            }

            if (toolConfig.TryGetValue("system.protocol_version", out ele))
            {
                isV1 = ele.Int32 < 2;
            }

            if (toolConfig.TryGetValue("snmp.sysDescr", out ele))
            {
                systemInfo = new NewVersionBreakdown(ele.String);
                netVersion = systemInfo.netVersion;
            }

            isSubDevice = subIndex > 0;

            // Main units (index 0) and protocol-1 units get the reset and licence controls.
            // Sub-devices on newer protocols skip this block, so the system.restart and
            // tbLicenseEntry elements are never added, and SetOfflineMode later keeps those
            // controls hidden as well.
            if(subIndex == 0 || isV1)
            {
                List<Control> controls = new List<Control>();

                // Protocol-1 units always get factory reset. Newer units get it only when the net
                // version parsed from snmp.sysDescr reaches 51081729; when that key is missing,
                // netVersion stays 0 and the button is hidden.
                if(isV1 || netVersion >= 51081729)
                {
                    controls.Add(bFactoryReset);
                }
                else
                {
                    bFactoryReset.Visible = false;
                }

                // Restart is offered only on protocol 2 and above; protocol-1 units get factory
                // reset alone.
                if(!isV1)
                {
                    controls.Add(bRestartUnit);
                }
                else
                {
                    bRestartUnit.Visible = false;
                }

                // Each path above adds one button (factory reset for protocol 1, restart
                // otherwise), so the list is not empty when it reaches this check.
                if (controls.Count > 0)
                {
                    MyStaticElements.Add("system.restart", new UserElement(null, null, new string[] { "system.restart" }, controls.ToArray()));
                    MyStaticElements.Add("tbLicenseEntry", new UserElement(null, null, new String[] { "system.licenses.install" }, new System.Windows.Forms.Control[] { tbLicenseEntry, lLicenseEntry, bLicense }));
                }
            }
            else
            {
                bFactoryReset.Visible = false;
                lLicenseEntry.Visible = false;
                tbLicenseEntry.Visible = false;
                bLicense.Visible = false;
            }

            // Registered with no setter, getter or controls; SetLicenses shows this key's value
            // when it arrives in the licence data.
            MyStaticElements.Add("rcm.security_reset_code", new UserElement(null, null, new string[] { "rcm.security_reset_code" }, null));


            // ShowHideFields runs after the base class has applied access rights and field
            // availability, so its hiding is the last visibility change the constructor makes.
            SetAccessRights();
            CheckFieldAvailability(false);
            ShowHideFields();
        }

        /// <summary>
        /// Hides option checkboxes that do not apply to the connected unit; the constructor calls
        /// it once, as its final step.
        /// </summary>
        private void ShowHideFields()
        {
            KavElement ele;
            int maxSats = 14;

            if (toolConfig.TryGetValue("MaxSats", out ele))
            {
                maxSats = ele.Int32;
            }

            // Supervisor mode is shown only when the insecure flag is present and false; a missing
            // key or a true value hides it.
            if (!toolConfig.TryGetValue("system.security_policy.insecure", out ele) || ele.Bool)
            {
                cbSupervisorMode.Visible = false;
            }

            // A MaxSats of 0, or no access to gps.maskangle, hides the satellite reporting option.
            if (maxSats == 0 || !toolConfig.Accessable("gps.maskangle"))
            {
                cbEnabelGPSReporting.Visible = false;
            }
        }

        /// <summary>
        /// The tab can be shown only if system.restart exists in the configuration with any access
        /// other than None.
        /// </summary>
        public override bool CanShow()
        {
            KavElement ele;
            return toolConfig.TryGetValue(CanBeVisableString, out ele) && ele.Access != KavElement.AccessType.None;
        }

        /// <summary>
        /// Getter for the banner element: it writes loginBanner under system.login_banner when a
        /// full fetch is asked for, or when a baseline was recorded and the banner now differs from
        /// it. With no baseline (OldValue null), nothing is written unless FetchAll is set.
        /// </summary>
        private void GetLoginBanner(UserElement me, KavSet data, bool FetchAll)
        {
            if (FetchAll || (me.Controls.Count() > 0 && me.OldValue != null && me.OldValue != loginBanner))
            {
                data.Set(me.VariableNames.First(), loginBanner);
            }
        }

        /// <summary>
        /// Setter for the banner element; if the key is absent from NewData, nothing changes.
        /// </summary>
        private void SetLoginBanner(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ele;
            if (NewData.TryGetValue(me.VariableNames.First(), out ele))
            {
                try
                {
                    string newValue = ele.String;

                    // A full load resets the baseline to the received text, while an update-only
                    // call keeps the old baseline so MyChangeFunct can still compare the two.
                    if (!UpdateOnly)
                    {
                        me.OldValue = newValue;
                    }
                    loginBanner = newValue;

                    MyChangeFunct(me.GetVariableNames, me.OldValue, loginBanner);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Builds "Label:&lt;padding&gt;&lt;tab&gt;value" lines for model, product code and
        /// firmware versions, and merges them into whatever the box already shows.
        /// </summary>
        private void SetSysInfo(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ele;
            List<Tuple<string, string>> values = new List<Tuple<string,string>>();
            
            foreach (string x in me.VariableNames)
            {
                if (NewData.TryGetValue(x, out ele))
                {
                    try
                    {
                        string description = "";
                        string val = ele.String;

                        // Cuts the value at the first NUL character; a NUL at index 0 is not cut,
                        // because only a positive index is handled.
                        int nullChar = val.IndexOf('\0');

                        if (nullChar > 0)
                        {
                            val = val.Substring(0, nullChar);
                        }
                        
                        if (val != "")
                        {
                            // The label comes from the last dotted segment, and version keys are
                            // further split by their first segment.
                            switch (x.Split('.').Last())
                            {
                                case "model":
                                    description = ResHelpers.R.S("maintenance_tab.status.model", "Model");
                                    break;

                                case "product_code":
                                    description = ResHelpers.R.S("maintenance_tab.status.product_code", "Product Code");
                                    break;

                                case "version":
                                    // host.version gets a label only on sub-devices, where it
                                    // reads "Clock Firmware"; on main units it has no label and is
                                    // dropped at the check below.
                                    if (x.Split('.').First() == "host")
                                    {
                                        if(isSubDevice)
                                        {
                                            description = ResHelpers.R.S("time_tab.status_heading.clock_firmware", "Clock Firmware");
                                        }
                                    }
                                    else if (isSubDevice)
                                    {
                                        description = ResHelpers.R.S("time_tab.status_heading.net_firmware", "Net Firmware");
                                    }
                                    else
                                    {
                                        description = ResHelpers.R.S("time_tab.status_heading.system_firmware", "System Firmware");
                                    }
                                    break;
                            }
                        }

                        // Values that are empty or have no label are skipped, so they never appear
                        // in the box.
                        if(description != "")
                        {
                            values.Add(new Tuple<string,string>(description, val));
                        }
                    }
                    catch
                    {
                    }
                }
            }

            List<String> boxDefs = new List<String>(((TextBox)me.Controls.First()).Lines);
            // Pads every label to the longest one so the tab stops line up. For example, with
            // "Model" (5) and "Product Code" (12), maxLen is 12 and "Model:" is padded to 13
            // characters.
            int maxLen = values.Select(x => x.Item1.Length).Max();

            foreach (Tuple<string, string> data in values)
            {
                string desc = (data.Item1 + ":").PadRight(maxLen + 1);

                // Finds an existing line by the text before its first colon. The padding comes
                // after the colon, so "Model:   " still matches "Model" and its line is replaced
                // instead of duplicated.
                int index = boxDefs.FindIndex(x => x.Split(':').First() == data.Item1);

                if (index < 0)
                {
                    boxDefs.Add(String.Format("{0}\t{1}", desc, data.Item2));
                }
                else
                {
                    boxDefs[index] = String.Format("{0}\t{1}", desc, data.Item2);
                }
            }

            ((TextBox)me.Controls.First()).ControlText(boxDefs.ToArray());
        }

        /// <summary>
        /// Lists each licence that has not expired, then the password reset code if one is present,
        /// merging into the lines already in the licence box.
        /// </summary>
        private void SetLicenses(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ele;
            // Today as whole days since the Unix epoch, the same unit as the expiry values read
            // below.
            uint utcNow = (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalDays;

            List<String> boxDefs = new List<String>(((TextBox)me.Controls.First()).Lines);

            // The largest day count DateTime can add to the epoch; it is used to clamp expiry
            // values before formatting.
            TimeSpan maxSpan = DateTime.MaxValue - new DateTime(1970, 1, 1);

            foreach (string x in me.VariableNames)
            {
                if (NewData.TryGetValue(x, out ele))
                {
                    try
                    {
                        uint exp = ele.UInt32;

                        // A licence is written only if its expiry day is today or later.
                        if (exp >= utcNow)
                        {
                            string name = x.Split('.').Last().ToLower();

                            string disp;

                            // Display names: ntp becomes NTP, ptp becomes PTP, soft_prp becomes
                            // PRP, and anything else is capitalised. For example, block_insecure
                            // becomes "Block_insecure", then "Block insecure", then "Block
                            // Insecure" after ToTitleCase. ToTitleCase leaves all-capital words
                            // such as NTP unchanged.
                            if (name == "ntp" || name == "ptp")
                            {
                                disp = name.ToUpper();
                            }
                            else if (name == "soft_prp")
                            {
                                disp = "PRP";
                            }
                            else if (name.Length > 0)
                            {
                                disp = Char.ToUpper(name[0]) + name.Substring(1);
                            }
                            else
                            {
                                disp = name;
                            }

                            disp = disp.Replace('_', ' ');
                            disp = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(disp);

                            bool exists = false;

                            int i;
                            // Searches by the bare display name before the suffix is added, so an
                            // existing "NTP licensed ..." line is found and overwritten. If no
                            // line matches, i ends at Count and the line is appended instead.
                            for (i = 0; i < boxDefs.Count; i++)
                            {
                                if (boxDefs[i].Contains(disp))
                                {
                                    exists = true;
                                    break;
                                }
                            }

                            // Expiry values at or above 8388607 print "licensed" with no date;
                            // smaller values print a short date that many days after the epoch.
                            if (exp >= 8388607)
                            {
                                disp = String.Format("{0} {1}.", disp, R.S("maintenance_tab.license_expiry.unlimited", "licensed"));
                            }
                            else
                            {
                                // Clamping keeps AddDays within DateTime's range, so an oversized
                                // value cannot throw.
                                if (exp > maxSpan.TotalDays)
                                {
                                    exp = (uint)maxSpan.TotalDays - 1;
                                }

                                DateTime date = new DateTime(1970, 1, 1);
                                disp = String.Format("{0} {1} {2:d}.", disp, R.S("maintenance_tab.license_expiry.time_limited", "licensed until"), date.AddDays(exp));
                            }

                            if (exists)
                            {
                                boxDefs[i] = disp;
                            }
                            else
                            {
                                boxDefs.Add(disp);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            
            // The reset code line is found by its localised prefix and replaced, or appended if
            // none is found.
            if (NewData.TryGetValue("rcm.security_reset_code", out ele) && ele != null && ele.IsValid)
            {
                uint resetCode = ele.UInt32;

                int i = boxDefs.FindIndex(x => x.Contains(R.S("maintenance_tab.license.rcm_password_reset_key", "password reset key")));

                if(i >= 0)
                {
                    boxDefs[i] = String.Format("{0} {1}", R.S("maintenance_tab.license.rcm_password_reset_key", "password reset key"), resetCode);
                }
                else
                {
                    boxDefs.Add(String.Format("{0} {1}", R.S("maintenance_tab.license.rcm_password_reset_key", "password reset key"), resetCode));
                }
            }

            // An empty box shows the localised "none" line. Once a real line is present, the first
            // "none" entry is removed, so the placeholder does not sit beside real licences.
            if (boxDefs.Count == 0)
            {
                boxDefs.Add(R.S("maintenance_tab.license.none_installed", "none"));
            }
            else if(boxDefs.Contains(R.S("maintenance_tab.license.none_installed", "none")) && boxDefs.Count > 1)
            {
                boxDefs.Remove(R.S("maintenance_tab.license.none_installed", "none"));
            }
            
            ((TextBox)me.Controls.First()).ControlText(boxDefs.ToArray());
        }

        /// <summary>
        /// Setter for the security checkbox: the box is checked when
        /// system.security_policy.insecure is false.
        /// </summary>
        public void SetInsecure(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ele;
            CheckBox chk = (CheckBox)me.Controls.First();

            if (NewData.TryGetValue(me.VariableNames.First(), out ele))
            {
                try
                {
                    bool newValue = !ele.Bool;

                    if (!UpdateOnly)
                    {
                        // As in SetLoginBanner, only a full load moves the baseline that
                        // MyChangeFunct compares against.
                        me.OldValue = newValue.ToString();
                    }
                    chk.Checked = newValue;

                    MyChangeFunct(me.GetVariableNames, me.OldValue, chk.Checked.ToString());
                }
                catch
                {
                }
            }

            // A true insecure_unavailable locks the box. The check runs only while the box is
            // enabled, so this method never re-enables it.
            if (NewData.TryGetValue("system.security_policy.insecure_unavailable", out ele) && chk.Enabled)
            {
                try
                {
                    chk.Enabled = !ele.Bool;
                }
                catch
                {
                }
            }
        }

        #region Click
        /// <summary>
        /// Requires the user to accept the licence text before sending. Every retry prompt loops
        /// back to resend the same store, and cancelling any prompt clears the entry box.
        /// </summary>
        private void bLicense_Click(object sender, EventArgs e)
        {
            if (JR.Utils.GUI.Forms.FlexibleMessageBox.Show(Resources.License, R.S("maintenance_tab.license.eula_heading", "Confirm Eula"), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                Dispatcher disp = GetDispatcher();

                if (disp != null)
                {
                    KavSet store = new KavSet();
                    store.Set("system.licenses.install", tbLicenseEntry.Text);

                    while (true)
                    {
                        // The install result is not in the Set reply, so after a successful write
                        // the code reads it back.
                        if (disp.Set(store).Result != Result.Pass)
                        {
                            if (frmSimpleMessage.Show(System.Drawing.SystemIcons.Asterisk, R.S("window.title.warning", "Warning"), R.S("maintenance_tab.license.message.failed", "Failed to send license to clock."), R.S("button.retry", "Retry"), R.S("button.cancel", "Cancel")) == DialogResult.No)
                            {
                                tbLicenseEntry.Text = "";
                                return;
                            }
                            continue;
                        }

                        // Null entries name the keys to read back in the same Get: the licence
                        // states and security flags that a new licence can change. The reset code
                        // is added only for protocol-1 units.
                        store.Set("system.licenses.ntp", null);
                        store.Set("system.licenses.ptp", null);
                        store.Set("system.security_policy.insecure", null);
                        store.Set("system.security_policy.insecure_unavailable", null);

                        if(isV1)
                        {
                            store.Set("rcm.security_reset_code", null);
                        }

                        if (disp.Get(store).Result != Result.Pass)
                        {
                            if (frmSimpleMessage.Show(System.Drawing.SystemIcons.Asterisk, R.S("window.title.warning", "Warning"), R.S("maintenance_tab.license.message.failed", "Failed to send license to clock."), R.S("button.retry", "Retry"), R.S("button.cancel", "Cancel")) == DialogResult.No)
                            {
                                tbLicenseEntry.Text = "";
                                return;
                            }
                            continue;
                        }

                        KavElement ele;
                        store.TryGetValue("system.licenses.install", out ele);

                        // A missing or invalid readback is treated as "failure", which falls
                        // through to the bad-key prompt.
                        string res = "failure";

                        if (ele != null && ele.IsValid)
                        {
                            res = ele.String;
                        }

                        // The unit reports "success" or "duplicate" for a key it accepts; both
                        // refresh the licence box and security checkbox from the readback, passing
                        // true as Dispatch's second argument.
                        if (res == "success" || res == "duplicate")
                        {
                            tbLicenseEntry.Text = "";
                            MyStaticElements["tbLicenses"].Dispatch(store, true);

                            if(MyStaticElements.ContainsKey("cbEnableSecurity"))
                            {
                                MyStaticElements["cbEnableSecurity"].Dispatch(store, true);
                            }
                            
                            store.TryGetValue("system.security_policy.insecure_unavailable", out ele);

                            bool normalMessage = true;

                            // When the new licence makes insecure mode unavailable, a power reset
                            // is offered in place of the plain success message. Accepting writes
                            // 255 to system.restart, the same value the restart button sends, and
                            // waits for that write to finish.
                            if(ele != null && ele.IsValid && ele.Bool)
                            {
                                normalMessage = false;

                                StringBuilder message = new StringBuilder();

                                Solrenor.Windows.CustomMessageBox box = new Solrenor.Windows.CustomMessageBox();

                                foreach (String x in R.S("maintenance_tab.license.message.success_insecure", "License sucessfully sent\n\nThe power to the unit needs to be reset before insecure mode is disabled.\n\nWould you like to reset the power now?").Split('\n'))
                                {
                                    message.AppendLine(x);
                                }

                                if(box.Show(this, message.ToString(), R.S("window.title.reset_clock", "Reset Clock"), R.S("button.reset_now", "Reset Now"), R.S("button.cancel", "Cancel"), System.Drawing.SystemIcons.Information) == DialogResult.OK)
                                {
                                    KavSet set = new KavSet();
                                    set.Set("system.restart", 255);
                                    disp.Set(set).Wait();
                                }
                            }

                            if (normalMessage)
                            {
                                frmSimpleMessage.Show(System.Drawing.SystemIcons.Information, R.S("window.title.status", "Status"), R.S("maintenance_tab.license.message.success", "License successfully sent."), R.S("button.ok", "Ok"), null);
                            }
                            return;
                        }

                        // Any other result string is treated as a bad key; Retry resends the same
                        // store, and Cancel breaks out to clear the entry box.
                        if (frmSimpleMessage.Show(System.Drawing.SystemIcons.Asterisk, R.S("window.title.failure", "Failure"), R.S("maintenance_tab.license.message.bad_key", "Error, Please enter a valid license key."), R.S("button.retry", "Retry"), R.S("button.cancel", "Cancel")) == DialogResult.No)
                        {
                            break;
                        }
                    }

                    tbLicenseEntry.Text = "";
                }
            }
        }

        /// <summary>
        /// Opens the banner editor with the current text. Only an accepted dialog stores the new
        /// text and reports a change against the element's baseline, which GetLoginBanner then
        /// sends.
        /// </summary>
        private void bLoginBanner_Click(object sender, EventArgs e)
        {
            using (BannerWindow window = new BannerWindow())
            {
                if (loginBanner != null)
                {
                    window.BannerText = loginBanner;
                }

                if (window.ShowDialog())
                {
                    loginBanner = window.BannerText;

                    UserElement ele = MyStaticElements["bLoginBanner"];
                    MyChangeFunct(ele.GetVariableNames, ele.OldValue, loginBanner);
                }
            }
        }
        #endregion

        /// <summary>
        /// Keeps the install button disabled while the licence entry box is empty.
        /// </summary>
        private void tbLicenseTextChanged(object sender, EventArgs e)
        {
            bLicense.Enabled = ((TextBox)sender).Text.Length != 0;
        }

        #region listeners

        private void cbCheckedChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);
        }

        private void tbLocation_TextChanged(object sender, EventArgs e)
        {
            base.ctrlTextChanged(sender, e);
        }

        private void tbContact_TextChanged(object sender, EventArgs e)
        {
            base.ctrlTextChanged(sender, e);
        }

        private void tbDesignation_TextChanged(object sender, EventArgs e)
        {
            base.ctrlTextChanged(sender, e);
        }

        private void cbSecurity_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds a warning that depends on the protocol version. After confirmation it writes
        /// 0x099 to system.restart and keeps a modal progress window open until the write's
        /// continuation closes it.
        /// </summary>
        private void bFactoryReset_Click(object sender, EventArgs e)
        {
            StringBuilder message = new StringBuilder();

            // Indexes the key directly, so unlike the constructor this method expects
            // system.protocol_version to be present.
            if (toolConfig["system.protocol_version"].Int32 >= 2)
            {
                // Each line is re-added with AppendLine, so the "\n" breaks in the localised text
                // become the platform's line endings in the message box.
                foreach (String x in R.S("maintenance_tab.factory_reset.message.secure", "You are about to perform a factory reset. This will reset all settings including all user accounts and their passwords\n\nAfter the reset the Administrator login detail will be as follows:\n\n\tUsername:  admin\n\tPassword:  Password\n").Split('\n'))
                {
                    message.AppendLine(x);
                }
            }
            else
            {
                foreach (String x in R.S("maintenance_tab.factory_reset.message.insecure", "You are about to perform a factory reset. This will reset all settings.\n").Split('\n'))
                {
                    message.AppendLine(x);
                }
            }

            foreach (String x in R.S("maintenance_tab.factory_reset.message.trailer", "The network will revert to using DHCP, which may cause the IP address to change.\n\nThe connection to the clock will be closed following the reset.\n\nPress OK to continue with the factory reset").Split('\n'))
            {
                message.AppendLine(x);
            }

            Dispatcher disp = GetDispatcher();

            if (disp != null)
            {
                if (MessageBoxEx.Show(this, message.ToString(), R.S("window.title.factory_reset_warning", "Factory Reset"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
                {
                    KavSet store = new KavSet();
                    store.Set("system.restart", 0x099);

                    message.Clear();
                    foreach(String x in R.S("maintenance_tab.factory_reset.message.action", "Sending reset request.\nPlease Wait...").Split('\n'))
                    {
                        message.AppendLine(x);
                    }

                    using (CommsActionInProgress waitScreen = new CommsActionInProgress(disp, R.S("window.title.factory_reset_action", "Reset"), message.ToString()))
                    {
                        // The continuation runs off the UI thread. Window and control calls are
                        // therefore marshalled through Invoke, while the refresh flag and the
                        // sleep run on the background thread.
                        disp.Set(store).ContinueWith(x =>
                            {
                                if (x.Result == Result.Pass)
                                {
                                    // A successful reset flags the parent UnitWind for refresh,
                                    // then waits five seconds before the progress window is
                                    // closed.
                                    UnitWind form = ParentForm as UnitWind;

                                    if(form != null)
                                    {
                                        form.RequireRefresh = true;
                                    }

                                    System.Threading.Thread.Sleep(5000);
                                }
                                this.Invoke((MethodInvoker)(() =>
                               {
                                   waitScreen.Close();

                                   if (x.Result != Result.Pass)
                                   {
                                       waitScreen.Result(R.S("maintenance_tab.factory_reset.message.failed", "Failed to perform factory reset"));
                                   }
                               }));
                            });

                        // Blocks here until the continuation closes the window or shows its
                        // failure text.
                        waitScreen.ShowDialog(this);
                    }
                }
            }
        }

        /// <summary>
        /// Confirms, then writes 0x0FF to system.restart behind a modal progress window. Unlike
        /// factory reset, it does not flag a refresh or wait before closing.
        /// </summary>
        public void bRestartUnit_Click(object sender, EventArgs e)
        {
            StringBuilder message = new StringBuilder();

            foreach (String x in R.S("maintenance_tab.reset.message.warning", "You are about to restart the clock. This is similar to momentarily removing the power, and the connection to the clock will be lost\n\nPress OK to continue with the restart").Split('\n'))
            {
                message.AppendLine(x);
            }

            Dispatcher disp = GetDispatcher();

            if (disp != null)
            {
                if (MessageBoxEx.Show(this, message.ToString(), R.S("window.title.reset_clock", "Reset Clock"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
                {
                    KavSet store = new KavSet();
                    store.Set("system.restart", 0x0FF);

                    using (CommsActionInProgress waitScreen = new CommsActionInProgress(disp, R.S("window.title.reset_clock", "Reset Clock"), 
                        R.S("maintenance_tab.reset.message.action", "Sending reset request.")))
                    {
                        disp.Set(store).ContinueWith(x =>
                            {
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    waitScreen.Close();

                                    if (x.Result != Result.Pass)
                                    {
                                        waitScreen.Result(R.S("maintenance_tab.reset.message.failed", "Failed to perform restart"));
                                    }
                                }));
                            });

                        waitScreen.ShowDialog(this);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Runs only when the offline state actually changes. Going offline hides every action that
        /// needs the unit; coming back online recomputes the constructor's rules from the tool
        /// configuration.
        /// </summary>
        public override void SetOfflineMode(bool offline)
        {
            if (MyOfflineMode != offline)
            {
                if (offline)
                {
                    bFactoryReset.Visible = false;
                    bRestartUnit.Visible = false;
                    bLicense.Visible = false;
                    tbLicenseEntry.Visible = false;
                    lLicenseEntry.Visible = false;
                    btnLog.Visible = false;
                }
                else
                {
                    // hasSub is true for a main unit (index 0) or when the index key is missing;
                    // oldVers marks protocol 1. For example, a main unit on protocol 2 shows both
                    // restart and factory reset, provided the system.restart element exists and
                    // reports a visible control.
                    bool hasSub = true;
                    bool oldVers = false;

                    KavElement ele;

                    if (toolConfig.TryGetValue("system.sub_device_index", out ele))
                    {
                        hasSub = ele.Int32 == 0;
                    }

                    if (toolConfig.TryGetValue("system.protocol_version", out ele))
                    {
                        oldVers = ele.Int32 < 2;
                    }

                    bRestartUnit.Visible = hasSub && !oldVers && MyStaticElements.ContainsKey("system.restart") && MyStaticElements["system.restart"].AnyVisable;
                    bFactoryReset.Visible = (hasSub || oldVers) && MyStaticElements.ContainsKey("system.restart") && MyStaticElements["system.restart"].AnyVisable;

                    // The licence entry box and its label follow the install button's visibility.
                    bLicense.Visible = (hasSub || oldVers) && MyStaticElements.ContainsKey("tbLicenseEntry") && MyStaticElements["tbLicenseEntry"].AnyVisable;
                    tbLicenseEntry.Visible = bLicense.Visible;
                    lLicenseEntry.Visible = bLicense.Visible;
                    btnLog.Visible = !oldVers && MyStaticElements.ContainsKey("btnLog") && MyStaticElements["btnLog"].AnyVisable;

                }
            }

            base.SetOfflineMode(offline);
        }

        /// <summary>
        /// Downloads the log file and, if it arrives, opens it in the log viewer. The viewer is
        /// given a buffer size of 32768, or 65536 for PRPTP devices.
        /// </summary>
        private void btnLog_Click(object sender, EventArgs e)
        {
            Dispatcher disp = GetDispatcher();

            int logSize = 32768;

            if(systemInfo.device == ModelType.PRPTP)
            {
                logSize = 65536;
            }

            if (disp != null)
            {
                byte[] data = null;

                using (CommsActionInProgress waitScreen = new CommsActionInProgress(disp, R.S("window.title.retrieve_log", "Retrieve Log"), R.S("maintenance_tab.log.message.action", "Retrieving log from clock")))
                {
                    // On success, the continuation stores the bytes and closes the window from the
                    // UI thread. On failure, it leaves the window open with an error message, so
                    // data stays null and no viewer opens.
                    disp.GetFile("log").ContinueWith(x =>
                        {
                            this.Invoke((MethodInvoker)(() =>
                            {
                                if (x.Result.Item1 == Comms.Result.Pass)
                                {
                                    data = x.Result.Item2;
                                    waitScreen.Close();
                                }
                                else
                                {
                                    waitScreen.Result(String.Format(R.S("maintenance_tab.log.message.failed", "Error retrieving log.")));
                                }
                            }));
                        });

                    waitScreen.ShowDialog(this);

                    if (data != null)
                    {
                        using (frmLogView log = new frmLogView(data, logSize, GetMetadata(), Program.ObjectFormatters()))
                        {
                            log.ShowDialog();
                        }
                    }
                }
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox tbLicenseEntry;
        private System.Windows.Forms.Label lLicenses;
        private System.Windows.Forms.GroupBox gbSystemInfo;
        private System.Windows.Forms.TextBox tbSysInfo;
        private System.Windows.Forms.Label lDesignation;
        private System.Windows.Forms.TextBox tbDesignation;
        private System.Windows.Forms.TextBox tbLicenses;
        private System.Windows.Forms.Button bLoginBanner;
        private System.Windows.Forms.Button bLicense;
        private System.Windows.Forms.CheckBox cbEnableEtherConfig;
        private System.Windows.Forms.CheckBox cbSupervisorMode;
        private System.Windows.Forms.FlowLayoutPanel layoutButtons;
        private System.Windows.Forms.Label lContact;
        private System.Windows.Forms.TextBox tbContact;
        private System.Windows.Forms.Label lLocation;
        private System.Windows.Forms.TextBox tbLocation;
        private System.Windows.Forms.FlowLayoutPanel layoutOptions;
        private System.Windows.Forms.CheckBox cbEnabelGPSReporting;
        private System.Windows.Forms.CheckBox cbEnableSecurity;
        private System.Windows.Forms.Button bFactoryReset;
        private System.Windows.Forms.CheckBox cbEnablePowerAlarms;
        private System.Windows.Forms.CheckBox cbEnableFRP;
        private System.Windows.Forms.CheckBox cbEnableSerialConfig;
        private System.Windows.Forms.Button bRestartUnit;
        private System.Windows.Forms.Button btnLog;
        private System.Windows.Forms.TableLayoutPanel layoutSettings;
        private System.Windows.Forms.Label lLicenseEntry;
        private System.Windows.Forms.TableLayoutPanel layoutMaintenance;

        /// <summary>
        /// Disposes the designer container before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree. Sizes and positions come from the resource manager; all seven
        /// option checkboxes share the cbCheckedChanged handler, and the three text fields have
        /// their own handlers, each passing to base.ctrlTextChanged.
        /// </summary>
        private void InitializeComponent()
        {
            SingleAssemblyComponentResourceManager resources = new SingleAssemblyComponentResourceManager(typeof(MaintenanceTab));
            this.layoutMaintenance = new System.Windows.Forms.TableLayoutPanel();
            this.gbSystemInfo = new System.Windows.Forms.GroupBox();
            this.tbSysInfo = new System.Windows.Forms.TextBox();
            this.layoutSettings = new System.Windows.Forms.TableLayoutPanel();
            this.lLicenseEntry = new System.Windows.Forms.Label();
            this.tbLicenses = new System.Windows.Forms.TextBox();
            this.bLicense = new System.Windows.Forms.Button();
            this.lLicenses = new System.Windows.Forms.Label();
            this.layoutOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.cbSupervisorMode = new System.Windows.Forms.CheckBox();
            this.cbEnableEtherConfig = new System.Windows.Forms.CheckBox();
            this.cbEnableSerialConfig = new System.Windows.Forms.CheckBox();
            this.cbEnabelGPSReporting = new System.Windows.Forms.CheckBox();
            this.cbEnableSecurity = new System.Windows.Forms.CheckBox();
            this.cbEnablePowerAlarms = new System.Windows.Forms.CheckBox();
            this.cbEnableFRP = new System.Windows.Forms.CheckBox();
            this.tbLicenseEntry = new System.Windows.Forms.TextBox();
            this.layoutButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.bLoginBanner = new System.Windows.Forms.Button();
            this.bFactoryReset = new System.Windows.Forms.Button();
            this.bRestartUnit = new System.Windows.Forms.Button();
            this.btnLog = new System.Windows.Forms.Button();
            this.tbDesignation = new System.Windows.Forms.TextBox();
            this.lLocation = new System.Windows.Forms.Label();
            this.lContact = new System.Windows.Forms.Label();
            this.tbContact = new System.Windows.Forms.TextBox();
            this.tbLocation = new System.Windows.Forms.TextBox();
            this.lDesignation = new System.Windows.Forms.Label();
            this.layoutMaintenance.SuspendLayout();
            this.gbSystemInfo.SuspendLayout();
            this.layoutSettings.SuspendLayout();
            this.layoutOptions.SuspendLayout();
            this.layoutButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutMaintenance
            // 
            resources.ApplyResources(this.layoutMaintenance, "layoutMaintenance");
            this.layoutMaintenance.Controls.Add(this.gbSystemInfo, 1, 0);
            this.layoutMaintenance.Controls.Add(this.layoutSettings, 0, 0);
            this.layoutMaintenance.Name = "layoutMaintenance";
            // 
            // gbSystemInfo
            // 
            resources.ApplyResources(this.gbSystemInfo, "gbSystemInfo");
            this.gbSystemInfo.Controls.Add(this.tbSysInfo);
            this.gbSystemInfo.Name = "gbSystemInfo";
            this.gbSystemInfo.TabStop = false;
            // 
            // tbSysInfo
            // 
            this.tbSysInfo.BackColor = System.Drawing.Color.White;
            this.tbSysInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbSysInfo, "tbSysInfo");
            this.tbSysInfo.Name = "tbSysInfo";
            this.tbSysInfo.ReadOnly = true;
            // 
            // layoutSettings
            // 
            resources.ApplyResources(this.layoutSettings, "layoutSettings");
            this.layoutSettings.Controls.Add(this.lLicenseEntry, 1, 6);
            this.layoutSettings.Controls.Add(this.tbLicenses, 1, 10);
            this.layoutSettings.Controls.Add(this.bLicense, 3, 8);
            this.layoutSettings.Controls.Add(this.lLicenses, 1, 9);
            this.layoutSettings.Controls.Add(this.layoutOptions, 1, 4);
            this.layoutSettings.Controls.Add(this.tbLicenseEntry, 1, 7);
            this.layoutSettings.Controls.Add(this.layoutButtons, 3, 4);
            this.layoutSettings.Controls.Add(this.tbDesignation, 2, 1);
            this.layoutSettings.Controls.Add(this.lLocation, 1, 3);
            this.layoutSettings.Controls.Add(this.lContact, 1, 2);
            this.layoutSettings.Controls.Add(this.tbContact, 2, 2);
            this.layoutSettings.Controls.Add(this.tbLocation, 2, 3);
            this.layoutSettings.Controls.Add(this.lDesignation, 1, 1);
            this.layoutSettings.Name = "layoutSettings";
            // 
            // lLicenseEntry
            // 
            resources.ApplyResources(this.lLicenseEntry, "lLicenseEntry");
            this.lLicenseEntry.Name = "lLicenseEntry";
            // 
            // tbLicenses
            // 
            this.tbLicenses.BackColor = System.Drawing.Color.White;
            this.tbLicenses.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.layoutSettings.SetColumnSpan(this.tbLicenses, 3);
            resources.ApplyResources(this.tbLicenses, "tbLicenses");
            this.tbLicenses.Name = "tbLicenses";
            this.tbLicenses.ReadOnly = true;
            // 
            // bLicense
            // 
            resources.ApplyResources(this.bLicense, "bLicense");
            this.bLicense.Name = "bLicense";
            this.bLicense.UseVisualStyleBackColor = true;
            this.bLicense.Click += new System.EventHandler(this.bLicense_Click);
            // 
            // lLicenses
            // 
            resources.ApplyResources(this.lLicenses, "lLicenses");
            this.lLicenses.Name = "lLicenses";
            // 
            // layoutOptions
            // 
            resources.ApplyResources(this.layoutOptions, "layoutOptions");
            this.layoutSettings.SetColumnSpan(this.layoutOptions, 2);
            this.layoutOptions.Controls.Add(this.cbSupervisorMode);
            this.layoutOptions.Controls.Add(this.cbEnableEtherConfig);
            this.layoutOptions.Controls.Add(this.cbEnableSerialConfig);
            this.layoutOptions.Controls.Add(this.cbEnabelGPSReporting);
            this.layoutOptions.Controls.Add(this.cbEnableSecurity);
            this.layoutOptions.Controls.Add(this.cbEnablePowerAlarms);
            this.layoutOptions.Controls.Add(this.cbEnableFRP);
            this.layoutOptions.Name = "layoutOptions";
            // 
            // cbSupervisorMode
            // 
            resources.ApplyResources(this.cbSupervisorMode, "cbSupervisorMode");
            this.cbSupervisorMode.Name = "cbSupervisorMode";
            this.cbSupervisorMode.UseVisualStyleBackColor = true;
            this.cbSupervisorMode.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // cbEnableEtherConfig
            // 
            resources.ApplyResources(this.cbEnableEtherConfig, "cbEnableEtherConfig");
            this.cbEnableEtherConfig.Name = "cbEnableEtherConfig";
            this.cbEnableEtherConfig.UseVisualStyleBackColor = true;
            this.cbEnableEtherConfig.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // cbEnableSerialConfig
            // 
            resources.ApplyResources(this.cbEnableSerialConfig, "cbEnableSerialConfig");
            this.cbEnableSerialConfig.Name = "cbEnableSerialConfig";
            this.cbEnableSerialConfig.UseVisualStyleBackColor = true;
            this.cbEnableSerialConfig.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // cbEnabelGPSReporting
            // 
            resources.ApplyResources(this.cbEnabelGPSReporting, "cbEnabelGPSReporting");
            this.cbEnabelGPSReporting.Name = "cbEnabelGPSReporting";
            this.cbEnabelGPSReporting.UseVisualStyleBackColor = true;
            this.cbEnabelGPSReporting.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // cbEnableSecurity
            // 
            resources.ApplyResources(this.cbEnableSecurity, "cbEnableSecurity");
            this.cbEnableSecurity.Name = "cbEnableSecurity";
            this.cbEnableSecurity.UseVisualStyleBackColor = true;
            this.cbEnableSecurity.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // cbEnablePowerAlarms
            // 
            resources.ApplyResources(this.cbEnablePowerAlarms, "cbEnablePowerAlarms");
            this.cbEnablePowerAlarms.Name = "cbEnablePowerAlarms";
            this.cbEnablePowerAlarms.UseVisualStyleBackColor = true;
            this.cbEnablePowerAlarms.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // cbEnableFRP
            // 
            resources.ApplyResources(this.cbEnableFRP, "cbEnableFRP");
            this.cbEnableFRP.Name = "cbEnableFRP";
            this.cbEnableFRP.UseVisualStyleBackColor = true;
            this.cbEnableFRP.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // tbLicenseEntry
            // 
            this.layoutSettings.SetColumnSpan(this.tbLicenseEntry, 3);
            resources.ApplyResources(this.tbLicenseEntry, "tbLicenseEntry");
            this.tbLicenseEntry.Name = "tbLicenseEntry";
            this.tbLicenseEntry.TextChanged += new System.EventHandler(this.tbLicenseTextChanged);
            // 
            // layoutButtons
            // 
            resources.ApplyResources(this.layoutButtons, "layoutButtons");
            this.layoutButtons.Controls.Add(this.bLoginBanner);
            this.layoutButtons.Controls.Add(this.bFactoryReset);
            this.layoutButtons.Controls.Add(this.bRestartUnit);
            this.layoutButtons.Controls.Add(this.btnLog);
            this.layoutButtons.Name = "layoutButtons";
            // 
            // bLoginBanner
            // 
            resources.ApplyResources(this.bLoginBanner, "bLoginBanner");
            this.bLoginBanner.Name = "bLoginBanner";
            this.bLoginBanner.UseVisualStyleBackColor = true;
            this.bLoginBanner.Click += new System.EventHandler(this.bLoginBanner_Click);
            // 
            // bFactoryReset
            // 
            resources.ApplyResources(this.bFactoryReset, "bFactoryReset");
            this.bFactoryReset.Name = "bFactoryReset";
            this.bFactoryReset.UseVisualStyleBackColor = true;
            this.bFactoryReset.Click += new System.EventHandler(this.bFactoryReset_Click);
            // 
            // bRestartUnit
            // 
            resources.ApplyResources(this.bRestartUnit, "bRestartUnit");
            this.bRestartUnit.Name = "bRestartUnit";
            this.bRestartUnit.UseVisualStyleBackColor = true;
            this.bRestartUnit.Click += new System.EventHandler(this.bRestartUnit_Click);
            // 
            // btnLog
            // 
            resources.ApplyResources(this.btnLog, "btnLog");
            this.btnLog.Name = "btnLog";
            this.btnLog.UseVisualStyleBackColor = true;
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            // 
            // tbDesignation
            // 
            this.layoutSettings.SetColumnSpan(this.tbDesignation, 2);
            resources.ApplyResources(this.tbDesignation, "tbDesignation");
            this.tbDesignation.Name = "tbDesignation";
            this.tbDesignation.TextChanged += new System.EventHandler(this.tbDesignation_TextChanged);
            // 
            // lLocation
            // 
            resources.ApplyResources(this.lLocation, "lLocation");
            this.lLocation.Name = "lLocation";
            // 
            // lContact
            // 
            resources.ApplyResources(this.lContact, "lContact");
            this.lContact.Name = "lContact";
            // 
            // tbContact
            // 
            this.layoutSettings.SetColumnSpan(this.tbContact, 2);
            resources.ApplyResources(this.tbContact, "tbContact");
            this.tbContact.Name = "tbContact";
            this.tbContact.TextChanged += new System.EventHandler(this.tbContact_TextChanged);
            // 
            // tbLocation
            // 
            this.layoutSettings.SetColumnSpan(this.tbLocation, 2);
            resources.ApplyResources(this.tbLocation, "tbLocation");
            this.tbLocation.Name = "tbLocation";
            this.tbLocation.TextChanged += new System.EventHandler(this.tbLocation_TextChanged);
            // 
            // lDesignation
            // 
            resources.ApplyResources(this.lDesignation, "lDesignation");
            this.lDesignation.Name = "lDesignation";
            // 
            // MaintenanceTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.layoutMaintenance);
            this.Name = "MaintenanceTab";
            this.layoutMaintenance.ResumeLayout(false);
            this.layoutMaintenance.PerformLayout();
            this.gbSystemInfo.ResumeLayout(false);
            this.gbSystemInfo.PerformLayout();
            this.layoutSettings.ResumeLayout(false);
            this.layoutSettings.PerformLayout();
            this.layoutOptions.ResumeLayout(false);
            this.layoutOptions.PerformLayout();
            this.layoutButtons.ResumeLayout(false);
            this.layoutButtons.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
