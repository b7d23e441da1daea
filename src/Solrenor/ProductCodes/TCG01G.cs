/*
 * Describes a product with eight fixed ports: three pulse outputs, a serial string, an AM timecode
 * output, a two-channel input and two alarm relays. GetPortsEditDialogs builds one tab for each
 * entry of GetPortsInfo by position, so both lists must stay in the same order. The serial tab's
 * option mask grows when the attached host version is new enough. GetGNSSType derives the receiver
 * kind from characters of the product code.
 */
using System;
using System.Collections.Generic;
using KAV;
using Solrenor.UnitWindow;
using Comms;
using ResHelpers;

namespace Solrenor.ProductCodes
{
    class TCG01G : SpecificProduct
    {
        /// <summary>
        /// Never set to true, so GetSubDeviceSupport ignores its argument and always reports false.
        /// </summary>
        private bool MySubDeviceSupport = false;

        public override bool GetSubDeviceSupport(bool SubDeviceSupport)
        {
            return MySubDeviceSupport;
        }

        public TCG01G(String ProductCode)
        {
            MyProductCode = ProductCode.ToUpper();
        }

        public override List<PortInfo> GetPortsInfo(KavSet config)
        {
            return new List<PortInfo>()
                        { 
                            new PortInfo(PortType.OUTPUT, "P2", null),
                            new PortInfo(PortType.OUTPUT, "P3", null),
                            new PortInfo(PortType.OUTPUT, "P4 (" + R.S("port_designator.prefix.pin", "pin") +" 1)", null),
                            new PortInfo(PortType.SERIAL, "P4", R.S("porttype.serial", "Serial String")),
                            new PortInfo(PortType.OUTPUT, "P5", R.S("porttype.amirig", "AM IRIG-B")),
                            new PortInfo(PortType.INPUT, "P6 (A & B)", R.S("porttype.input", "IRIG-B / Event Recording")),
                            new PortInfo(PortType.RELAY, "P7 (A)", R.S("porttype.alarm.antenna", "Antenna")),
                            new PortInfo(PortType.RELAY, "P7 (B)", R.S("porttype.alarm.sync", "Sync"))
                        };
        }



        public override List<UserTabControl> GetPortsEditDialogs(UserTabControl.HasChanged change, KavSet config)
        {
            List<UserTabControl> tabControls = new List<UserTabControl>();
            // Bit 1024 is clear in this base mask, so a new enough host raises it from 15359 to
            // 16383.
            UInt32 serialFlags = 15359u;
            
            List<PortInfo> info = GetPortsInfo(config);
            // Relies on versions having been attached by GetProductInfo, which happens only after
            // construction.
            if (versions.hostVersion >= 0x021A0262)
                serialFlags |= 1024u; //enable ANSI_Satcom if newer host

            tabControls.Add(new PulsePort(info[0].ToString(), config, change, 1, false));
            tabControls.Add(new PulsePort(info[1].ToString(), config, change, 2, false));
            tabControls.Add(new PulsePort(info[2].ToString(), config, change, 3, false));
            tabControls.Add(new SerialPort(info[3].ToString(), true, serialFlags, config, change));
            tabControls.Add(new AMIRIGPortNoConfig(info[4].ToString(), config, change));
            tabControls.Add(new TCGPulseInputPort(info[5].ToString(), config, change, new String[]{ "P6(A)", "P6(B)" }));
            tabControls.Add(new AlarmDelayConfigPort(info[6].ToString(), UserTabControl.AlarmType.antenna_high, config, change));
            tabControls.Add(new AlarmNoConfigPort(info[7].ToString(), config, change, UserTabControl.AlarmType.non_holdover));

            return tabControls;
        }

        public override Receiver GetGNSSType()
        {
            // Needs at least three characters unless the code starts with 'U'. For "Q1-LLPP", the
            // first character is not 'U', the third is '-' rather than 'E', and the second is '1',
            // so the result is GNSS.
            if (MyProductCode[0] == 'U')
                return Receiver.GNSS;

            if(MyProductCode[2] == 'E')  // check if NTP
                return (MyProductCode[0]== 'F') ? Receiver.FibreSlave : Receiver.GPS;

            return (MyProductCode[1] == '1')? Receiver.GNSS : Receiver.FibreSlave;
        }
    }
}
