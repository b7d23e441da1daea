/*
 * Models the TCG02G unit. The constructor reads an expansion module (none, M1, M2 or M3) from the
 * product code. That module, together with the host.options.bpa config flag, decides which ports
 * GetPortsInfo lists and which tabs GetPortsEditDialogs builds. The dialog method walks the port
 * list with a running index, so both methods must add entries in the same order under the same
 * conditions. GetGNSSType classifies the receiver from fixed character positions in the code, and
 * GetSubDeviceSupport allows sub-devices only on M2 units.
 */
#region
using System;
using System.Collections.Generic;
using ResHelpers;
using Solrenor.UnitWindow;
#endregion

namespace Solrenor.ProductCodes
{
    internal class TCG02G : SpecificProduct
    {
        /// <summary>
        /// Base means the code contains no 'M' followed by 1, 2 or 3.
        /// </summary>
        enum Expansion
        {
            Base,
            M1,
            M2,
            M3
        } ;

        private Expansion ExpansionModule;


        /// <summary>
        /// Returns true only when the caller passes true and the unit has the M2 expansion; every
        /// other combination gives false.
        /// </summary>
        public override bool GetSubDeviceSupport(bool SubDeviceSupport)
        {
            if (SubDeviceSupport && ExpansionModule == Expansion.M2)
                return true;
            return false;
        }

        public TCG02G(string ProductCode)
        {
            MyProductCode = ProductCode.ToUpper();

            // find expansion type
            ExpansionModule = Expansion.Base;
            // The scan stops at the first 'M' followed by 1, 2 or 3. An 'M' followed by any other
            // character, or one in the last position, is skipped; the length check guards the ii +
            // 1 read. Example: "AXM5M2" passes over M5, then sets M2 and returns.
            for (int ii = 0; ii < MyProductCode.Length; ii++)
            {
                if (MyProductCode[ii] == 'M' && ii < MyProductCode.Length - 1)
                {
                    switch (MyProductCode[ii + 1])
                    {
                        case '1':
                            ExpansionModule = Expansion.M1;
                            return;
                        case '2':
                            ExpansionModule = Expansion.M2;
                            return;
                        case '3':
                            ExpansionModule = Expansion.M3;
                            return;
                    }
                }
            }
        }

        public override List<PortInfo> GetPortsInfo(KAV.KavSet config)
        {
            var Plist = new List<PortInfo>();
            // is bpa
            KAV.KavElement tmp;
            var isBPA = false;
            // A missing key and a false value both leave isBPA false.
            if (config.TryGetValue("host.options.bpa", out tmp))
            {
                if (tmp.Bool)
                    isBPA = true;
            }

            // all models have the inputs and outputs etc
            Plist.Add(new PortInfo(PortType.OUTPUT, "P2", null));
            Plist.Add(new PortInfo(PortType.OUTPUT, "P3", null));
            Plist.Add(new PortInfo(PortType.SERIAL, "P4", R.S("porttype.serial", "Serial String")));


            // pps
            if (ExpansionModule == Expansion.Base)
                Plist.Add(new PortInfo(PortType.OUTPUT, "P4 (" + R.S("port_designator.prefix.pin", "pin") + " 1)", null));
            Plist.Add(new PortInfo(PortType.OUTPUT, "P5", R.S("porttype.amirig", "AM IRIG-B")));

            // alarms
            Plist.Add(new PortInfo(PortType.RELAY, "P6 (A)", R.S("porttype.alarm.power_a", "Power A")));
            Plist.Add(new PortInfo(PortType.RELAY, "P6 (B)", R.S("porttype.alarm.power_b", "Power B")));
            Plist.Add(new PortInfo(PortType.RELAY, "P7 (A)", R.S("porttype.alarm.antenna", "Alarm")));
            Plist.Add(new PortInfo(PortType.RELAY, "P7 (B)", R.S("porttype.alarm.sync", "Sync")));

            // M1 and M2 produce the same ports. The BPA flag changes only the P9/P10 label and
            // whether P4 pin 1 is named along with P11.
            if (ExpansionModule == Expansion.M1 || ExpansionModule == Expansion.M2)
            {
                // flar or event port
                if (isBPA)
                {
                    Plist.Add(new PortInfo(PortType.INPUT, "P9 & P10", R.S("porttype.flar", "FLAR Inputs")));
                    Plist.Add(new PortInfo(PortType.OUTPUT, "P11", null));
                }
                else
                {
                    Plist.Add(new PortInfo(PortType.INPUT, "P9 & P10", R.S("porttype.input", "IRIG-B / Event Recording")));
                    Plist.Add(new PortInfo(PortType.OUTPUT, "P11 & P4 (" + R.S("port_designator.prefix.pin", "pin") + " 1)", null));
                }
            }

            // hardcoded into the built-in isdn2
            else if (ExpansionModule == Expansion.M3)
            {
                Plist.Add(new PortInfo(PortType.OUTPUT, "P9 & P4 (" + R.S("port_designator.prefix.pin", "pin") + " 1)", null));
                Plist.Add(new PortInfo(PortType.OUTPUT, "P10-P12", R.S("porttype.dcamirig", "DC/AM IRIG-B")));
                Plist.Add(new PortInfo(PortType.T1E1, "P13-P16", null));
            }

            // Base units yield 9 entries, M1 or M2 units yield 10, and M3 units yield 11.
            return Plist;
        }

