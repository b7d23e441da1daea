using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Comms;
using KAV;

namespace Solrenor.Config
{
    /// <summary>
    /// Turns config objects into what people read: friendly names, value texts, headings and
    /// the descriptions of changes. The names come from the object_friendly_sorted resource, one
    /// object a line in display order:
    ///   [Heading]                                  starts the next group of objects
    ///   name TAB friendly name [TAB value texts]   name without array index; "-" as friendly
    ///                                              name: never printed
    /// The friendly name may hold {0} for the array index (otherwise " N" is added to array
    /// elements). Value texts are "value=text" pairs separated by '|'; "*=..{0}.." formats any
    /// other value, and "*=@group" shows a group number (counted from 0) as that group's name.
    /// '#' starts a comment line. An object with no line is shown by its own name.
    /// </summary>
    class ConfigTranslator
    {
        public enum ChangeState
        {
            OK,
            ERROR,
            LOG,
            HEADING,
        }

        public class ChangeDescription
        {
            public string key;
            public string name;
            public string newValue;
            public string oldValue;
            public ChangeState state;
            internal ulong order;

            public ChangeDescription(string key, string name, string newValue, string oldValue, ChangeState state)
            {
                this.key = key;
                this.name = name;
                this.newValue = newValue;
                this.oldValue = oldValue;
                this.state = state;
            }
        }

        private const string FriendlyPrefix = "friendly.";
        private readonly Dictionary<string, ConfigObjectFormatter> formatters = new Dictionary<string, ConfigObjectFormatter>();
        private readonly ObjectMetadata metadata;

