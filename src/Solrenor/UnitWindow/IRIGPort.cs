/*
 * Configures one IRIG-B output port from a KAV config set. The stream A and B radio buttons choose
 * between the plain and the alternate IRIG-B kinds, and the suppression combo is handled by the
 * base class. The constructor registers UserElements whose setter and getter pairs load controls
 * from a KavSet and write edits back under config variable names. Loading and user clicks both
 * update outputKind, rebuild the tab title through UpdateName and report the baseline and new
 * value through MyChangeFunct.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Solrenor.UnitWindow
{
    partial class IRIGPort : SuppressibleOutput
    {
        internal override void SetCallbackParentWindow(ParentWindowUpdate callthis)
        {
            this.WindowUpdater = callthis;
        }

        ToolTip MyToolTipOutputKind = new ToolTip();
        int[] MaxValue = new int[4];

        public IRIGPort(string name, bool isAM, KAV.KavSet config, HasChanged changed, int index)
            : base(config, changed, index, false)
        {
            InitializeComponent();

            //Set up defaults for this port
            this.portName = name.Trim();
            this.MyName = name;
            this.MyUsesIrig = true;
            // The base constructor was given isAM false, so the caller's flag only takes effect
            // from here on.
            this.isAM = isAM;
            MyStaticElements.Add("cbSuppressWhen", new UserElement(1, SetSuppressWhen, GetSuppressWhen, new string[] { "output.suppressible_outputs" }, new Control[] { cbSuppressWhen, lSuppressWhen }));
            // The output kind has no control of its own: SetType shows it on the stream radio
            // buttons and GetType reads it back from them.
            MyStaticElements.Add("cbOutputKind", new UserElement(index, SetType, GetType, new string[] { "output.type.{0}" }, new Control[] { }));
            // No setter or getter: this element only ties the stream controls and payload label to
            // the variable name.
            MyStaticElements.Add("rbStream", new UserElement(index, null, null, new string[] { "output.irig.binary_seconds.2" }, new Control[] { radioStreamA, radioStreamB, lPayload }));
        }

        private void SetType(UserElement me, KAV.KavSet NewData, bool UpdateOnly)
        {
            KAV.KavElement k;
            if (NewData.TryGetValue(me.VariableNames.First(), out k))
            {
                try
                {
                    //We know it is IRIG - grab the type of DCLS or Manchester
                    this.outputKind = (SuppressibleOutput.OutputKind)k.Int32;

                    // Every alternate kind, Manchester included, becomes ALT_AM or ALT_DCLS by
                    // isAM. Every other value, e.g. IRIGB_MM (2) or an out-of-range number,
                    // becomes IRIGB_AM or IRIGB_DCLS.
                    if (this.outputKind == OutputKind.IRIGB_ALT_DCLS || this.outputKind == OutputKind.IRIGB_ALT_MM || this.outputKind == OutputKind.IRIGB_ALT_AM)
                    {
                        this.outputKind = isAM ? OutputKind.IRIGB_ALT_AM : OutputKind.IRIGB_ALT_DCLS;
                    }
                    else
                    {
                        this.outputKind = isAM ? OutputKind.IRIGB_AM : OutputKind.IRIGB_DCLS;
                    }

                    // Stream B stands for the alternate kinds. Changing Checked raises
                    // CheckedChanged, so rbCheckedChanged can run during this load.
                    radioStreamB.Checked = (this.outputKind == OutputKind.IRIGB_ALT_DCLS || this.outputKind == OutputKind.IRIGB_ALT_MM || this.outputKind == OutputKind.IRIGB_ALT_AM);
                    radioStreamA.Checked = !radioStreamB.Checked;

                    if (!UpdateOnly)
                    {
                        // The baseline is the stream A flag as "True" or "False", the same text
                        // GetType compares against.
                        me.OldValue = radioStreamA.Checked.ToString();
                    }

                    if (this.outputKind == OutputKind.IRIGB_ALT_AM || this.outputKind == OutputKind.IRIGB_AM)
                    {
                        me.OldValue = radioStreamA.Checked.ToString();
                    }

                    UpdateName();
                    MyChangeFunct(me.GetVariableNames, me.OldValue, radioStreamA.Checked.ToString());
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Writes the stream B or A kind in the AM or DCLS form chosen by isAM. It writes only
        /// when FetchAll is set or the stream differs from the loaded baseline. A null OldValue
        /// suppresses the write unless FetchAll is set.
        /// </summary>
        private void GetType(UserElement me, KAV.KavSet data, bool FetchAll)
        {
            if (radioStreamB.Checked)
            {
                this.outputKind = isAM ? OutputKind.IRIGB_ALT_AM : OutputKind.IRIGB_ALT_DCLS;
            }
            else
            {
                this.outputKind = isAM ? OutputKind.IRIGB_AM : OutputKind.IRIGB_DCLS;
            }

            // E.g. baseline "True" with stream B now checked gives "False", so the kind is
            // written; if both are "True", nothing is written unless FetchAll.
            if (FetchAll || ((me.OldValue != null) && (me.OldValue != radioStreamA.Checked.ToString())))
            {
                data.Set(me.VariableNames.First(), (int)this.outputKind);
            }
        }

        /// <summary>
        /// Selects the tcIrig page whose IRIGB_SubTab has channelNumber 1 for stream A or 2 for
        /// stream B, or 0 while radioStreamA is not visible (also the case while a parent is
        /// hidden). If no page matches, the selection stays as it is.
        /// </summary>
        public void refreshGlobalSettingsDisplay()
        {
            int channelToSearchFor = 0;

            if (radioStreamA.Visible)
            {
                if (radioStreamA.Checked == true)
                {
                    channelToSearchFor = 1;
                }
                else
                {
                    channelToSearchFor = 2;
                }
            }

            foreach (TabPage page in tcIrig.TabPages)
            {
                IRIGB_SubTab pageToCheck = page.Controls.OfType<IRIGB_SubTab>().FirstOrDefault();

                if (pageToCheck != null && pageToCheck.channelNumber == channelToSearchFor)
                {
                    tcIrig.SelectedTab = page;
                    return;
                }
            }
            return;
        }

        public enum EveryInterval
        {
            DAY, HOUR, MINUTE, SECOND
        }

        private void rbCheckedChanged(object sender, EventArgs e)
        {
            UserElement MyType = MyStaticElements["cbOutputKind"] as UserElement;

            if (MyType != null)
            {
                if (radioStreamB.Checked)
                {
                    // GetType derives the saved kind again from isAM and the stream, so this value
                    // only shapes the title until then.
                    this.outputKind = OutputKind.IRIGB_ALT_AM;
                }
                else
                {
                    this.outputKind = OutputKind.IRIGB_AM;
                }

                refreshGlobalSettingsDisplay();
                UpdateName();
                MyChangeFunct(MyType.GetVariableNames, MyType.OldValue, radioStreamA.Checked.ToString());
            }
        }

        /// <summary>
        /// The base handler updates supressionMode and reports the change; then the title is
        /// rebuilt.
        /// </summary>
        private void cbSuppressWhen_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbSuppressWhenChanged(sender, e);
            UpdateName();
        }

    }
}
