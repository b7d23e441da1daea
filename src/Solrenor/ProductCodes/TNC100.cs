/*
 * Describes the TNC100 unit as two pulse outputs and one relay, and builds matching tabs: pulse
 * channels 1 and 2 and an alarm output tab. GetPortsInfo ignores its config argument, and the tabs
 * take their titles from the port list by position.
 */
#region
using System.Collections.Generic;
using System.Windows.Forms;
using ResHelpers;
using Solrenor.UnitWindow;
#endregion

namespace Solrenor.ProductCodes
{
    internal class TNC100 : SpecificProduct
    {
        public override List<PortInfo> GetPortsInfo(KAV.KavSet config)
        {
            var ret = new List<PortInfo>
                      {
                          new PortInfo(PortType.OUTPUT, "P1", null),
                          new PortInfo(PortType.OUTPUT, "P2", null),
                          new PortInfo(PortType.RELAY, R.S("port_designator.relay", "RELAY"), null),
                      };

            return ret;
        }

        public override List<UserTabControl> GetPortsEditDialogs(UserTabControl.HasChanged change, KAV.KavSet config)
        {
            var ret = new List<UserTabControl>();
            var plist = GetPortsInfo(config);

            // Positions 0 to 2 follow the list order in GetPortsInfo; changing that order retitles
            // these tabs.
            ret.Add(new PulsePort(plist[0].ToString(), config, change, 1));
            ret.Add(new PulsePort(plist[1].ToString(), config, change, 2));
            ret.Add(new AlarmOutputPort(plist[2].ToString(), config, change));

            return ret;
        }
    }
}
