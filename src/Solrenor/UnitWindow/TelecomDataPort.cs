/*
 * Edits one telecom port's data settings (framing, encoding, waveform shaping, transmitter
 * impedance, fill pattern and three check-box flags) through a table of combo boxes and check
 * boxes. The constructor registers each setting in MyStaticElements with a setter/getter pair and
 * its controls, then fills the lists. Set_T1J1E1 stores the line mode, which the binding methods
 * and the long-haul and framing handlers later read, and shows only the T1, J1 or E1 variant of
 * each list. SetBoundComboBox and GetBoundComboBox move values between a KavSet and the combo
 * whose name contains the mode text. The change handlers report edits through MyChangeFunct, using
 * the element's OldValue as the baseline.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ValvaVia.Controls;
using System.Linq;

namespace Solrenor.UnitWindow {
    internal partial class TelecomDataPort : TelecomUserControl {
        // ====================
        // Constructor
        // ====================

        private TelecomPort.T1J1E1 modeT1J1E1;

        /// <summary>
        /// InitializeComponent must run first, because the elements below take the designer-created
        /// controls. The index is passed unchanged to every UserElement along with the "{0}" name
        /// templates.
        /// </summary>
        public TelecomDataPort(string name, KAV.KavSet config, UserTabControl.HasChanged changed, int index) {
            InitializeComponent();
            MyName = name;
            MyChangeFunct = changed;
            toolConfig = config;

            // Each key must equal the part before the first '_' in its combo names, for example
            // "cbFormat" for cbFormat_T1. The index-changed handlers find an element by that
            // prefix, so renaming a combo without changing its key breaks the lookup.
            MyStaticElements.Add("cbFormat", new UserElement(index,
                SetBoundComboBox,
                GetBoundComboBox,
                new[] {"telecoms.framing.{0}"},
                new Control[] {this.cbFormat_T1, this.cbFormat_E1, this.cbFormat_J1, this.lFormat}));
            MyStaticElements.Add("cbEncoding", new UserElement(index,
                SetBoundComboBox,
                GetBoundComboBox,
                new[] {"telecoms.encoding.{0}"},
                new Control[] {this.cbEncoding_T1J1, this.cbEncoding_E1, this.lEncoding}));

            MyStaticElements.Add("cbWaveform", new UserElement(index,
                SetBoundComboBox,
                GetBoundComboBox,
                new[] {"telecoms.waveform_shaper.{0}"},
                new Control[] {
                    this.cbWaveform_T1_NotLongHaul,
                    this.cbWaveform_T1_LongHaul,
                    this.cbWaveform_J1,
                    this.lWaveform}));
            MyStaticElements.Add("cbImpedance", new UserElement(index,
                SetBoundComboBox,
                GetBoundComboBox,
                new[] {"telecoms.transmitter_impedance_matching.{0}"},
                new Control[] {this.cbImpedance_T1J1, this.cbImpedance_E1, this.lImpedance}));
            MyStaticElements.Add("cbTestPattern", new UserElement(index,
                SetBoundComboBox,
                GetBoundComboBox,
                new[] {"telecoms.fill_pattern.{0}"},
                new Control[] {this.cbTestPattern_T1E1J1, this.lTestPattern}));

            // The three check boxes are bound through SetBool and GetBool instead of the
            // mode-aware combo binding, so they keep one control each in every mode.
            MyStaticElements.Add("cbHiZ",
                new UserElement(index, SetBool, GetBool, new[] {"telecoms.high_impedance_output.{0}"},
                    new Control[] {this.cbHiZ}));
            MyStaticElements.Add("cbLongHaul",
                new UserElement(index, SetBool, GetBool, new[] {"telecoms.long_haul.{0}"}, new Control[] {this.cbLongHaul}));
            MyStaticElements.Add("cbSSM",
                new UserElement(index, SetBool, GetBool, new[] {"telecoms.synchronous_actions_status_messaging.{0}"},
                    new Control[] {this.cbSSM}));

            // Each ListItem pairs a display string with a number. The T1 and J1 framing lists
            // share the first items, while E1 carries its own options after the shared first
            // entry.
            cbFormat_T1.Items.AddRange(new object[] {
                Framing0,
                Framing1,
                Framing2,
                Framing3,
                Framing4
            });
            cbFormat_E1.Items.AddRange(new object[] {
                Framing0,
                Framing5,
                Framing6,
                Framing7,
                Framing8
            });
            cbFormat_J1.Items.AddRange(new object[] {
                Framing0,
                Framing1,
                Framing2
            });
            cbEncoding_T1J1.Items.AddRange(new object[] {
                Encoding0,
                Encoding1
            });
            cbEncoding_E1.Items.AddRange(new object[] {
                Encoding0,
                Encoding2
            });
            cbWaveform_T1_NotLongHaul.Items.AddRange(new object[] {
                Waveform0,
                Waveform1,
                Waveform2,
                Waveform3,
                Waveform4
            });
            cbWaveform_T1_LongHaul.Items.AddRange(new object[] {
                Waveform6,
                Waveform7,
                Waveform8,
                Waveform9
            });
            cbWaveform_J1.Items.AddRange(new object[] {
                Waveform5
            });
            cbImpedance_T1J1.Items.AddRange(new object[] {
                impedance0,
                impedance1,
                impedance2,
                impedance3
            });
            cbImpedance_E1.Items.AddRange(new object[] {
                impedance0,
                impedance1,
                impedance2,
                impedance3,
                impedance4
            });
            cbTestPattern_T1E1J1.Items.AddRange(new object[] {
                test0,
                test1,
                test2
            });
            // These tooltips target the T1 controls. Each *_T1J1E1 method clears its tooltip and
            // reattaches it to the control for the chosen mode.
            ttFormat.SetToolTip(cbFormat_T1, FormatT1);
            ttEncoding.SetToolTip(cbEncoding_T1J1, EncodingT1J1);
            ttWaveform.SetToolTip(cbWaveform_T1_NotLongHaul, WaveformT1);
            ttImpedance.SetToolTip(cbImpedance_T1J1, ImpedanceT1);
            ttAllZeros.SetToolTip(cbTestPattern_T1E1J1,
                "Selecting this option outputs All Ones or All Zeros on the output");
        }

        // ====================
        // Mode Changes
        // ====================

        public override void Set_T1J1E1(TelecomPort.T1J1E1 mode) {
            // The mode is stored before any section update so that later calls to
            // SetBoundComboBox, GetBoundComboBox, cbLongHaulChanged and
            // FramingSelectedIndexChanged use the same mode that the layout shows.
            modeT1J1E1 = mode;
            // Sections whose first access right is None are left untouched, so their controls keep
            // their designer visibility.
            if (MyStaticElements["cbFormat"].AccessRights[0] != KAV.KavElement.AccessType.None) {
                Format_T1J1E1(mode);
            }
            if (MyStaticElements["cbEncoding"].AccessRights[0] != KAV.KavElement.AccessType.None) {
                Encoding_T1J1E1(mode);
            }
            if (MyStaticElements["cbWaveform"].AccessRights[0] != KAV.KavElement.AccessType.None) {
                Waveform_T1J1E1(mode);
            }
            if (MyStaticElements["cbImpedance"].AccessRights[0] != KAV.KavElement.AccessType.None) {
                Impedance_T1J1E1(mode);
            }
        }

        /// <summary>
        /// The chosen framing combo moves to column 1, because the designer places the three
        /// variants in columns 1 to 3 of the same row.
        /// </summary>
        private void Format_T1J1E1(TelecomPort.T1J1E1 mode) {
            ttFormat.RemoveAll();
            switch (mode) {
                case TelecomPort.T1J1E1.T1_Mode:
                    cbFormat_T1.Visible = true;
                    tlData.SetColumn(cbFormat_T1, 1);
                    cbFormat_E1.Visible = false;
                    cbFormat_J1.Visible = false;
                    ttFormat.SetToolTip(cbFormat_T1, FormatT1);
                    // The SSM check box depends on the visible framing combo. For example, T1 with
                    // selected index 2 shows it, and index 1 hides it.
                    cbSSM.Visible = (cbFormat_T1.MySelectedIndex == 2);
                    break;
                case TelecomPort.T1J1E1.J1_Mode:
                    cbFormat_J1.Visible = true;
                    tlData.SetColumn(cbFormat_J1, 1);
                    cbFormat_T1.Visible = false;
                    cbFormat_E1.Visible = false;
                    ttFormat.SetToolTip(cbFormat_J1, FormatJ1);
                    cbSSM.Visible = (cbFormat_J1.MySelectedIndex == 2);
                    break;
                case TelecomPort.T1J1E1.E1_Mode:
                    cbFormat_E1.Visible = true;
                    tlData.SetColumn(cbFormat_E1, 1);
                    cbFormat_T1.Visible = false;
                    cbFormat_J1.Visible = false;
                    ttFormat.SetToolTip(cbFormat_E1, FormatE1);
                    cbSSM.Visible = (cbFormat_E1.MySelectedIndex == 2);
                    break;
            }
        }

        private void Encoding_T1J1E1(TelecomPort.T1J1E1 mode) {
            ttEncoding.RemoveAll();
            switch (mode) {
                case TelecomPort.T1J1E1.T1_Mode:
                    cbEncoding_E1.Visible = false;
                    // Encoding is hidden only when framing index 0 is selected. An unselected
                    // combo (-1) still shows the encoding list and its label.
                    cbEncoding_T1J1.Visible = (cbFormat_T1.MySelectedIndex != 0);
                    lEncoding.Visible = (cbFormat_T1.MySelectedIndex != 0);
                    tlData.SetColumn(cbEncoding_T1J1, 1);
                    ttEncoding.SetToolTip(cbEncoding_T1J1, EncodingT1J1);
                    break;
                case TelecomPort.T1J1E1.J1_Mode:
                    cbEncoding_E1.Visible = false;
                    cbEncoding_T1J1.Visible = (cbFormat_J1.MySelectedIndex != 0);
                    lEncoding.Visible = (cbFormat_J1.MySelectedIndex != 0);
                    tlData.SetColumn(cbEncoding_T1J1, 1);
                    ttEncoding.SetToolTip(cbEncoding_T1J1, EncodingT1J1);
                    break;
                case TelecomPort.T1J1E1.E1_Mode:
                    cbEncoding_T1J1.Visible = false;
                    cbEncoding_E1.Visible = (cbFormat_E1.MySelectedIndex != 0);
                    lEncoding.Visible = (cbFormat_E1.MySelectedIndex != 0);
                    tlData.SetColumn(cbEncoding_E1, 1);
                    ttEncoding.SetToolTip(cbEncoding_E1, EncodingE1);
                    break;
            }
        }

        private void Waveform_T1J1E1(TelecomPort.T1J1E1 mode) {
            // Layout is suspended here because several visibility changes and cell moves follow.
            // The table then relays out once at ResumeLayout instead of after each step.
            tlData.SuspendLayout();
            ttWaveform.RemoveAll();
            switch (mode) {
                case TelecomPort.T1J1E1.T1_Mode:
                    // In T1 mode the long-haul check picks one of two waveform lists. Only one of
                    // them is visible, and that one is moved to column 1.
                    if (cbLongHaul.Checked) {
                        cbWaveform_T1_LongHaul.Visible = true;
                        cbWaveform_T1_NotLongHaul.Visible = false;
                        tlData.SetColumn(cbWaveform_T1_LongHaul, 1);
                    }
                    else {
                        cbWaveform_T1_NotLongHaul.Visible = true;
                        cbWaveform_T1_LongHaul.Visible = false;
                        tlData.SetColumn(cbWaveform_T1_NotLongHaul, 1);
                    }
                    cbWaveform_J1.Visible = false;
                    lWaveform.Visible = true;
                    ttWaveform.SetToolTip(cbWaveform_T1_NotLongHaul, WaveformT1);
                    // Removing the check box and adding it again places it in a specific cell. In
                    // T1 and J1 it sits at column 4, row 3, next to the waveform row.
                    tlData.Controls.Remove(cbLongHaul);
                    tlData.Controls.Add(cbLongHaul, 4, 3);
                    break;
                case TelecomPort.T1J1E1.J1_Mode:
                    cbWaveform_J1.Visible = true;
                    cbWaveform_T1_NotLongHaul.Visible = false;
                    cbWaveform_T1_LongHaul.Visible = false;
                    tlData.SetColumn(cbWaveform_J1, 1);
                    lWaveform.Visible = true;
                    ttWaveform.SetToolTip(cbWaveform_J1, WaveformJ1);
                    tlData.Controls.Remove(cbLongHaul);
                    tlData.Controls.Add(cbLongHaul, 4, 3);
                    break;
                case TelecomPort.T1J1E1.E1_Mode:
                    cbWaveform_J1.Visible = false;
                    cbWaveform_T1_NotLongHaul.Visible = false;
                    cbWaveform_T1_LongHaul.Visible = false;
                    lWaveform.Visible = false;
                    tlData.Controls.Remove(cbLongHaul);
                    // E1 hides the whole waveform row, so the long-haul check box moves up to row
                    // 2.
                    tlData.Controls.Add(cbLongHaul, 4, 2);
                    break;
            }
            tlData.ResumeLayout();
        }

        /// <summary>
        /// T1 and J1 share one impedance list, and E1 has its own list with an extra option.
        /// </summary>
        private void Impedance_T1J1E1(TelecomPort.T1J1E1 mode) {
            ttImpedance.RemoveAll();
            switch (mode) {
                case TelecomPort.T1J1E1.T1_Mode:
                case TelecomPort.T1J1E1.J1_Mode:
                    cbImpedance_T1J1.Visible = true;
                    cbImpedance_E1.Visible = false;
                    tlData.SetColumn(cbImpedance_T1J1, 1);
                    ttImpedance.SetToolTip(cbImpedance_T1J1, ImpedanceT1);
                    break;
                case TelecomPort.T1J1E1.E1_Mode:
                    cbImpedance_E1.Visible = true;
                    cbImpedance_T1J1.Visible = false;
                    tlData.SetColumn(cbImpedance_E1, 1);
                    ttImpedance.SetToolTip(cbImpedance_E1, ImpedanceE1);
                    break;
            }
        }

        // ====================
        // Event Handlers
        // ====================

        internal override void cbSelectedIndexChanged(object sender, EventArgs e) {
            base.cbSelectedIndexChanged(sender, e);
        }

        internal override void cbCheckedChanged(object sender, EventArgs e) {
            base.cbCheckedChanged(sender, e);
        }

        internal void cbLongHaulChanged(object sender, EventArgs e) {
            // The waveform layout is rebuilt with the stored mode, so toggling long haul in T1
            // swaps between the long-haul and non-long-haul waveform lists at once.
            base.cbCheckedChanged(sender, e);
            if (MyStaticElements["cbWaveform"].AccessRights[0] != KAV.KavElement.AccessType.None) {
                Waveform_T1J1E1(modeT1J1E1);
            }
        }


        private void SetBoundComboBox(UserElement me, KAV.KavSet NewData, bool UpdateOnly) {
            // The default is "T1", used when the stored mode matches none of the three cases.
            string systemModeID = "T1";
            switch (this.modeT1J1E1) {
                case TelecomPort.T1J1E1.T1_Mode:
                    systemModeID = "T1";
                    break;
                case TelecomPort.T1J1E1.E1_Mode:
                    systemModeID = "E1";
                    break;
                case TelecomPort.T1J1E1.J1_Mode:
                    systemModeID = "J1";
                    break;
            }

            KAV.KavElement NewElement;
            // Only the element's first variable name is read. If the set has no such entry, no
            // control changes.
            if (NewData.TryGetValue(me.VariableNames.First(), out NewElement)) {
                try {
                    // Any exception inside the try is swallowed by the empty catch. Combos already
                    // set before the failure keep their new index.
                    Int32 NewVal = NewElement.Int32;

                    foreach (object o in me.Controls) {
                        if (o is BoundComboBox) {
                            BoundComboBox b = (BoundComboBox) o;

                            // This is a substring match on the control name. For example, "E1"
                            // matches cbFormat_E1, cbEncoding_E1, cbImpedance_E1 and
                            // cbTestPattern_T1E1J1, and "T1" matches both T1 waveform lists and
                            // cbEncoding_T1J1.
                            if (b.Name.Contains(systemModeID)) {
                                // Only change the value if its an overwite
                                if (!UpdateOnly) {
                                    // A full overwrite resets the baseline to the new value, so
                                    // MyChangeFunct is told old equals new. With UpdateOnly, the
                                    // earlier baseline is kept, so the change is reported against
                                    // it.
                                    me.OldValue = NewVal.ToString();
                                }
                                b.MySelectedIndex = NewVal;
                                // This runs once per matching combo, so in T1 mode the two
                                // waveform lists produce two reports.
                                MyChangeFunct(me.GetVariableNames, me.OldValue, NewVal.ToString());
                            }
                        }
                    }
                }
                catch {
                }
            }
        }


        private void GetBoundComboBox(UserElement me, KAV.KavSet data, bool FetchAll) {
            String systemModeID = "T1";
            switch (this.modeT1J1E1) {
                case TelecomPort.T1J1E1.T1_Mode:
                    systemModeID = "T1";
                    break;
                case TelecomPort.T1J1E1.E1_Mode:
                    systemModeID = "E1";
                    break;
                case TelecomPort.T1J1E1.J1_Mode:
                    systemModeID = "J1";
                    break;
            }

            foreach (object o in me.Controls) {
                if (o is BoundComboBox) {
                    BoundComboBox b = (BoundComboBox) o;
                    // The last '_' segment identifies the waveform variants. For example,
                    // "cbWaveform_T1_LongHaul" yields "LongHaul" and "cbFormat_T1" yields "T1".
                    String test = b.Name.Split(new char[] {'_'}).Last();

                    if (b.Name.Contains(systemModeID)) {
                        // This skips whichever T1 waveform list the long-haul check box hides, so
                        // only the visible list is read.
                        if (!(test == "LongHaul" && !cbLongHaul.Checked) && !(test == "NotLongHaul" && cbLongHaul.Checked)) {
                            if (b.MySelectedIndex == -1) {
                                if (FetchAll) {
                                    data.Set(b.Name, 0);
                                }
                            }
                            else if (FetchAll || ((me.OldValue != null) && (me.OldValue != b.MySelectedIndex.ToString()))) {
                                // Without FetchAll, only a change is written. For example, with
                                // OldValue "1" and index 3, 3 is stored under the variable name;
                                // with index 1, nothing is written; with a null OldValue, nothing
                                // is written.
                                data.Set(me.VariableNames.First(), b.MySelectedIndex);
                            }
                        }
                    }
                }
            }
        }

        internal void FramingSelectedIndexChanged(object sender, EventArgs e) {
            BoundComboBox cbbs = (BoundComboBox) sender;

            // The SSM check is shown for index 2 or 6 in any mode. Format_T1J1E1 checks 2 in
            // every mode, so E1 index 2 shows SSM both here and after a mode change.
            cbSSM.Visible = (cbbs.MySelectedIndex == 2) || (cbbs.MySelectedIndex == 6);
            // The encoding label and the mode's encoding list follow the framing combo that raised
            // the event, using the same index-0 rule as Encoding_T1J1E1.
            lEncoding.Visible = (cbbs.MySelectedIndex != 0);
            switch (modeT1J1E1) {
                case TelecomPort.T1J1E1.T1_Mode:
                case TelecomPort.T1J1E1.J1_Mode:
                    cbEncoding_T1J1.Visible = (cbbs.MySelectedIndex != 0);
                    break;
                case TelecomPort.T1J1E1.E1_Mode:
                    cbEncoding_E1.Visible = (cbbs.MySelectedIndex != 0);
                    break;
            }

            // When no elements are registered, as before the constructor adds them, this skips the
            // report, which would otherwise fail the key lookup.
            if (MyStaticElements.Count != 0) {
                UserElement me = MyStaticElements[cbbs.Name.Split(new char[] {'_'})[0]];
                // On the first change the baseline is the current index. For example, a first
                // change to 2 reports old "2" and new "2".
                if (me.OldValue == null) {
                    me.OldValue = cbbs.MySelectedIndex.ToString();
                }
                MyChangeFunct(me.GetVariableNames, me.OldValue, cbbs.MySelectedIndex.ToString());
            }
        }

        /// <summary>
        /// This reports edits for every combo other than framing, using the same prefix lookup and
        /// first-change baseline as FramingSelectedIndexChanged, with no visibility updates.
        /// </summary>
        internal void bcbSelectedIndexChanged(object sender, EventArgs e) {
            BoundComboBox cbbs = (BoundComboBox) sender;

            if (MyStaticElements.Count != 0) {
                UserElement me = MyStaticElements[cbbs.Name.Split(new char[] {'_'})[0]];
                if (me.OldValue == null) {
                    me.OldValue = cbbs.MySelectedIndex.ToString();
                }
                MyChangeFunct(me.GetVariableNames, me.OldValue, cbbs.MySelectedIndex.ToString());
            }
        }
    }
}
