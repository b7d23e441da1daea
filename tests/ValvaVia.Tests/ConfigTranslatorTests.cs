/*
 * Builds ConfigTranslator objects from formatter text and checks the review list of changes, the
 * print list, and names from the shipped formatter file. The text has [Section] headings, then
 * tab-separated lines of key and friendly name, with {0} for the index. A line may add a value map
 * such as 255=Restart|153=Factory reset or *=@group.
 */
using System.IO;
using System.Linq;
using System.Text;
using KAV;
using Solrenor.Config;
using Xunit;

namespace ValvaVia.Tests
{
    public class ConfigTranslatorTests
    {
        /// <summary>
        /// The - name of system.engine_id.auth keeps that object out of printSettings, as the print
        /// test shows.
        /// </summary>
        const string Formatters = "# test\n[Users and groups]\nuser.name\tUser {0} name\nuser.group\tUser {0} group\t*=@group\ngroup.name\tGroup {0} name\n" +
                                  "[System]\nsystem.unitname\tUnit name\nsystem.restart\tRestart\t255=Restart|153=Factory reset\nsystem.engine_id.auth\t-\n";

        static ConfigTranslator Translator(string text)
        {
            return new ConfigTranslator(new Comms.ObjectMetadata(), new MemoryStream(Encoding.UTF8.GetBytes(text)), false, false, false, false);
        }

        [Fact]
        public void ChangesGetFriendlyNamesValueTextsStatesAndHeadings()
        {
            var t = Translator(Formatters);
            var b = new KavSet();
            b.Set("system.unitname", "old");
            b.Set("user.group.1", 0u);
            b.Set("group.name.1", "admins");
            b.Set("group.name.2", "ops");
            b.Set("system.model", "X1");
            b.SetAccess("system.model", KavElement.AccessType.ReadOnly);
            var changes = new KavSet();
            changes.Set("user.group.1", 1u);
            changes.Set("system.restart", 255u);
            changes.Set("system.unitname", "new");
            changes.Set("group.name.1", "admins");
            changes.Set("system.model", "X2");
            changes.Set("some.thing", "1");

            // add_friendly_objects lets *=@group show user.group.1 by group name. Old value 0
            // shows admins and new value 1 shows ops, so value n names group.name.(n+1);
            // remove_friendly_objects then takes every friendly. key back out.
            ConfigTranslator.add_friendly_objects(b, b);
            KavSet merged;
            var d = t.interperet_changes(b, changes, out merged, false, false, false);
            t.groupChanges(d, true);
            ConfigTranslator.remove_friendly_objects(b);

            // group.name.1 is unchanged and absent; neither some.thing nor system.model has a
            // formatter line, so both sit under the Other heading, the read-only model as ERROR.
            Assert.Equal(new[] { "Users and groups", "User 1 group", "System", "Unit name", "Restart", "Other", "some.thing", "system.model" }, d.Select(x => x.name));
            var group = d[1];
            Assert.Equal(ConfigTranslator.ChangeState.OK, group.state);
            Assert.Equal("admins", group.oldValue);
            Assert.Equal("ops", group.newValue);
            Assert.Equal("Restart", d[4].newValue);
            Assert.Equal(ConfigTranslator.ChangeState.HEADING, d[5].state);
            Assert.Equal(ConfigTranslator.ChangeState.ERROR, d[7].state);
            Assert.Equal("new", merged["system.unitname"].String);
            Assert.False(b.Keys.Any(x => x.StartsWith("friendly.")));

            // With the first flag true, the unchanged group.name.1 is listed too, as LOG.
            var all = t.interperet_changes(b, changes, out merged, true, false, false);
            Assert.Equal(ConfigTranslator.ChangeState.LOG, all.Single(x => x.key == "group.name.1").state);
        }

        [Fact]
        public void PrintingLeavesOutHiddenObjectsAndNamesSubDevices()
        {
            var t = Translator(Formatters);
            var c = new KavSet();
            c.Set("system.engine_id.auth", new byte[] { 1 });
            c.Set("sub2.user.name.3", "bob");
            var items = t.printSettings(c.Keys, c, null);
            // The sub2. prefix becomes (sub2) before the friendly name and SubDevice 2, while
            // system.engine_id.auth is left out.
            Assert.Equal("(sub2) User 3 name", items.Single().Name);
            Assert.Equal(2, items.Single().SubDevice);
        }

        [Fact]
        public void TheShippedFileNamesTheObjects()
        {
            // The path climbs three folders from the test assembly to reach the shipped file, so
            // it depends on where the build puts the assembly.
            string file = Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(ConfigTranslatorTests).Assembly.CodeBase).LocalPath),
                "../../../src/ValvaVia/Properties/object_friendly_sorted.txt");
            var t = new ConfigTranslator(null, File.OpenRead(file), false, false, false, false);
            Assert.Equal("Unit name", t.FriendlyName("system.unitname"));
            Assert.Equal("User 2 privacy protocol", t.FriendlyName("user.priv_protocol.2"));
        }
    }
}
