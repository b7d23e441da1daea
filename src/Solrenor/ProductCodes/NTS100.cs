/*
 * Describes a product with a single relay port. GetPortsInfo lists it with a localized designator,
 * and GetPortsEditDialogs builds one alarm-output tab from that list's first entry, so the two
 * must stay in step.
 */
using System.Collections.Generic;
using KAV;
using ResHelpers;
using Solrenor.UnitWindow;

namespace Solrenor.ProductCodes
{
	class NTS100 : SpecificProduct
	{
		public override List<PortInfo>	GetPortsInfo(KavSet config)
		{
			List<PortInfo> list = new List<PortInfo>();
			list.Add( new PortInfo(PortType.RELAY, R.S("port_designator.relay", "RELAY"), null) );
			return list;
		}

		public override List<UserTabControl> GetPortsEditDialogs(UserTabControl.HasChanged change, KavSet config)
		{
			List<UserTabControl> tabs = new List<UserTabControl>();
			List<PortInfo> p = GetPortsInfo(config);
			tabs.Add( new AlarmOutputPort(p[0].ToString(), config, change, null));
			return tabs;
		}
	}
}
