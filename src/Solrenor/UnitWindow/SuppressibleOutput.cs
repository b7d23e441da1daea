/*
 * Base tab for an output port whose suppression setting sits in one config value shared by all
 * ports, two bits per port at position portIndex*2. SetSuppressWhen unpacks this port's bits into
 * the combo and supressionMode. GetSuppressWhen packs the combo back into the shared value without
 * touching other ports' bits, and cbSuppressWhenChanged tracks user edits. UpdateName builds the
 * tab title from portName, outputKind, supressionMode and the PSU current, and hands it to the
 * parent window through WindowUpdater.
 */
using System;
using System.Windows.Forms;
using KAV;
using System.Linq;

namespace Solrenor.UnitWindow
{
    class SuppressibleOutput : UserTabControl
    {
        //Port type enumerator
        public enum OutputKind
        {
            /// <summary>
            /// Member order fixes the integers that SetType and GetType read and write as the
            /// output kind, so inserting or reordering members changes the stored meaning.
            /// </summary>
            PROGRAMMABLE_PULSE,
            IRIGB_DCLS,
            IRIGB_MM,
            DCF77,
            IRIGB_ALT_DCLS,
            IRIGB_ALT_MM,
            STRING,
            IRIGB_AM,
            IRIGB_ALT_AM
        };

        /// <summary>
        /// Selects AM wording in UpdateName and the AM forms in IRIGPort; a subclass may overwrite
        /// the value given to the constructor.
        /// </summary>
        protected bool isAM;

        //Configuration options
        protected int portIndex;
        protected string portName;
        protected string psuObjName;
        protected double portCurrent;

        //Port details
        protected uint supressionMode;               //0 - always, 1 - inaccurate, 2 - timeout
        /// <summary>
        /// Stays IRIGB_DCLS until a loader or handler sets a kind.
        /// </summary>
        protected OutputKind outputKind = OutputKind.IRIGB_DCLS;

        private SuppressibleOutput()
            : base(null)
        {

        }

        public int PortIndex
        {
            get
            {
                return portIndex;
            }
        }

        /// <summary>
        /// Combo index and mode differ: mode 1 (inaccurate) is index 2 and mode 2 (timeout) is
        /// index 1. The field is not assigned here; it follows the combo through
        /// cbSuppressWhenChanged where that handler is wired, and values above 2 are ignored.
        /// </summary>
        public uint SuppressionMode
        {
            get
            {
                return supressionMode;
            }
            set
            {
                if (MyStaticElements.TryGetValue("cbSuppressWhen", out UserElement SuppressWhen))
                {
                    switch (value)
                    {
                        case 0: (SuppressWhen.Controls.First() as ComboBox).SelectedIndex = 0; break; //Output always
                        case 1: (SuppressWhen.Controls.First() as ComboBox).SelectedIndex = 2; break; //Suppress when inaccurate
                        case 2: (SuppressWhen.Controls.First() as ComboBox).SelectedIndex = 1; break; //Suppress after timeout
                        default: break; //Ignore
                    }
                }
            }
        }

        /// <summary>
        /// Manages the suppression setting of this port (output.suppressible_outputs)
        /// </summary>
        public SuppressibleOutput(KavSet config, HasChanged changed, int portIndex, bool isAM)
            : base(config)
        {
            // Stored before any loader runs, since SetSuppressWhen and cbSuppressWhenChanged call
            // it without a null check.
            this.MyChangeFunct = changed;
            this.portIndex = portIndex;
            this.isAM = isAM;
        }

        /// <summary>
        /// Loads this port's two bits from the shared value into the combo and supressionMode; the
        /// mode number equals the bit value.
        /// </summary>
        public void SetSuppressWhen(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            ComboBox CB = me.Controls.First() as ComboBox;

            if (CB == null)
            {
                return;
            }

            KavElement k;
            if (NewData.TryGetValue(me.VariableNames.First(), out k))
            {
                uint portSetting = k.UInt32;
                // E.g. portIndex 2 with value 0x24: shifting by 4 gives 0x2, masking keeps 0x2, so
                // the port shows timeout. Each port owns two bits, so the 32-bit value holds ports
                // 0 to 15.
                portSetting = portSetting >> (portIndex * 2);
                portSetting &= 0x3;

                if (!UpdateOnly)
                {
                    // The baseline is the two-bit value as text, the form GetSuppressWhen and
                    // cbSuppressWhenChanged compare and report.
                    me.OldValue = portSetting.ToString();
                }

                // Bit 0x2 is tested first, so the value 3 shows as timeout.
                if ((portSetting & 0x2) == 0x2)
                {
                    CB.SelectedIndex = 1;
                    supressionMode = 2;
                }
                else if ((portSetting & 0x1) == 0x1)
                {
                    CB.SelectedIndex = 2;
                    supressionMode = 1;

                }
                else
                {
                    CB.SelectedIndex = 0;
                    supressionMode = 0;
                }

                MyChangeFunct(me.GetVariableNames, me.OldValue, portSetting.ToString());
                UpdateName();
            }
        }

