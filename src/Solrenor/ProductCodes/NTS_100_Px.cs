/*
 * Describes a product variant with one timecode input on P2, one output on P3 and two alarm relays
 * on P4, and builds one edit tab for each port. GetPortsEditDialogs calls GetPortsInfo and pairs
 * each tab with the entry at the same list index, so the two lists must keep the same order.
 * GetPortsInfo also sets isFiberSlave as a side effect, and the input tab receives that flag, so
 * GetPortsInfo has to run before the input tab is built.
 */
using System;
using System.Collections.Generic;
using KAV;
using Solrenor.UnitWindow;
using Comms;
using ResHelpers;

namespace Solrenor.ProductCodes
{
    class NTS_100_Px : SpecificProduct
    {
        /// <summary>
        /// Set to true only inside GetPortsInfo and never reset, so it reflects the product code
        /// only after GetPortsInfo has run.
        /// </summary>
        bool isFiberSlave = false;

        public NTS_100_Px(String ProductCode)
        {
            MyProductCode = ProductCode.ToUpper();
        }

        public override List<PortInfo> GetPortsInfo(KavSet config)
        {
            List<PortInfo> InfoList = new List<PortInfo>();

            String P2Name = "P2";
            if (MyProductCode != null && MyProductCode != "" && MyProductCode.Length >= 2)
            {
                string checkString = MyProductCode.Substring(0, 2);
                // Only the first two characters of the uppercased code matter: a code such as
                // "F4-..." gives "F4", which turns the designator into "P2 & Fiber" with the
                // default text.
                if (checkString == "E2" || checkString == "F2" || checkString == "F4")
                {
                    P2Name += " & " + R.S("port_designator.fiber", "Fiber");
                    isFiberSlave = true;
                }
            }

            InfoList.Add(new PortInfo(PortType.INPUT, P2Name, R.S("porttype.input_irigb", "IRIG-B")));

            // AMIRIGIN in firmware 4.2.? doesn't work with compatibility DCLSIRIGB
            if (config.ContainsKey("output.type.1")) //4.2.? PLUS
                InfoList.Add(new PortInfo(PortType.OUTPUT, "P3", null));
            else
                InfoList.Add(new PortInfo(PortType.OUTPUT, "P3", R.S("porttype.output.irigb", "IRIG-B")));

            InfoList.Add(new PortInfo(PortType.RELAY, "P4/A", R.S("porttype.alarm.antenna", "Antenna")));
            InfoList.Add(new PortInfo(PortType.RELAY, "P4/B", R.S("porttype.alarm.sync", "Sync")));
            return InfoList;
        }

        public override List<UserTabControl> GetPortsEditDialogs(UserTabControl.HasChanged change, KavSet config)
        {
            List<UserTabControl> tabControls = new List<UserTabControl>();

            List<PortInfo> info = GetPortsInfo(config); ;           

            tabControls.Add(new PulseInputPort(info[0].ToString(), config, change, isFiberSlave, 1));
            if (config.ContainsKey("output.type.1")) //4.2.? PLUS
                tabControls.Add(new PulsePort(info[1].ToString(), config, change, 1, false, null));
            else
                tabControls.Add(new DCLSIrigPort(info[1].ToString(), config, change, 1));
            tabControls.Add(new AlarmNoConfigPort(info[2].ToString(), config, change, UserTabControl.AlarmType.antenna_fail));
            tabControls.Add(new AlarmNoConfigPort(info[3].ToString(), config, change, UserTabControl.AlarmType.non_holdover));

            return tabControls;
        }
    }
}
