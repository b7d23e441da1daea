/*
 * Fixes the seven-port layout of a product without sub-device support and builds a matching tab
 * for each port. GetPortsEditDialogs reads GetPortsInfo's list by position, so both lists must
 * keep the same order.
 */
using System.Collections.Generic;
using KAV;
using ResHelpers;
using Solrenor.UnitWindow;

namespace Solrenor.ProductCodes
{
	class TCG01E_D : SpecificProduct
	{
		bool MySubDeviceSupport = false;

		public TCG01E_D()
		{
		}

		/// <summary>
		/// Ignores its argument and always returns false.
		/// </summary>
		public override bool GetSubDeviceSupport(bool SubDeviceSupport)
		{
			return MySubDeviceSupport;
		}
		public override List<PortInfo>	GetPortsInfo(KavSet config)
		{
			// P4 appears twice: its pin 1 is a pulse output, and the connector itself is a serial
			// string port.
			return new List<PortInfo>() {  new PortInfo(PortType.OUTPUT, "P2", null), 
										   new PortInfo(PortType.OUTPUT, "P3", null), 
										   new PortInfo(PortType.OUTPUT, "P4 (" + R.S("port_designator.prefix.pin", "pin") + " 1)", null),
                                           new PortInfo(PortType.SERIAL, "P4", R.S("porttype.serial", "Serial String")),
                                           new PortInfo(PortType.OUTPUT, "P5", R.S("porttype.amirig", "AM IRIG-B")),
                                           new PortInfo(PortType.INPUT, "P6 (A & B)", R.S("porttype.input", "IRIG-B / Event Recording")),
                                           new PortInfo(PortType.RELAY, "P7", R.S("porttype.alarm.sync", "Sync")) };
		}

		public override List<UserTabControl> GetPortsEditDialogs(UserTabControl.HasChanged change, KavSet config)
		{
			List<UserTabControl> tabs = new List<UserTabControl>();
			List<PortInfo> p = GetPortsInfo(config);
			
			// The three pulse outputs use channels 1 to 3 in list order.
			tabs.Add(new PulsePort(p[0].ToString(), config, change, 1, false, null));
			tabs.Add(new PulsePort(p[1].ToString(), config, change, 2, false, null));
			tabs.Add(new PulsePort(p[2].ToString(), config, change, 3, false, null));
			tabs.Add(new SerialPort(p[3].ToString(), true, 15359u, config, change));
			tabs.Add(new AMIRIGPortNoConfig(p[4].ToString(), config, change));
			// The input tab gets separate labels for P6's A and B lines.
			tabs.Add(new TCGPulseInputPort(p[5].ToString(), config, change, new string[] {"P6(A)", "P6(B)"}));

			tabs.Add(new AlarmNoConfigPort(p[6].ToString(), config, change, UserTabControl.AlarmType.non_holdover));

			return tabs;
		}
	}
}
