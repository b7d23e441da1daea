/*
 * Describes a unit with a TTL output, a fiber transmit output and a sync alarm relay, plus an
 * optional fourth port whose kind depends on a plug-in type read from the metadata at
 * construction. The constructor also keeps the network version parsed from the SNMP description,
 * which later selects the serial option mask. GetPortsEditDialogs uses the same switch on the
 * plug-in as GetPortsInfo, so info[3] is read only when a fourth entry was added. PTPTranslator
 * reuses all of this unchanged.
 */
using System;
using System.Collections.Generic;
using KAV;
using Solrenor.UnitWindow;
using Comms;
using ResHelpers;

namespace Solrenor.ProductCodes
{
    class TTM02E : SpecificProduct
    {
        /// <summary>
        /// Stays 0 when snmp.sysDescr is absent, which selects the smaller serial mask.
        /// </summary>
        private uint version;

        /// <summary>
        /// NONE is kept when the metadata lacks the plug-in key; NONE and any unlisted number add
        /// no fourth port or tab.
        /// </summary>
        protected Plugin plugin = Plugin.NONE;


        public TTM02E(KavSet metadata)
        {
            if (metadata.ContainsKey("output.plugin.type.1"))
                plugin = (Plugin)metadata["output.plugin.type.1"].UInt32;

            if (metadata.ContainsKey("snmp.sysDescr"))
            {
                var breakdown = new ClockConnectionInfo.NewVersionBreakdown(metadata["snmp.sysDescr"].String);
                version = breakdown.netVersion;
            }
        }

        public override List<PortInfo> GetPortsInfo(KavSet config)
        {
            List<PortInfo> InfoList = new List<PortInfo>();
            InfoList.Add(new PortInfo(PortType.OUTPUT, "TTL", null));
            InfoList.Add(new PortInfo(PortType.OUTPUT, R.S("port_designator.tx_fiber", "Tx (FIBER)"), null));
            InfoList.Add(new PortInfo(PortType.RELAY, "ALM", R.S("porttype.alarm.sync", "Sync")));
            switch (plugin)
            {
                case Plugin.SERIAL:
                    InfoList.Add(new PortInfo(PortType.SERIAL, "Opt", R.S("porttype.serial", "Serial String")));
                    break;
                case Plugin.TTL:
                    InfoList.Add(new PortInfo(PortType.OUTPUT, "Opt", R.S("porttype.output", "TTL")));
                    break;
                case Plugin.HVMOSFET:
                    InfoList.Add(new PortInfo(PortType.OUTPUT, "Opt", R.S("porttype.hvmosfet", "High Voltage")));
                    break;
                case Plugin.AMPASSIVE:
                case Plugin.AMACTIVE:
                    InfoList.Add(new PortInfo(PortType.OUTPUT, "Opt", R.S("porttype.amirig", "AM IRIG-B")));
                    break;
            }




            return InfoList;
        }

        public override List<UserTabControl> GetPortsEditDialogs(UserTabControl.HasChanged change, KavSet config)
        {
            List<UserTabControl> tabControls = new List<UserTabControl>();
            List<PortInfo> info = GetPortsInfo(config);

            tabControls.Add(new PulsePort(info[0].ToString(), config, change, 1, false, null));
            tabControls.Add(new PulsePort(info[1].ToString(), config, change, 2, false, null));
            tabControls.Add(new AlarmNoConfigPort(info[2].ToString(), config, change, UserTabControl.AlarmType.non_holdover));

            switch (plugin)
            {
                case Plugin.SERIAL:
                    // The two masks differ only in bit 1024: 8191 at or above the version
                    // threshold, and 7167 below it.
                    if (version >= 51208706)
                        tabControls.Add(new SerialPort(info[3].ToString(), true, 3 | 4 | 8 | 16 | 32 | 64 | 128 | 256 | 512 | 1024 | 0x0800 | 0x1000, config, change));
                    else
                        tabControls.Add(new SerialPort(info[3].ToString(), true, 3 | 4 | 8 | 16 | 32 | 64 | 128 | 256 | 512 | 0x0800 | 0x1000, config, change));
                    break;
                case Plugin.TTL:
                    // TTL and high-voltage plug-ins both get a pulse tab on channel 3.
                    tabControls.Add(new PulsePort(info[3].ToString(), config, change, 3, false, null));
                    break;
                case Plugin.HVMOSFET:
                    tabControls.Add(new PulsePort(info[3].ToString(), config, change, 3, false, null));
                    break;
                case Plugin.AMPASSIVE:
                case Plugin.AMACTIVE:
                    tabControls.Add(new IRIGPort(info[3].ToString(), true, config, change, 3));
                    break;
            }


            return tabControls;
        }


    }

    /// <summary>
    /// Behaves exactly as TTM02E; GetProductInfo builds it for 'S' product codes and for the PTP
    /// translator model.
    /// </summary>
    class PTPTranslator : TTM02E
    {
        public PTPTranslator(KavSet metadata)
            : base(metadata)
        {
        }
    }
}
