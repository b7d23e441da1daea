/*
 * Describes the NTS-100 unit's four ports and builds one edit tab per port: an IRIG-B input, an
 * output, and two alarm relays. GetPortsEditDialogs calls GetPortsInfo first. That call supplies
 * the tab titles by position and also sets isFiberSlave from the product code, so the input tab
 * learns about fiber mode only through this call order.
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
    internal class NTS_100 : SpecificProduct
    {
        /// <summary>
        /// Set to true by GetPortsInfo when the code starts with E2, F2 or F4. It is never cleared,
        /// and GetPortsEditDialogs reads it for the input tab.
        /// </summary>
        private bool isFiberSlave;

        public NTS_100(string ProductCode)
        {
            // Uppercasing lets the prefix checks below match lowercase codes too; a null code
            // throws here.
            MyProductCode = ProductCode.ToUpper();
        }

        public override List<PortInfo> GetPortsInfo(KAV.KavSet config)
        {
            // Inputs
            var ret = new List<PortInfo>();
            var designator = "P2";
            // Codes shorter than two characters keep the plain "P2" designator. Example: "f2x" is
            // stored as "F2X", so the qualifier is "F2" and the designator becomes "P2 & Fiber".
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

            // GetPortsEditDialogs tests the same key to choose between PulsePort and DCLSIrigPort,
            // so the label and the tab stay in step.
            ret.Add(config.ContainsKey("output.type.1")
                        ? new PortInfo(PortType.OUTPUT, "P3", null)
                        : new PortInfo(PortType.OUTPUT, "P3", R.S("porttype.output.irigb", "IRIG-B")));

            // Alarms
            ret.Add(new PortInfo(PortType.RELAY, "P4/A", R.S("porttype.alarm.antenna", "Antenna")));
            ret.Add(new PortInfo(PortType.RELAY, "P4/B", R.S("porttype.alarm.sync", "Sync")));

            return ret;
        }

        public override List<UserTabControl> GetPortsEditDialogs(UserTabControl.HasChanged change, KAV.KavSet config)
        {
            var ret = new List<UserTabControl>();
            var plist = GetPortsInfo(config);

            // Indices 0 to 3 follow the order in which GetPortsInfo adds ports, so reordering one
            // list means reordering the other.
            ret.Add(new PulseInputPort(plist[0].ToString(), config, change, isFiberSlave, 1));
            ret.Add(config.ContainsKey("output.type.1")
                        ? (UserTabControl) new PulsePort(plist[1].ToString(), config, change)
                        : new DCLSIrigPort(plist[1].ToString(), config, change, 1));

            // The Antenna and Sync relay labels map to the antenna_fail and non_holdover alarm
            // types.
            ret.Add(new AlarmNoConfigPort(plist[2].ToString(), config, change, UserTabControl.AlarmType.antenna_fail));
            ret.Add(new AlarmNoConfigPort(plist[3].ToString(), config, change, UserTabControl.AlarmType.non_holdover));

            return ret;
        }
    }
}
