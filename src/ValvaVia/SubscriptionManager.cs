/*
 * Keeps an editable copy of device subscription settings, read from and written back to a KavSet
 * configuration under names beginning "subscription.". Subscriptions are held per network port in
 * fixed-size arrays, where slot i holds configuration array index i+1 and a destination of
 * IPAddress.Any marks a free slot. The constructor maps configuration sub-device indices to ports
 * and then loads everything through update_subs_from_config. Edits made through add_subscription,
 * update_subscription, remove_subscription and set_masks_global recompute a SHA-1 digest over
 * every slot and report it, together with the stored baseline, through the change callback.
 * update_config_from_subs writes the slots back, either all of them or only those whose text
 * differs from the snapshot taken at the last full load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Solrenor.UnitWindow;
using KAV;
using System.Net;
using System.Security.Cryptography;
using Comms;
using Solrenor.ProductCodes;
using ResHelpers;

namespace ValvaVia
{
    class SubscriptionManager : UserTabControl
    {
        /// <summary>
        /// Both are set by update_subs_from_config from counts of configuration keys;
        /// maxSubPerDevice is also the length of each slot array.
        /// </summary>
        public int maxDevice = 0;
        public int maxSubPerDevice = 0;

        private KAV.KavSet MyConfig;
        public bool v2Networking = false;
        /// <summary>
        /// Mask bit names in order of first appearance. A bit's position in this list is the
        /// integer stored in Subscription.mask; the list is shared by all subscriptions and is
        /// never cleared on reload.
        /// </summary>
        public List<String> maskBits = new List<String>();
        /// <summary>
        /// Keyed by port index, which is a value of deviceToPortMap, not by configuration
        /// sub-device index.
        /// </summary>
        private Dictionary<int, Subscription[]> subs = null;

        /// <summary>
        /// Invoked with the port index and 1-based slot whenever a slot is loaded or edited.
        /// </summary>
        public EventHandler<SubscriptionChangedEventArgs> SubChanged;
        public Dictionary<int, String> portNames = null;
        /// <summary>
        /// Maps configuration sub-device index to port index; sub-devices missing here are skipped
        /// on load and save.
        /// </summary>
        public Dictionary<int, int> deviceToPortMap = null;

        /// <summary>
        /// Display names in the order type_name indexes them.
        /// </summary>
        public static string[] typeNames = new[] {
            R.S("subs.type.snmpv1", "SNMPv1"), 
            R.S("subs.type.snmpv2", "SNMPv2c"), 
            R.S("subs.type.snmpv3", "SNMPv3"),
            R.S("subs.type.syslog", "Syslog"),
            R.S("subs.type.snmp_historic", "SNMPv1 Historic"),
            R.S("subs.type.syslog_historic", "Syslog Historic"),
        };

        public class Subscription
        {
            /// <summary>
            /// ToString text captured at the last full load; Changed is true before that and
            /// whenever ToString differs from it.
            /// </summary>
            public String original;

            public SubType type;
            public IPAddress destination;
            public String securityName;
            public SortedSet<int> mask;
            
            public override string ToString()
            {
                var sb = new StringBuilder();
                sb.AppendFormat("{0}.{1}.{2}.", type, destination, securityName);
                if (mask == null)
                    sb.AppendFormat("ALL");
                else
                    foreach (var i in mask)
                        sb.AppendFormat("{0}:", i);

                return sb.ToString();
            }

            public bool Changed
            {
                get
                {
                    if (original == null)
                        return true;
                    if (original != ToString())
                        return true;
                    return false;
                }
            }

            /// <summary>
            /// A configuration value that matches no member is kept as cast, and type_name shows it
            /// as Unknown.
            /// </summary>
            public enum SubType : int
            {
                SNMPV1     = 0x00,
                SNMPV2     = 0x01,
                SNMPV3     = 0x03,
                SYSLOG     = 0x07,
                SNMP_OLD   = 0x80,
                SYSLOG_OLD = 0x87,
                UNKNOWN    = 0xFF
            }
        };

        public SubscriptionManager(String name, KavSet config, UserTabControl.HasChanged changed)
            : base(config)
        {
            MyName = name;
            MyChangeFunct = changed;
            MyConfig = config;

            // Every subscription.* object is registered under a single element, loaded by
            // update_subs_from_config and saved by update_config_from_subs.
            List<String> subscriptionElements = new List<String>(from x in config.Keys where new ObjectName(x).NameOnly.StartsWith("subscription.") select x);

            MyStaticElements.Add("subscriptions", new UserElement(update_subs_from_config, update_config_from_subs, subscriptionElements.ToArray(), new System.Windows.Forms.Control[]{}));

            v2Networking = config["system.protocol_version"].Int32 == 1;

            //we need to map the remote namespace indexes to the device index
            var myInfo = SpecificProduct.GetProductInfo(config);
            var portNames1 = myInfo.GetNetworkPortNames();

            this.portNames = new Dictionary<int, string>();
            this.deviceToPortMap = new Dictionary<int, int>();

            // Each sub-device is found by its first type object. A sub-device whose index is a key
            // in the product's port names maps to itself. Otherwise, on a product with exactly one
            // port, the first such sub-device maps to that port and the loop ends, so later
            // sub-devices stay unmapped.
            foreach (var obj in from x in config
                                where x.Key.EndsWith("subscription.type.1")
                                select new ObjectName(x.Key))
            {
                string portName;
                if (portNames1.TryGetValue(obj.SubDeviceIndex, out portName))
                {
                    portNames[obj.SubDeviceIndex] = portName;
                    deviceToPortMap[obj.SubDeviceIndex] = obj.SubDeviceIndex;
                }
                else if (portNames1.Count == 1)
                {
                    portNames[portNames1.First().Key] = portNames1.First().Value;
                    deviceToPortMap[obj.SubDeviceIndex] = portNames1.First().Key;
                    break;
                }
            }

            // Runs last because loading reads deviceToPortMap; updateOnly false records the
            // snapshots and the baseline digest.
            update_subs_from_config(MyStaticElements["subscriptions"], config, false);
        }

        public override bool HasUI()
        {
            return false;
        }

        public override bool CanShow()
        {
            // maxSubPerDevice stays zero unless a load finds type objects.
            return (maxSubPerDevice > 0);
        }

        public bool can_add()
        {
            //search all devices to see if we have one open
            foreach (var dev in subs)
            {
                for (int i = 0; i < maxSubPerDevice; i++)
                {
                    if (dev.Value[i].destination.Equals(IPAddress.Any))
                        return true; //nice find
                }
            }
            return false;
        }

        /// <summary>
        /// Checks one port for a free slot; an unknown or full port yields false unless editing is
        /// above -1.
        /// </summary>
        public bool can_add(int netIndex, int editing = -1)
        {
            Subscription[] dev;
            if (subs.TryGetValue(netIndex, out dev))
            {
                for (int i = 0; i < maxSubPerDevice; i++)
                {
                    if (dev[i].destination.Equals(IPAddress.Any))
                        return true; //nice find
                }
            }

            //if editing isn't -1 then we can always update it
            if (editing > -1)
                return true;

            return false;
        }

        public override List<String> GetPrintObjects()
        {
            List<String> stuff = new List<string>();

            // Names come from the configuration given to the constructor, not from the slot
            // arrays.
            foreach (ObjectName obj in from x in MyConfig.Keys
                                      let y = new ObjectName(x)
                                      where y.NameOnly.StartsWith("subscription.")
                                      select y)
            {
                if (obj.NameOnly == "subscription.mask") continue; //ignore base objects right here
                if ((obj.SubDeviceIndex > 0 || obj.ArrayIndex > 1) && obj.NameOnly.Contains(".mask")) continue; //mask bits only for device 0 index 1

                stuff.Add(obj.ToString());
            }
            return stuff;
        }

        public string type_name(Subscription.SubType tpe)
        {
            switch (tpe)
            {
                case Subscription.SubType.SNMPV1: return typeNames[0];
                case Subscription.SubType.SNMPV2: return typeNames[1];
                case Subscription.SubType.SNMPV3: return typeNames[2];
                case Subscription.SubType.SYSLOG: return typeNames[3];
                case Subscription.SubType.SNMP_OLD: return typeNames[4];
                case Subscription.SubType.SYSLOG_OLD: return typeNames[5];
                default : return R.S("subs.type.unknown", "Unknown");
            }
        }

        /// <summary>
        /// Counts occupied SNMP-type and syslog-type slots on the first port the dictionary yields,
        /// leaving out the 1-based selected slot. Returns (room for syslog, meaning fewer than 2;
        /// room for SNMP, meaning fewer than 5). Example: two syslog slots, with selected pointing
        /// at one of them, count as 1, so Item1 is true. Types outside the switch count toward
        /// neither, and First throws if no port was loaded.
        /// </summary>
        public Tuple<bool, bool> can_add_v2(int selected)
        {
            int snmp = 0;
            int syslog = 0;

            var device1 = subs.First().Value;

            for (int i = 0; i < maxSubPerDevice; i++)
            {
                if (!device1[i].destination.Equals(IPAddress.Any) && i != (selected - 1))
                {
                    switch (device1[i].type)
                    {
                        case Subscription.SubType.SNMPV1:
                        case Subscription.SubType.SNMPV2:
                        case Subscription.SubType.SNMPV3:
                        case Subscription.SubType.SNMP_OLD:
                            ++snmp;
                            continue;

                        case Subscription.SubType.SYSLOG:
                        case Subscription.SubType.SYSLOG_OLD:
                            ++syslog;
                            continue;
                    }
                }
            }
            return new Tuple<bool, bool>((syslog < 2), (snmp < 5));
        }

        public void update_subs_from_config(UserElement me, KavSet config, bool updateOnly)
        {
            // Keys starting with "subscription.type." give the slot count and keys ending with
            // ".subscription.type.1" give the device count. A change in either, or a first call,
            // discards all slots and rebuilds them.
            int newMax = (from x in config
                          where x.Key.StartsWith("subscription.type.")
                          select x).Count();
            var newNets = (from x in config
                          where x.Key.EndsWith(".subscription.type.1")
                          select x).Count();

            if (subs == null || maxDevice != newNets || maxSubPerDevice != newMax)
            {
                maxSubPerDevice = newMax;
                maxDevice = newNets;
                subs = new Dictionary<int, Subscription[]>();
            }

            String hashSum;

            // Each object fills one field of the slot addressed by its sub-device, through
            // deviceToPortMap, and its 1-based array index; slot arrays and Subscription objects
            // are created on first use.
            foreach (var val in from x in config
                                let y = new ObjectName(x.Key)
                                where y.NameOnly.StartsWith("subscription.")
                                select x)
            {
                ObjectName obj = new ObjectName(val.Key);

                int subIdx;

                if (!deviceToPortMap.TryGetValue(obj.SubDeviceIndex, out subIdx))
                    continue; //remote endpoint we can't handle 

                Subscription[] dev;
                if (!subs.TryGetValue(subIdx, out dev))
                {
                    dev = new Subscription[maxSubPerDevice];
                    subs[subIdx] = dev;
                }

                if (dev[obj.ArrayIndex - 1] == null)
                {
                    dev[obj.ArrayIndex - 1] = new Subscription();
                }

                var sub = dev[obj.ArrayIndex - 1];

                switch (obj.NameOnly.Split('.')[1])
                {
                    case "type":
                        sub.type = (Subscription.SubType)val.Value.Int32;
                        continue;

                    case "ipv4_address":
                        sub.destination = val.Value.IPv4;
                        continue;

                    case "security_name":
                        sub.securityName = val.Value.String;
                        continue;

                    case "mask":
                        // The text after "subscription.mask.bit_" is the bit name, and the bare
                        // "subscription.mask" is too short and is ignored. The set is created on
                        // the first bit seen, so a slot without bit objects keeps a null mask.
                        int startIndex = ("subscription.mask.bit_").Length;
                        if (obj.NameOnly.Length > startIndex)
                        {
                            String bitName = obj.NameOnly.Substring(startIndex);
                            if (!maskBits.Contains(bitName))
                                maskBits.Add(bitName);

                            int maskIdx = maskBits.IndexOf(bitName);

                            if (sub.mask == null)
                                sub.mask = new SortedSet<int>();

                            if (val.Value.Bool)
                                sub.mask.Add(maskIdx);
                            else
                                sub.mask.Remove(maskIdx);
                        }

                        continue;
                }
            }

            // The digest covers every slot in ascending port order, the same order check_change
            // uses, because Dictionary enumeration order is not guaranteed and equal state must
            // give an equal digest.
            using (var sha1 = new SHA1Managed())
            {
                //just update the old values
                foreach (var dev in subs.OrderBy(x => x.Key))
                {
                    for (int i = 0; i < maxSubPerDevice; ++i)
                    {
                        var sub = dev.Value[i];

                        // Listeners are told about every slot on each load, changed or not.
                        if (SubChanged != null)
                            SubChanged(this, new SubscriptionChangedEventArgs(dev.Key, i + 1, sub));

                        if (sub.ToString() != null)
                        {
                            var buff = Encoding.UTF8.GetBytes(sub.ToString());
                            sha1.TransformBlock(buff, 0, buff.Length, null, 0);
                        }

                        // A full load makes the loaded text the new snapshot, so Changed becomes
                        // false.
                        if (!updateOnly)
                            sub.original = sub.ToString();
                    }
                }

                sha1.TransformFinalBlock(new byte[0], 0, 0);

                hashSum = Convert.ToBase64String(sha1.Hash);
            }

            // The baseline digest is replaced only on a full load; the callback receives the
            // baseline and the current digest.
            if (!updateOnly)
                me.OldValue = hashSum;
            MyChangeFunct(me.GetVariableNames, me.OldValue, hashSum);
        }

        /// <summary>
        /// Recomputes the digest exactly as the load does, but without events or snapshots, and
        /// reports it against the stored baseline.
        /// </summary>
        public void check_change()
        {
            var me = MyStaticElements["subscriptions"];
            String hashSum;

            using (var sha1 = new SHA1Managed())
            {
                //just update the old values
                foreach (var dev in subs.OrderBy(x => x.Key))
                {
                    for (int i = 0; i < maxSubPerDevice; ++i)
                    {
                        var sub = dev.Value[i];
                        var buff = Encoding.UTF8.GetBytes(sub.ToString());
                        sha1.TransformBlock(buff, 0, buff.Length, null, 0);
                    }
                }

                sha1.TransformFinalBlock(new byte[0], 0, 0);

                hashSum = Convert.ToBase64String(sha1.Hash);
            }
            MyChangeFunct(me.GetVariableNames, me.OldValue, hashSum);
        }

        /// <summary>
        /// Writes slots back for sub-device indices 0 through maxDevice inclusive, each through its
        /// mapped port; with fetchAll false only slots whose Changed is true are written. Snapshots
        /// are not refreshed here, so a slot stays Changed until the next full load.
        /// </summary>
        public void update_config_from_subs(UserElement me, KavSet config, bool fetchAll)
        {
            ObjectName obj = new ObjectName();
            for (var netIdx = 0; netIdx <= maxDevice; ++netIdx)
            {
                int subIdx;

                for (int arrayIdx = 0; arrayIdx < maxSubPerDevice; ++arrayIdx)
                {
                    Subscription[] dev;
                    if (!deviceToPortMap.TryGetValue(netIdx, out subIdx))
                        continue;

                    if (!subs.TryGetValue(subIdx, out dev))
                        continue;

                    var s = dev[arrayIdx];
                    // obj is set to this sub-device and 1-based slot before the AltName calls
                    // build each full name.
                    obj.SubDeviceIndex = netIdx;
                    obj.ArrayIndex = arrayIdx + 1;
                    if (fetchAll || s.Changed)
                    {
                        //this is completely backwards from what we could do
                        config.Set(obj.AltName("subscription.type").Full, (int)s.type);
                        config.Set(obj.AltName("subscription.ipv4_address").Full, s.destination);
                        config.Set(obj.AltName("subscription.security_name").Full, s.securityName);
                        // A null mask writes no bits; otherwise every known bit is written, true
                        // when its index is in the set.
                        if (s.mask != null)
                        {
                            for (int idx = 0; idx < maskBits.Count(); ++idx)
                            {
                                if (s.mask.Contains(idx))
                                    config.Set(obj.AltName("subscription.mask.bit_" + maskBits[idx]).Full, true);
                                else
                                    config.Set(obj.AltName("subscription.mask.bit_" + maskBits[idx]).Full, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the first slot whose destination is IPAddress.Any and returns its 0-based
        /// position, or -1 for an unknown or full port. Example: with slots 1 and 2 in use and slot
        /// 3 free, it calls update_subscription(netIndex, 3, ...) and returns 2.
        /// </summary>
        public int add_subscription(int netIndex, Subscription.SubType type, IPAddress dest, String securityName)
        {
            Subscription[] dev;
            if (!subs.TryGetValue(netIndex, out dev))
               return -1;

            //grab a new index
            int i;
            for (i = 0; i < maxSubPerDevice; ++i)
            {
                if (dev[i].destination.Equals(IPAddress.Any))
                    break;
            }
            if (i == maxSubPerDevice)
                return -1;
            update_subscription(netIndex, i + 1, type, dest, securityName);
            return i;
        }

        /// <summary>
        /// objectIndex is 1-based, and 0 or a value above maxSubPerDevice returns false. Type,
        /// destination and security name are replaced while the mask is kept; then listeners are
        /// told and the digest is reported.
        /// </summary>
        public bool update_subscription(int netIndex, int objectIndex, Subscription.SubType type, IPAddress dest, String securityName)
        {
            Subscription[] s;
            if (!subs.TryGetValue(netIndex, out s) || objectIndex > maxSubPerDevice || objectIndex == 0)
                return false;

            --objectIndex;

            var sub = s[objectIndex];
            sub.type = type;
            sub.destination = dest;
            sub.securityName = securityName;
            if (SubChanged != null)
                SubChanged(this, new SubscriptionChangedEventArgs(netIndex, objectIndex + 1, sub));

            check_change();

            return true;
        }

        /// <summary>
        /// Uses the same 1-based bounds, and a free slot reads as null. The returned object is the
        /// stored one, so changes made to it show up only when a digest is next computed.
        /// </summary>
        public Subscription get_subscription(int netIndex, int objectIndex)
        {
            Subscription[] s;
            if (!subs.TryGetValue(netIndex, out s) || objectIndex > maxSubPerDevice || objectIndex <= 0)
                return null;

            //remember what we said about indexes starting at 1. 
            return s[objectIndex - 1].destination.Equals(IPAddress.Any) ? null : s[objectIndex - 1]; 
        }

        /// <summary>
        /// Adds or removes the given bit indices on every slot, free or not, that has a mask set;
        /// slots with a null mask are left untouched.
        /// </summary>
        public void set_masks_global(IEnumerable<int> maskIdx, bool val)
        {
            foreach (var dev in subs)
            {
                for (int i = 0; i < maxSubPerDevice; ++i)
                {
                    var sub = dev.Value[i];
                    if (sub.mask == null)
                        continue;

                    foreach (var bit in maskIdx)
                    {
                        if (val)
                            sub.mask.Add(bit);
                        else
                            sub.mask.Remove(bit);
                    }

                    if (SubChanged != null)
                        SubChanged(this, new SubscriptionChangedEventArgs(dev.Key, i + 1, sub));
                }
            }

            check_change(); //not a given, but a probablity little change is happening, if no changes are happening on UI end or this won't be called
        }


        /// <summary>
        /// Clears a slot by writing SNMPV1, IPAddress.Any and an empty security name, which makes
        /// it free. Its mask is kept, and the digest is reported twice.
        /// </summary>
        public bool remove_subscription(int netIndex, int objectIndex)
        {
            if (update_subscription(netIndex, objectIndex, Subscription.SubType.SNMPV1, IPAddress.Any, ""))
            {
                check_change();
                return true;
            }        
            return false;
        }
    }

    /// <summary>
    /// NetworkIndex is the port key in the slot dictionary, and ObjectIndex is the 1-based slot.
    /// </summary>
    class SubscriptionChangedEventArgs : EventArgs
    {
        public SubscriptionChangedEventArgs(int device, int index, SubscriptionManager.Subscription sub)
        {
            NetworkIndex = device;
            ObjectIndex = index;
            Sub = sub;
        }

        public int NetworkIndex { get; set; }
        public int ObjectIndex { get; set; }
        public SubscriptionManager.Subscription Sub { get; set; }
    }
}
