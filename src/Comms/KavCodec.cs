/*
 * Converts KAV elements to and from packet bytes. write_element and read_element frame an element
 * with its name, tag and access, and hand the value to write_value and read_value. Those two must
 * stay mirror images: a base byte, then a payload that write_value builds in its own big-endian
 * stream. read_element stores the decoded value in a KavSet under the element's name.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Comms;
using Comms.PacketHandlers;
using KAV;

namespace KComms
{
    /// <summary>
    /// KAV values on the wire. value = u8 base | bin payload; element = str name | u16 tag |
    /// u8 access | value. Payloads are big-endian: Boolean 1 byte, Integer/Unsigned 4 bytes,
    /// 64-bit 8 bytes, IPAddress 4 bytes, String and OID UTF-8 text, Binary raw; empty when the
    /// element holds no value (an empty payload of a String is the empty text).
    /// </summary>
    internal static class KavCodec
    {
        public static void write_value(Packet p, KavElement e)
        {
            // A null element goes out as base Null with an empty payload. An unset element keeps
            // its base but also sends an empty payload.
            KavElement.Base b = e == null ? KavElement.Base.Null : e.BaseType;
            MemoryStream ms = new MemoryStream();
            BEWriter w = new BEWriter(ms);
            if (e != null && e.IsSet())
            {
                switch (b)
                {
                    case KavElement.Base.Boolean:
                        w.write_byte((byte)(e.Bool ? 1 : 0));
                        break;
                    case KavElement.Base.Integer:
                        w.write_int32(e.Int32);
                        break;
                    case KavElement.Base.Unsigned:
                        w.write_uint32(e.UInt32);
                        break;
                    // Both 64-bit bases are written from the Int64 view, so an Unsigned64 value
                    // travels as the same eight bytes.
                    case KavElement.Base.Integer64:
                    case KavElement.Base.Unsigned64:
                        w.write_int64(e.Int64);
                        break;
                    case KavElement.Base.IPAddress:
                        w.write_bytes(e.IPv4.GetAddressBytes(), 4);
                        break;
                    case KavElement.Base.OID:
                        w.write_bytes(Encoding.UTF8.GetBytes(e.OID), Encoding.UTF8.GetByteCount(e.OID));
                        break;
                    case KavElement.Base.Binary:
                        w.write_bytes(e.ByteArray, e.ByteArray.Length);
                        break;
                    case KavElement.Base.String:
                        byte[] s = Encoding.UTF8.GetBytes(e.String);
                        w.write_bytes(s, s.Length);
                        break;
                }
            }
            // The payload is completed in its own stream first, so it can be handed to write_bin
            // as one array after the base byte.
            p.W.write_byte((byte)b);
            p.write_bin(ms.ToArray());
        }

        public static KavElement read_value(Packet p)
        {
            KavElement.Base b = (KavElement.Base)p.R.read_byte();
            byte[] data = p.read_bin();
            BEReader r = new BEReader(new MemoryStream(data));
            // Starting a String at "" means an unset String and an empty one produce the same
            // bytes, and both read back as "". Every other base with an empty payload, and any
            // base the switch does not list, yields a null value.
            object v = b == KavElement.Base.String ? "" : null;
            if (data.Length > 0)
            {
                switch (b)
                {
                    case KavElement.Base.Boolean:
                        v = data[0] != 0;
                        break;
                    case KavElement.Base.Integer:
                        v = r.read_int32();
                        break;
                    case KavElement.Base.Unsigned:
                        v = r.read_uint32();
                        break;
                    case KavElement.Base.Integer64:
                        // The payload is read as two big-endian halves, high half first: 00 00 00
                        // 01 00 00 00 02 gives 0x0000000100000002 = 4294967298. The cast to long
                        // keeps the bit pattern, so eight FF bytes read as -1.
                        v = (long)(((ulong)r.read_uint32() << 32) | r.read_uint32());
                        break;
                    case KavElement.Base.Unsigned64:
                        v = ((ulong)r.read_uint32() << 32) | r.read_uint32();
                        break;
                    case KavElement.Base.IPAddress:
                        // The payload length decides the address family; four bytes give an IPv4
                        // address.
                        v = new IPAddress(data);
                        break;
                    case KavElement.Base.Binary:
                        v = data;
                        break;
                    case KavElement.Base.String:
                    case KavElement.Base.OID:
                        v = Encoding.UTF8.GetString(data);
                        break;
                }
            }
            KavElement e = new KavElement(null, v);
            // Only OID values get the extra set_payload call with their base; otherwise String and
            // OID decode alike.
            if (b == KavElement.Base.OID && v != null)
            {
                e.set_payload(b, (string)v);
            }
            // Assigned last, so the element carries the base read from the wire even when its
            // value is null.
            e.BaseType = b;
            return e;
        }

        public static void write_element(Packet p, string name, KavElement e)
        {
            p.write_str(name);
            // Only the low 16 bits of Tag are written, matching the u16 that read_element reads.
            p.W.write_uint16((ushort)e.Tag);
            p.W.write_byte((byte)e.Access);
            write_value(p, e);
        }

        /// <summary>Reads one element into the set, with its access and tag.</summary>
        public static void read_element(Packet p, KavSet into)
        {
            string name = p.read_str();
            uint tag = p.R.read_uint16();
            KavElement.AccessType access = (KavElement.AccessType)p.R.read_byte();
            into.Set(name, read_value(p));
            // Called after Set, so the access and tag apply to the element just stored under that
            // name.
            into.SetAccess(name, access, tag);
        }
    }
}
