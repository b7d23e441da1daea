/*
 * Decodes big-endian integers, a byte-reversed float, fixed-width text and byte fields from a
 * stream, one ReadByte call per byte, with every method advancing the shared stream position. The
 * fixed-width string and byte readers consume exactly max bytes even after the text stops, so the
 * next read starts at the following field. Positioning calls only move seekable streams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Comms
{
   internal class BEReader
    {

        private Stream input;
        
        public BEReader(Stream _input)
            {
            input = _input;
        }

        /// <summary>
        /// Shifts each byte in from the right, most significant first: bytes 12 34 56 78 give
        /// 0x12345678. ReadByte returns -1 at end of stream, which the byte cast turns into 0xFF.
        /// </summary>
        public uint read_uint32()
        {
            uint res = 0;

            for (int i = 0; i < 4; i++)
            {
                res <<= 8;
                res |= (byte)input.ReadByte();

            }

            return res;
        }

        public ushort read_uint16()
        {
            ushort res = 0;

            for (int i = 0; i < 2; i++)
            {
                res <<= 8;
                res |= (byte)input.ReadByte();
            }

            return res;
        }
        public byte read_byte()
        {
            return (byte)input.ReadByte();
        }

        /// <summary>
        /// Keeps characters only up to the first byte below 32 or at or above 128; the later bytes
        /// are still read and discarded.
        /// </summary>
        public string read_string(int max)
        {
            bool printable = true;
            byte raw;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(max);
            for (int i = 0; i < max; i++)
            {
                raw = (byte)input.ReadByte();
                if (raw <= 31 || raw >= 128) printable = false;
                if (printable) sb.Append((char)raw);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Same as read_string except that a space also ends the text, which matches the space
        /// padding that BEWriter.write_sstring writes.
        /// </summary>
        public string read_sstring(int max)
        {
            bool printable = true;
            byte raw;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(max);
            for (int i = 0; i < max; i++)
            {
                raw = (byte)input.ReadByte();
                if (raw <= 32 || raw >= 128) printable = false;
                if (printable) sb.Append((char)raw);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the bytes before the first zero, still consuming all max bytes.
        /// </summary>
        public byte[] read_zbytes(int max)
        {
            List<byte> decoded = new List<byte>();

            bool printable = true;
            byte raw;

            for (int i = 0; i < max; i++)
            {
                raw = (byte)input.ReadByte();
                if (raw == 0) printable = false;
                if (printable) decoded.Add(raw);
            }
            return decoded.ToArray();
        }

        /// <summary>
        /// Stores the stream's four bytes in reverse, giving BitConverter the low-byte-first order
        /// it reads on a little-endian machine.
        /// </summary>
        public float read_float32()
        {
            byte[] data = new byte[4];
            for (int i = 3; i >= 0; i--)
            {
                data[i] = (byte)input.ReadByte();
            }

            return BitConverter.ToSingle(data, 0);
        }

        /// <summary>
        /// Assembles the value unsigned and then reinterprets the bits: FF FE becomes 0xFFFE, then
        /// -2.
        /// </summary>
        public Int16 read_int16()
        {
            UInt16 res = 0;

            for (int i = 0; i < 2; i++)
            {
                res <<= 8;
                res |= (byte)input.ReadByte();
            }

            return (Int16)res;
        }
        public Int32 read_int32()
        {
            uint res = 0;

            for (int i = 0; i < 4; i++)
            {
                res <<= 8;
                res |= (byte)input.ReadByte();
            }

            return (Int32)res;
        }

        public uint read_uint24()
        {
            uint res = 0;

            for (int i = 0; i < 3; i++)
            {
                res <<= 8;
                res |= (byte)input.ReadByte();
            }

            return res;
        }

        public byte[] read_bytes(int max)
        {
            byte[] raw = new byte[max];
            // Reads until max bytes arrive. Only end of stream stops it early, leaving trailing zeros.
            int got = 0;
            while (got < max)
            {
                int n = input.Read(raw, got, max - got);
                if (n <= 0) break;
                got += n;
            }
            return raw;

        }

        /// <summary>
        /// Moves relative to the current position; a stream that cannot seek stays where it is, so
        /// later reads do not skip.
        /// </summary>
        public void skip(int amount)
        {
            if (input.CanSeek)
            {
                input.Seek(amount, System.IO.SeekOrigin.Current);
            }
        }

        public void seek(int amount)
        {
            if (input.CanSeek)
            {
                input.Seek(amount, System.IO.SeekOrigin.Begin);
            }
        }
    }
}
