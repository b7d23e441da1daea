/*
 * Scramble and DeScramble transform a byte array one byte at a time, using a 16-bit value that
 * GetAndXor derives from the key table and a running position. Both increment the position before
 * each byte, so DeScramble restores the data only when given the same starting index as Scramble.
 */
namespace Comms
{
    using System;
    using System.Collections.Generic;

    public class Scrambler
    {
        ushort[] key =
        {
            0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000
        };

        /// <summary>
        /// The GetAndXor method
        /// </summary>
        /// <param name="index">
        /// The index .
        /// </param>
        private ushort GetAndXor(Int32 index)
        {
            // The cast keeps the low 16 bits of index, and the result runs from 0 to 63, choosing
            // one byte of the table: even picks the high byte, odd the low. Example: index 100
            // gives 3, so the low byte of key[1].
            ushort index42 = (ushort)(((ushort)index / 32) % 64);
            ushort tempKey1 = key[index42 / 2];
            if ((index42 % 2) == 0)
                tempKey1 = (ushort)(tempKey1 >> 8);
            else
                tempKey1 = (ushort)(tempKey1 & 0x00FF);
            ushort tempKey2 = key[(index + tempKey1) % 32];
            // The next two lookups use successive base-32 digits of index.
            index = Convert.ToInt32(index / 32);
            ushort tempKey3 = (ushort)(tempKey2 + key[index % 32] * 2);
            index = Convert.ToInt32(index / 32);
            ushort tempKey4 = (ushort)(tempKey3 + key[index % 32] / 2);
            return tempKey4;
        }

        public byte[] Scramble(byte[] data, Int32 index)
        {
            List<byte> newData = new List<byte>(); ;
            for (int x=0; x<data.Length; x++)
            {
                index++;
                UInt16 key = GetAndXor(index);
                // XOR with the high byte, then add the low byte, wrapping to 8 bits.
                byte actual = (byte)((data[x] ^ (key >> 8)) + (key & 0x00FF));
                newData.Add(actual);
            }
            return newData.ToArray();
        }

        public byte[] DeScramble(byte[] data, Int32 index)
        {
            List<byte> newData = new List<byte>(); ;
            for (int x = 0; x < data.Length; x++)
            {
                index++;
                ushort key = GetAndXor (index);
                // Reverses the step in Scramble: subtract the low byte, then XOR the high byte.
                byte actual = (byte)((data[x] - (key & 0x00FF)) ^ (key >> 8));
                newData.Add(actual);
            }
            return newData.ToArray();
        }
    }
}
