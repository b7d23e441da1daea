/*
 * Checks CRC32 on the ASCII digits "123456789" against the standard CRC-32 check value, then shows
 * HashTest accepting those bytes followed by their four hash bytes and rejecting them once one bit
 * is flipped.
 */
using System.Linq;
using System.Text;
using Solrenor.Privacy;
using Xunit;

namespace ValvaVia.Tests
{
    public class CRC32Tests
    {
        [Fact]
        public void CheckValueAndHashTest()
        {
            byte[] data = Encoding.ASCII.GetBytes("123456789");
            using (var crc = new CRC32())
            {
                byte[] hash = crc.ComputeHash(data);
                Assert.Equal(new byte[] { 0xCB, 0xF4, 0x39, 0x26 }, hash);
                byte[] signed = data.Concat(hash).ToArray();
                Assert.True(crc.HashTest(signed));
                signed[0] ^= 1;
                Assert.False(crc.HashTest(signed));
            }
        }
    }
}
