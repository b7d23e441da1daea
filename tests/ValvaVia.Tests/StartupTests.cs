/*
 * Replays the program's startup against the shipped resources. Metadata is parsed from the
 * objects_list string, and help and the offline model list are loaded through Program's private
 * static loaders, called by reflection. The first listed model is then opened with
 * Program.LoadOfflineConfig and read through the KavSet indexer.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Comms;
using Xunit;

namespace ValvaVia.Tests
{
    public class StartupTests
    {
        [Fact]
        public void StartUpReadsTheShippedMetadataHelpAndBuiltInModels()
        {
            // What Program.Main does before a window opens.
            ResHelpers.R.r = new ResHelpers.ResHelper("[find]ValvaVia.Properties.Resources");
            Program.MyMetadata = new ObjectMetadata();
            Program.MyMetadata.ParseInfo(new MemoryStream(Encoding.UTF8.GetBytes(ResHelpers.R.S("objects_list"))));
            // Cleared so the poll below can tell when loadOfflineConfigs has filled the list.
            Program.MyOfflineConfigs = null;
            typeof(Program).GetMethod("loadHelp", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            typeof(Program).GetMethod("loadOfflineConfigs", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // Waits at most 300 × 100 ms = 30 s and leaves as soon as the list is set, which
            // allows it to be filled after Invoke returns.
            for (int i = 0; i < 300 && Program.MyOfflineConfigs == null; i++) Thread.Sleep(100);

            Assert.NotNull(new HelpDictionary.HelpAccessor(Program.MyHelpDict).GetHelpForControl("Discovery=bDiscover"));
            var configs = Program.MyOfflineConfigs;
            Assert.True(configs.Count >= 3);
            // Compares with a sorted copy, so the list must already come in path order.
            Assert.Equal(configs.Select(x => x.path).OrderBy(x => x), configs.Select(x => x.path));
            Assert.All(configs, x => Assert.False(string.IsNullOrEmpty(x.model)));

            // A model picked from the list loads whole, with the keys read through the indexer.
            var config = Program.LoadOfflineConfig(ResHelpers.R.ManifestStream(configs[0].resource));
            Assert.Equal(2, config["system.protocol_version"].Int32);
            Assert.Equal(configs[0].model, config["system.model"].String);
        }
    }
}
