/*
 * Shows an alarm relay panel with a numeric delay (0–255, from the designer Maximum) bound to one
 * config key chosen by alarm type, and keeps every AlarmDelayConfigPort on the same PortsTab in
 * step. On Load it walks up the parent chain to the PortsTab and collects all its
 * AlarmDelayConfigPort controls, this one included, as peers. A user change runs the base handler,
 * then sends the key and value to each peer, whose handle_change sets any NumericUpDown bound to
 * that key. The dontPropogate flag stops those updates, and config loads through SetNumericX, from
 * being sent on again.
 */
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using KAV;
using System.Linq;

namespace Solrenor.UnitWindow
{
	internal partial class AlarmDelayConfigPort : UserTabControl
	{

        private AlarmType alarmType;
        /// <summary>
        /// Assigned only by the Load handler, and only when a PortsTab ancestor is found.
        /// </summary>
        private List<AlarmDelayConfigPort> peers;
        private KavSet MyConfig;
       
		// constructor
        public AlarmDelayConfigPort(string name, AlarmType alarmType, KavSet config, HasChanged changed)
			: base(config)
		{
			InitializeComponent();
			MyChangeFunct = changed;
            MyName = name;
            MyConfig = config;
            this.alarmType = alarmType;
            // Types not listed below keep this power key; both power fail types share it, so a
            // change on one power port is mirrored to the other.
            string prop = "alarms.delay.power";
            switch (alarmType)
            {
                case (AlarmType.power_fail_a):
                case (AlarmType.power_fail_b):
                    prop = "alarms.delay.power";
                    break;
                case (AlarmType.antenna_fail):
                case (AlarmType.antenna_high):
                case (AlarmType.antenna_low):
                    prop = "alarms.delay.antenna";
                    break;
            }
            MyStaticElements.Add(
                "nudDelay",
                new UserElement(
                    new NewDispatcher(SetNumericX),
                    new NewFetcher(GetNumeric),
                    new string[]{prop},
                    new Control[]{nudDelay})
            );

			SetAlarmText();
		}

        bool dontPropogate=false;
        /// <summary>
        /// Wraps the inherited SetNumeric with the flag set, so values loaded from config update
        /// this control without being pushed to peers.
        /// </summary>
        private void SetNumericX(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            dontPropogate = true;
            SetNumeric(me, NewData, UpdateOnly);
            dontPropogate = false;
        }

		private void SetAlarmText()
		{
			KavElement KV;
			StringBuilder sb = new StringBuilder();
			// Only the presence of this key matters; KV is not read. If present, the heading
			// becomes the customisable relay text and no type-specific line is added.
			if (MyConfig.TryGetValue("alarms.relay_mask.bit_holdover.1", out KV) == false)
			{
				gbAlarmText.Text = MyName;
				switch (alarmType)
				{
					case (AlarmType.antenna_fail):
					case (AlarmType.antenna_high):
					case (AlarmType.antenna_low):
                        sb.AppendLine(ResHelpers.R.S("port_alarm_delay.message.alarm_type_antenna", "A GPS signal receive fail (Antenna fail) alarm."));
						break;
					case (AlarmType.power_fail_a):
					    sb.AppendLine(ResHelpers.R.S("port_alarm_delay.message.alarm_type_power_a", "A power “A” fail alarm."));
						break;
					case (AlarmType.power_fail_b):
					    sb.AppendLine(ResHelpers.R.S("port_alarm_delay.message.alarm_type_power_b", "A power “B” fail alarm."));
						break;
				}
				// Blank line between the alarm type line and the relay info line.
				sb.AppendLine();
			}
			else
			{
			    gbAlarmText.Text = ResHelpers.R.S("port_alarm.heading.custoisable", "Customisable Alarm Relay");
			}
            sb.AppendLine(ResHelpers.R.S("port_alarm.message.relay_info", "The alarm output is a type A (normally-open) dry contact type (implemented using a solid state relay)."));

			rtAlarmText.Text = sb.ToString();
		}

        /// <summary>
        /// Sets only the elements whose VariableNames contain key, and checks only each element's
        /// first control. For example, an "alarms.delay.antenna" change leaves a power alarm port
        /// unchanged.
        /// </summary>
        private void handle_change(string key, decimal value)
        {
            // The flag is on this instance, so the ValueChanged raised by the assignment below
            // does not forward the value again.
            dontPropogate = true;
            foreach (var kvp in MyStaticElements.Where((x) => x.Value.VariableNames.Contains(key)))
            {
                if (kvp.Value.Controls.First() is NumericUpDown)
                {
                    (kvp.Value.Controls.First() as NumericUpDown).Value = value;
                }
            }
            dontPropogate = false;
        }

        private void nudDelay_ValueChanged(object sender, System.EventArgs e)
        {
            // The base handler runs whether or not the change came from a peer.
            base.nudValueChanged(sender, e);
            if (!dontPropogate)
            {
                NumericUpDown nud = sender as NumericUpDown;
                foreach (AlarmDelayConfigPort peer in peers)
                {
                    // The key sent is the first variable name of the element registered under the
                    // control's Name, here "nudDelay".
                    peer.handle_change(
                        MyStaticElements[nud.Name].VariableNames.First(),
                        nud.Value
                        );
                }
            }
        }

        private void AlarmDelayConfigPort_Load(object sender, System.EventArgs e)
        {
            // Climbs parents until a PortsTab is reached or the top is passed.
            Control P = this;
            while (P!=null && !(P is PortsTab))
            {
                P = P.Parent;
            } 
            if(P!=null)
                peers = 
                (P as PortsTab).AllPortControls
                .Where((x)=>x is AlarmDelayConfigPort)
                .Select((x)=> x as AlarmDelayConfigPort).ToList();
        }
	}
}
