/*
 * Checks two unit-window controls with no clock attached. LogComboBox maps integer values to its
 * items and clamps them. PulsePort loads an output port's keys from a KavSet and gives back only
 * edited keys unless all are asked for.
 */
using KAV;
using Solrenor.UnitWindow;
using ValvaVia.Controls;
using Xunit;

namespace ValvaVia.Tests
{
    public class TabsTests
    {
        [Fact]
        public void LogComboBoxMapsValuesToItemsAndKeepsThemInRange()
        {
            var lcb = new LogComboBox();
            lcb.SetLogRange(-3, 5);
            // "Off" first, then -3..5.
            Assert.Equal(10, lcb.Items.Count);
            lcb.Value = 2;
            // Index 0 is "Off" and -3 sits at 1, so a value v lands at v + 4, and 2 → 6. The text
            // shows 2^v seconds, here 4 s.
            Assert.Equal(6, lcb.SelectedIndex);
            Assert.Equal(lcb.GetString(2), lcb.Text);
            Assert.Equal("4 s", lcb.Text);
            // 127 lies outside the range and selects "Off" at index 0, while 9 is clamped down to
            // the top value, 5.
            lcb.Value = 127;
            Assert.Equal(0, lcb.SelectedIndex);
            lcb.Value = 9;
            Assert.Equal(5, lcb.Value);

            // Without "off", a narrower range moves the value to its nearest end.
            lcb.Value = -3;
            // false drops "Off", leaving -1..4, six items. The earlier -3 is below the new floor
            // and becomes -1, shown as 2^-1 = 1/2 s.
            lcb.SetLogRange(-1, 4, false);
            Assert.Equal(6, lcb.Items.Count);
            Assert.Equal(-1, lcb.Value);
            Assert.Equal("1/2 s", lcb.Text);
        }

        [Fact]
        public void PulsePortSendsBackWhatItLoadedAndOnlyChangesWhenEdited()
        {
            var config = new KavSet();
            config.Set("output.type.2", 4);                   // IRIG-B stream B, DCLS
            config.Set("output.pulse.frequency.2", 10u);
            config.Set("output.pulse.frequency_base.2", 2u);  // per minute
            config.Set("output.pulse.duration.2", 150u);      // 1.50 s
            config.Set("output.pulse.offset.2", 25u);
            config.Set("output.invert.2", true);
            config.Set("output.suppressible_outputs", 0x20u); // port 2: suppress after timeout

            var port = new PulsePort("P3", config, (name, from, to) => true, 2);
            port.MaxIRIG = 2;
            port.SetStaticValues(config, false);

            var unchanged = new KavSet();
            port.GetStaticValues(unchanged, false);
            // Nothing was edited after loading, so the changes-only read adds no keys.
            Assert.Equal(0, unchanged.Count);

            var all = new KavSet();
            port.GetStaticValues(all, true);
            foreach (var key in new[] { "output.type.2", "output.pulse.frequency.2", "output.pulse.frequency_base.2",
                "output.pulse.duration.2", "output.pulse.offset.2", "output.suppressible_outputs" })
            {
                Assert.Equal(config[key].UInt32, all[key].UInt32);
            }
            Assert.True(all["output.invert.2"].Bool);
            Assert.Equal("P3 - IRIG-B - Stream B - DCLS (timeout)", port.PanelName);

            // Setting a current leaves the port with no PSU current object and its panel name
            // unchanged.
            port.SetCurrent(42);
            Assert.Null(port.PSUCurrentObject);
            Assert.Equal("P3 - IRIG-B - Stream B - DCLS (timeout)", port.PanelName);
        }
    }
}