        /// <summary>
        /// The four flags are options of the callers' views that this translator does not
        /// distinguish.
        /// </summary>
        public ConfigTranslator(ObjectMetadata metadata, Stream formatterStream, bool flag1, bool flag2, bool flag3, bool flag4)
        {
            this.metadata = metadata;
            if (formatterStream == null) return;
            using (StreamReader reader = new StreamReader(formatterStream, Encoding.UTF8))
            {
                string heading = "";
                uint group = 0, hint = 0;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim() == "" || line.StartsWith("#")) continue;
                    if (line.StartsWith("["))
                    {
                        heading = line.Trim().Trim('[', ']');
                        group++;
                        hint = 0;
                        continue;
                    }
                    string[] f = line.Split('\t');
                    var values = new Dictionary<string, string>();
                    if (f.Length > 2)
                    {
                        foreach (string pair in f[2].Split('|'))
                        {
                            int eq = pair.IndexOf('=');
                            if (eq > 0) values[pair.Substring(0, eq)] = pair.Substring(eq + 1);
                        }
                    }
                    formatters[f[0].Trim()] = new ConfigObjectFormatter(f.Length > 1 ? f[1] : f[0], heading, group, ++hint, values);
                }
            }
        }

        ConfigObjectFormatter formatter(ObjectName name)
        {
            ConfigObjectFormatter f;
            return formatters.TryGetValue(name.NameOnly, out f) ? f : null;
        }

        /// <summary>
        /// The friendly name of the key; objects of a sub-device start with "(subN) ".
        /// </summary>
        public string FriendlyName(string key)
        {
            ObjectName name = new ObjectName(key);
            ConfigObjectFormatter f = formatter(name);
            string text;
            if (f == null)
                text = name.WithIndex;
            else if (f.Name.Contains("{0}"))
                text = string.Format(f.Name, name.ArrayIndex);
            else
                text = name.ArrayIndex > 0 ? f.Name + " " + name.ArrayIndex : f.Name;
            return name.SubDeviceIndex > 0 ? string.Format("({0}) {1}", ObjectName.subDeviceID(name.SubDeviceIndex), text) : text;
        }

        /// <summary>
        /// The value as text, through the object's value texts; "" for no value.
        /// </summary>
        public string ValueText(string key, KavElement value, KavSet config)
        {
            if (value == null || !value.IsSet()) return "";
            string v = value.String;
            ConfigObjectFormatter f = formatter(new ObjectName(key));
            string text;
            if (f == null) return v;
            if (f.Values.TryGetValue(v, out text)) return text;
            if (f.Values.TryGetValue("*", out text))
            {
                KavElement g;
                if (text == "@group")
                    return config != null && config.TryGetValue(FriendlyPrefix + "group." + (value.Int32 + 1), out g) ? g.String : v;
                return string.Format(text, v);
            }
            return v;
        }

        ulong order(string key)
        {
            ObjectName name = new ObjectName(key);
            ConfigObjectFormatter f = formatter(name);
            // Objects without a line go after all others; then sub-device, position, index.
            ulong group = f == null ? 0xFFFF : f.OrderGroup;
            ulong hint = f == null ? 0 : f.OrderHint;
            return group << 48 | (ulong)name.SubDeviceIndex << 40 | hint << 20 | (ulong)name.ArrayIndex;
        }

        string heading(ulong order)
        {
            uint group = (uint)(order >> 48);
            ConfigObjectFormatter f = formatters.Values.FirstOrDefault(x => x.OrderGroup == group);
            return f == null ? ResHelpers.R.S("config_translator.heading.other", "Other") : f.Heading;
        }

        /// <summary>
        /// Adds friendly.group.N, the name of each group of baseConfig, to target, so that a
        /// group number can be shown by the name its group had.
        /// </summary>
        public static void add_friendly_objects(KavSet baseConfig, KavSet target)
        {
            foreach (var kv in baseConfig.Where(x => x.Key.StartsWith("group.name.")).ToList())
            {
                target.Set(FriendlyPrefix + kv.Key.Replace("name.", ""), kv.Value.String);
            }
        }

        public static void remove_friendly_objects(KavSet config)
        {
            foreach (string key in config.Keys.Where(x => x.StartsWith(FriendlyPrefix)))
            {
                config.Remove(key);
            }
        }

        static bool isBitKey(ObjectName name)
        {
            string last = name.NameOnly.Substring(name.NameOnly.LastIndexOf('.') + 1);
            return last.StartsWith("bit_") || last.StartsWith("msk_");
        }

        /// <summary>
        /// Describes each value of changes against baseConfig, and returns in merged baseConfig
        /// with the changes applied. A new value is OK; a value to write (a writable element) to
        /// an object the base holds without write access is an ERROR (it can't be changed),
        /// while read-only values, such as the records of a log, are taken as they are; an
        /// unchanged value is listed, as LOG, only with all.
        /// With derefBitsets a bit-mask value is described by its bits, otherwise by its whole
        /// value. Friendly objects are not described; actions (showActions) are not told apart
        /// from other values.
        /// </summary>
        public List<ChangeDescription> interperet_changes(KavSet baseConfig, KavSet changes, out KavSet merged, bool all, bool derefBitsets, bool showActions)
        {
            var ret = new List<ChangeDescription>();
            merged = new KavSet();
            merged.Set(baseConfig, false);
            List<string> keys = changes.Keys.Where(x => !x.StartsWith(FriendlyPrefix)).ToList();
            foreach (string key in keys)
            {
                KavElement now = changes[key];
                if (!now.IsSet()) continue;
                merged.Set(key, now);
                ObjectName name = new ObjectName(key);
                bool bits = isBitKey(name);
                if (derefBitsets)
                {
                    string parent = key.Substring(0, key.Length - name.WithIndex.Length) + name.NameOnly;
                    if (!bits && keys.Any(x => x != key && x.StartsWith(parent + ".") && isBitKey(new ObjectName(x)) && new ObjectName(x).ArrayIndex == name.ArrayIndex))
                        continue;
                }
                else if (bits)
                {
                    continue;
                }

                KavElement was;
                bool known = baseConfig.TryGetValue(key, out was);
                string oldText = known ? ValueText(key, was, baseConfig) : "";
                string newText = ValueText(key, now, baseConfig);
                ChangeState state = ChangeState.OK;
                if (known && was.IsSet() && was.String == now.String)
                {
                    if (!all) continue;
                    state = ChangeState.LOG;
                }
                else if (known && was.Access != KavElement.AccessType.ReadWrite && now.Access == KavElement.AccessType.ReadWrite)
                {
                    state = ChangeState.ERROR;
                }
                ret.Add(new ChangeDescription(key, FriendlyName(key), newText, oldText, state) { order = order(key) });
            }
            return ret;
        }

        /// <summary>
        /// Puts the descriptions in display order and, with headings, a HEADING before each group.
        /// </summary>
        public void groupChanges(List<ChangeDescription> descriptions, bool headings)
        {
            var sorted = descriptions.Where(x => x.state != ChangeState.HEADING).OrderBy(x => x.order).ThenBy(x => x.key, StringComparer.Ordinal).ToList();
            descriptions.Clear();
            ulong group = ulong.MaxValue;
            foreach (ChangeDescription d in sorted)
            {
                if (headings && d.order >> 48 != group)
                {
                    group = d.order >> 48;
                    descriptions.Add(new ChangeDescription("", heading(d.order), "", "", ChangeState.HEADING) { order = d.order });
                }
                descriptions.Add(d);
            }
        }

        /// <summary>
        /// The key as a printed item; Name is null for friendly objects, which are not printed.
        /// </summary>
        public PrintItem print(KavSet config, string key)
        {
            KavElement value;
            config.TryGetValue(key, out value);
            ObjectName name = new ObjectName(key);
            PrintItem item = new PrintItem(key.StartsWith(FriendlyPrefix) ? null : FriendlyName(key), ValueText(key, value, config));
            item.GroupHeader = false;
            item.Formatter = formatter(name);
            item.Processed = new[] { key };
            item.SubDevice = name.SubDeviceIndex;
            item.Uninitialised = value == null || !value.IsSet();
            item.Valid = value != null && value.IsValid;
            return item;
        }

        /// <summary>
        /// The printed items of the keys not yet in processed (which they are added to), in
        /// display order, leaving out the objects that are not printed.
        /// </summary>
        public List<PrintItem> printSettings(IEnumerable<string> keys, KavSet config, SortedSet<string> processed)
        {
            var ret = new List<PrintItem>();
            foreach (string key in keys.ToList().OrderBy(order).ThenBy(x => x, StringComparer.Ordinal))
            {
                if (processed != null && !processed.Add(key)) continue;
                PrintItem item = print(config, key);
                if (item.Name != null && (item.Formatter == null || !item.Formatter.DontPrint))
                {
                    ret.Add(item);
                }
            }
            return ret;
        }

        /// <summary>
        /// Puts a heading item before each group of the items.
        /// </summary>
        public void groupPrintSettings(List<PrintItem> items)
        {
            var sorted = items.Where(x => !x.GroupHeader).OrderBy(x => order(x.Processed[0])).ToList();
            items.Clear();
            ulong group = ulong.MaxValue;
            foreach (PrintItem item in sorted)
            {
                ulong o = order(item.Processed[0]);
                if (o >> 48 != group)
                {
                    group = o >> 48;
                    items.Add(new PrintItem(heading(o), ""));
                }
                items.Add(item);
            }
        }
    }
}
