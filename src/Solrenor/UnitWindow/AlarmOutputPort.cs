/*
 * Builds a tab that shows the unit's alarms in one list, where each row has an alarm name, a tick
 * for whether the alarm drives the output relay, and a polled status. The constructor registers
 * static elements for the enable and invert checkboxes and for each alarms.relay.* variable in the
 * config. It also registers fast-polled dynamic elements for each alarms.active.* variable. A
 * relay element and a status element for the same alarm meet in one row, found by the Tag string
 * from AlarmIdentifier, so whichever of SetAlarmEn or SetAlarmStatus runs first creates that row.
 * User ticks go out through MyChangeFunct and are read back by GetAlarmEn, while ticks set by code
 * are applied with ItemChecked unhooked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Solrenor.UnitWindow
{
    internal class AlarmOutputPort : UserTabControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox cbAlarmEnable;
        private System.Windows.Forms.CheckBox cbAlarmInvert;
        private System.Windows.Forms.GroupBox gbAlarms;
        private System.Windows.Forms.ListView lvAlarms;
        private System.Windows.Forms.ColumnHeader Alarm;
        private System.Windows.Forms.ColumnHeader Status;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Default alarm list used when the caller passes none; the getter builds a new array each
        /// time it is read.
        /// </summary>
        private AlarmType[] AlarmTypes => new UserTabControl.AlarmType[]
        {
            AlarmType.power_fail_a,
            AlarmType.power_fail_b,
            AlarmType.satellites_low,
            AlarmType.holdover,
            AlarmType.non_holdover,
            AlarmType.antenna_low,
            AlarmType.antenna_high,
            AlarmType.frp_active,
            AlarmType.redundant_eth
        };

        /// <summary>
        /// Only variables present in config get an element, so an alarm lacking a relay or status
        /// variable gets no input from that side.
        /// </summary>
        public AlarmOutputPort(string name, KAV.KavSet config, UserTabControl.HasChanged changed, UserTabControl.AlarmType[] alarms = null) : base(config)
        {
            this.InitializeComponent();
            this.MyChangeFunct = changed;
            this.MyName = name;

            if (alarms == null)
                alarms = AlarmTypes;

            if (config.ContainsKey("system.alarm.enable"))
            {
                this.MyStaticElements.Add("cbAlarmEnable", new UserElement(new UserTabControl.NewDispatcher(this.SetBool), new UserTabControl.NewFetcher(this.GetBool), new string[]
                {
                    "system.alarm.enable"
                }, new Control[]
                {
                    this.cbAlarmEnable
                }));
            }

            if (config.ContainsKey("system.alarm.invert"))
            {
                this.MyStaticElements.Add("cbAlarmInvert", new UserElement(new UserTabControl.NewDispatcher(this.SetBool), new UserTabControl.NewFetcher(this.GetBool), new string[]
                {
                    "system.alarm.invert"
                }, new Control[]
                {
                    this.cbAlarmInvert
                }));
            }

            bool SomeAlarmRelaysExist = false;
            foreach (UserTabControl.AlarmType alarm in alarms)
            {
                // The enum name forms the last part, e.g. holdover gives alarms.relay.holdover and
                // alarms.active.holdover, and AlarmIdentifier later takes that last part back as
                // the row key.
                string RelayVariable = string.Format("alarms.relay.{0}", alarm);
                string ActiveVariable = string.Format("alarms.active.{0}", alarm);

                if (config.ContainsKey(RelayVariable))
                {
                    // The relay tick lives in a lvAlarms row rather than in a control of its own,
                    // so the Control array has one empty slot.
                    MyStaticElements.Add(RelayVariable, new UserElement(new UserTabControl.NewDispatcher(SetAlarmEn), new UserTabControl.NewFetcher(GetAlarmEn),
                        new string[] { RelayVariable }, new Control[1]));
                    SomeAlarmRelaysExist = true;
                }

                if (config.ContainsKey(ActiveVariable))
                {
                    MyDynamicElements.Add("active." + alarm, new UserElement(new UserTabControl.NewDispatcher(SetAlarmStatus),
                        UserElement.pollSpeed.Fast, new string[] { ActiveVariable },
                        new Control[] { this.lvAlarms }));
                }
                else if ((ActiveVariable == "alarms.active.redundant_eth") && config.ContainsKey("alarms.active.redundant_eth1")
                    && config.ContainsKey("alarms.active.redundant_eth2"))
                {
                    // When the unit reports redundant Ethernet as two flags instead of one, a
                    // single element watches both, so SetAlarmStatus shows one row that turns
                    // active when either flag is set.
                    MyDynamicElements.Add("alarms.active.redundant_eth1",
                        new UserElement(new UserTabControl.NewDispatcher(SetAlarmStatus),
                        UserElement.pollSpeed.Fast,
                        new string[] { "alarms.active.redundant_eth1", "alarms.active.redundant_eth2" },
                        new Control[] { this.lvAlarms }));
                }
            }
            // Tick boxes appear only when at least one relay variable exists; SetAlarmEn sets this
            // again each time it runs.
            this.lvAlarms.CheckBoxes = SomeAlarmRelaysExist;
        }

        /// <summary>
        /// Maps a variable name to a display name by substring and returns "" for unknown names so
        /// callers skip them. Order matters: non_holdover is tested before holdover because
        /// alarms.active.non_holdover also contains "holdover" and would otherwise be shown as
        /// Holdover. antenna_low and antenna_high share one name because they share one row.
        /// </summary>
        private string GetAlarmName(string VariableNames)
        {
            if (VariableNames.Contains("power_fail_a")) return ResHelpers.R.S("alarm_name.power_fail_a", "Power A");
            if (VariableNames.Contains("power_fail_b")) return ResHelpers.R.S("alarm_name.power_fail_b", "Power B");
            if (VariableNames.Contains("satellites_low")) return ResHelpers.R.S("alarm_name.satellites_low", "Satellites Low");
            if (VariableNames.Contains("frp_active")) return ResHelpers.R.S("alarm_name.factory_reset", "Factory Reset Primed");
            if (VariableNames.Contains("non_holdover")) return ResHelpers.R.S("alarm_name.out_of_sync", "Out of Sync");
            if (VariableNames.Contains("holdover")) return ResHelpers.R.S("alarm_name.holdover", "Holdover");
            if (VariableNames.Contains("antenna_low")) return ResHelpers.R.S("alarm_name.antenna_fault", "Antenna Fault");
            if (VariableNames.Contains("antenna_high")) return ResHelpers.R.S("alarm_name.antenna_fault", "Antenna Fault");
            if (VariableNames.Contains("redundant_eth")) return ResHelpers.R.S("alarm_name.redundant_ethernet", "Redundant Ethernet");
            return "";
        }

        public override void CheckFieldAvailability(bool ShowStatic)
        {
        }

        /// <summary>
        /// Gives the Tag that joins elements to one row, e.g. alarms.relay.antenna_high and
        /// alarms.active.antenna_low both give "antenna", alarms.active.redundant_eth1 gives
        /// "redundant_eth", and alarms.relay.holdover gives "holdover".
        /// </summary>
        private string AlarmIdentifier(UserElement me)
        {
            // the last word of the first variable name identifies this element uniquely
            var alarmType = me.VariableNames.First().Split('.').Last();

            // antenna uses 2 variables for low and high - but we only need one entry
            if (alarmType.StartsWith("antenna_"))
                return "antenna";
            // the two redundant ethernet flags share the redundant_eth relay row
            else if (alarmType.StartsWith("redundant_eth"))
                return "redundant_eth";
            else
                return alarmType;
        }

        /// <summary>
        /// Linear search by Tag that returns null when no row has that tag yet, which callers take
        /// as the cue to add one.
        /// </summary>
        private ListViewItem FindRow(ListView entry, string tag)
        {
            foreach( ListViewItem lvi in entry.Items )
                if( (string)lvi.Tag == tag ) return lvi;

            return null;
        }

        void SetAlarmEn(UserElement me, KAV.KavSet NewData, bool UpdateOnly)
        {
            // With the element hidden, the list drops its tick boxes and the first column goes
            // back to plain "Alarm".
            if (!me.AnyVisable)
            {
                lvAlarms.CheckBoxes = false;
                lvAlarms.Columns[0].Text = ResHelpers.R.S("port_alarm_output.label.alarm", "Alarm");
                return;
            }
            lvAlarms.CheckBoxes = true;
            lvAlarms.Columns[0].Text = ResHelpers.R.S("port_alarm_output.label.alarm_enable", "Alarm Enable");

            string sName = GetAlarmName(me.VariableNames.First());

            if (sName == "") return;     // don't show alarms with no name

            if (NewData.TryGetValue(me.VariableNames.First(), out KAV.KavElement KavE))
            {
                try
                {
                    bool Value = KavE.Bool;
                    // OldValue keeps the unit's value as "True" or "False" only on a full load, so
                    // GetAlarmEn can later tell whether the user changed the tick.
                    if (!UpdateOnly)
                        me.OldValue = Value.ToString();

                    var identifier = AlarmIdentifier(me);
                    var lvi2 = FindRow(lvAlarms, identifier);
                    if (lvi2 == null)
                    {
                        lvi2 = new ListViewItem(new string[] { sName, "" });
                        lvAlarms.Items.Add(lvi2);
                    }
                    else
                    {
                        lvi2.SubItems[0].Text = sName;
                        // SetAlarmStatus fills the cleared status again on a later poll whenever
                        // it computes a non-empty status that differs.
                        lvi2.SubItems[1].Text = "";
                    }
                    // Rows whose relay is not read-write are drawn in gray, and SetAlarmActive
                    // refuses ticks on them.
                    if (me.AccessRights.First() != KAV.KavElement.AccessType.ReadWrite)
                        lvi2.ForeColor = System.Drawing.SystemColors.GrayText;
                    lvi2.Tag = identifier;
                    // Set quietly so that loading a value does not run lvAlarm_ItemChecked as if
                    // the user had clicked.
                    SetCheckedQuietly(lvi2, Value);
                    lvi2.UseItemStyleForSubItems = false;
                    lvi2.SubItems[1].ForeColor = System.Drawing.Color.Red;
                    MyChangeFunct(me.GetVariableNames, me.OldValue, lvi2.Checked.ToString());
                }
                catch
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Writes the row's tick to the relay variable when all values are wanted, or when a loaded
        /// OldValue exists and differs from the tick. Both antenna relay elements find the same
        /// "antenna" row, so both get the same value. If there is no row, nothing is written.
        /// </summary>
        internal void GetAlarmEn(UserElement me, KAV.KavSet data, bool FetchAll)
        {
            var lvi = FindRow(lvAlarms, AlarmIdentifier(me));
            if (lvi != null)
            {
                if (FetchAll || (me.OldValue != null && (me.OldValue != lvi.Checked.ToString())))
                {
                    data.Set(me.VariableNames.First(), lvi.Checked);
                }
            }
        }

        /// <summary>
        /// Holds which antenna status variable last reported active, "low" or "high", or null,
        /// because two elements update the one antenna row.
        /// </summary>
        private string antennaAlarm;

        void SetAlarmStatus(UserElement me, KAV.KavSet DynamicData, bool UpdateOnly)
        {
            if (!me.AnyVisable) return;

            string sName = GetAlarmName(me.VariableNames.First());
            if (sName == "") return;     // don't show alarms with no name

            var identifier = AlarmIdentifier(me);
            var lvi = FindRow(lvAlarms, identifier);
            if (lvi == null)
            {
                lvi = new ListViewItem(new string[] { sName, "" });
                lvi.UseItemStyleForSubItems = false;
                lvi.Tag = identifier;
                lvAlarms.Items.Add(lvi);
            }
            string status = "";
            Color color = Color.Green;

            bool isActive = false;
            // The element is active when any of its variables is valid and true, so for the split
            // redundant Ethernet element either flag counts; a variable that throws while being
            // read counts as not active.
            foreach( string variableName in me.VariableNames)
                try
                {
                    if (DynamicData.TryGetValue(variableName, out KAV.KavElement KavE) && KavE.IsValid && KavE.Bool)
                        isActive = true;
                }
                catch
                {
                }
            switch (me.VariableNames.First())
            {
                // An inactive antenna reading resets the row only if no antenna alarm is held or
                // this same variable set it. For example, an active low sets "Low Current" and
                // holds "low", a later inactive antenna_high poll leaves status empty so nothing
                // is written, and only an inactive antenna_low poll restores "Inactive".
                case "alarms.active.antenna_low":
                    if (isActive)
                    {
                        status = ResHelpers.R.S("alarm_status.antenna_low", "Low Current");
                        antennaAlarm = "low";
                        color = Color.Red;
                    }
                    else if((antennaAlarm == null) || (antennaAlarm == "low"))
                    {
                        status = ResHelpers.R.S("alarm_status.inactive", "Inactive");
                        antennaAlarm = null;
                        color = Color.Green;
                    }
                    break;
                case "alarms.active.antenna_high":
                    if( isActive )
                    {
                        status = ResHelpers.R.S("alarm_status.antenna_high", "High Current");
                        antennaAlarm = "high";
                        color = Color.Red;
                    }
                    else if ((antennaAlarm == null) || (antennaAlarm == "high"))
                    {
                        status = ResHelpers.R.S("alarm_status.inactive", "Inactive");
                        antennaAlarm = null;
                        color = Color.Green;
                    }
                    break;
                default:
                    if (isActive)
                    {
                        status = ResHelpers.R.S("alarm_status.active", "Alarm");
                        color = Color.Red;
                    }
                    else
                    {
                        status = ResHelpers.R.S("alarm_status.inactive", "Inactive");
                        color = Color.Green;
                    }
                    break;
            }

            // Rows ticked for the relay show their status in capitals, e.g. "ALARM" or "INACTIVE".
            if (lvi.Checked)
                status = status.ToUpper();

            // An empty status, as in the held antenna case, leaves the cell alone, and unchanged
            // text is not rewritten.
            if ((lvi != null) && (status != "") && (lvi.SubItems[1].Text != status))
            {
                lvi.SubItems[1].ForeColor = color;
                lvi.SubItems[1].Text = status;
            }

        }


        internal override void cbCheckedChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);
        }

        /// <summary>
        /// Reports a user tick for one relay variable. It returns false when the relay is not
        /// read-write so the caller can undo the tick, and returns true when no relay element has
        /// that name. Without a loaded OldValue it assumes the opposite of the new state, so the
        /// report reads as a change.
        /// </summary>
        private bool SetAlarmActive( string alarmName, bool IsChecked )
        {
            if (MyStaticElements.TryGetValue(string.Format("alarms.relay.{0}",alarmName), out UserElement Me ))
            {
                if (Me.AccessRights.First() != KAV.KavElement.AccessType.ReadWrite) return false;
                if (Me.OldValue == null) Me.OldValue = (!IsChecked).ToString();
                MyChangeFunct(Me.GetVariableNames, Me.OldValue, IsChecked.ToString());
            }
            return true;
        }

        private void lvAlarm_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            var Checked = e.Item.Checked;
            var alarmType = (string)e.Item.Tag;

            // &= does not short-circuit, so both antenna relays are reported even if the first one
            // is refused.
            bool shouldCommit=true;

            if( alarmType == "antenna")
            {
                shouldCommit &= SetAlarmActive("antenna_high", Checked);
                shouldCommit &= SetAlarmActive("antenna_low", Checked);
            }
            else
            {
                shouldCommit &= SetAlarmActive(alarmType, Checked);
            }

            if (!shouldCommit)
                SetCheckedQuietly(e.Item, !e.Item.Checked);
        }

        /// <summary>
        /// Sets a row's tick without raising lvAlarm_ItemChecked, so a load or a revert is not
        /// taken for a user's change.
        /// </summary>
        private void SetCheckedQuietly(ListViewItem item, bool value)
        {
            lvAlarms.ItemChecked -= lvAlarm_ItemChecked;
            item.Checked = value;
            lvAlarms.ItemChecked += lvAlarm_ItemChecked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent()
        /// <summary>
        /// Texts, sizes and positions come from this type's resources. The list starts with tick
        /// boxes on, which the constructor and SetAlarmEn later override, and both checkboxes
        /// report through cbCheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(AlarmOutputPort));
            this.gbAlarms = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lvAlarms = new System.Windows.Forms.ListView();
            this.Alarm = new System.Windows.Forms.ColumnHeader();
            this.Status = new System.Windows.Forms.ColumnHeader();
            this.cbAlarmInvert = new System.Windows.Forms.CheckBox();
            this.cbAlarmEnable = new System.Windows.Forms.CheckBox();
            this.gbAlarms.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAlarms
            // 
            this.gbAlarms.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.gbAlarms, "gbAlarms");
            this.gbAlarms.Name = "gbAlarms";
            this.gbAlarms.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lvAlarms, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbAlarmInvert, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbAlarmEnable, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lvAlarms
            // 
            this.lvAlarms.CheckBoxes = true;
            this.lvAlarms.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Alarm,
            this.Status});
            this.tableLayoutPanel1.SetColumnSpan(this.lvAlarms, 2);
            resources.ApplyResources(this.lvAlarms, "lvAlarms");
            this.lvAlarms.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvAlarms.MultiSelect = false;
            this.lvAlarms.Name = "lvAlarms";
            this.lvAlarms.UseCompatibleStateImageBehavior = false;
            this.lvAlarms.View = System.Windows.Forms.View.Details;
            this.lvAlarms.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvAlarm_ItemChecked);
            // 
            // Alarm
            // 
            resources.ApplyResources(this.Alarm, "Alarm");
            // 
            // Status
            // 
            resources.ApplyResources(this.Status, "Status");
            // 
            // cbAlarmInvert
            // 
            resources.ApplyResources(this.cbAlarmInvert, "cbAlarmInvert");
            this.cbAlarmInvert.Name = "cbAlarmInvert";
            this.cbAlarmInvert.UseVisualStyleBackColor = true;
            this.cbAlarmInvert.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // cbAlarmEnable
            // 
            resources.ApplyResources(this.cbAlarmEnable, "cbAlarmEnable");
            this.cbAlarmEnable.Name = "cbAlarmEnable";
            this.cbAlarmEnable.UseVisualStyleBackColor = true;
            this.cbAlarmEnable.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // AlarmOutputPort
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbAlarms);
            this.Name = "AlarmOutputPort";
            this.gbAlarms.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
