#pragma warning disable 1591

using System;
using System.Drawing;
using System.Windows.Forms;
using KAV;
using Solrenor.Controls;
using ValvaVia.Controls;
using Solrenor.UnitSurveillance;

namespace Solrenor.UnitWindow
{
    partial class PtpAdvancedTab
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public PtpAdvancedTab(string name, KAV.KavSet config, HasChanged changed) : base(config)
        {
            InitializeComponent();

            MyName = name;
            MyChangeFunct = changed;
            this.Enabled = false;

            MyTabPage = new System.Windows.Forms.TabPage(PanelName);

            this.SuspendLayout();
            MyTabPage.SuspendLayout();

            MyTabPage.Controls.Add(this);

            MyTabPage.ResumeLayout();
            this.ResumeLayout();

            lcbStateDecisionInterval.SetLogRange(-3, 5);

            MyStaticElements.Add("cbAutoLeapSeconds", new UserElement(new NewDispatcher(SetGroupedBool), GetBool,
new string[] { "ptp.default.leap_second_auto" }, new Control[]
{
    this.cbAutoLeapSeconds, this.nudLatestLeapEvent, this.nudUtcOffsetNextLeapEvent, this.nudLeapEventExpiry,
    lLeapEventExpiry, lLatestLeapEvent, lUtcOffsetNextLeapEvent
}));
            MyStaticElements.Add("nudLatestLeapEvent", new UserElement(new NewDispatcher(SetBigNum), GetBigNum,
new string[] { "ptp.time.leapevent.latest" }, new Control[]
{
    this.nudLatestLeapEvent, lLatestLeapEvent
}));
            MyStaticElements.Add("nudUtcOffsetNextLeapEvent", new UserElement(SetNumeric, GetNumeric,
new string[] { "ptp.time.leapevent.utc_offset_next" }, new Control[]
{
    this.nudUtcOffsetNextLeapEvent, lUtcOffsetNextLeapEvent
}));
            MyStaticElements.Add("nudLeapEventExpiry", new UserElement(SetBigNum, GetBigNum,
new string[] { "ptp.time.leapevent.expiry" }, new Control[]
{
    this.nudLeapEventExpiry, lLeapEventExpiry
}));

            MyStaticElements.Add("cbPeerDelayMethod", new UserElement(SetComboBool, GetComboBool,
new string[] { "ptp.default.pdelay_alt" }, new System.Windows.Forms.Control[]
{
this.cbPeerDelayMethod,
this.lP2PDelayMethod
}));

            MyStaticElements.Add("lcbStateDecisionInterval", new UserElement(SetLogComboBox, GetLogComboBox,
            new string[] { "ptp.default.log_state_decision_interval" },
            new Control[]
            {
            lcbStateDecisionInterval, lStateDecisionInterval
            }));

            MyStaticElements.Add("cbPadIpv4EventMessages", new UserElement(SetBool, GetBool,
                    new string[] { "ptp.port.pad_ipv4_event_messages.1" }, new Control[]
            {
            cbPadIpv4EventMessages
            }));

            MyStaticElements.Add("nudAnnounceTimeout", new UserElement(SetNumeric, GetNumeric,
            new string[] { "ptp.port.announce_receipt_timeout.1" },
            new System.Windows.Forms.Control[]
            {
            this.nudAnnounceTimeout, lAnounceTimeout
            }));

            MyStaticElements.Add("nudDelayAsymmetry", new UserElement(SetBigNum, GetBigNum,
            new string[] { "ptp.port.delay_asymmetry.1" }, new System.Windows.Forms.Control[]
            {
            this.nudDelayAsymmetry, lDelayAsymmetry
            }));

            MyStaticElements.Add("cbDegradationMode", new UserElement(SetDegradation, GetDegradation,
             new string[] { "ptp.degredation_mode" }, new System.Windows.Forms.Control[]
                {
cbDegradationMode, lDegredationMode
                }));

            MyStaticElements.Add("nudOffsetFromMasterLimit", new UserElement(SetOffsetFromM, GetOffsetFromM,
                new string[] { "ptp.offset_from_master_limit" }, new System.Windows.Forms.Control[]
                {
        nudOffsetFromMasterLimit, lOffsetFromMasterLimit
                }));



            using (Graphics gfx = Graphics.FromHwnd(cbAutoLeapSeconds.Handle))
            {
                Size box = CheckBoxRenderer.GetGlyphSize(gfx, System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);


                layoutPrimary.ColumnStyles[3].Width = box.Width + 6;
            }
        }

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(PtpAdvancedTab));
            this.nudOffsetFromMasterLimit = new Solrenor.Controls.CustomNumericUpDown();
            this.cbDegradationMode = new System.Windows.Forms.ComboBox();
            this.nudDelayAsymmetry = new Solrenor.Controls.CustomNumericUpDown();
            this.nudAnnounceTimeout = new Solrenor.Controls.CustomNumericUpDown();
            this.lP2PDelayMethod = new System.Windows.Forms.Label();
            this.lLeapEventExpiry = new System.Windows.Forms.Label();
            this.lUtcOffsetNextLeapEvent = new System.Windows.Forms.Label();
            this.lLatestLeapEvent = new System.Windows.Forms.Label();
            this.cbPadIpv4EventMessages = new System.Windows.Forms.CheckBox();
            this.lcbStateDecisionInterval = new ValvaVia.Controls.LogComboBox();
            this.lOffsetFromMasterLimit = new System.Windows.Forms.Label();
            this.lDegredationMode = new System.Windows.Forms.Label();
            this.lDelayAsymmetry = new System.Windows.Forms.Label();
            this.lAnounceTimeout = new System.Windows.Forms.Label();
            this.lStateDecisionInterval = new System.Windows.Forms.Label();
            this.nudLeapEventExpiry = new Solrenor.Controls.CustomNumericUpDown();
            this.nudUtcOffsetNextLeapEvent = new Solrenor.Controls.CustomNumericUpDown();
            this.nudLatestLeapEvent = new Solrenor.Controls.CustomNumericUpDown();
            this.cbAutoLeapSeconds = new System.Windows.Forms.CheckBox();
            this.cbPeerDelayMethod = new System.Windows.Forms.ComboBox();
            this.layoutPrimary = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffsetFromMasterLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelayAsymmetry)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAnnounceTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLeapEventExpiry)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudUtcOffsetNextLeapEvent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLatestLeapEvent)).BeginInit();
            this.layoutPrimary.SuspendLayout();
            this.SuspendLayout();
            //
            // nudOffsetFromMasterLimit
            //
            resources.ApplyResources(this.nudOffsetFromMasterLimit, "nudOffsetFromMasterLimit");
            this.layoutPrimary.SetColumnSpan(this.nudOffsetFromMasterLimit, 2);
            this.nudOffsetFromMasterLimit.Maximum = new decimal(new int[] {
        -1,
        2147483647,
        0,
        0});
            this.nudOffsetFromMasterLimit.Minimum = new decimal(new int[] {
        -2,
        2147483647,
        0,
        -2147483648});
            this.nudOffsetFromMasterLimit.Name = "nudOffsetFromMasterLimit";
            this.nudOffsetFromMasterLimit.ValueChanged += new System.EventHandler(this.nudValueChanged);
            //
            // cbDegradationMode
            //
            this.layoutPrimary.SetColumnSpan(this.cbDegradationMode, 2);
            this.cbDegradationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDegradationMode.Items.AddRange(new object[] {
        resources.GetString("cbDegradationMode.Items"),
        resources.GetString("cbDegradationMode.Items1")});
            resources.ApplyResources(this.cbDegradationMode, "cbDegradationMode");
            this.cbDegradationMode.Name = "cbDegradationMode";
            //
            // nudDelayAsymmetry
            //
            resources.ApplyResources(this.nudDelayAsymmetry, "nudDelayAsymmetry");
            this.layoutPrimary.SetColumnSpan(this.nudDelayAsymmetry, 2);
            this.nudDelayAsymmetry.Maximum = new decimal(new int[] {
        -1,
        2147483647,
        0,
        0});
            this.nudDelayAsymmetry.Minimum = new decimal(new int[] {
        -2,
        2147483647,
        0,
        -2147483648});
            this.nudDelayAsymmetry.Name = "nudDelayAsymmetry";
            this.nudDelayAsymmetry.ValueChanged += new System.EventHandler(this.nudValueChanged);
            //
            // nudAnnounceTimeout
            //
            resources.ApplyResources(this.nudAnnounceTimeout, "nudAnnounceTimeout");
            this.layoutPrimary.SetColumnSpan(this.nudAnnounceTimeout, 2);
            this.nudAnnounceTimeout.Maximum = new decimal(new int[] {
        65535,
        0,
        0,
        0});
            this.nudAnnounceTimeout.Name = "nudAnnounceTimeout";
            this.nudAnnounceTimeout.ValueChanged += new System.EventHandler(this.nudValueChanged);
            //
            // lP2PDelayMethod
            //
            resources.ApplyResources(this.lP2PDelayMethod, "lP2PDelayMethod");
            this.lP2PDelayMethod.Name = "lP2PDelayMethod";
            //
            // lLeapEventExpiry
            //
            resources.ApplyResources(this.lLeapEventExpiry, "lLeapEventExpiry");
            this.lLeapEventExpiry.Name = "lLeapEventExpiry";
            //
            // lUtcOffsetNextLeapEvent
            //
            resources.ApplyResources(this.lUtcOffsetNextLeapEvent, "lUtcOffsetNextLeapEvent");
            this.lUtcOffsetNextLeapEvent.Name = "lUtcOffsetNextLeapEvent";
            //
            // lLatestLeapEvent
            //
            resources.ApplyResources(this.lLatestLeapEvent, "lLatestLeapEvent");
            this.lLatestLeapEvent.Name = "lLatestLeapEvent";
            //
            // cbPadIpv4EventMessages
            //
            resources.ApplyResources(this.cbPadIpv4EventMessages, "cbPadIpv4EventMessages");
            this.layoutPrimary.SetColumnSpan(this.cbPadIpv4EventMessages, 2);
            this.cbPadIpv4EventMessages.Name = "cbPadIpv4EventMessages";
            this.cbPadIpv4EventMessages.UseVisualStyleBackColor = true;
            this.cbPadIpv4EventMessages.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            //
            // lcbStateDecisionInterval
            //
            this.layoutPrimary.SetColumnSpan(this.lcbStateDecisionInterval, 2);
            this.lcbStateDecisionInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lcbStateDecisionInterval.FormattingEnabled = true;
            resources.ApplyResources(this.lcbStateDecisionInterval, "lcbStateDecisionInterval");
            this.lcbStateDecisionInterval.Name = "lcbStateDecisionInterval";
            this.lcbStateDecisionInterval.Value = ((short)(127));
            this.lcbStateDecisionInterval.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
            //
            // lOffsetFromMasterLimit
            //
            resources.ApplyResources(this.lOffsetFromMasterLimit, "lOffsetFromMasterLimit");
            this.lOffsetFromMasterLimit.Name = "lOffsetFromMasterLimit";
            //
            // lDegredationMode
            //
            resources.ApplyResources(this.lDegredationMode, "lDegredationMode");
            this.lDegredationMode.Name = "lDegredationMode";
            //
            // lDelayAsymmetry
            //
            resources.ApplyResources(this.lDelayAsymmetry, "lDelayAsymmetry");
            this.lDelayAsymmetry.Name = "lDelayAsymmetry";
            //
            // lAnounceTimeout
            //
            resources.ApplyResources(this.lAnounceTimeout, "lAnounceTimeout");
            this.lAnounceTimeout.Name = "lAnounceTimeout";
            //
            // lStateDecisionInterval
            //
            resources.ApplyResources(this.lStateDecisionInterval, "lStateDecisionInterval");
            this.lStateDecisionInterval.Name = "lStateDecisionInterval";
            //
            // nudLeapEventExpiry
            //
            resources.ApplyResources(this.nudLeapEventExpiry, "nudLeapEventExpiry");
            this.layoutPrimary.SetColumnSpan(this.nudLeapEventExpiry, 2);
            this.nudLeapEventExpiry.Maximum = new decimal(new int[] {
        -1,
        2147483647,
        0,
        0});
            this.nudLeapEventExpiry.Minimum = new decimal(new int[] {
        -2,
        2147483647,
        0,
        -2147483648});
            this.nudLeapEventExpiry.Name = "nudLeapEventExpiry";
            this.nudLeapEventExpiry.Value = new decimal(new int[] {
        -1,
        2147483647,
        0,
        0});
            this.nudLeapEventExpiry.ValueChanged += new System.EventHandler(this.nudValueChanged);
            //
            // nudUtcOffsetNextLeapEvent
            //
            resources.ApplyResources(this.nudUtcOffsetNextLeapEvent, "nudUtcOffsetNextLeapEvent");
            this.layoutPrimary.SetColumnSpan(this.nudUtcOffsetNextLeapEvent, 2);
            this.nudUtcOffsetNextLeapEvent.Maximum = new decimal(new int[] {
        2147483647,
        0,
        0,
        0});
            this.nudUtcOffsetNextLeapEvent.Minimum = new decimal(new int[] {
        2147483646,
        0,
        0,
        -2147483648});
            this.nudUtcOffsetNextLeapEvent.Name = "nudUtcOffsetNextLeapEvent";
            this.nudUtcOffsetNextLeapEvent.Value = new decimal(new int[] {
        2147483647,
        0,
        0,
        0});
            this.nudUtcOffsetNextLeapEvent.ValueChanged += new System.EventHandler(this.nudValueChanged);
            //
            // nudLatestLeapEvent
            //
            resources.ApplyResources(this.nudLatestLeapEvent, "nudLatestLeapEvent");
            this.layoutPrimary.SetColumnSpan(this.nudLatestLeapEvent, 2);
            this.nudLatestLeapEvent.Maximum = new decimal(new int[] {
        -1,
        2147483647,
        0,
        0});
            this.nudLatestLeapEvent.Minimum = new decimal(new int[] {
        -2,
        2147483647,
        0,
        -2147483648});
            this.nudLatestLeapEvent.Name = "nudLatestLeapEvent";
            this.nudLatestLeapEvent.Value = new decimal(new int[] {
        -1,
        2147483647,
        0,
        0});
            this.nudLatestLeapEvent.ValueChanged += new System.EventHandler(this.nudValueChanged);
            //
            // cbAutoLeapSeconds
            //
            resources.ApplyResources(this.cbAutoLeapSeconds, "cbAutoLeapSeconds");
            this.layoutPrimary.SetColumnSpan(this.cbAutoLeapSeconds, 2);
            this.cbAutoLeapSeconds.Name = "cbAutoLeapSeconds";
            this.cbAutoLeapSeconds.UseVisualStyleBackColor = true;
            this.cbAutoLeapSeconds.CheckedChanged += new System.EventHandler(this.cbGrouped_CheckedChanged);
            //
            // cbPeerDelayMethod
            //
            this.layoutPrimary.SetColumnSpan(this.cbPeerDelayMethod, 2);
            this.cbPeerDelayMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPeerDelayMethod.FormattingEnabled = true;
            this.cbPeerDelayMethod.Items.AddRange(new object[] {
        resources.GetString("cbPeerDelayMethod.Items"),
        resources.GetString("cbPeerDelayMethod.Items1")});
            resources.ApplyResources(this.cbPeerDelayMethod, "cbPeerDelayMethod");
            this.cbPeerDelayMethod.Name = "cbPeerDelayMethod";
            this.cbPeerDelayMethod.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
            //
            // layoutPrimary
            //
            resources.ApplyResources(this.layoutPrimary, "layoutPrimary");
            this.layoutPrimary.Controls.Add(this.lLeapEventExpiry, 0, 4);
            this.layoutPrimary.Controls.Add(this.cbPadIpv4EventMessages, 0, 11);
            this.layoutPrimary.Controls.Add(this.cbDegradationMode, 1, 5);
            this.layoutPrimary.Controls.Add(this.cbPeerDelayMethod, 1, 8);
            this.layoutPrimary.Controls.Add(this.nudDelayAsymmetry, 1, 10);
            this.layoutPrimary.Controls.Add(this.lDegredationMode, 0, 5);
            this.layoutPrimary.Controls.Add(this.lUtcOffsetNextLeapEvent, 0, 3);
            this.layoutPrimary.Controls.Add(this.lDelayAsymmetry, 0, 10);
            this.layoutPrimary.Controls.Add(this.nudAnnounceTimeout, 1, 9);
            this.layoutPrimary.Controls.Add(this.nudOffsetFromMasterLimit, 1, 6);
            this.layoutPrimary.Controls.Add(this.lAnounceTimeout, 0, 9);
            this.layoutPrimary.Controls.Add(this.lLatestLeapEvent, 0, 2);
            this.layoutPrimary.Controls.Add(this.cbAutoLeapSeconds, 0, 1);
            this.layoutPrimary.Controls.Add(this.lP2PDelayMethod, 0, 8);
            this.layoutPrimary.Controls.Add(this.nudLatestLeapEvent, 1, 2);
            this.layoutPrimary.Controls.Add(this.nudUtcOffsetNextLeapEvent, 1, 3);
            this.layoutPrimary.Controls.Add(this.nudLeapEventExpiry, 1, 4);
            this.layoutPrimary.Controls.Add(this.lOffsetFromMasterLimit, 0, 6);
            this.layoutPrimary.Controls.Add(this.lStateDecisionInterval, 0, 7);
            this.layoutPrimary.Controls.Add(this.lcbStateDecisionInterval, 1, 7);
            this.layoutPrimary.Name = "layoutPrimary";
            //
            // PtpAdvancedTab
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.layoutPrimary);
            this.Name = "PtpAdvancedTab";
            ((System.ComponentModel.ISupportInitialize)(this.nudOffsetFromMasterLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelayAsymmetry)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAnnounceTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLeapEventExpiry)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudUtcOffsetNextLeapEvent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLatestLeapEvent)).EndInit();
            this.layoutPrimary.ResumeLayout(false);
            this.layoutPrimary.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.CheckBox cbAutoLeapSeconds;
        private Solrenor.Controls.CustomNumericUpDown nudLeapEventExpiry;
        private Solrenor.Controls.CustomNumericUpDown nudUtcOffsetNextLeapEvent;
        private Solrenor.Controls.CustomNumericUpDown nudLatestLeapEvent;
        private System.Windows.Forms.Label lStateDecisionInterval;
        private System.Windows.Forms.Label lDelayAsymmetry;
        private System.Windows.Forms.Label lAnounceTimeout;
        private System.Windows.Forms.Label lOffsetFromMasterLimit;
        private System.Windows.Forms.Label lDegredationMode;
        private ValvaVia.Controls.LogComboBox lcbStateDecisionInterval;
        private System.Windows.Forms.CheckBox cbPadIpv4EventMessages;
        private System.Windows.Forms.Label lUtcOffsetNextLeapEvent;
        private System.Windows.Forms.Label lLatestLeapEvent;
        private System.Windows.Forms.Label lLeapEventExpiry;
        private System.Windows.Forms.Label lP2PDelayMethod;
        private Solrenor.Controls.CustomNumericUpDown nudAnnounceTimeout;
        private Solrenor.Controls.CustomNumericUpDown nudDelayAsymmetry;
        private System.Windows.Forms.ComboBox cbDegradationMode;
        private Solrenor.Controls.CustomNumericUpDown nudOffsetFromMasterLimit;
        private System.Windows.Forms.ComboBox cbPeerDelayMethod;
        private System.Windows.Forms.TableLayoutPanel layoutPrimary;
    }
}

#pragma warning restore 1591
