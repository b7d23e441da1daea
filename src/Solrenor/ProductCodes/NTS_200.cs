/*
 * Describes the NTS-200 unit's six ports and builds a matching edit tab for each. The ports are an
 * IRIG-B input, an output, and four alarm relays. GetPortsEditDialogs calls GetPortsInfo first;
 * that call provides the tab titles by position and sets isFiberSlave from the product code before
 * the input tab is created. Whether the output is a pulse or an IRIG-B port depends on whether the
 * config contains output.type.1.
 */
#region
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ResHelpers;
using Solrenor.UnitWindow;
#endregion

namespace Solrenor.ProductCodes
{
    internal class NTS_200 : SpecificProduct
    {
        /// <summary>
        /// Becomes true in GetPortsInfo for codes starting with E2, F2 or F4 and is never reset. It
        /// is passed to the input tab.
        /// </summary>
        private bool isFiberSlave;

        public NTS_200(string ProductCode)
        {
            // Uppercasing makes the prefix comparison case-insensitive; a null code throws here.
            MyProductCode = ProductCode.ToUpper();
        }

        public override List<PortInfo> GetPortsInfo(KAV.KavSet config)
        {
            // Inputs
            var ret = new List<PortInfo>();
            var designator = "P2";
            // Codes with fewer than two characters, or with any other prefix, keep "P2". Example:
            // "e2a" becomes "E2A", which selects "P2 & Fiber" and sets fiber mode.
            if ((MyProductCode != null) && (MyProductCode != "") && (MyProductCode.Length >= 2))
            {
                var qualifier = MyProductCode.Substring(0, 2);
                if (qualifier == "E2")
                {
                    designator = "P2 & " + R.S("port_designator.fiber", "Fiber");
                    isFiberSlave = true;
                }
                else if (qualifier == "F2")
                {
                    designator = "P2 & " + R.S("port_designator.fiber", "Fiber");
                    isFiberSlave = true;
                }
                else if (qualifier == "F4")
                {
                    designator = "P2 & " + R.S("port_designator.fiber", "Fiber");
                    isFiberSlave = true;
                }
            }
            ret.Add(new PortInfo(PortType.INPUT, designator, R.S("porttype.input_irigb", "IRIG-B")));

            // When output.type.1 is present the port gets no type label, and GetPortsEditDialogs
            // gives it a PulsePort tab instead of DCLSIrigPort.
            ret.Add(config.ContainsKey("output.type.1")
                        ? new PortInfo(PortType.OUTPUT, "P3", null)
                        : new PortInfo(PortType.OUTPUT, "P3", R.S("porttype.output.irigb", "IRIG-B")));

            // Alarms
            ret.Add(new PortInfo(PortType.RELAY, "P4/A", R.S("porttype.alarm.antenna", "Antenna")));
            ret.Add(new PortInfo(PortType.RELAY, "P4/B", R.S("porttype.alarm.sync", "Sync")));
            // The two P5 power relays come last, so they land at indices 4 and 5, which
            // GetPortsEditDialogs relies on.
            ret.Add(new PortInfo(PortType.RELAY, "P5/A", R.S("porttype.alarm.power_a", "Power A")));
            ret.Add(new PortInfo(PortType.RELAY, "P5/B", R.S("porttype.alarm.power_b", "Power B")));

            return ret;
        }

        public override List<UserTabControl> GetPortsEditDialogs(UserTabControl.HasChanged change, KAV.KavSet config)
        {
            var ret = new List<UserTabControl>();
            var plist = GetPortsInfo(config);

            // Tabs index plist by position, matching the add order in GetPortsInfo.
            ret.Add(new PulseInputPort(plist[0].ToString(), config, change, isFiberSlave, 1));
            ret.Add(config.ContainsKey("output.type.1")
                        ? (UserTabControl) new PulsePort(plist[1].ToString(), config, change)
                        : new DCLSIrigPort(plist[1].ToString(), config, change, 1));

            ret.Add(new AlarmNoConfigPort(plist[2].ToString(), config, change, UserTabControl.AlarmType.antenna_fail));
            ret.Add(new AlarmNoConfigPort(plist[3].ToString(), config, change, UserTabControl.AlarmType.non_holdover));
            // The P5 relays map to power_fail_a and power_fail_b, in the same A-then-B order as
            // their labels.
            ret.Add(new AlarmNoConfigPort(plist[4].ToString(), config, change, UserTabControl.AlarmType.power_fail_a));
            ret.Add(new AlarmNoConfigPort(plist[5].ToString(), config, change, UserTabControl.AlarmType.power_fail_b));

            return ret;
        }
    }
}