        /// <summary>
        /// Writes this port's bits into the shared value, leaving other ports' bits as they are in
        /// data.
        /// </summary>
        protected void GetSuppressWhen(UserElement me, KavSet data, bool FetchAll)
        {
            //Which port suppress 
            uint newSetting = 0;
            uint mask = 0x3;

            ComboBox CB = me.Controls.First() as ComboBox;

            if (CB == null)
            {
                return;
            }

            // Any other index, including -1 with nothing selected, means never suppress (bits 0).
            switch (CB.SelectedIndex)
            {
                case 1: newSetting = 2; break;   //Plug in - supress after timeout
                case 2: newSetting = 1; break;   //Plug in - supress when inaccurate
                default: break;                  //default - Dont suppress at all
            }

            // Compared as text with the baseline SetSuppressWhen stored; a null baseline always
            // differs, so the value is written.
            if (FetchAll || newSetting.ToString() != me.OldValue)
            {
                uint currentSetting = 0;

                // E.g. portIndex 1, setting 1: newSetting becomes 0x4 and mask 0xC; with current
                // 0x0B, clearing gives 0x03 and OR gives 0x07.
                newSetting <<= (portIndex * 2);
                mask <<= (portIndex * 2);

                KavElement k;
                // If data lacks the value, other ports' bits are written as zero.
                if (data.TryGetValue(me.VariableNames.First(), out k))
                {
                    currentSetting = k.UInt32;
                }

                currentSetting &= ~mask;
                currentSetting |= newSetting;

                data.Set(me.VariableNames.First(), currentSetting);
            }
        }

        /// <summary>
        /// Maps the user's combo choice to the same bit value GetSuppressWhen writes, updates
        /// supressionMode and retitles the tab.
        /// </summary>
        public void cbSuppressWhenChanged(object sender, EventArgs e)
        {
            UserElement MyUserElement = MyStaticElements["cbSuppressWhen"] as UserElement;
            uint newIndex = 0;

            ComboBox cb = sender as ComboBox;

            if (cb == null)
            {
                return;
            }

            switch (cb.SelectedIndex)
            {
                case 1: newIndex = 2; supressionMode = 2; break;   //Plug in - supress after timeout
                case 2: newIndex = 1; supressionMode = 1; break;   //Plug in - supress when inaccurate
                default: supressionMode = 0; break;                //default - Dont suppress at all
            }

            // update this tab window's name
            UpdateName();

            // Reports the stored baseline and the new two-bit value, both as text in the same
            // form.
            MyChangeFunct(MyUserElement.GetVariableNames, MyUserElement.OldValue, newIndex.ToString());
        }