        public override List<UserTabControl> GetPortsEditDialogs(UserTabControl.HasChanged change, KAV.KavSet config)
        {
            var TabPages = new List<UserTabControl>();
            var Plist = GetPortsInfo(config);
            KAV.KavElement tmp;

            // Repeats the BPA test from GetPortsInfo so the input tab class matches the label that
            // method chose.
            var isBPA = false;
            if (config.TryGetValue("host.options.bpa", out tmp))
            {
                if (tmp.Bool)
                    isBPA = true;
            }

            // This alarm bitmask is passed to the serial port tab. Hosts at or above the version
            // threshold also get the 1024 bit.
            uint supported_alarms = 15359u;
            if (versions.hostVersion >= 35353090)
                supported_alarms |= 1024u;

            // ii walks Plist in step with GetPortsInfo, and each conditional Add here mirrors one
            // there. If the two fall out of step, titles shift or the index runs past the end of
            // the list.
            int ii = 0;
            TabPages.Add(new PulsePort(Plist[ii++].ToString(), config, change, 1));
            // port2
            TabPages.Add(new PulsePort(Plist[ii++].ToString(), config, change, 2));
            TabPages.Add(new SerialPort(Plist[ii++].ToString(), true, supported_alarms, config, change));
            // port4
            if (ExpansionModule == Expansion.Base)
                TabPages.Add(new PulsePort(Plist[ii++].ToString(), config, change, 3));
            TabPages.Add(new AMIRIGPortNoConfig(Plist[ii++].ToString(), config, change));

            // alarms
            TabPages.Add(new AlarmDelayConfigPort(Plist[ii++].ToString(), UserTabControl.AlarmType.power_fail_a, config, change));
            TabPages.Add(new AlarmDelayConfigPort(Plist[ii++].ToString(), UserTabControl.AlarmType.power_fail_b, config, change));
            TabPages.Add(new AlarmDelayConfigPort(Plist[ii++].ToString(), UserTabControl.AlarmType.antenna_high, config, change));
            TabPages.Add(new AlarmNoConfigPort(Plist[ii++].ToString(), config, change, UserTabControl.AlarmType.non_holdover));

            // expansions
            if (ExpansionModule == Expansion.M1 || ExpansionModule == Expansion.M2)
            {
                if (isBPA)
                {
                    // Both branches pass P9 and P10 as the input connector names; only the input
                    // tab class differs.
                    TabPages.Add(new BPAPulseInputPort(Plist[ii++].ToString(), config, change, new string[] { "P9", "P10" }));
                    TabPages.Add(new PulsePort(Plist[ii++].ToString(), config, change, 3));
                }
                else
                {
                    TabPages.Add(new TCGPulseInputPort(Plist[ii++].ToString(), config, change, new string[] { "P9", "P10" }));
                    TabPages.Add(new PulsePort(Plist[ii++].ToString(), config, change, 3));
                }
            }
            // built in isdn2 module
            else if (ExpansionModule == Expansion.M3)
            {
                TabPages.Add(new PulsePort(Plist[ii++].ToString(), config, change, 3));
                // The extra true argument separates the P10-P12 DC/AM tab from the plain P5 AM tab
                // built above.
                TabPages.Add(new AMIRIGPortNoConfig(Plist[ii++].ToString(), config, change, true));
                TabPages.Add(new TelecomPort(Plist[ii++].ToString(), config, change));
            }

            return TabPages;
        }

        public override SpecificProduct.Receiver GetGNSSType()
        {
            // Reads characters 0, 1 and 2, so codes shorter than three characters throw. Examples:
            // "F2E" gives FibreSlave, "A2E" gives GPS, "A1X" gives GNSS, and "A2X" gives
            // FibreSlave.
            if (MyProductCode[2] == 'E')
            {
                if (MyProductCode[0] != 'F')
                    return Receiver.GPS;
                else
                    return Receiver.FibreSlave;
            }
            else if (MyProductCode[1] == '1')
                return Receiver.GNSS;
            return Receiver.FibreSlave;
        }
    }
}
