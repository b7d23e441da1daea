/*
 * Shows a fixed description of an alarm relay with nothing to edit; no elements are registered.
 * The text is built once in the constructor from the alarm type and from whether the config holds
 * alarms.relay_mask.bit_holdover.1. CanShow always returns true and CheckFieldAvailability does
 * nothing, so neither availability nor display depends on config.
 */
using System.Text;
using System.Windows.Forms;
using KAV;

namespace Solrenor.UnitWindow
{
	internal partial class AlarmNoConfigPort : UserTabControl
	{

        private KavSet MyConfig;
		private AlarmType alarmType;
		
		// constructor
		public AlarmNoConfigPort(string name, KavSet config, HasChanged changed, AlarmType alarm)
			: base(config)
		{
			InitializeComponent();
			MyChangeFunct = changed;
            MyName = name;
            MyConfig = config;
			alarmType = alarm;
			SetAlarmText();
		}
		
		private void SetAlarmText()
		{
			KavElement KV;
			StringBuilder sb = new StringBuilder();
			// Same test as AlarmDelayConfigPort: if the key is present, the heading is the
			// customisable relay text and no type line is added; KV is not read.
			if(MyConfig.TryGetValue("alarms.relay_mask.bit_holdover.1", out KV) == false)
			{
				gbAlarmText.Text = MyName;
				// Unlike the delay port, non_holdover has its own text, and the other messages
				// state a fixed 5 second delay. Types not listed get only the blank line.
				switch(alarmType)
				{
					case(AlarmType.antenna_fail):
					case(AlarmType.antenna_high):
					case(AlarmType.antenna_low):
                        sb.AppendLine(ResHelpers.R.S("port_alarm_noconfig.message.alarm_type_antenna", "A GPS signal receive fail (Antenna fail) alarm. Alarm signalling is delayed by 5 seconds"));
						break;
					case(AlarmType.non_holdover):
					    sb.AppendLine(ResHelpers.R.S("port_alarm_noconfig.message.alarm_type_non_holdover", "A time source synchronization fail alarm. At the expiry of the sync “Holdover time”, the alarm condition is signaled. When sync is restored, the alarm condition is retained for 5 seconds before being cancelled. The holdover time is configured on the I/O tab."));
						break;
					case(AlarmType.power_fail_a):
					    sb.AppendLine(ResHelpers.R.S("port_alarm_noconfig.message.alarm_type_power_a", "A power “A” fail alarm. Alarm signalling is delayed by 5 seconds"));
						break;
					case(AlarmType.power_fail_b):
					    sb.AppendLine(ResHelpers.R.S("port_alarm_noconfig.message.alarm_type_power_b", "A power “B” fail alarm. Alarm signalling is delayed by 5 seconds"));
						break;
				}
				sb.AppendLine();
			}
			else
			{
                gbAlarmText.Text = ResHelpers.R.S("port_alarm.heading.custoisable", "Customisable Alarm Relay");
			}
            sb.AppendLine(ResHelpers.R.S("port_alarm.message.relay_info", "The alarm output is a type A (normally-open) dry contact type (implemented using a solid state relay)."));
			
			rtAlarmText.Text = sb.ToString();
		}
		
		public override bool CanShow()
		{
			// Always shown whatever the config.
			return true;
		}
		
		/// <summary>
		/// Nothing here depends on config fields, so there is nothing to enable or hide.
		/// </summary>
		public override void CheckFieldAvailability(bool ShowStatic)
		{
		}
	}
}
