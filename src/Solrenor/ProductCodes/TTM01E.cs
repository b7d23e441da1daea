/*
 * Builds the port list and tabs for a unit whose outputs depend on a plugin type, read once from
 * metadata in the constructor. A serial, TTL or AM plugin adds one or two ports before the sync
 * alarm relay. Any other or absent type leaves only the relay. GetPortsEditDialogs switches on the
 * same plugin cases as GetPortsInfo so that its indexes line up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KAV;
using ResHelpers;
using Solrenor.UnitWindow;

namespace Solrenor.ProductCodes
{
	class TTM01E : SpecificProduct
	{
		/// <summary>
		/// Stays NONE unless the metadata has output.plugin.type.1; that key's numeric value is
		/// cast directly to the enum.
		/// </summary>
		protected SpecificProduct.Plugin plugin = SpecificProduct.Plugin.NONE;

		public TTM01E(KavSet metadata):base()
		{
			if( metadata.ContainsKey("output.plugin.type.1") == true )
				plugin = (SpecificProduct.Plugin) ((int)metadata["output.plugin.type.1"].UInt32);
		}



        
		public override List<PortInfo>	GetPortsInfo(KavSet config)
		{
			List<PortInfo> list = new List<PortInfo>();
					
			switch(plugin)
			{
				case SpecificProduct.Plugin.SERIAL:
					list.Add( new PortInfo(PortType.OUTPUT, "A", null) );
					list.Add( new PortInfo(PortType.SERIAL, "B", R.S("porttype.serial", "Serial String")) );
					break;
				case SpecificProduct.Plugin.TTL:
					list.Add( new PortInfo(PortType.OUTPUT, "A", null) );
					list.Add( new PortInfo(PortType.OUTPUT, "B", null) );
					break;
				case SpecificProduct.Plugin.AMPASSIVE:
				// Passive and active AM plugins share one AM IRIG-B output on A.
				case SpecificProduct.Plugin.AMACTIVE:
					list.Add( new PortInfo(PortType.OUTPUT, "A", R.S("porttype.amirig", "AM IRIG-B")) );
					break;
			}
			
			list.Add( new PortInfo(PortType.RELAY, "ALM", R.S("porttype.alarm.sync", "Sync")) );

			return list;
		}

		public override List<UserTabControl> GetPortsEditDialogs(UserTabControl.HasChanged change, KavSet config)
		{
			List<UserTabControl> tabs = new List<UserTabControl>();
			List<PortInfo> p = GetPortsInfo(config);
			switch(plugin)
			{
				case SpecificProduct.Plugin.SERIAL:
					tabs.Add(new PulsePort(p[0].ToString(), config, change, 1, false, null));
					tabs.Add(new SerialPort(p[1].ToString(), false, 7167u, config, change));
					break;
				case SpecificProduct.Plugin.TTL:
					tabs.Add(new PulsePort(p[0].ToString(), config, change, 1, false, null));
					tabs.Add(new PulsePort(p[1].ToString(), config, change, 2, false, null));
					break;
				case SpecificProduct.Plugin.AMPASSIVE:
				case SpecificProduct.Plugin.AMACTIVE:
					tabs.Add( new AMIRIGPortNoConfig(p[0].ToString(), config, change));
					break;
			}

			// Taking the last entry finds the relay whatever the plugin added. It is at index 2
			// for serial or TTL, 1 for AM, and 0 otherwise.
			tabs.Add( new AlarmNoConfigPort(p.Last().ToString(), config, change, UserTabControl.AlarmType.non_holdover));

			return tabs;
		}
	}
}