        /// <summary>
        /// Starting from portName, not MyName, keeps repeated calls from stacking suffixes.
        /// </summary>
        protected string UpdateName()
        {
            System.Text.StringBuilder strippedName = new System.Text.StringBuilder(portName);

            string dcToken;
            string mmToken;

            // These tokens are used only by the DCLS and Manchester kinds; AM kinds always append
            // the AM text.
            if (isAM)
            {
                dcToken = ResHelpers.R.S("port.payload.modulation.am_dcls", "AM / DCLS");
                mmToken = ResHelpers.R.S("port.payload.modulation.am_mm", "AM / Manchester");
            }
            else
            {
                dcToken = ResHelpers.R.S("port.payload.modulation.dcls", "DCLS");
                mmToken = ResHelpers.R.S("port.payload.modulation.mm", "Manchester");
            }

            switch (outputKind)
            {
                case OutputKind.PROGRAMMABLE_PULSE:
                    strippedName.Append(" - " + ResHelpers.R.S("port_payload.user_defined_pulse", "User Defined Pulse"));
                    break;

                case OutputKind.IRIGB_DCLS:
                    // With MaxIRIG above 1 the stream letter is named; otherwise plain IRIG-B.
                    // STRING adds nothing.
                    if (MaxIRIG > 1)
                    {
                        strippedName.Append(" - " + ResHelpers.R.S("port_payload.irigb_streama", "IRIG-B - Stream A") + " - " + dcToken);
                    }
                    else
                    {
                        strippedName.Append(" - " + ResHelpers.R.S("port_payload.irigb", "IRIG-B") + " - " + dcToken);
                    }
                    break;

                case OutputKind.IRIGB_MM:
                    if (MaxIRIG > 1)
                    {
                        strippedName.Append(" - " + ResHelpers.R.S("port_payload.irigb_streama", "IRIG-B - Stream A") + " - " + mmToken);
                    }
                    else
                    {
                        strippedName.Append(" - " + ResHelpers.R.S("port_payload.irigb", "IRIG-B") + " - " + mmToken);
                    }
                    break;

                case OutputKind.DCF77:
                    strippedName.Append(" - " + ResHelpers.R.S("port_payload.dcf77", "DCF 77"));
                    break;

                case OutputKind.IRIGB_ALT_DCLS:
                    if (MaxIRIG > 1)
                    {
                        strippedName.Append(" - " + ResHelpers.R.S("port_payload.irigb_streamb", "IRIG-B - Stream B") + " - " + dcToken);
                    }
                    else
                    {
                        strippedName.Append(" - " + ResHelpers.R.S("port_payload.irigb", "IRIG-B") + " - " + dcToken);
                    }
                    break;

                case OutputKind.IRIGB_ALT_MM:
                    if (MaxIRIG > 1)
                    {
                        strippedName.Append(" - " + ResHelpers.R.S("port_payload.irigb_streamb", "IRIG-B - Stream B") + " - " + mmToken);
                    }
                    else
                    {
                        strippedName.Append(" - " + ResHelpers.R.S("port_payload.irigb", "IRIG-B") + " - " + mmToken);
                    }
                    break;

                case OutputKind.IRIGB_AM:
                    if (MaxIRIG > 1)
                    {
                        strippedName.Append(" - " + ResHelpers.R.S("port_payload.irigb_streama", "IRIG-B - Stream A") + " - " + ResHelpers.R.S("port.payload.modulation_am", "AM"));
                    }
                    else
                    {
                        strippedName.Append(" - " + ResHelpers.R.S("port_payload.irigb", "IRIG-B") + " - " + ResHelpers.R.S("port.payload.modulation_am", "AM"));
                    }
                    break;

                case OutputKind.IRIGB_ALT_AM:
                    if (MaxIRIG > 1)
                    {
                        strippedName.Append(" - " + ResHelpers.R.S("port_payload.irigb_streamb", "IRIG-B - Stream B") + " - " + ResHelpers.R.S("port.payload.modulation_am", "AM"));
                    }
                    else
                    {
                        strippedName.Append(" - " + ResHelpers.R.S("port_payload.irigb", "IRIG-B") + " - " + ResHelpers.R.S("port.payload.modulation_am", "AM"));
                    }
                    break;
            }

            // Mode 0 adds no suffix. E.g. "Port 1", IRIGB_ALT_DCLS, MaxIRIG 2, not AM, mode 2
            // gives "Port 1 - IRIG-B - Stream B - DCLS (timeout)" if the lookups return their
            // given texts.
            switch (supressionMode)
            {
                case 1: strippedName.Append(" (" + ResHelpers.R.S("port.suppressed.inaccuracy", "inaccuracy") + ")"); break;
                case 2: strippedName.Append(" (" + ResHelpers.R.S("port.suppressed.timeout", "timeout") + ")"); break;
            }

            //Show our PSU mA
            if (psuObjName != null)
            {
                // Rounded to whole milliamps, e.g. 12.6 appears as "[≈13mA]".
                strippedName.Append(string.Format(" [≈{0:F0}mA]", portCurrent));
            }

            MyName = strippedName.ToString();

            // Pushes the new title to the parent window when one was registered through
            // SetCallbackParentWindow.
            if (WindowUpdater != null)
            {
                WindowUpdater(this);
            }

            return MyName;
        }
    }
}
