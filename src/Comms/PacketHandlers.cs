using System;
using System.IO;
using System.Text;

namespace Comms.PacketHandlers
{
    /// <summary>
    /// Message types of the clock protocol. A reply carries type | Reply, echoes the sequence
    /// number, and its body starts with a u16 Result.
    /// </summary>
    internal enum MessageType : ushort
    {
        INFO = 0x01,        // u32 mask -> u8 protocol, u8 passCount, u8 flags, str mac, model, productCode, serial, name, version
        METADATA = 0x02,    // -> lbin objects_list text of the device's objects
        LOGIN = 0x03,       // str user -> u8 authMethod, bin engineId, bin nonce (OK at once when insecure)
        PROOF = 0x04,       // bin HMAC(Kauth, nonce), bin HMAC(Kpriv, nonce) -> OK, AUTH_FAILURE or PASSWORD_CHANGE
        GET = 0x05,         // u16 n x str name -> u16 n x element (n = 0 is a probe)
        GETALL = 0x06,      // -> u16 n x element
        SET = 0x07,         // u16 n x (str name, value) -> on failure u16 index of the refused entry
        READFILE = 0x08,    // str file, u32 offset, u16 max -> u32 total, bin chunk
        WRITEFILE = 0x09,   // str file, u32 offset, u32 total, bin chunk
        BYE = 0x0A,
        Reply = 0x8000,
    }

    internal static class InfoFlags
    {
        public const byte Insecure = 0x01;
        public const byte Supervisor = 0x02;
    }

    /// <summary>
    /// One message: u16 type | u32 seq | body, big-endian. On a stream each message is preceded
    /// by its u32 length; a datagram holds exactly one message.
    /// </summary>
    internal class Packet
    {
        public ushort Type;
        public uint Seq;
        public BEWriter W;
        public BEReader R;
        MemoryStream body;

        public Packet(ushort type, uint seq)
        {
            Type = type;
            Seq = seq;
            body = new MemoryStream();
            W = new BEWriter(body);
        }

        public static Packet Parse(byte[] data)
        {
            MemoryStream ms = new MemoryStream(data);
            BEReader r = new BEReader(ms);
            Packet p = new Packet(r.read_uint16(), r.read_uint32());
            p.body = ms;
            p.R = r;
            return p;
        }

        /// <summary>A reply to this message, its body starting with the result.</summary>
        public Packet Reply(Result result)
        {
            Packet p = new Packet((ushort)(Type | (ushort)MessageType.Reply), Seq);
            p.W.write_uint16((ushort)result);
            return p;
        }

        public byte[] ToArray()
        {
            MemoryStream ms = new MemoryStream();
            BEWriter w = new BEWriter(ms);
            w.write_uint16(Type);
            w.write_uint32(Seq);
            body.WriteTo(ms);
            return ms.ToArray();
        }

        public void Send(Stream s)
        {
            byte[] data = ToArray();
            MemoryStream ms = new MemoryStream();
            new BEWriter(ms).write_uint32((uint)data.Length);
            ms.Write(data, 0, data.Length);
            s.Write(ms.ToArray(), 0, (int)ms.Length);
        }

        /// <summary>Reads one length-prefixed message; null when the stream has ended.</summary>
        public static Packet Receive(Stream s)
        {
            byte[] len = ReadExactly(s, 4);
            if (len == null)
            {
                return null;
            }
            int n = (int)new BEReader(new MemoryStream(len)).read_uint32();
            if (n < 6 || n > 0x100000)
            {
                return null;
            }
            byte[] data = ReadExactly(s, n);
            return data == null ? null : Parse(data);
        }

        static byte[] ReadExactly(Stream s, int n)
        {
            byte[] buf = new byte[n];
            int got = 0;
            while (got < n)
            {
                int r = s.Read(buf, got, n - got);
                if (r <= 0)
                {
                    return null;
                }
                got += r;
            }
            return buf;
        }

        public void write_str(string s)
        {
            write_bin(Encoding.UTF8.GetBytes(s ?? ""));
        }

        public string read_str()
        {
            return Encoding.UTF8.GetString(read_bin());
        }

        public void write_bin(byte[] b)
        {
            b = b ?? new byte[0];
            W.write_uint16((ushort)b.Length);
            W.write_bytes(b, b.Length);
        }

        public byte[] read_bin()
        {
            return R.read_bytes(R.read_uint16());
        }

        /// <summary>Binary with a u32 length, for data over 64 KiB.</summary>
        public void write_lbin(byte[] b)
        {
            W.write_uint32((uint)b.Length);
            W.write_bytes(b, b.Length);
        }

        public byte[] read_lbin()
        {
            return R.read_bytes((int)R.read_uint32());
        }
    }
}
