using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using KAV;

namespace Comms
{
    /// <summary>
    /// An object name in its parts: an optional sub-device prefix "sub&lt;n&gt;." (n &gt; 0), the
    /// name, and an optional array index as the last segment, e.g. "sub2.ptp.port.state.1".
    /// </summary>
    public class ObjectName
    {
        private const string SubDevicePrefix = "sub";
        private static readonly Regex prefix = new Regex(@"^" + SubDevicePrefix + @"(\d+)\.");

        public ObjectName()
        {
            NameOnly = "";
        }

        public ObjectName(string name)
        {
            Match m = prefix.Match(name);
            if (m.Success)
            {
                SubDeviceIndex = int.Parse(m.Groups[1].Value);
                name = name.Substring(m.Length);
            }
            int dot = name.LastIndexOf('.');
            int index;
            if (dot > 0 && name.Skip(dot + 1).Any() && name.Skip(dot + 1).All(char.IsDigit) && int.TryParse(name.Substring(dot + 1), out index))
            {
                ArrayIndex = index;
                name = name.Substring(0, dot);
            }
            NameOnly = name;
        }

        /// <summary>
        /// The name on the given sub-device.
        /// </summary>
        public ObjectName(string name, int subDeviceIndex) : this(name)
        {
            SubDeviceIndex = subDeviceIndex;
        }

        public static implicit operator ObjectName(string name)
        {
            return new ObjectName(name);
        }

        public string NameOnly { get; private set; }

        /// <summary>
        /// 0 when the object is not an array element.
        /// </summary>
        public int ArrayIndex { get; set; }

        public int SubDeviceIndex { get; set; }

        public string WithIndex
        {
            get { return ArrayIndex > 0 ? NameOnly + "." + ArrayIndex : NameOnly; }
        }

        public string Full
        {
            get { return SubDeviceIndex > 0 ? subDeviceID(SubDeviceIndex) + "." + WithIndex : WithIndex; }
        }

        /// <summary>
        /// Another object name with the same sub-device and array index.
        /// </summary>
        public ObjectName AltName(string name)
        {
            return new ObjectName { NameOnly = name, ArrayIndex = ArrayIndex, SubDeviceIndex = SubDeviceIndex };
        }

        /// <summary>
        /// True when the first segment of the name is one of the prefixes.
        /// </summary>
        public bool HasPrefix(params string[] prefixes)
        {
            return prefixes.Contains(NameOnly.Split('.')[0]);
        }

        /// <summary>
        /// The sub-device prefix (without its dot) of the names on that sub-device.
        /// </summary>
        public static string subDeviceID(int index)
        {
            return SubDevicePrefix + index;
        }
    }

    /// <summary>
    /// What the metadata says about one object: its type, whether it is read-only by default,
    /// its device id (the element Tag) and its constraints.
    /// </summary>
    public class ObjectInfo
    {
        public ObjectInfo(KavElement.Base baseType, bool readOnly, uint id)
        {
            BaseType = baseType;
            ReadOnly = readOnly;
            Id = id;
        }

        public KavElement.Base BaseType { get; private set; }

        public bool ReadOnly { get; private set; }

        public uint Id { get; private set; }

        public KavConstraints constraints { get; internal set; }
    }

    /// <summary>
    /// The objects a clock knows, by name (array elements each under their indexed name), with
    /// the reverse map from device address to name. Filled from the objects_list resource.
    /// </summary>
    public partial class ObjectMetadata
    {
        private readonly Dictionary<string, ObjectInfo> objects;
        private readonly Dictionary<uint, string> names;
        /// <summary>
        /// Flag words by address: object name and its flags (name, bit).
        /// </summary>
        private readonly Dictionary<uint, Tuple<string, List<Tuple<string, int>>>> flagWords;

        public ObjectMetadata()
        {
            objects = new Dictionary<string, ObjectInfo>();
            names = new Dictionary<uint, string>();
            flagWords = new Dictionary<uint, Tuple<string, List<Tuple<string, int>>>>();
        }

        public ObjectMetadata(ObjectMetadata source)
        {
            objects = new Dictionary<string, ObjectInfo>(source.objects);
            names = new Dictionary<uint, string>(source.names);
            flagWords = new Dictionary<uint, Tuple<string, List<Tuple<string, int>>>>(source.flagWords);
        }

