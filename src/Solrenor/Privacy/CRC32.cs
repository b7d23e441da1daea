using System.Security.Cryptography;

namespace Solrenor.Privacy
{
    /// <summary>
    /// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320) as a HashAlgorithm. The hash is the
    /// 4-byte CRC, most significant byte first.
    /// </summary>
    public class CRC32 : HashAlgorithm
    {
        private static readonly uint[] table = MakeTable();
        private uint crc;

        public CRC32()
        {
            HashSizeValue = 32;
            Initialize();
        }

        private static uint[] MakeTable()
        {
            uint[] t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                t[n] = c;
            }
            return t;
        }

        public override void Initialize()
        {
            crc = 0xFFFFFFFF;
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            for (int i = ibStart; i < ibStart + cbSize; i++)
            {
                crc = table[(crc ^ array[i]) & 0xFF] ^ (crc >> 8);
            }
        }

        protected override byte[] HashFinal()
        {
            uint v = crc ^ 0xFFFFFFFF;
            return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        }

        /// <summary>
        /// True when the last 4 bytes of data are the CRC of the bytes before them.
        /// </summary>
        public bool HashTest(byte[] data)
        {
            if (data == null || data.Length < 4) return false;
            byte[] h = ComputeHash(data, 0, data.Length - 4);
            for (int i = 0; i < 4; i++)
            {
                if (h[i] != data[data.Length - 4 + i]) return false;
            }
            return true;
        }
    }
}
