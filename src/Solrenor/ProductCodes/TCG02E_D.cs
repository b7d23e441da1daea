/*
 * Lists the ports of a product without sub-device support and builds their configuration tabs. The
 * host.options.bpa flag switches the P9 and P10 input between event recording and FLAR inputs, and
 * it changes the label of the last output. Both methods read that flag separately.
 * GetPortsEditDialogs indexes GetPortsInfo's nine entries by position.
 */
using System.Collections.Generic;
using KAV;
using ResHelpers;
using Solrenor.UnitWindow;

namespace Solrenor.ProductCodes
{
	class TCG02E_D : SpecificProduct
	{
		bool MySubDeviceSupport = false;

		public TCG02E_D()
		{
		}

		/// <summary>
		/// Returns false whatever is passed in.
		/// </summary>
		public override bool GetSubDeviceSupport(bool SubDeviceSupport)
		{
			return MySubDeviceSupport;
		}
		public override List<PortInfo>	GetPortsInfo(KavSet config)
		{
			List<PortInfo> list = new List<PortInfo>();

			KavElement valueElement;
			bool isBPA = false;
			// A missing key counts the same as false.
			if( config.TryGetValue( "host.options.bpa", out valueElement ) && valueElement.Bool == true)
				isBPA = true;
			
			list.Add( new PortInfo(PortType.OUTPUT, "P2", null) );
			list.Add( new PortInfo(PortType.OUTPUT, "P3", null) );
			list.Add( new PortInfo(PortType.SERIAL, "P4", R.S("porttype.serial", "Serial String")) );
			list.Add( new PortInfo(PortType.OUTPUT, "P5", R.S("porttype.amirig", "AM IRIG-B")) );
			list.Add( new PortInfo(PortType.RELAY, "P6 (A)", R.S("porttype.alarm.power_a", "Power A")) );
			list.Add( new PortInfo(PortType.RELAY, "P6 (B)", R.S("porttype.alarm.power_b", "Power B")));
			list.Add( new PortInfo(PortType.RELAY, "P7", R.S("porttype.alarm.sync", "Sync")));
			// Either branch adds exactly two entries. This keeps the list at nine entries, so tab
			// indexes 7 and 8 stay valid.
			if(isBPA==true)
			{
				list.Add( new PortInfo(PortType.INPUT, "P9 & P10", R.S("porttype.flar", "FLAR Inputs")) );
				list.Add( new PortInfo(PortType.OUTPUT, "P11", null));
			}
			else
			{
				list.Add( new PortInfo(PortType.INPUT, "P9 & P10", R.S("porttype.input", "IRIG-B / Event Recording")) );
				// Without the flag, the last output's label names both P11 and pin 1 of P4.
				list.Add( new PortInfo(PortType.OUTPUT, "P11 & P4 (" + R.S("port_designator.prefix.pin", "pin") + " 1)", null));
			}
			
			return list;
		}

		public override List<UserTabControl> GetPortsEditDialogs(UserTabControl.HasChanged change, KavSet config)
		{
			List<UserTabControl> tabs = new List<UserTabControl>();
			KavElement valueElement;
			bool isBPA = false;
			if( config.TryGetValue( "host.options.bpa", out valueElement ) && valueElement.Bool == true)
				isBPA = true;
			
			List<PortInfo> p = GetPortsInfo(config);
			
			tabs.Add(new PulsePort(p[0].ToString(), config, change, 1, false, null));
			tabs.Add(new PulsePort(p[1].ToString(), config, change, 2, false, null));
			tabs.Add( new SerialPort(p[2].ToString(), true, 15359u, config, change) );
			tabs.Add(new AMIRIGPortNoConfig(p[3].ToString(), config, change));
			// The two power relays get tabs with a delay setting, unlike the sync relay.
			tabs.Add(new AlarmDelayConfigPort(p[4].ToString(), UserTabControl.AlarmType.power_fail_a, config, change));
			tabs.Add(new AlarmDelayConfigPort(p[5].ToString(), UserTabControl.AlarmType.power_fail_b, config, change));
			tabs.Add(new AlarmNoConfigPort(p[6].ToString(), config, change, UserTabControl.AlarmType.non_holdover));
			// Only the input tab type differs here; the last output is pulse channel 3 in both
			// cases.
			if(isBPA == true)
			{
				tabs.Add(new BPAPulseInputPort(p[7].ToString(), config, change, new string[] {"P9", "P10"}));
				tabs.Add(new PulsePort(p[8].ToString(), config, change, 3, false, null));
			}
			else
			{
				tabs.Add(new TCGPulseInputPort(p[7].ToString(), config, change, new string[] {"P9", "P10"}));
				tabs.Add(new PulsePort(p[8].ToString(), config, change, 3, false, null));
			}
			
			return tabs;
		}
	}
}
