/*
 * Lays out the ports and configuration tabs for a product variant that is chosen by its product
 * code and by the keys the configuration exposes. The constructor probes devices 1 to 5 for
 * supply-current channel objects and keeps their names. GetPortsInfo builds a fixed twelve-entry
 * port list, and the code prefix sets the input label. GetPortsEditDialogs calls GetPortsInfo and
 * makes one tab per entry by position, giving the stored current names to the output pairs.
 */
using System.Collections.Generic;
using KAV;
using ResHelpers;
using Solrenor.UnitWindow;

namespace Solrenor.ProductCodes
{
	class NTS_GX : SpecificProduct
	{
		/// <summary>
		/// Number of the last device, from 1 to 5, that has an accessible supply-current channel;
		/// it stays 0 if none has one.
		/// </summary>
		int extensionDevice;
		bool isFiberSlave = false;
		/// <summary>
		/// Full object names of supply-current channels 1 to 3. A later device overwrites an
		/// earlier one, and an entry stays null when no device exposes that channel.
		/// </summary>
		string[] psuCurrents = new string[3];
		
		public NTS_GX(KavSet config, string ProductCode)
		{
			this.MyProductCode = ProductCode.ToUpper();
			for(int device = 1; device <= 5; device ++)
			{
				Comms.ObjectName objname = new Comms.ObjectName("output.psu.current", device);
				for(int channel = 1; channel <= 3; channel++)
				{
					objname.ArrayIndex = channel;
					if(config.Accessable( objname.Full ))
					{
						extensionDevice = device;
						if(channel < 4)
							psuCurrents[channel-1] = objname.Full;
					}
				}
			}
		}

		public override List<PortInfo> GetPortsInfo(KavSet config)
		{
			List<PortInfo> list = new List<PortInfo>();
			string portDesignation = "P2";
			// Only the first two characters of the uppercased code matter; for example, a code
			// starting with F2 labels the input as P2 plus the localized fiber text.
			if(this.MyProductCode!=null && this.MyProductCode!="" && this.MyProductCode.Length >= 2)
			{
				string code = this.MyProductCode.Substring(0,2);
				if( code=="E2" || code=="F2" || code=="F4" )
				{
					portDesignation = "P2 & " + R.S("port_designator.fiber", "Fiber");
					// Set here as a side effect and read by GetPortsEditDialogs after it calls
					// this method, so that call has to come first.
					isFiberSlave = true;
				}
			}
			list.Add( new PortInfo(PortType.INPUT, portDesignation, R.S("porttype.input_irigb", "IRIG-B")));

			if (config.ContainsKey("output.type.1"))
                list.Add(new PortInfo(PortType.OUTPUT, "P3", null));
			else
				list.Add( new PortInfo(PortType.OUTPUT, "P3", R.S("porttype.output.irigb", "IRIG-B")));
			
			list.Add( new PortInfo(PortType.RELAY, "P4/A", R.S("porttype.alarm.antenna", "Antenna")) );
			list.Add( new PortInfo(PortType.RELAY, "P4/B", R.S("porttype.alarm.sync", "Sync")) );
			list.Add( new PortInfo(PortType.RELAY, "P5/A", R.S("porttype.alarm.power_a", "Power A")) );
			list.Add( new PortInfo(PortType.RELAY, "P5/B", R.S("porttype.alarm.power_b", "Power B")) );
			list.Add( new PortInfo(PortType.OUTPUT, "P6", null));
			list.Add( new PortInfo(PortType.OUTPUT, "P7", null));
			list.Add( new PortInfo(PortType.OUTPUT, "P8", null));
			list.Add( new PortInfo(PortType.OUTPUT, "P9", null));
			list.Add( new PortInfo(PortType.OUTPUT, "P10", null));
			list.Add( new PortInfo(PortType.OUTPUT, "P11", null));

			return list;
		}

		public override List<UserTabControl> GetPortsEditDialogs(UserTabControl.HasChanged change, KavSet config)
		{
			List<UserTabControl> tabs = new List<UserTabControl>();
			List<PortInfo> p = GetPortsInfo(config);
			
			// Tab positions follow GetPortsInfo's order exactly: indexes 0 to 11 map to P2, P3,
			// the four relays, then P6 to P11.
			tabs.Add(new PulseInputPort(p[0].ToString(), config, change, isFiberSlave, 1));
			if (config.ContainsKey("output.type.1"))
                tabs.Add(new PulsePort(p[1].ToString(), config, change, 1, false, null));
			else
			tabs.Add(new DCLSIrigPort(p[1].ToString(), config, change, 1));		
			tabs.Add(new AlarmNoConfigPort(p[2].ToString(), config, change, UserTabControl.AlarmType.antenna_fail));
			tabs.Add(new AlarmNoConfigPort(p[3].ToString(), config, change, UserTabControl.AlarmType.non_holdover));
			tabs.Add(new AlarmNoConfigPort(p[4].ToString(), config, change, UserTabControl.AlarmType.power_fail_a));
			tabs.Add(new AlarmNoConfigPort(p[5].ToString(), config, change, UserTabControl.AlarmType.power_fail_b));

			// Outputs P6 to P11 use channels 2 to 7, and each consecutive pair shares one
			// supply-current name. The last pair passes true for the flag that the earlier outputs
			// leave false.
			tabs.Add(new PulsePort(p[6].ToString(), config, change, 2, false, psuCurrents[0]));
			tabs.Add(new PulsePort(p[7].ToString(), config, change, 3, false, psuCurrents[0]));

			tabs.Add(new PulsePort(p[8].ToString(), config, change, 4, false, psuCurrents[1]));
			tabs.Add(new PulsePort(p[9].ToString(), config, change, 5, false, psuCurrents[1]));

			tabs.Add(new PulsePort(p[10].ToString(), config, change, 6, true, psuCurrents[2]));
			tabs.Add(new PulsePort(p[11].ToString(), config, change, 7, true, psuCurrents[2]));

			return tabs;
		}
	}
}
