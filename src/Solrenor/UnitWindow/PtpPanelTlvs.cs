/*
 * Edits the TLV settings of one PTP configuration on a tab page: alternate time offset options and
 * C37.238 options. The constructor wraps the control in a new TabPage and registers each control
 * with its configuration key as a UserElement, pairing a setter that loads the key into the
 * controls with a getter that reads it back. SetProfile presets the check boxes and GM identity
 * for a named profile. Change handlers pass events to the base class. The revision box and the GM
 * identity box keep that box's range in step: 0–65535 when the revision is checked and its element
 * is kept, otherwise 0–254 with 1 and 2 skipped.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Solrenor.UnitWindow
{
    // This form manages settings for a given PTP profile.
    internal class PtpPanelTlvs : UserTabControl
    {
        /// <summary>
        /// Its Checked state chooses the GM identity range in UpdateGMIDRange and is set by both
        /// SetProfile and SetRevision.
        /// </summary>
        public CheckBox cbC37238Revision;

        /// <summary>
        /// An unknown profile name changes nothing. Only the listed boxes and nudGmIdentity are
        /// touched; the inaccuracy boxes and the offset name are left as they are. Each Checked or
        /// Value assignment that changes a value fires that control's handler, so presets are
        /// reported through the base change handlers just like user edits.
        /// </summary>
        public void SetProfile(String profile)
        {
            switch (profile)
            {
                case "default_p2p":
                    cbRequireAny.Checked = false;
                    cbC37238Revision.Checked = false;
                    cbLocaltimeEnable.Checked = false;
                    cbLocaltimeRequired.Checked = false;
                    cbLocaltimeUtc.Checked = false;
                    cbLocaltimeUtcRel.Checked = false;
                    cbC37_238Required.Checked = false;
                    nudGmIdentity.Value = 0;
                    break;
                case "default_e2e":
                    cbRequireAny.Checked = false;
                    cbC37238Revision.Checked = false;
                    cbLocaltimeEnable.Checked = false;
                    cbLocaltimeRequired.Checked = false;
                    cbLocaltimeUtc.Checked = false;
                    cbLocaltimeUtcRel.Checked = false;
                    cbC37_238Required.Checked = false;
                    nudGmIdentity.Value = 0;
                    break;
                case "g8275.1":
                    cbRequireAny.Checked = false;
                    cbC37238Revision.Checked = false;
                    cbLocaltimeEnable.Checked = false;
                    cbLocaltimeRequired.Checked = false;
                    cbLocaltimeUtc.Checked = false;
                    cbLocaltimeUtcRel.Checked = false;
                    cbC37_238Required.Checked = false;
                    nudGmIdentity.Value = 0;
                    break;
                case "c37238_2017":
                    cbRequireAny.Checked = false;
                    // The revision box is checked here, before the GM identity is set, so
                    // UpdateGMIDRange has already chosen the range when the value is written.
                    cbC37238Revision.Checked = true;
                    cbLocaltimeEnable.Checked = true;
                    cbLocaltimeRequired.Checked = true;
                    cbLocaltimeUtc.Checked = false;
                    cbLocaltimeUtcRel.Checked = false;
                    cbC37_238Required.Checked = true;
                    nudGmIdentity.Value = 0;
                    break;
                case "c37238_2011":
                    cbRequireAny.Checked = false;
                    // Unchecking the revision first makes UpdateGMIDRange clamp to the 8-bit range
                    // before the check below raises the value.
                    cbC37238Revision.Checked = false;
                    cbLocaltimeEnable.Checked = true;
                    cbLocaltimeRequired.Checked = true;
                    cbLocaltimeUtc.Checked = false;
                    cbLocaltimeUtcRel.Checked = false;
                    cbC37_238Required.Checked = true;
                    // Keeps a value that is already usable and raises only smaller ones: 0 or 1
                    // becomes 3, and 200 stays 200.
                    if (nudGmIdentity.Value < 3)
                        nudGmIdentity.Value = 3;
                    break;
                case "61850-9-3":
                    cbRequireAny.Checked = false;
                    cbC37238Revision.Checked = false;
                    cbLocaltimeEnable.Checked = true;
                    cbLocaltimeRequired.Checked = false;
                    cbLocaltimeUtc.Checked = false;
                    cbLocaltimeUtcRel.Checked = false;
                    cbC37_238Required.Checked = false;
                    nudGmIdentity.Value = 0;
                    break;
                case "telecom":
                    cbRequireAny.Checked = false;
                    cbC37238Revision.Checked = false;
                    cbLocaltimeEnable.Checked = false;
                    cbLocaltimeRequired.Checked = false;
                    cbLocaltimeUtc.Checked = false;
                    cbLocaltimeUtcRel.Checked = false;
                    cbC37_238Required.Checked = false;
                    nudGmIdentity.Value = 0;
                    break;
            }
        }

        // This is the constructor for this form.
        // Call the parent constructor, then initialize various well-known objects with their names.
        public PtpPanelTlvs(string name, KAV.KavSet config,UserTabControl.HasChanged changed) : base(config)
        {
            // Must run first, because every control used below is created here.
            InitializeComponent();
            MyName = name;                        // Name in the config file this control will manage keys for

            MyChangeFunct = changed; // Set the function to be called when the user changes something

            MyTabPage = new TabPage(PanelName);

            SuspendLayout();
            MyTabPage.SuspendLayout();

            // Layout is suspended on both this control and the page while it is added, and resumed
            // in the reverse order.
            MyTabPage.Controls.Add(this);

            MyTabPage.ResumeLayout();
            ResumeLayout();

            cbC37238Revision.Visible = true;
            // Although hidden, it stays registered below under ptp.c37_238.compat.
            cbRequireAny.Visible = false;

            // This list maps keys of our configuration file (list on the right) to
            // controls in this form (list on the left). Control names on the left,
            // KAV file entries on the right, UserElement before the control names.

            MyStaticElements.Add("cbLocaltimeEnable", new UserElement(SetBool, GetBool, new string[] { "ptp.tlv.localtime.enable" }, new Control[] { cbLocaltimeEnable }));
            MyStaticElements.Add("cbLocaltimeRequired", new UserElement(SetBool, GetBool, new string[] { "ptp.tlv.localtime.require" }, new Control[] { cbLocaltimeRequired }));
            // SetNSBool depends on this order: the check box comes first, and the label it shows
            // or hides comes last.
            MyStaticElements.Add("cbLocaltimeUtcRel", new UserElement(SetNSBool, GetBool, new string[] { "ptp.tlv.localtime.utc_relative" }, new Control[] { cbLocaltimeUtcRel, lNSOffset }));
            MyStaticElements.Add("cbLocaltimeUtc", new UserElement(SetNSBool, GetBool, new string[] { "ptp.tlv.localtime.utc_time" }, new Control[] { cbLocaltimeUtc, lNSTime }));
            MyStaticElements.Add("cbC37_238Required", new UserElement(SetBool, GetBool, new string[] { "ptp.tlv.c37_238.require" }, new Control[] { cbC37_238Required }));
            MyStaticElements.Add("cbRequireAny", new UserElement(SetBool, GetBool, new string[] { "ptp.c37_238.compat" }, new Control[] { cbRequireAny }));
            MyStaticElements.Add("nudGmIdentity", new UserElement(SetNumeric, GetNumeric, new string[] { "ptp.c37_238.gm_identity" }, new Control[] { nudGmIdentity, lGmIdentity }));
            // SetRevision is used so that loading the version flag also recomputes the GM identity
            // range.
            MyStaticElements.Add("cbC37238Revision", new UserElement(SetRevision, GetBool, new string[] { "ptp.c37_238.version_2" }, new Control[] { cbC37238Revision }));
            MyStaticElements.Add("nudNetworkTimeInaccuracy", new UserElement(SetNumeric, GetNumeric, new string[] { "ptp.c37_238.network_time_inaccuracy" }, new Control[] { nudNetworkTimeInaccuracy, lNetworkTimeInaccuracy }));
            MyStaticElements.Add("nudEngineeredTimeInaccuracy", new UserElement(SetNumeric, GetNumeric, new string[] { "ptp.c37_238.engineered_time_inaccuracy" }, new Control[] { nudEngineeredTimeInaccuracy, lEngineeredTimeInaccuracy }));
            MyStaticElements.Add("tbAltOffsetName", new UserElement(SetText, GetText, new string[] { "ptp.time.alt_offset.name" }, new Control[] { tbAltOffsetName, lAltOffsetName }));
            // Uses a Graphics for the check box's window to measure the check box glyph, then
            // sizes the check box columns to the glyph width plus 6 pixels.
            using (Graphics graphics = Graphics.FromHwnd(cbC37_238Required.Handle))
            {
                Size glyphSize = CheckBoxRenderer.GetGlyphSize(graphics, System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);

                layoutAlternate.ColumnStyles[2].Width = glyphSize.Width + 6;
                layoutC37238.ColumnStyles[1].Width = glyphSize.Width + 6;

                // Column 3 holds lNSOffset and lNSTime; its width is fixed to lNSOffset plus its
                // horizontal margins, so the column's size no longer depends on its contents.
                layoutAlternate.ColumnStyles[3].SizeType = SizeType.Absolute;
                layoutAlternate.ColumnStyles[3].Width = lNSOffset.Width + lNSOffset.Margin.Horizontal;
            }
        }

        private void UpdateGMIDRange()
        {
            // The 16-bit range applies only when the revision box is checked and its element is
            // kept, so the box is shown. CheckFieldAvailability drops the element and hides the
            // box when the clock lacks the key; a hidden tab page does not count.
            if (cbC37238Revision.Checked && MyStaticElements.ContainsKey("cbC37238Revision"))
            {
                lGmIdentity.Text = ResHelpers.R.S("net_ptp.tlv.label.gm_identity.16bit", "GM Identity");
                nudGmIdentity.Minimum = 0;
                nudGmIdentity.Maximum = 65535;
            }
            else
            {
                lGmIdentity.Text = ResHelpers.R.S("net_ptp.tlv.label.gm_identity.8bit", "GM Identity (0 is disable)");
                // Masking keeps the low byte, so 300 becomes 44. A value of 255 passes the mask
                // and is lowered to 254 on the next line. These assignments also fire
                // nudGmIdentity_ValueChanged.
                nudGmIdentity.Value = ((int)nudGmIdentity.Value) & 0xFF;
                if (nudGmIdentity.Value > 254)
                    nudGmIdentity.Value = 254;
                nudGmIdentity.Minimum = 0;
                nudGmIdentity.Maximum = 254;
            }
        }
        
        /// <summary>
        /// Used for the two UTC boxes. If the key is absent, the label's visibility is left as it
        /// was; the check box is then loaded by SetBool either way.
        /// </summary>
        private void SetNSBool(UserElement me, KAV.KavSet NewData , bool UpdateOnly)
        {
            KAV.KavElement element;
            // Only thing we need to do is turn off/on the text field
            if (NewData.TryGetValue(me.VariableNames.First(), out element))
                me.Controls.Last().Visible = element.Bool;

            SetBool(me, NewData,UpdateOnly);
        }

        /// <summary>
        /// The revision handler fires only when Checked actually changes, so the range is
        /// recomputed here as well. This covers a load that leaves the box unchanged.
        /// </summary>
        private void SetRevision(UserElement me, KAV.KavSet NewData, bool UpdateOnly)
        {
            SetBool(me, NewData,UpdateOnly);

            CheckBox revision = (CheckBox) me.Controls.First();

            UpdateGMIDRange();
        }

        /// <summary>
        /// In 8-bit mode the values 1 and 2 are skipped. Text is compared with the new Value to
        /// tell the direction of the step: from 0 up to 1 (Text 0 &lt; 1) jumps to 3, and from 3
        /// down to 2 (Text 3 &gt; 2) drops to 0. This depends on Text still showing the previous
        /// value when the event fires.
        /// </summary>
        private void nudGmIdentity_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown myNud = (NumericUpDown) sender;

            // With the revision checked, 1 and 2 are accepted as they are.
            if (!cbC37238Revision.Checked && myNud.Value > 0 && myNud.Value < 3)
            {
                if (Convert.ToInt32(myNud.Text) < myNud.Value)
                    myNud.Value = 3;
                else
                    myNud.Value = 0;
            }
            // After a jump, the reassignment re-enters this handler with 3 or 0, which stops the
            // recursion. The base notification then runs once for the inner call and once for this
            // outer one.
            nudValueChanged(sender,e);
        }

        // We don't need individual settings for processing numeric changes or text changes, but there's no compelling reason why we shouldn't
        // catch such an event here and pass it on, ignoring the sender in the parent function. Just call the parent and go.

        private void nudValueChanged(object sender, EventArgs e)
        {
            base.nudValueChanged(sender, e);
        }

        private void cbCheckedChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);
        }

        private void ctrlTextChanged(object sender, EventArgs e)
        {
            base.ctrlTextChanged(sender, e);
        }

        // The following is separate because we need to set the visibility on one of the labels based on the status of the checkbox

        private void cbLocaltimeUtcRel_CheckedChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);

            // Keeps the label in step with user toggles, as SetNSBool does when values are loaded.
            lNSOffset.Visible = ((CheckBox)sender).Checked;
        }

        private void cbLocaltimeUtc_CheckedChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);

            lNSTime.Visible = ((CheckBox)sender).Checked;
        }

        private void cbC37238Revision_CheckedChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);

            // Each toggle switches the GM identity between the 16-bit and 8-bit ranges; switching
            // to 8-bit may change its value.
            UpdateGMIDRange();
        }

        private void cbRequireAny_CheckedChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);
        }

        private void cbC37_238Required_CheckedChanged(object sender, EventArgs e)
        {
            // The compatibility box can be changed only while the required box is checked.
            cbRequireAny.Enabled = ((CheckBox)sender).Checked;

            base.cbCheckedChanged(sender, e);
        }

        #region Component Designer generated code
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
            System.ComponentModel.ComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(PtpPanelTlvs));
            this.layoutPTPTLVs = new System.Windows.Forms.TableLayoutPanel();
            this.gbAlternateTimeOffset = new System.Windows.Forms.GroupBox();
            this.layoutAlternate = new System.Windows.Forms.TableLayoutPanel();
            this.lNSTime = new System.Windows.Forms.Label();
            this.cbLocaltimeEnable = new System.Windows.Forms.CheckBox();
            this.lNSOffset = new System.Windows.Forms.Label();
            this.cbLocaltimeRequired = new System.Windows.Forms.CheckBox();
            this.lAltOffsetName = new System.Windows.Forms.Label();
            this.cbLocaltimeUtc = new System.Windows.Forms.CheckBox();
            this.cbLocaltimeUtcRel = new System.Windows.Forms.CheckBox();
            this.tbAltOffsetName = new System.Windows.Forms.TextBox();
            this.gbC37238 = new System.Windows.Forms.GroupBox();
            this.layoutC37238 = new System.Windows.Forms.TableLayoutPanel();
            this.nudEngineeredTimeInaccuracy = new Solrenor.Controls.CustomNumericUpDown();
            this.cbRequireAny = new System.Windows.Forms.CheckBox();
            this.lGmIdentity = new System.Windows.Forms.Label();
            this.nudGmIdentity = new Solrenor.Controls.CustomNumericUpDown();
            this.cbC37_238Required = new System.Windows.Forms.CheckBox();
            this.lNetworkTimeInaccuracy = new System.Windows.Forms.Label();
            this.lEngineeredTimeInaccuracy = new System.Windows.Forms.Label();
            this.cbC37238Revision = new System.Windows.Forms.CheckBox();
            this.nudNetworkTimeInaccuracy = new Solrenor.Controls.CustomNumericUpDown();
            this.layoutPTPTLVs.SuspendLayout();
            this.gbAlternateTimeOffset.SuspendLayout();
            this.layoutAlternate.SuspendLayout();
            this.gbC37238.SuspendLayout();
            this.layoutC37238.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudEngineeredTimeInaccuracy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGmIdentity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNetworkTimeInaccuracy)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutPTPTLVs
            // 
            resources.ApplyResources(this.layoutPTPTLVs, "layoutPTPTLVs");
            this.layoutPTPTLVs.Controls.Add(this.gbAlternateTimeOffset, 0, 0);
            this.layoutPTPTLVs.Controls.Add(this.gbC37238, 0, 1);
            this.layoutPTPTLVs.Name = "layoutPTPTLVs";
            // 
            // gbAlternateTimeOffset
            // 
            resources.ApplyResources(this.gbAlternateTimeOffset, "gbAlternateTimeOffset");
            this.gbAlternateTimeOffset.Controls.Add(this.layoutAlternate);
            this.gbAlternateTimeOffset.Name = "gbAlternateTimeOffset";
            this.gbAlternateTimeOffset.TabStop = false;
            // 
            // layoutAlternate
            // 
            resources.ApplyResources(this.layoutAlternate, "layoutAlternate");
            this.layoutAlternate.Controls.Add(this.lNSTime, 3, 4);
            this.layoutAlternate.Controls.Add(this.cbLocaltimeEnable, 1, 1);
            this.layoutAlternate.Controls.Add(this.lNSOffset, 3, 3);
            this.layoutAlternate.Controls.Add(this.cbLocaltimeRequired, 1, 2);
            this.layoutAlternate.Controls.Add(this.lAltOffsetName, 1, 5);
            this.layoutAlternate.Controls.Add(this.cbLocaltimeUtc, 1, 4);
            this.layoutAlternate.Controls.Add(this.cbLocaltimeUtcRel, 1, 3);
            this.layoutAlternate.Controls.Add(this.tbAltOffsetName, 2, 5);
            this.layoutAlternate.Name = "layoutAlternate";
            // 
            // lNSTime
            // 
            resources.ApplyResources(this.lNSTime, "lNSTime");
            this.lNSTime.Name = "lNSTime";
            // 
            // cbLocaltimeEnable
            // 
            resources.ApplyResources(this.cbLocaltimeEnable, "cbLocaltimeEnable");
            this.layoutAlternate.SetColumnSpan(this.cbLocaltimeEnable, 2);
            this.cbLocaltimeEnable.Name = "cbLocaltimeEnable";
            this.cbLocaltimeEnable.UseVisualStyleBackColor = true;
            this.cbLocaltimeEnable.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // lNSOffset
            // 
            resources.ApplyResources(this.lNSOffset, "lNSOffset");
            this.lNSOffset.Name = "lNSOffset";
            // 
            // cbLocaltimeRequired
            // 
            resources.ApplyResources(this.cbLocaltimeRequired, "cbLocaltimeRequired");
            this.layoutAlternate.SetColumnSpan(this.cbLocaltimeRequired, 2);
            this.cbLocaltimeRequired.Name = "cbLocaltimeRequired";
            this.cbLocaltimeRequired.UseVisualStyleBackColor = true;
            this.cbLocaltimeRequired.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // lAltOffsetName
            // 
            resources.ApplyResources(this.lAltOffsetName, "lAltOffsetName");
            this.lAltOffsetName.Name = "lAltOffsetName";
            // 
            // cbLocaltimeUtc
            // 
            resources.ApplyResources(this.cbLocaltimeUtc, "cbLocaltimeUtc");
            this.layoutAlternate.SetColumnSpan(this.cbLocaltimeUtc, 2);
            this.cbLocaltimeUtc.Name = "cbLocaltimeUtc";
            this.cbLocaltimeUtc.UseVisualStyleBackColor = true;
            this.cbLocaltimeUtc.CheckedChanged += new System.EventHandler(this.cbLocaltimeUtc_CheckedChanged);
            // 
            // cbLocaltimeUtcRel
            // 
            resources.ApplyResources(this.cbLocaltimeUtcRel, "cbLocaltimeUtcRel");
            this.layoutAlternate.SetColumnSpan(this.cbLocaltimeUtcRel, 2);
            this.cbLocaltimeUtcRel.Name = "cbLocaltimeUtcRel";
            this.cbLocaltimeUtcRel.UseVisualStyleBackColor = true;
            this.cbLocaltimeUtcRel.CheckedChanged += new System.EventHandler(this.cbLocaltimeUtcRel_CheckedChanged);
            // 
            // tbAltOffsetName
            // 
            this.layoutAlternate.SetColumnSpan(this.tbAltOffsetName, 2);
            resources.ApplyResources(this.tbAltOffsetName, "tbAltOffsetName");
            this.tbAltOffsetName.Name = "tbAltOffsetName";
            this.tbAltOffsetName.TextChanged += new System.EventHandler(this.ctrlTextChanged);
            // 
            // gbC37238
            // 
            resources.ApplyResources(this.gbC37238, "gbC37238");
            this.gbC37238.Controls.Add(this.layoutC37238);
            this.gbC37238.Name = "gbC37238";
            this.gbC37238.TabStop = false;
            // 
            // layoutC37238
            // 
            resources.ApplyResources(this.layoutC37238, "layoutC37238");
            this.layoutC37238.Controls.Add(this.nudEngineeredTimeInaccuracy, 1, 6);
            this.layoutC37238.Controls.Add(this.cbRequireAny, 0, 4);
            this.layoutC37238.Controls.Add(this.lGmIdentity, 0, 2);
            this.layoutC37238.Controls.Add(this.nudGmIdentity, 1, 2);
            this.layoutC37238.Controls.Add(this.cbC37_238Required, 0, 3);
            this.layoutC37238.Controls.Add(this.lNetworkTimeInaccuracy, 0, 5);
            this.layoutC37238.Controls.Add(this.lEngineeredTimeInaccuracy, 0, 6);
            this.layoutC37238.Controls.Add(this.cbC37238Revision, 0, 1);
            this.layoutC37238.Controls.Add(this.nudNetworkTimeInaccuracy, 1, 5);
            this.layoutC37238.Name = "layoutC37238";
            // 
            // nudEngineeredTimeInaccuracy
            // 
            this.layoutC37238.SetColumnSpan(this.nudEngineeredTimeInaccuracy, 2);
            resources.ApplyResources(this.nudEngineeredTimeInaccuracy, "nudEngineeredTimeInaccuracy");
            this.nudEngineeredTimeInaccuracy.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudEngineeredTimeInaccuracy.Name = "nudEngineeredTimeInaccuracy";
            this.nudEngineeredTimeInaccuracy.Value = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.nudEngineeredTimeInaccuracy.ValueChanged += new System.EventHandler(this.nudValueChanged);
            // 
            // cbRequireAny
            // 
            resources.ApplyResources(this.cbRequireAny, "cbRequireAny");
            this.layoutC37238.SetColumnSpan(this.cbRequireAny, 2);
            this.cbRequireAny.Name = "cbRequireAny";
            this.cbRequireAny.UseVisualStyleBackColor = true;
            this.cbRequireAny.CheckedChanged += new System.EventHandler(this.cbRequireAny_CheckedChanged);
            // 
            // lGmIdentity
            // 
            resources.ApplyResources(this.lGmIdentity, "lGmIdentity");
            this.lGmIdentity.Name = "lGmIdentity";
            // 
            // nudGmIdentity
            // 
            resources.ApplyResources(this.nudGmIdentity, "nudGmIdentity");
            this.layoutC37238.SetColumnSpan(this.nudGmIdentity, 2);
            this.nudGmIdentity.Maximum = new decimal(new int[] {
            254,
            0,
            0,
            0});
            this.nudGmIdentity.Name = "nudGmIdentity";
            this.nudGmIdentity.Value = new decimal(new int[] {
            254,
            0,
            0,
            0});
            this.nudGmIdentity.ValueChanged += new System.EventHandler(this.nudGmIdentity_ValueChanged);
            // 
            // cbC37_238Required
            // 
            resources.ApplyResources(this.cbC37_238Required, "cbC37_238Required");
            this.layoutC37238.SetColumnSpan(this.cbC37_238Required, 2);
            this.cbC37_238Required.Name = "cbC37_238Required";
            this.cbC37_238Required.UseVisualStyleBackColor = true;
            this.cbC37_238Required.CheckedChanged += new System.EventHandler(this.cbC37_238Required_CheckedChanged);
            // 
            // lNetworkTimeInaccuracy
            // 
            resources.ApplyResources(this.lNetworkTimeInaccuracy, "lNetworkTimeInaccuracy");
            this.lNetworkTimeInaccuracy.Name = "lNetworkTimeInaccuracy";
            // 
            // lEngineeredTimeInaccuracy
            // 
            resources.ApplyResources(this.lEngineeredTimeInaccuracy, "lEngineeredTimeInaccuracy");
            this.lEngineeredTimeInaccuracy.Name = "lEngineeredTimeInaccuracy";
            // 
            // cbC37238Revision
            // 
            resources.ApplyResources(this.cbC37238Revision, "cbC37238Revision");
            this.layoutC37238.SetColumnSpan(this.cbC37238Revision, 2);
            this.cbC37238Revision.Name = "cbC37238Revision";
            this.cbC37238Revision.UseVisualStyleBackColor = true;
            this.cbC37238Revision.CheckedChanged += new System.EventHandler(this.cbC37238Revision_CheckedChanged);
            // 
            // nudNetworkTimeInaccuracy
            // 
            this.layoutC37238.SetColumnSpan(this.nudNetworkTimeInaccuracy, 2);
            resources.ApplyResources(this.nudNetworkTimeInaccuracy, "nudNetworkTimeInaccuracy");
            this.nudNetworkTimeInaccuracy.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudNetworkTimeInaccuracy.Name = "nudNetworkTimeInaccuracy";
            this.nudNetworkTimeInaccuracy.Value = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.nudNetworkTimeInaccuracy.ValueChanged += new System.EventHandler(this.nudValueChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.layoutPTPTLVs);
            this.Name = "PtpPanelTlvs";
            this.layoutPTPTLVs.ResumeLayout(false);
            this.layoutPTPTLVs.PerformLayout();
            this.gbAlternateTimeOffset.ResumeLayout(false);
            this.gbAlternateTimeOffset.PerformLayout();
            this.layoutAlternate.ResumeLayout(false);
            this.layoutAlternate.PerformLayout();
            this.gbC37238.ResumeLayout(false);
            this.gbC37238.PerformLayout();
            this.layoutC37238.ResumeLayout(false);
            this.layoutC37238.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudEngineeredTimeInaccuracy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGmIdentity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNetworkTimeInaccuracy)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox cbLocaltimeEnable;
        private System.Windows.Forms.CheckBox cbLocaltimeRequired;
        private System.Windows.Forms.CheckBox cbLocaltimeUtcRel;
        private System.Windows.Forms.CheckBox cbC37_238Required;
        /// <summary>
        /// The designer starts it at 254 with a maximum of 254, the same 8-bit range
        /// UpdateGMIDRange sets.
        /// </summary>
        private Solrenor.Controls.CustomNumericUpDown nudGmIdentity;
        /// <summary>
        /// The designer gives it a maximum of 4294967295 (all bits of the low word set) and a
        /// starting value of 2147483647; nudEngineeredTimeInaccuracy is set up the same way.
        /// </summary>
        private Solrenor.Controls.CustomNumericUpDown nudNetworkTimeInaccuracy;
        private Solrenor.Controls.CustomNumericUpDown nudEngineeredTimeInaccuracy;
        private System.Windows.Forms.Label lGmIdentity;
        private System.Windows.Forms.Label lNetworkTimeInaccuracy;
        private System.Windows.Forms.Label lEngineeredTimeInaccuracy;
        private System.Windows.Forms.CheckBox cbLocaltimeUtc;
        private System.Windows.Forms.GroupBox gbAlternateTimeOffset;
        /// <summary>
        /// Shown only while cbLocaltimeUtcRel is checked; its width also fixes the width of column
        /// 3.
        /// </summary>
        private System.Windows.Forms.Label lNSOffset;
        private System.Windows.Forms.Label lAltOffsetName;
        private System.Windows.Forms.TextBox tbAltOffsetName;
        private System.Windows.Forms.GroupBox gbC37238;
        /// <summary>
        /// Shown only while cbLocaltimeUtc is checked.
        /// </summary>
        private System.Windows.Forms.Label lNSTime;
        /// <summary>
        /// Hidden by the constructor and enabled only while cbC37_238Required is checked.
        /// </summary>
        private System.Windows.Forms.CheckBox cbRequireAny;
        private System.Windows.Forms.TableLayoutPanel layoutAlternate;
        private System.Windows.Forms.TableLayoutPanel layoutC37238;
        private System.Windows.Forms.TableLayoutPanel layoutPTPTLVs;
    }
}
