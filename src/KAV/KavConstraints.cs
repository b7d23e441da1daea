using System;
using System.Collections.Generic;
using Comms;

namespace KAV
{
    /// <summary>
    /// What the metadata says about the values an object may take. The base class constrains
    /// nothing; KavBitMaskConstraints describes the fields of a bit-mask object.
    /// </summary>
    public class KavConstraints
    {
    }

    /// <summary>
    /// The fields of a bit-mask object: one-bit fields named bit_x and wider fields named msk_x.
    /// </summary>
    public class KavBitMaskConstraints : KavConstraints
    {
        /// <summary>
        /// Field name, lowest bit, width in bits.
        /// </summary>
        private readonly List<Tuple<string, int, int>> fields = new List<Tuple<string, int, int>>();

        /// <summary>
        /// Reads the field list of objects_list, e.g. "bit_healthy=3,msk_quality_mask=4-6".
        /// </summary>
        public KavBitMaskConstraints(string fieldList)
        {
            foreach (string field in fieldList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] nameBits = field.Split('=');
                string[] range = nameBits[1].Split('-');
                int low = int.Parse(range[0].Trim());
                int high = range.Length > 1 ? int.Parse(range[1].Trim()) : low;
                fields.Add(new Tuple<string, int, int>(nameBits[0].Trim(), low, high - low + 1));
            }
        }

        /// <summary>
        /// Writes the fields of value into set as name.bit_x (Boolean) and name.msk_x (Unsigned,
        /// shifted down), keeping name's sub-device and array index, with value's access and tag.
        /// </summary>
        public void update_sub_values(KavSet set, string name, KavElement value)
        {
            if (!value.IsSet())
            {
                return;
            }
            ObjectName parent = new ObjectName(name);
            uint v = value.UInt32;
            foreach (var field in fields)
            {
                string key = parent.AltName(parent.NameOnly + "." + field.Item1).Full;
                uint fieldValue = (v >> field.Item2) & (uint)((1UL << field.Item3) - 1);
                if (field.Item1.StartsWith("bit_"))
                {
                    set.Set(key, fieldValue != 0);
                }
                else
                {
                    set.Set(key, fieldValue);
                }
                set.SetAccess(key, value.Access, value.Tag);
            }
        }

        /// <summary>
        /// The reverse of update_sub_values: sets name's value in set from the name.bit_x and
        /// name.msk_x fields that changes holds.
        /// </summary>
        public void update_value(KavSet set, string name, KavSet changes)
        {
            ObjectName parent = new ObjectName(name);
            uint v = set[name].UInt32;
            foreach (var field in fields)
            {
                KavElement fieldValue;
                if (changes.TryGetValue(parent.AltName(parent.NameOnly + "." + field.Item1).Full, out fieldValue))
                {
                    uint mask = (uint)((1UL << field.Item3) - 1) << field.Item2;
                    v = (v & ~mask) | ((fieldValue.UInt32 << field.Item2) & mask);
                }
            }
            set.Set(name, v);
        }
    }

    /// <summary>
    /// Tags for objects the tool makes up (not device objects, whose tags are below 0x10000).
    /// </summary>
    public static class FakeObjects
    {
        public static uint UI(int index)
        {
            return 0x40000000u + (uint)index;
        }

        public static uint BulkConfig(int index)
        {
            return 0x80000u + (uint)index;
        }
    }
}
