/*
 * Builds ObjectMetadata from a tab-separated table and checks that Program.LoadOfflineConfig gives
 * the same keys, values, access, tags and constraints whether it reads CSV or XML. The metadata is
 * installed in Program.MyMetadata before either file is loaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Comms;
using KAV;
using Xunit;

namespace ValvaVia.Tests
{
    public class KavConfigTests
    {
        static MemoryStream Text(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        static ObjectMetadata Metadata()
        {
            var metadata = new ObjectMetadata();
            // Columns are name, id, base type, access, count and constraint; the bits: constraint
            // names bit 0 holdover and bits 4-6 quality.
            metadata.ParseInfo(Text("# name\tid\tbase\taccess\tcount\tconstraint\n" +
                "system.model\t0x0010\tString\tro\t0\n" +
                "ipv4.address\t0x0020\tIPAddress\trw\t0\n" +
                "alarms.relay_mask\t0x0030\tUnsigned\trw\t2\tbits:bit_holdover=0,msk_quality=4-6\n"));
            return metadata;
        }

        [Fact]
        public void LoadOfflineConfigReadsCsvAndXmlIntoTheSameValuesWithConstraints()
        {
            // Program.MyMetadata is static, so this replaces whatever any other test put there.
            Program.MyMetadata = Metadata();
            // The quoted CSV value keeps its comma and so equals the XML text.
            KavSet csv = Program.LoadOfflineConfig(Text("# model\nsystem.model,\"NTS, test\"\nipv4.address,10.1.2.3\nalarms.relay_mask.2,81\n"));
            KavSet xml = Program.LoadOfflineConfig(Text("<?xml version=\"1.0\"?>\n<config>\n" +
                "<setting name=\"system.model\">NTS, test</setting>\n<setting name=\"ipv4.address\">10.1.2.3</setting>\n" +
                "<setting name=\"alarms.relay_mask.2\">81</setting>\n</config>\n"));

            Assert.Equal(csv.Keys.OrderBy(x => x), xml.Keys.OrderBy(x => x));
            foreach (var kv in csv)
            {
                Assert.Equal(kv.Value.String, xml[kv.Key].String);
                Assert.Equal(kv.Value.Access, xml[kv.Key].Access);
                Assert.Equal(kv.Value.Tag, xml[kv.Key].Tag);
            }
            // The ro access reads back as ReadOnly, and index 2 of the object with id 0x0030
            // carries tag 0x31.
            Assert.Equal(KavElement.AccessType.ReadOnly, xml["system.model"].Access);
            Assert.Equal(0x31u, xml["alarms.relay_mask.2"].Tag);
            Assert.IsType<KavBitMaskConstraints>(xml["alarms.relay_mask.2"].Constraints);
            // 81 = 0b1010001: bit 0 set, bits 4-6 hold 5.
            Assert.True(xml["alarms.relay_mask.bit_holdover.2"].Bool);
            Assert.Equal(5u, xml["alarms.relay_mask.msk_quality.2"].UInt32);
            Assert.Equal("10.1.2.3", xml["ipv4.address"].IPv4.ToString());
        }
    }
}