        /// <summary>
        /// Reads objects_list: one object a line, tab-separated
        /// name, id (hex), base type, ro|rw, count (0 = scalar), constraint.
        /// Blank lines and lines starting with '#' are skipped.
        /// </summary>
        public void ParseInfo(Stream stream)
        {
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                    {
                        continue;
                    }
                    string[] cols = line.Split('\t');
                    string name = cols[0].Trim();
                    uint id = Convert.ToUInt32(cols[1].Trim(), 16);
                    KavElement.Base type = (KavElement.Base)Enum.Parse(typeof(KavElement.Base), cols[2].Trim());
                    bool readOnly = cols[3].Trim() == "ro";
                    int count = cols.Length > 4 && cols[4].Trim().Length > 0 ? int.Parse(cols[4].Trim()) : 0;
                    string constraint = cols.Length > 5 ? cols[5].Trim() : "";

                    KavConstraints constraints = null;
                    if (constraint.StartsWith("bits:"))
                    {
                        constraints = new KavBitMaskConstraints(constraint.Substring(5));
                    }
                    else if (constraint.StartsWith("flags:"))
                    {
                        var flags = constraint.Substring(6).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(x => x.Split('='))
                            .Select(x => new Tuple<string, int>(x[0].Trim(), int.Parse(x[1].Trim())))
                            .ToList();
                        flagWords[id] = new Tuple<string, List<Tuple<string, int>>>(name, flags);
                    }

                    if (count == 0)
                    {
                        Set(name, new ObjectInfo(type, readOnly, id) { constraints = constraints });
                    }
                    for (int i = 1; i <= count; i++)
                    {
                        Set(name + "." + i, new ObjectInfo(type, readOnly, id + (uint)i - 1) { constraints = constraints });
                    }
                }
            }
        }

        public void Set(string name, ObjectInfo info)
        {
            objects[name] = info;
            names[info.Id] = name;
        }

        /// <summary>
        /// Looks the object up by its name with index (the sub-device does not matter).
        /// </summary>
        public bool TryGetValue(ObjectName name, out ObjectInfo info)
        {
            return objects.TryGetValue(name.WithIndex, out info);
        }

        /// <summary>
        /// The type of the object; String for an object the metadata doesn't know.
        /// </summary>
        public KavElement.Base GetBaseType(string name)
        {
            ObjectInfo info;
            return TryGetValue(name, out info) ? info.BaseType : KavElement.Base.String;
        }

        /// <summary>
        /// The name of the object at a device address, or null.
        /// </summary>
        public ObjectName GetObjectName(uint address)
        {
            string name;
            return names.TryGetValue(address, out name) ? new ObjectName(name) : null;
        }

        /// <summary>
        /// For a flag word, the flags whose bits are in mask as Boolean values name.flag on
        /// sub-device uid; null when the address is not a flag word.
        /// </summary>
        public KavSet GetFlagObjects(uint address, byte uid, uint mask, uint value)
        {
            Tuple<string, List<Tuple<string, int>>> word;
            if (!flagWords.TryGetValue(address, out word))
            {
                return null;
            }
            KavSet ret = new KavSet();
            foreach (var flag in word.Item2.Where(x => (mask & (1u << x.Item2)) != 0))
            {
                ret.Set(new ObjectName(word.Item1 + "." + flag.Item1, uid).Full, (value & (1u << flag.Item2)) != 0);
            }
            return ret;
        }

        /// <summary>
        /// The elements in the order they are sent to a clock: by object id (so the list order
        /// of objects_list decides), then sub-device; elements the metadata doesn't know last.
        /// Without all, the tool's own objects (tags from 0x10000 on) are left out.
        /// </summary>
        public List<KeyValuePair<string, KavElement>> SortKAVSet(KavSet set, bool all)
        {
            return set.Where(x => all || x.Value.Tag < 0x10000)
                .OrderBy(x =>
                {
                    ObjectName name = new ObjectName(x.Key);
                    ObjectInfo info;
                    ulong id = TryGetValue(name, out info) ? info.Id : (x.Value.Tag != 0 ? x.Value.Tag : uint.MaxValue);
                    return (id << 8) | (uint)name.SubDeviceIndex;
                })
                .ToList();
        }

        /// <summary>
        /// The authentication method of an SNMP USM auth protocol OID
        /// (usmHMACMD5AuthProtocol 1.3.6.1.6.3.10.1.1.2, usmHMACSHAAuthProtocol ...1.1.3).
        /// </summary>
        internal static AuthenticationMethod OIDToAuthMethod(string oid)
        {
            switch (oid == null ? "" : oid.Trim().TrimStart('.'))
            {
                case "1.3.6.1.6.3.10.1.1.2":
                    return AuthenticationMethod.AUTH_MD5;
                case "1.3.6.1.6.3.10.1.1.3":
                    return AuthenticationMethod.AUTH_SHA;
            }
            return AuthenticationMethod.AUTH_NONE;
        }
    }
}
