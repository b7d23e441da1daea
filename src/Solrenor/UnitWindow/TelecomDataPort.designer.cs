using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ValvaVia.Controls;

namespace Solrenor.UnitWindow
{
    partial class TelecomDataPort
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new global::ResHelpers.SingleAssemblyComponentResourceManager(typeof(TelecomDataPort));
            this.tlData = new TableLayoutPanel();
            this.cbWaveform_T1_LongHaul = new global::ValvaVia.Controls.BoundComboBox();
            this.cbImpedance_E1 = new global::ValvaVia.Controls.BoundComboBox();
            this.cbImpedance_T1J1 = new global::ValvaVia.Controls.BoundComboBox();
            this.cbWaveform_J1 = new global::ValvaVia.Controls.BoundComboBox();
            this.cbWaveform_T1_NotLongHaul = new global::ValvaVia.Controls.BoundComboBox();
            this.cbEncoding_T1J1 = new global::ValvaVia.Controls.BoundComboBox();
            this.cbEncoding_E1 = new global::ValvaVia.Controls.BoundComboBox();
            this.cbFormat_T1 = new global::ValvaVia.Controls.BoundComboBox();
            this.cbFormat_E1 = new global::ValvaVia.Controls.BoundComboBox();
            this.cbFormat_J1 = new global::ValvaVia.Controls.BoundComboBox();
            this.lFormat = new System.Windows.Forms.Label();
            this.lEncoding = new System.Windows.Forms.Label();
            this.lWaveform = new System.Windows.Forms.Label();
            this.lImpedance = new System.Windows.Forms.Label();
            this.lTestPattern = new System.Windows.Forms.Label();
            this.cbTestPattern_T1E1J1 = new global::ValvaVia.Controls.BoundComboBox();
            this.cbSSM = new System.Windows.Forms.CheckBox();
            this.cbLongHaul = new System.Windows.Forms.CheckBox();
            this.cbHiZ = new System.Windows.Forms.CheckBox();
            this.tlData.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlData
            // 
            resources.ApplyResources(this.tlData, "tlData");
            this.tlData.Controls.Add(this.cbWaveform_T1_LongHaul, 3, 3);
            this.tlData.Controls.Add(this.cbImpedance_E1, 2, 4);
            this.tlData.Controls.Add(this.cbImpedance_T1J1, 1, 4);
            this.tlData.Controls.Add(this.cbWaveform_J1, 2, 3);
            this.tlData.Controls.Add(this.cbWaveform_T1_NotLongHaul, 1, 3);
            this.tlData.Controls.Add(this.cbEncoding_T1J1, 2, 2);
            this.tlData.Controls.Add(this.cbEncoding_E1, 1, 2);
            this.tlData.Controls.Add(this.cbFormat_T1, 3, 1);
            this.tlData.Controls.Add(this.cbFormat_E1, 2, 1);
            this.tlData.Controls.Add(this.cbFormat_J1, 1, 1);
            this.tlData.Controls.Add(this.lFormat, 0, 1);
            this.tlData.Controls.Add(this.lEncoding, 0, 2);
            this.tlData.Controls.Add(this.lWaveform, 0, 3);
            this.tlData.Controls.Add(this.lImpedance, 0, 4);
            this.tlData.Controls.Add(this.lTestPattern, 0, 5);
            this.tlData.Controls.Add(this.cbTestPattern_T1E1J1, 1, 5);
            this.tlData.Controls.Add(this.cbSSM, 4, 1);
            this.tlData.Controls.Add(this.cbLongHaul, 4, 3);
            this.tlData.Controls.Add(this.cbHiZ, 4, 5);
            this.tlData.Name = "tlData";
            // 
            // cbWaveform_T1_LongHaul
            // 
            resources.ApplyResources(this.cbWaveform_T1_LongHaul, "cbWaveform_T1_LongHaul");
            this.cbWaveform_T1_LongHaul.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWaveform_T1_LongHaul.FormattingEnabled = true;
            this.cbWaveform_T1_LongHaul.MySelectedIndex = -1;
            this.cbWaveform_T1_LongHaul.Name = "cbWaveform_T1_LongHaul";
            this.cbWaveform_T1_LongHaul.SelectedIndexChanged += new System.EventHandler(this.bcbSelectedIndexChanged);
            // 
            // cbImpedance_E1
            // 
            resources.ApplyResources(this.cbImpedance_E1, "cbImpedance_E1");
            this.cbImpedance_E1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImpedance_E1.FormattingEnabled = true;
            this.cbImpedance_E1.MySelectedIndex = -1;
            this.cbImpedance_E1.Name = "cbImpedance_E1";
            this.cbImpedance_E1.SelectedIndexChanged += new System.EventHandler(this.bcbSelectedIndexChanged);
            // 
            // cbImpedance_T1J1
            // 
            resources.ApplyResources(this.cbImpedance_T1J1, "cbImpedance_T1J1");
            this.cbImpedance_T1J1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImpedance_T1J1.FormattingEnabled = true;
            this.cbImpedance_T1J1.MySelectedIndex = -1;
            this.cbImpedance_T1J1.Name = "cbImpedance_T1J1";
            this.cbImpedance_T1J1.SelectedIndexChanged += new System.EventHandler(this.bcbSelectedIndexChanged);
            // 
            // cbWaveform_J1
            // 
            resources.ApplyResources(this.cbWaveform_J1, "cbWaveform_J1");
            this.cbWaveform_J1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWaveform_J1.FormattingEnabled = true;
            this.cbWaveform_J1.MySelectedIndex = -1;
            this.cbWaveform_J1.Name = "cbWaveform_J1";
            this.cbWaveform_J1.SelectedIndexChanged += new System.EventHandler(this.bcbSelectedIndexChanged);
            // 
            // cbWaveform_T1_NotLongHaul
            // 
            resources.ApplyResources(this.cbWaveform_T1_NotLongHaul, "cbWaveform_T1_NotLongHaul");
            this.cbWaveform_T1_NotLongHaul.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWaveform_T1_NotLongHaul.FormattingEnabled = true;
            this.cbWaveform_T1_NotLongHaul.MySelectedIndex = -1;
            this.cbWaveform_T1_NotLongHaul.Name = "cbWaveform_T1_NotLongHaul";
            this.cbWaveform_T1_NotLongHaul.SelectedIndexChanged += new System.EventHandler(this.bcbSelectedIndexChanged);
            // 
            // cbEncoding_T1J1
            // 
            resources.ApplyResources(this.cbEncoding_T1J1, "cbEncoding_T1J1");
            this.cbEncoding_T1J1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEncoding_T1J1.FormattingEnabled = true;
            this.cbEncoding_T1J1.MySelectedIndex = -1;
            this.cbEncoding_T1J1.Name = "cbEncoding_T1J1";
            this.cbEncoding_T1J1.SelectedIndexChanged += new System.EventHandler(this.bcbSelectedIndexChanged);
            // 
            // cbEncoding_E1
            // 
            resources.ApplyResources(this.cbEncoding_E1, "cbEncoding_E1");
            this.cbEncoding_E1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEncoding_E1.FormattingEnabled = true;
            this.cbEncoding_E1.MySelectedIndex = -1;
            this.cbEncoding_E1.Name = "cbEncoding_E1";
            this.cbEncoding_E1.SelectedIndexChanged += new System.EventHandler(this.bcbSelectedIndexChanged);
            // 
            // cbFormat_T1
            // 
            resources.ApplyResources(this.cbFormat_T1, "cbFormat_T1");
            this.cbFormat_T1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFormat_T1.FormattingEnabled = true;
            this.cbFormat_T1.MySelectedIndex = -1;
            this.cbFormat_T1.Name = "cbFormat_T1";
            this.cbFormat_T1.SelectedIndexChanged += new System.EventHandler(this.FramingSelectedIndexChanged);
            // 
            // cbFormat_E1
            // 
            resources.ApplyResources(this.cbFormat_E1, "cbFormat_E1");
            this.cbFormat_E1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFormat_E1.FormattingEnabled = true;
            this.cbFormat_E1.MySelectedIndex = -1;
            this.cbFormat_E1.Name = "cbFormat_E1";
            this.cbFormat_E1.SelectedIndexChanged += new System.EventHandler(this.FramingSelectedIndexChanged);
            // 
            // cbFormat_J1
            // 
            resources.ApplyResources(this.cbFormat_J1, "cbFormat_J1");
            this.cbFormat_J1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFormat_J1.FormattingEnabled = true;
            this.cbFormat_J1.MySelectedIndex = -1;
            this.cbFormat_J1.Name = "cbFormat_J1";
            this.cbFormat_J1.SelectedIndexChanged += new System.EventHandler(this.FramingSelectedIndexChanged);
            // 
            // lFormat
            // 
            resources.ApplyResources(this.lFormat, "lFormat");
            this.lFormat.Name = "lFormat";
            // 
            // lEncoding
            // 
            resources.ApplyResources(this.lEncoding, "lEncoding");
            this.lEncoding.Name = "lEncoding";
            // 
            // lWaveform
            // 
            resources.ApplyResources(this.lWaveform, "lWaveform");
            this.lWaveform.Name = "lWaveform";
            // 
            // lImpedance
            // 
            resources.ApplyResources(this.lImpedance, "lImpedance");
            this.lImpedance.Name = "lImpedance";
            // 
            // lTestPattern
            // 
            resources.ApplyResources(this.lTestPattern, "lTestPattern");
            this.lTestPattern.Name = "lTestPattern";
            // 
            // cbTestPattern_T1E1J1
            // 
            resources.ApplyResources(this.cbTestPattern_T1E1J1, "cbTestPattern_T1E1J1");
            this.cbTestPattern_T1E1J1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTestPattern_T1E1J1.FormattingEnabled = true;
            this.cbTestPattern_T1E1J1.MySelectedIndex = -1;
            this.cbTestPattern_T1E1J1.Name = "cbTestPattern_T1E1J1";
            this.cbTestPattern_T1E1J1.SelectedIndexChanged += new System.EventHandler(this.bcbSelectedIndexChanged);
            // 
            // cbSSM
            // 
            resources.ApplyResources(this.cbSSM, "cbSSM");
            this.cbSSM.Name = "cbSSM";
            this.cbSSM.UseVisualStyleBackColor = true;
            this.cbSSM.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // cbLongHaul
            // 
            resources.ApplyResources(this.cbLongHaul, "cbLongHaul");
            this.cbLongHaul.Name = "cbLongHaul";
            this.cbLongHaul.UseVisualStyleBackColor = true;
            this.cbLongHaul.CheckedChanged += new System.EventHandler(this.cbLongHaulChanged);
            // 
            // cbHiZ
            // 
            resources.ApplyResources(this.cbHiZ, "cbHiZ");
            this.cbHiZ.Name = "cbHiZ";
            this.cbHiZ.UseVisualStyleBackColor = true;
            this.cbHiZ.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // TelecomDataPort
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tlData);
            this.Name = "TelecomDataPort";
            this.tlData.ResumeLayout(false);
            this.tlData.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private TableLayoutPanel tlData;
        private CheckBox cbHiZ;
        private CheckBox cbLongHaul;
        private CheckBox cbSSM;
        private Label lFormat;
        private Label lEncoding;
        private Label lWaveform;
        private Label lImpedance;
        private Label lTestPattern;
        private ValvaVia.Controls.BoundComboBox cbFormat_T1;
        private ValvaVia.Controls.BoundComboBox cbEncoding_T1J1;
        private ValvaVia.Controls.BoundComboBox cbWaveform_T1_NotLongHaul;
        private ValvaVia.Controls.BoundComboBox cbImpedance_T1J1;
        private ValvaVia.Controls.BoundComboBox cbTestPattern_T1E1J1;
        private ValvaVia.Controls.BoundComboBox cbImpedance_E1;
        private ValvaVia.Controls.BoundComboBox cbWaveform_T1_LongHaul;
        private ValvaVia.Controls.BoundComboBox cbEncoding_E1;
        private ValvaVia.Controls.BoundComboBox cbFormat_E1;
        private ValvaVia.Controls.BoundComboBox cbWaveform_J1;
        private ValvaVia.Controls.BoundComboBox cbFormat_J1;

        #region "Comment Strings"

        private static string FormatT1
            = ResHelpers.R.S("port_telecom.tooltip.format_t1",
                    "Framing Formats: T1 Mode\n" +
                    "    Disabled Framing\n" +
                    "    Super Frame (SF)\n" +
                    "    Extended Super Frame (ESF)\n" +
                    "    Digital Multiplexer (DM)\n" +
                    "    Switch Line Carrier - 96 (SLC-96)\n");
        private static string FormatJ1
            = ResHelpers.R.S("port_telecom.tooltip.format_j1",
                    "Framing Formats: J1 Mode\n" +
                    "    Disabled Framing\n" +
                    "    Super Frame (SF)\n" +
                    "    Extended Super Frame (ESF)\n");
        private static string FormatE1
            = ResHelpers.R.S("port_telecom.tooltip.format_e1",
                    "Framing Formats: E1 Mode\n" +
                    "    Disabled Framing\n" +
                    "    Basic Frame\n" +
                    "    CRC Multi-frame (CRC M-F)\n" +
                    "    Modified CRC Multi-frame (Mod CRC M-F)\n" +
                    "    Channel Associated Signaling Multi-frame (CAS M-F)\n");
        private static string EncodingT1J1
            = ResHelpers.R.S("port_telecom.tooltip.encoding_t1j1",
                    "Encoding Format: T1/J1 Mode - (AMI, BZ8F)");
        private static string EncodingE1
            = ResHelpers.R.S("port_telecom.tooltip.encoding_e1",
                    "Encoding Format: E1 Mode - (AMI, HDB3)");
        private static string WaveformT1
            = ResHelpers.R.S("port_telecom.tooltip.waveform_t1",
                    "Output Waveform Shaper T1 mode\n" +
                    "(Long haul disabled) - (0 ~ 133 ft; 133 ~ 266 ft; 266 ~ 399 ft; 399 ~ 533 ft; 533 - 655 ft),\n" +
                    "(Long haul enabled) (0 dB LBO; -7.5 dB LBO; -15 dB LBO; -22.5 dB LBO),\n");
        private static string WaveformJ1
            = ResHelpers.R.S("port_telecom.tooltip.waveform_j1",
                    "Output Waveform Shaper - J1 mode (Long haul disabled) - (0 ~ 655 ft)");
        private static string ImpedanceT1
            = ResHelpers.R.S("port_telecom.tooltip.impedance_t1",
                    "Transmitter Impedance Matching Options:\n" +
                    "T1 Mode - (Internal 100 Ω; External Resistor 9.4 Ω)");
        private static string ImpedanceJ1
            = ResHelpers.R.S("port_telecom.tooltip.impedance_j1",
                    "Transmitter Impedance Matching Options:\n" +
                    "J1 Mode - (Internal 110 Ω; External Resistor 9.4 Ω)");
        private static string ImpedanceE1
            = ResHelpers.R.S("port_telecom.tooltip.impedance_e1",
                    "Transmitter Impedance Matching Options:\n" +
                    "E1 Mode - (Internal 75 Ω, Internal 120 Ω, External Resistor 9.4 Ω)");

        #endregion
        #region Listitems

        // Format
        ListItem  Framing0 = new ListItem(ResHelpers.R.S("port_telecom.framing_option.none", "None"),0);
        ListItem  Framing1 = new ListItem(ResHelpers.R.S("port_telecom.framing_option.super_frame", "Super Frame"), 1);
        ListItem  Framing2 = new ListItem(ResHelpers.R.S("port_telecom.framing_option.extended_super_frame", "Extended Super Frame"), 2);
        ListItem  Framing3 = new ListItem(ResHelpers.R.S("port_telecom.framing_option.digital_multiplexer", "Digital Multiplexer"), 3);
        ListItem  Framing4 = new ListItem(ResHelpers.R.S("port_telecom.framing_option.slc_96", "SLC-96"), 4);
        ListItem  Framing5 = new ListItem(ResHelpers.R.S("port_telecom.framing_option.basic_frame", "Basic Frame"), 5);
        ListItem  Framing6 = new ListItem(ResHelpers.R.S("port_telecom.framing_option.crc_multiframe", "CRC MultiFrame"), 6);
        ListItem  Framing7 = new ListItem(ResHelpers.R.S("port_telecom.framing_option.modified_crc_multiframe", "Modified CRC Multiframe"), 7);
        ListItem  Framing8 = new ListItem(ResHelpers.R.S("port_telecom.framing_option.cas_multiframe", "CAS Multiframe"), 8);
        // Encoding
        ListItem  Encoding0 = new ListItem(ResHelpers.R.S("port_telecom.encoding_option.ami", "AMI"), 0);
        ListItem  Encoding1 = new ListItem(ResHelpers.R.S("port_telecom.encoding_option.b8zf", "B8ZF"), 1);
        ListItem  Encoding2 = new ListItem(ResHelpers.R.S("port_telecom.encoding_option.hdb3", "HDB3"), 2);
        // waveform
        ListItem  Waveform0 = new ListItem(ResHelpers.R.S("port_telecom.waveform_option.0_133", "0-133 ft"), 0);
        ListItem  Waveform1 = new ListItem(ResHelpers.R.S("port_telecom.waveform_option.133_266", "133-266 ft"), 1);
        ListItem  Waveform2 = new ListItem(ResHelpers.R.S("port_telecom.waveform_option.266_399", "266-399 ft"), 2);
        ListItem  Waveform3 = new ListItem(ResHelpers.R.S("port_telecom.waveform_option.399_533", "399-533 ft"), 3);
        ListItem  Waveform4 = new ListItem(ResHelpers.R.S("port_telecom.waveform_option.533_655", "533-655 ft"), 4);
        ListItem  Waveform5 = new ListItem(ResHelpers.R.S("port_telecom.waveform_option.0_655", "0-655 ft"), 5);
        ListItem  Waveform6 = new ListItem(ResHelpers.R.S("port_telecom.waveform_option.0_lbo", "0 db LBO"), 6);
        ListItem  Waveform7 = new ListItem(ResHelpers.R.S("port_telecom.waveform_option.7_5_lbo", "-7.5 db LBO"), 7);
        ListItem  Waveform8 = new ListItem(ResHelpers.R.S("port_telecom.waveform_option.15_lbo", "-15.0 dB LBO"), 8);
        ListItem  Waveform9 = new ListItem(ResHelpers.R.S("port_telecom.waveform_option.22_5_lbo", "-22.5 dB LBO"), 9);
        // impedance
        ListItem impedance0 = new ListItem(ResHelpers.R.S("port_telecom.impedance_option.internal75", "Internal 75 Ω"), 0);
        ListItem impedance1 = new ListItem(ResHelpers.R.S("port_telecom.impedance_option.internal100", "Internal 100 Ω"), 1);
        ListItem impedance2 = new ListItem(ResHelpers.R.S("port_telecom.impedance_option.internal110", "Internal 110 Ω"), 2);
        ListItem impedance3 = new ListItem(ResHelpers.R.S("port_telecom.impedance_option.internal120", "Internal 120 Ω"), 3);
        ListItem impedance4 = new ListItem(ResHelpers.R.S("port_telecom.impedance_option.external9_4", "External 9.4 Ω"), 4);
        // Test pattern
        ListItem test0 = new ListItem(ResHelpers.R.S("port_telecom.test_pattern_option.none", "None"), 0);
        ListItem test1 = new ListItem(ResHelpers.R.S("port_telecom.test_pattern_option.all_zeros", "All Zeros"), 1);
        ListItem test2 = new ListItem(ResHelpers.R.S("port_telecom.test_pattern_option.all_ones", "All Ones"), 2);

        #endregion

        #region Tooltips
        private ToolTip ttFormat = new ToolTip();
        private ToolTip ttEncoding = new ToolTip();
        private ToolTip ttWaveform = new ToolTip();
        private ToolTip ttImpedance = new ToolTip();
        private ToolTip ttAllZeros = new ToolTip();
        #endregion
    }
}
