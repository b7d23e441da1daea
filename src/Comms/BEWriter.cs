/*
 * Encodes values into a stream most significant byte first, and writes text and byte arrays as
 * fixed-width fields padded with zeros or spaces, the counterpart to BEReader's readers. Each
 * method writes exactly its field width with single WriteByte calls, so field offsets stay
 * predictable. seek and skip only act on seekable streams.
 */
using System;
using System.Text;
using System.IO;

namespace Comms
{
    public class BEWriter
    {
        Stream output;

        public BEWriter(Stream _output)
        {
            output = _output;
        }

        /// <summary>
        /// Shifts each byte down into the low eight bits and masks it: 0x12345678 writes 12 34 56
        /// 78.
        /// </summary>
        public void write_uint32(uint dta)
        {
            output.WriteByte((byte)((dta >> 24) & 0xFF));
            output.WriteByte((byte)((dta >> 16) & 0xFF));
            output.WriteByte((byte)((dta >> 8) & 0xFF));
            output.WriteByte((byte)(dta & 0xFF));
        }

        /// <summary>
        /// Right-shifting a negative value carries the sign, but the mask keeps only eight bits, so
        /// -2 writes FF FF FF FE.
        /// </summary>
        public void write_int32(Int32 dta)
        {
            output.WriteByte((byte)((dta >> 24) & 0xFF));
            output.WriteByte((byte)((dta >> 16) & 0xFF));
            output.WriteByte((byte)((dta >> 8) & 0xFF));
            output.WriteByte((byte)(dta & 0xFF));

        }
        public void write_int64(Int64 dta)
        {
            output.WriteByte((byte)((dta >> 56) & 0xFF));
            output.WriteByte((byte)((dta >> 48) & 0xFF));
            output.WriteByte((byte)((dta >> 40) & 0xFF));
            output.WriteByte((byte)((dta >> 32) & 0xFF));
            output.WriteByte((byte)((dta >> 24) & 0xFF));
            output.WriteByte((byte)((dta >> 16) & 0xFF));
            output.WriteByte((byte)((dta >> 8) & 0xFF));
            output.WriteByte((byte)(dta & 0xFF));
        }

        public void write_uint64(UInt64 dta)
        {
            output.WriteByte((byte)((dta >> 56) & 0xFF));
            output.WriteByte((byte)((dta >> 48) & 0xFF));
            output.WriteByte((byte)((dta >> 40) & 0xFF));
            output.WriteByte((byte)((dta >> 32) & 0xFF));
            output.WriteByte((byte)((dta >> 24) & 0xFF));
            output.WriteByte((byte)((dta >> 16) & 0xFF));
            output.WriteByte((byte)((dta >> 8) & 0xFF));
            output.WriteByte((byte)(dta & 0xFF));
        }

        public void write_uint16(UInt16 dta)
        {
            output.WriteByte((byte)((dta >> 8) & 0xFF));
            output.WriteByte((byte)(dta & 0xFF));
        }
        public void write_int16(Int16 dta)
        {
            output.WriteByte((byte)((dta >> 8) & 0xFF));
            output.WriteByte((byte)(dta & 0xFF));
        }

        /// <summary>
        /// Only the low three bytes are written and anything above bit 23 is dropped, so 0x01123456
        /// writes 12 34 56.
        /// </summary>
        public void write_uint24(uint dta)
        {
           
           
            output.WriteByte((byte)((dta >> 16) & 0xFF));
            output.WriteByte((byte)((dta >> 8) & 0xFF));
            output.WriteByte((byte)(dta & 0xFF));

        }

        public void write_byte(byte dta)
        {
            output.WriteByte(dta);
        }

        public void write_sbyte(SByte dta)
        {
            output.WriteByte((byte)dta);
        }

        /// <summary>
        /// Writes exactly max bytes: the UTF-8 bytes are cut off at max, or followed by zeros up to
        /// max. "ab" with max 4 writes 61 62 00 00.
        /// </summary>
        public void write_zstring(string dta, int max)
        {
            byte[] raw = Encoding.UTF8.GetBytes(dta);

            for (int i = 0; i < max; i++)
            {
                if (i < raw.Length)
                {
                    output.WriteByte(raw[i]);

                }
                else
                {
                    output.WriteByte(0x00);
                }
            }
        }

        /// <summary>
        /// Pads with 0x20 instead of zeros; BEReader.read_sstring stops at the first such space.
        /// </summary>
        public void write_sstring(string dta, int max)
        {
            byte[] raw = Encoding.UTF8.GetBytes(dta);
            for (int i = 0; i < max; i++)
            {
                if (i < raw.Length)
                {
                    output.WriteByte(raw[i]);

                }
                else
                {
                    output.WriteByte(0x20);
                }
            }
        }

        /// <summary>
        /// Applies the same fixed-width rule as write_zstring to raw bytes: longer input is
        /// truncated and shorter input is zero-filled.
        /// </summary>
        public void write_bytes(byte[] raw, int max)
        {
            for (int i = 0; i < max; i++)
            {
                if (i < raw.Length)
                {
                    output.WriteByte(raw[i]);

                }
                else
                {
                    output.WriteByte(0x00);
                }
            }
        }

        public void seek(int pos)
        {
            if (output.CanSeek)
            {
                output.Seek((Int64)pos, SeekOrigin.Begin);
            }
        }
        public void skip(int amount)
        {
            if (output.CanSeek)
            {
                output.Seek(amount, SeekOrigin.Current);
            }

        }

        /// <summary>
        /// Exposes the underlying stream's position, which each write advances by its field width.
        /// </summary>
        public Int64 Position { get { return output.Position; } }

        /// <summary>
        /// A zero or negative amount writes nothing.
        /// </summary>
        public void fill(int amount, byte value)
        {
            for (int i = 0; i < amount; i++)
            {
                output.WriteByte(value);
            }
        }
    }

}
