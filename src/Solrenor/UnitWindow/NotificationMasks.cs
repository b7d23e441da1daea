/*
 * Keeps an in-memory model of relay alarm mask bits read from a KavSet configuration, lets callers
 * read and change them by alarm group and relay channel, and writes changed bits back. The
 * constructor calls update_relays_from_config, which sets maxRelays from the product's relay port
 * count and records each relay_mask bit through set_notification, keeping a current and a baseline
 * value for each channel. set and get act on all masks that known_group puts in the same group, so
 * one change covers several related bits. update_config_from_relays compares current and baseline
 * values to decide what to write back.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Comms;
using KAV;

namespace Solrenor.UnitWindow
{
    internal class NotificationMasks
    {
        /// <summary>
        /// One entry per distinct mask name as added by set_notification; list order defines the
        /// indices that ValueString emits.
        /// </summary>
        public List<RelayInfo> relays = new List<RelayInfo>();
        /// <summary>
        /// One mask bit across its channels; group stays -1 until set_notification assigns it from
        /// known_group.
        /// </summary>
        public class RelayInfo
        {
            public string maskName;
            public int group;
            /// <summary>
            /// The key packs a sub-device index in the high byte and an array index (channel) in
            /// the low byte, e.g. 0x0103 is sub-device 1, channel 3. Item1 is the current value and
            /// Item2 the baseline last loaded; a difference marks the entry for writing back in
            /// update_config_from_relays.
            /// </summary>
            public Dictionary<UInt16, Tuple<bool, bool>> values = new Dictionary<UInt16, Tuple<bool, bool>>();
            public RelayInfo(string maskName, int channelNum)
            {
                this.maskName = maskName;
                this.group = -1;
                values[(UInt16)channelNum] = new Tuple<bool,bool>(false, false);
            }
        }

        /// <summary>
        /// Indexed by the group number known_group returns; index 0 covers any mask name not listed
        /// there, while -1 has no label.
        /// </summary>
        public static string[] GroupLabels =
        {   ResHelpers.R.S("alarm.name.unknown", "Unknown"),        // 0
            ResHelpers.R.S("alarm.name.power_fail_a", "Power Fail A"),
            ResHelpers.R.S("alarm.name.power_fail_b", "Power Fail B"),
            ResHelpers.R.S("alarm.name.holdover","Holdover"),
            ResHelpers.R.S("alarm.name.out_of_sync", "Out of Sync"),
            ResHelpers.R.S("alarm.name.antenna_fault","Antenna Fault"),
            ResHelpers.R.S("alarm.name.satellites_low","Satellites Low"),
            ResHelpers.R.S("alarm.name.no_irig_b","No IRIG-B"),          // 7
            ResHelpers.R.S("alarm.name.redundant_ethernet","Redundant Ethernet"),
            ResHelpers.R.S("alarm.name.factory_reset","Factory Reset"),
            ResHelpers.R.S("alarm.name.output_overcurrent", "Output Overcurrent"),
            ResHelpers.R.S("alarm.name.system_state","System State"),     //11
            ResHelpers.R.S("alarm.name.ptp_state","PTP State"),
            ResHelpers.R.S("alarm.name.sync_source_change", "Sync Source Change"),
            ResHelpers.R.S("alarm.name.security","Security")        //14
        };


        /// <summary>
        /// Maps a mask name, with indices dropped by ObjectName.NameOnly, to a GroupLabels index;
        /// alarm relay and subscription variants of one condition share a group, the listed
        /// internal-fault bits return -1 and any other name returns 0.
        /// </summary>
        public static int known_group(string key)
        {
            ObjectName objName = new ObjectName(key);
            switch(objName.NameOnly)
            {
                case "alarms.relay_mask.bit_power_fail_a":
                case "subscription.mask.bit_power_fail_a":
                case "subscription.mask.bit_power_ok_a":
                    return 1;
                case "alarms.relay_mask.bit_power_fail_b":
                case "subscription.mask.bit_power_fail_b":
                case "subscription.mask.bit_power_ok_b":
                    return 2;
                case "alarms.relay_mask.bit_holdover":
                    return 3;
                case "alarms.relay_mask.bit_non_holdover":
                case "subscription.mask.bit_unsync":
                case "subscription.mask.bit_sync":
                    return 4;
                case "subscription.mask.bit_antenna_ok" :
                case "subscription.mask.bit_antenna_fail":
                case "alarms.relay_mask.bit_antenna_low":
                case "alarms.relay_mask.bit_antenna_hi":
                    return 5;
                case "alarms.relay_mask.bit_satellite_low":
                case "subscription.mask.bit_satellites_low":
                case "subscription.mask.bit_satellites_ok":
                    return 6;
                case "alarms.relay_mask.bit_no_irig":
                case "subscription.mask.bit_irig_available":
                case "subscription.mask.bit_irig_lost":
                    return 7;
                case "alarms.relay_mask.bit_redundant_port_1":
                case "alarms.relay_mask.bit_redundant_port_2":
                case "alarms.relay_mask.bit_redundant_port":
                case "subscription.mask.bit_redundant_link":
                    return 8;
                case "alarms.relay_mask.bit_frp_armed":
                case "subscription.mask.bit_frp_armed":
                    return 9;
                case "alarms.relay_mask.bit_output_overcurrent":
                    return 10;
                case "subscription.mask.bit_cold_start":
                case "subscription.mask.bit_warm_start":
                case "subscription.mask.bit_restart":
                    return 11;
                case "subscription.mask.bit_ptp_change_of_master":
                case "subscription.mask.bit_ptp_master_step_change":
                case "subscription.mask.bit_ptp_faulty_state":
                case "subscription.mask.bit_ptp_port_state_change":
                case "subscription.mask.bit_ptp_offset_exceeds_limit":
                case "subscription.mask.bit_ptp_other_profile_detected":
                case "subscription.mask.bit_ptp_leap_second_announced" :
                case "subscription.mask.bit_ptp_service_started" :
                case "subscription.mask.bit_ptp_service_stopped" :
                    return 12;
                case "subscription.mask.bit_sync_source_change" :
                    return 13;
                case "subscription.mask.bit_invalid_user":
                    return 14;
                case "subscription.mask.bit_gps_discontinuity":
                case "subscription.mask.bit_time_of_day_jump":
                case "subscription.mask.bit_gps_almanac" :
                case "subscription.mask.bit_nts_comms_fault" :
                case "alarms.relay_mask.bit_internal_sync":
                case "alarms.relay_mask.bit_sync_quality":
                case "alarms.relay_mask.bit_phy_error":
                case "alarms.relay_mask.bit_mother_time":
                case "alarms.relay_mask.bit_bad_position":
                case "alarms.relay_mask.bit_fpga_auth_error":
                case "alarms.relay_mask.bit_tai_time_skip":
                case "alarms.relay_mask.bit_ethernet_stamp_error":
                case "alarms.relay_mask.bit_pulse_error":
                case "alarms.relay_mask.bit_fpga_loader_error":
                case "alarms.relay_mask.bit_spi_eeprom":
                case "alarms.relay_mask.bit_phy_init_error":
                case "alarms.relay_mask.bit_axiom_stability" :
                case "alarms.relay_mask.bit_ipv4_address_failure" :
                case "alarms.relay_mask.bit_ptp_no_delay_data" :
                    return -1;  // no group.
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Records one channel value for every relay with this mask name, or adds a new relay when
        /// none exists, and returns whether one existed. With updateOnly and an existing key only
        /// the current value changes, keeping the baseline so a pending edit stays marked;
        /// otherwise both are set, making the value a new baseline.
        /// </summary>
        private bool set_notification(string maskName, int channelNum, bool value, bool updateOnly)
        {
            bool found = false;
            UInt16 key = (UInt16)channelNum;
            foreach (RelayInfo ri in relays.Where(x => x.maskName == maskName))
            {
                if (updateOnly && ri.values.ContainsKey(key))
                {
                    ri.values[key] = new Tuple<bool, bool>(value, ri.values[key].Item2);
                }
                else
                {
                    ri.values[key] = new Tuple<bool, bool>(value, value);
                }
                ri.group = known_group( ri.maskName);
                found = true;
            }
            if (!found)
            {
                RelayInfo ri2 = new RelayInfo(maskName, channelNum);
                relays.Add(ri2);
                ri2.values[key] = new Tuple<bool, bool>(value,value);
                ri2.group = known_group( ri2.maskName);
            }
            return found;
        }
        /// <summary>
        /// Count of relay ports on the product; channel numbers above it are skipped by set, get
        /// and update_relays_from_config.
        /// </summary>
        public int maxRelays;

        /// <summary>
        /// Sets the current value of one channel for every mask in the group, leaving baselines
        /// untouched so update_config_from_relays later writes each changed bit. Every mask in the
        /// group must already hold that channel key, as the dictionary indexer throws
        /// KeyNotFoundException otherwise.
        /// </summary>
        public void set(int group, int channel, bool value)
        {
            if (channel > maxRelays)
            {
                return;
            }

            foreach (RelayInfo ri in relays.Where(x=>x.group==group).ToArray())
            {
                UInt16 key = (UInt16)channel;
                ri.values[key] = new Tuple<bool, bool>(value, ri.values[key].Item2);
            }
        }

        /// <summary>
        /// Reports a group's channel as set when at least one mask in the group has it set; e.g. if
        /// only bit_antenna_hi is set on channel 2, get(5, 2) returns true. As in set, each mask in
        /// the group must hold the channel key.
        /// </summary>
        public bool get(int group, int channel)
        {
            if (channel > maxRelays)
            {
                return false;
            }
            int count = 0;
            int countSet = 0;
            foreach (RelayInfo ri in relays.Where(x => x.group == group))
            {
                UInt16 key = (UInt16)channel;
                if (ri.values[key].Item1)
                {
                    count++;
                    countSet++;
                }
            }
            if (count != countSet)
            {
                set(group, channel, count != 0);    // sync the groups if they have been detected out of sync.
            }

            return count > 0;
        }

        /// <summary>
        /// Collects the distinct keys of the group's masks whose high byte is zero, that is
        /// sub-device 0, so the result holds plain channel numbers in first-seen order.
        /// </summary>
        public List<UInt16> get_channels_for_group(int group)
        {
            List<UInt16> ret = new List<UInt16>();
            foreach (RelayInfo ri in relays.Where(x => x.group == group))
            {
                foreach (KeyValuePair<UInt16, Tuple<bool, bool>> kvp in ri.values.Where(x => x.Key >> 8 == 0))
                {
                    if (!ret.Contains(kvp.Key))
                    {
                        ret.Add(kvp.Key);
                    }
                }
            }
            return ret;
        }

        public string ValueString
        {
            get
            {
                // Lists every set bit as relay position, '#', packed key in hex and '|'; e.g. the
                // relay at list index 2 with key 0x0103 set yields "2#103|". The position counts
                // every relay, including those with no set bits, so it equals the index in relays.
                StringBuilder sb = new StringBuilder();
                int maskChannel = 0;
                foreach (RelayInfo ri in relays)
                {
                    foreach (KeyValuePair<UInt16, Tuple<bool, bool>> kvp in ri.values.Where(x => x.Value.Item1))
                    {
                        sb.AppendFormat("{0}#{1:X}|", maskChannel, kvp.Key);
                    }
                    maskChannel++;
                }
                return sb.ToString();
            }
        }
        /// <summary>
        /// Lists, each followed by a comma, the mask names under objName's base name whose bit is
        /// set at objName's sub-device and array index. Each name is cut after NameOnly plus one
        /// separator character; e.g. with NameOnly "alarms.relay_mask", mask
        /// "alarms.relay_mask.bit_holdover" gives "bit_holdover,".
        /// </summary>
        public string get_value_string(string objName)
        {
            StringBuilder sb = new StringBuilder();
            ObjectName nme = new ObjectName(objName);
            foreach (RelayInfo ri in relays.Where(x => x.maskName.StartsWith( nme.NameOnly)))
            {
                foreach (KeyValuePair<UInt16, Tuple<bool, bool>> kvp in ri.values.Where(x => x.Value.Item1 && x.Key >> 8 == nme.SubDeviceIndex && (x.Key & 0xff) == nme.ArrayIndex))
                {
                    sb.Append(ri.maskName.Substring(nme.NameOnly.Length+1));
                    sb.Append(",");
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// Writes mask bits back to config under full object names rebuilt from the mask name and
        /// the packed key. With fetchAll every bit is written, otherwise only those whose current
        /// value differs from the baseline. Baselines are not reset here, so a changed bit is
        /// written again on later calls until a load with updateOnly false.
        /// </summary>
        public void update_config_from_relays(KavSet config, bool fetchAll)
        {
            foreach (RelayInfo ri in relays)
            {
                ObjectName relayKey = new ObjectName(ri.maskName);
                foreach (KeyValuePair<UInt16, Tuple<bool, bool>> kvp in ri.values)
                {
                    relayKey.SubDeviceIndex = kvp.Key >> 8;
                    relayKey.ArrayIndex = (int)(kvp.Key & 0xff);
                    if (fetchAll || kvp.Value.Item1 != kvp.Value.Item2) // updated.
                        config.Set(relayKey.Full, kvp.Value.Item1);
                }
            }
        }
        /// <summary>
        /// Loads every config entry whose key contains the relay-mask prefix, taking the channel
        /// from the array index and passing it to set_notification; entries with an index above
        /// maxRelays are skipped. The packed key is built from the array index alone, so a
        /// sub-device index in a config name does not reach its high byte.
        /// </summary>
        public void update_relays_from_config(KavSet config, bool updateOnly)
        {
            // The relay count is read from the product port list only while it is still zero, so a
            // product with no relay ports is queried again on every call.
            if (maxRelays == 0)
            {
                ProductCodes.SpecificProduct sp = ProductCodes.SpecificProduct.GetProductInfo(config);
                List< ProductCodes.SpecificProduct.PortInfo> pi = sp.GetPortsInfo(config);
                maxRelays = pi.Count(x => x.type == ProductCodes.SpecificProduct.PortType.RELAY);
            }
            foreach (KeyValuePair<string, KavElement> kvp in config.Where(x => x.Key.Contains("alarms.relay_mask.bit_")))
            {
                ObjectName objectName = new ObjectName(kvp.Key);

                int channelNum = objectName.ArrayIndex;
                string maskName = objectName.NameOnly;

                if (channelNum <= maxRelays)
                    set_notification(maskName, channelNum, kvp.Value.Bool, updateOnly);
            }
        }
        /// <summary>
        /// Starts with maxRelays at 0 so the first load reads the relay count, and loads with
        /// updateOnly false so every loaded bit becomes its own baseline.
        /// </summary>
        public NotificationMasks(KAV.KavSet config)
        {
            maxRelays = 0;
            update_relays_from_config(config, false);
        }
    }
}
