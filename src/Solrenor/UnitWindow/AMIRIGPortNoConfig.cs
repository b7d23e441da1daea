/*
 * Builds a panel for an IRIG-B output port where the only setting is the "suppress when" choice;
 * the rest is explanatory text. Each constructor runs InitializeComponent first, then registers
 * the group box against an IEEE 1344 extensions key template and the combo box against
 * output.suppressible_outputs, using the inherited SetSuppressWhen and GetSuppressWhen to move
 * values. Localised message text is split on '\n' and rebuilt with AppendLine before it is shown.
 * Combo box selection changes go to the base handler cbSuppressWhenChanged.
 */
using System.Text;
using System.Windows.Forms;
using KAV;

namespace Solrenor.UnitWindow
{
	// This class AMIRIG and DCAM ports that do not have any need to configure anything
	internal partial class AMIRIGPortNoConfig : SuppressibleOutput
	{
		// constructor
		public AMIRIGPortNoConfig(string name, KavSet config, HasChanged changed) : base(config, changed, 4, true)
		{
			// Must come first, because the registrations and Text assignments below use the
			// designer-created controls.
			InitializeComponent();
			MyName = name;
            portName = name;
            // This constructor is always AM; only the four-argument constructor can choose DCLS.
            outputKind = OutputKind.IRIGB_AM;
			MyStaticElements.Add("gbAMIRIG", new UserElement(1, null, null, new string[]{"output.irig.ieee1344_extensions.{0}"}, new Control[]{gbAMIRIG}));
			// The label is listed in the same element's control array as the combo box.
			MyStaticElements.Add("cbSuppressWhen", new UserElement(1, new NewDispatcher(SetSuppressWhen), new NewFetcher(GetSuppressWhen), new string[]{"output.suppressible_outputs"}, new Control[]{cbSuppressWhen, lSuppressWhen}));
			
			// Both this AM IRIG-B constructor and the DCAM/AC constructor set MyUsesIrig.
			MyUsesIrig = true;
			
			StringBuilder sb = new StringBuilder();
			
			// Splitting on '\n' and re-adding each piece with AppendLine turns every newline into
			// Environment.NewLine and adds one after the last line; "\n\n" becomes an empty line.
			foreach(string s in ResHelpers.R.S("port_am_irig_no_config.message.am_irig", "An amplitude modulated IRIG-B (B12x) signal. The mark/space amplitude modulation ratio is 10:3, and peak to peak output level is 8 V (max), 120 Ω output impedance.\n\nThe content of the IRIG-B signal is configured using the IRIG-B sub-tab.").Split('\n'))
			{
				sb.AppendLine(s);
			}
			
            // Same heading and message keys as the non-DCAM branch of the other constructor, so
            // both paths show identical text.
            gbAMIRIG.Text = ResHelpers.R.S("port_am_irig_no_config.heading.am_irig", "AM IRIG-B");
			rtAMIRIGB.Text = sb.ToString();
		}
		// alternate constructor for DCAM port
		public AMIRIGPortNoConfig(string name, KavSet config, HasChanged changed, bool DCAM) : base(config, changed, 3, true)
		{
			InitializeComponent();
			MyName = name;
            portName = name;
            // A DC/AM port is named as AM / DCLS IRIG-B; otherwise as AM IRIG-B.
            outputKind = DCAM ? OutputKind.IRIGB_DCLS : OutputKind.IRIGB_AM;
			MyUsesIrig = true;
			MyStaticElements.Add("gbAMIRIG", new UserElement(1, null, null, new string[]{"output.irig.ieee1344_extensions.{0}"}, new Control[]{gbAMIRIG}));
			MyStaticElements.Add("cbSuppressWhen", new UserElement(1, new NewDispatcher(SetSuppressWhen), new NewFetcher(GetSuppressWhen), new string[]{"output.suppressible_outputs"}, new Control[]{cbSuppressWhen, lSuppressWhen}));
			
			StringBuilder sb = new StringBuilder();
			// DCAM picks a different heading and a message about the switch below the port.
			if(DCAM)
			{
				gbAMIRIG.Text = ResHelpers.R.S("port_am_irig_no_config.heading.dc_am_irig", "DC/AM IRIG-B");
				foreach(string s in ResHelpers.R.S("port_am_irig_no_config.message.dc_am_irig", "Use the switch below the port to select between amplitude modulated IRIG-B (B12x) signal or DCLS IRIG-B (B00x) signal.\n\nThe content of the IRIG-B signal is configured using the IRIG-B sub-tab.").Split('\n'))
				{
					sb.AppendLine(s);
				}
			}
			else
			{
                gbAMIRIG.Text = ResHelpers.R.S("port_am_irig_no_config.heading.am_irig", "AM IRIG-B");
                foreach (string s in ResHelpers.R.S("port_am_irig_no_config.message.am_irig", "An amplitude modulated IRIG-B (B12x) signal. The mark/space amplitude modulation ratio is 10:3, and peak to peak output level is 8 V (max), 120 Ω output impedance.\n\nThe content of the IRIG-B signal is configured using the IRIG-B sub-tab.").Split('\n'))
                {
					sb.AppendLine(s);
				}
			}
			
			rtAMIRIGB.Text = sb.ToString();
		}
		internal override void SetCallbackParentWindow(ParentWindowUpdate callthis)
		{
			// Only stored here; nothing in this class calls it.
			WindowUpdater = callthis;
		}
		void cbSuppressWhen_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Selection handling lives in the base class; this only wires the designer event to
			// it.
			cbSuppressWhenChanged(sender, e);
		}
	}
}
