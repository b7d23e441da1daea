/*
 * Describes two FLAR pulse inputs in one rich text box, each headed by an entry from portLabels,
 * and turns two boolean config keys into a single input description code. The constructor
 * registers the group box under "cbInputType" with SetIRIGInput and GetIRIGInput, then writes the
 * text.
 */
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using KAV;

namespace Solrenor.UnitWindow
{
	// a port with inputs ONLY!
	internal partial class BPAPulseInputPort : UserTabControl
	{
        Color HiLiteColor = Color.Black;
        Color TextColor = Color.Black;
        string[] MyPortLabels;

		// constructor
		public BPAPulseInputPort(string name, KavSet config, HasChanged changed, string[] portLabels)
			: base(config)
		{
			InitializeComponent();
			MyName = name;
			MyChangeFunct = changed;
			// Must hold at least two entries; SetIrigInputText reads indices 0 and 1.
			MyPortLabels = portLabels;
			// Static
			MyStaticElements.Add("cbInputType", new UserElement(1, new NewDispatcher(SetIRIGInput), new NewFetcher(GetIRIGInput), new string[]{"input.irig.monitor","input.event_recording.enable"}, new Control[]{gbIRIGInput}));
			
			SetIrigInputText();
		}

		// this sets the Irig test text for devices with fixed serial output IRIG ports
		void SetIrigInputText()
		{
			// Removes the designer-assigned text before the descriptions are appended.
			rtIrigInputText.Clear();

			StringBuilder sb = new StringBuilder();

			foreach(string s in ResHelpers.R.S("port.bpa_input.message.flar", "Accepts a TTL level pulse corresponding to an external event.\nTime stamps are recorded on the positive  edge of each pulse.").Split('\n'))
			{
				sb.AppendLine(s);
			}
			
			// Headings use TextColor and the body uses HiLiteColor; both are Black, so there is no
			// visible difference.
			SerStringsAppend(MyPortLabels[0] + " " + ResHelpers.R.S( "port_bpa_input.heading.flar", "FLAR Input")+"\n", TextColor);
			SerStringsAppend(sb.ToString(), HiLiteColor);
			SerStringsAppend("\n", HiLiteColor);
			SerStringsAppend(MyPortLabels[1] + " " + ResHelpers.R.S("port_bpa_input.heading.flar", "FLAR Input")+"\n", TextColor);
			SerStringsAppend(sb.ToString(), HiLiteColor);
		}

		// append some serial strings with hilites where appropriate.
		void SerStringsAppend(string text, Color TextColor)
		{
			// A zero-length selection at the end makes SelectionColor apply only to the appended
			// text.
			rtIrigInputText.SelectionStart = rtIrigInputText.TextLength;
			rtIrigInputText.SelectionLength = 0;
			rtIrigInputText.SelectionColor = TextColor;
			rtIrigInputText.AppendText(text);
		}
		void SetIRIGInput(UserElement me, KavSet NewData, bool UpdateOnly)
		{
			bool monitor = false;
			bool event_record = false;
			int inputDescr = 0;

			try
			{
				KavElement KV;
				if(((NewData.TryGetValue("input.irig.monitor", out KV)) && (KV != null)) && (KV.IsValid))
				{
					monitor = KV.Bool;
				}
				if(((NewData.TryGetValue("input.event_recording.enable", out KV)) && (KV != null)) && (KV.IsValid))
				{
					event_record = KV.Bool;
				}
				// Code mapping: neither set 0, monitor only 1, event recording only 2, both 3.
				// Missing or invalid keys count as false; monitor true with event recording false
				// gives "1".
				if(monitor && !event_record)
				{
					inputDescr = 1;
				}
				if(!monitor && event_record)
				{
					inputDescr = 2;
				}
				if(monitor && event_record)
				{
					inputDescr = 3;
				}
				
				// Any exception here is swallowed, so the change callback is skipped without
				// notice.
				MyChangeFunct.Invoke(me.GetVariableNames, "2", inputDescr.ToString());
			}
			catch
			{
			}
		}
		void GetIRIGInput(UserElement me, KavSet data, bool FetchAll)
		{
			// Writes fixed values whatever the UI shows and ignores FetchAll. Read back through
			// SetIRIGInput these give code 2.
			data.Set("input.irig.monitor", false);
			data.Set("input.event_recording.enable", true);
		}
	}
}
