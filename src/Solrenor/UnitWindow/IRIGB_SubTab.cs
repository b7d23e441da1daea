/*
 * Provides a per-channel IRIG-B settings tab and a small display-item class. The tab registers
 * four elements with the base class, each under names suffixed by its object index. The extensions
 * combo maps two boolean configuration variables to a selection index bit by bit. After every
 * checkbox, combo or extensions load it raises MyIrigChanged with a digit computed from the
 * extension choice and the binary-seconds box. SetCallBack has to run before any of these events
 * fire, because the event is invoked directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Solrenor.UnitWindow
{
    /// <summary>
    /// Wraps a format template whose {0} receives a digit character and whose {1} receives the
    /// index.
    /// </summary>
    class IrigItem
    {
        string MyString;
        int MyIndex;
        string MyVariant;
        public string Variant { get { return MyVariant; } }

        public int Index { get { return MyIndex; } }
        /// <summary>
        /// Stays 'X' until the setter assigns a digit, so ShortString shows X for items that were
        /// never updated.
        /// </summary>
        char MyLastDigit='X';
        public char LastDigit { set { MyLastDigit=value; } }
        public string ShortString()
        {
            string s = string.Format(MyString, MyLastDigit, MyIndex);
            // Cuts the text at the first space; no space, or a space at position 0, keeps the
            // whole string. For example, "B12{0} text" with digit '3' gives "B123 text", k=4,
            // result "B123".
            int k = s.IndexOf(' ');
            if (k > 0)
                return s.Remove(k);
            return s;
        }
        public override string ToString()
        {
            // Always puts a literal "X" in the digit slot and ignores LastDigit.
            return string.Format(MyString, "X", MyIndex);
        }
        public IrigItem(int index, string variant, string text)
        {
            MyVariant = variant;
            MyIndex = index;
            MyString = text;
        }
    }

    class IRIGB_SubTab : UserTabControl
    {

        public int channelNumber;
        private int objectIndex;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox cbUseUtcTime;
        private System.Windows.Forms.CheckBox cbBinarySeconds;
        private System.Windows.Forms.Label lParity;
        private System.Windows.Forms.Label lExtensions;
        private System.Windows.Forms.ComboBox cbParity;
        private System.Windows.Forms.ComboBox cbExtensions;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        public override string ToString()
        {
            return MyName;
        }

        public IRIGB_SubTab(string name, int channelNumber, KAV.KavSet config, HasChanged changed)
            : base(config)
        {
            InitializeComponent();
            MyName = name;
            MyChangeFunct = changed;
            this.channelNumber = channelNumber;
            // A channel of 0 or less maps to index 1, so channel 0 and channel 1 share variable
            // names such as "output.irig.use_utc_time.1".
            this.objectIndex = channelNumber >0? channelNumber : 1;
            MyStaticElements.Add("cbBinarySeconds",
                new UserElement(objectIndex, SetBool, GetBool,
                    new string[] { string.Format("output.irig.binary_seconds.{0}", objectIndex) }, new Control[] { cbBinarySeconds }));
            MyStaticElements.Add("cbUseUtcTime",
                new UserElement(objectIndex, SetBool, GetBool,
                    new string[] { string.Format("output.irig.use_utc_time.{0}", objectIndex) }, new Control[] { cbUseUtcTime }));
            MyStaticElements.Add("cbParity",
                new UserElement(objectIndex, SetComboBool, GetComboBool,
                    new string[] { string.Format("output.irig.odd_parity.{0}", this.objectIndex) }, new Control[] { cbParity, lParity }));
            // The order of the two names sets the bit weights: the first is bit 1 and the second
            // is bit 0. Combo index 0 means neither, 1 means the second only, and 2 means the
            // first only.
            MyStaticElements.Add("cbExtensions",
                new UserElement(objectIndex, SetExtensions, GetExtensions,
                    new string[] {
						string.Format("output.irig.afnor_nf_s87_500.{0}", objectIndex),
						string.Format("output.irig.ieee1344_extensions.{0}", objectIndex) }, new Control[] { cbExtensions, lExtensions }));
        }

        public override void SetToolTipHelp(System.Collections.IEnumerable top, string tabname, ValvaVia.HelpDictionary.HelpAccessor help)
        {
            foreach (Control c in top)
            {
                if (c is UserTabControl) continue;
                if (c.Name!=null && c.Name.Length > 0)
                {
                    string s;
                    // Channels 1 and 2 append "A" or "B" to the control name to form the help key,
                    // e.g. "Tab=cbParityA". Nested UserTabControls are skipped together with their
                    // children, and the tooltip is created only when the first help text is found.
                    if (channelNumber==1)
                        s = string.Format("{0}={1}A", tabname, c.Name);
                    else if (channelNumber == 2)
                        s = string.Format("{0}={1}B", tabname, c.Name);
                    else
                        s = string.Format("{0}={1}", tabname, c.Name);
                    string helpstr = help.GetHelpForControl(s);
                    if (helpstr != null)
                    {
                        if (MyToolTip == null)
                            MyToolTip = new ToolTip();
                        MyToolTip.SetToolTip(c,helpstr);
                    }
                }
                SetToolTipHelp(c.Controls, tabname, help);
            }
        }

        event EventHandler MyIrigChanged;
        internal void SetCallBack(List<EventHandler> list)
        {
            foreach (EventHandler e in list)
                MyIrigChanged += e;
        }

        /// <summary>
        /// Shifts before each variable, so a missing variable contributes a 0 bit. The combo is
        /// updated only if at least one variable was present.
        /// </summary>
        private void SetExtensions(UserElement me, KAV.KavSet NewData, bool UpdateOnly)
        {
            try
            {
                int value = 0;
                int count = 0;
                bool found = false;
                foreach (string vname in me.VariableNames)
                {
                    value <<= 1;
                    KAV.KavElement el;
                    if (NewData.TryGetValue(vname, out el))
                    {
                        found = true;
                        value |= el.Bool ? 1 : 0;
                        if (el.Bool) count++;
                    }
                }
                if (found)
                {
                    // Both flags set (value 3) has no combo entry. That case selects index 1 and
                    // stores a marker as OldValue, so GetExtensions sees a difference and writes
                    // the values back.
                    if (count < 2)
                    {
                        if (!UpdateOnly)
                        {
                            // On a full load the item text becomes the baseline for later change
                            // detection.
                            me.OldValue = cbExtensions.Items[value].ToString();
                        }
                        cbExtensions.SelectedIndex = value;
                        MyChangeFunct(me.GetVariableNames, me.OldValue, cbExtensions.Text);
                        char LastDigit = GetLastIrigDigit();
                        MyIrigChanged(this, new IrigChanged(objectIndex,LastDigit));
                    }
                    else
                    {
                        cbExtensions.SelectedIndex = 1;
                        me.OldValue = "must Change";
                        MyChangeFunct(me.GetVariableNames, me.OldValue, cbExtensions.Text);
                        char LastDigit = GetLastIrigDigit();
                        MyIrigChanged(this, new IrigChanged(objectIndex, LastDigit));
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes only on FetchAll or when the text differs from the loaded baseline; a null
        /// OldValue writes nothing unless FetchAll is set.
        /// </summary>
        private void GetExtensions(UserElement me, KAV.KavSet data, bool FetchAll)
        {
            ComboBox cbExtensions = (ComboBox)me.Controls.First();
            if (FetchAll ||
                (me.OldValue != null && me.OldValue != cbExtensions.Text))
            {
                // No selection (-1) is treated as 0, which writes false to both variables. For
                // example, index 2 writes true to the first variable and false to the second.
                int value = Math.Max(cbExtensions.SelectedIndex, 0);
                int bit = 1 << (me.VariableNames.Length-1);
                foreach (string vname in me.VariableNames)
                {
                    data.Set(vname, (value & bit) != 0);
                    bit >>= 1;
                }
            }
        }
        public char GetLastIrigDigit()
        {
            // Binary seconds adds 4. For example, index 1 with the box checked gives 5 and returns
            // '0'. No selection gives -1 or 3, and both return 'X'.
            switch (cbExtensions.SelectedIndex + (cbBinarySeconds.Checked ? 4 : 0))
            {
                case 0: return '2';
                case 1:
                case 2: return '1';
                case 4: return '3';
                case 5:
                case 6: return '0';
                default: break;
            }
            return 'X';
        }
        internal override void cbCheckedChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);
            // Any checkbox re-raises the event, including UTC time, which does not affect the
            // digit.
            MyIrigChanged(this, new IrigChanged(objectIndex, GetLastIrigDigit()));
        }

        internal override void cbSelectedIndexChanged(object sender, EventArgs e)
        {
            base.cbSelectedIndexChanged(sender, e);
            if (cbExtensions.SelectedIndex != -1)
            {
                // Parity is shown only for index 1 (the second flag alone); a cleared selection
                // leaves its visibility unchanged.
                cbParity.Visible = cbExtensions.SelectedIndex==1;
                lParity.Visible = cbExtensions.SelectedIndex==1;
            }
            MyIrigChanged(this, new IrigChanged(objectIndex, GetLastIrigDigit()));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(IRIGB_SubTab));
            this.lParity = new System.Windows.Forms.Label();
            this.lExtensions = new System.Windows.Forms.Label();
            this.cbParity = new System.Windows.Forms.ComboBox();
            this.cbBinarySeconds = new System.Windows.Forms.CheckBox();
            this.cbExtensions = new System.Windows.Forms.ComboBox();
            this.cbUseUtcTime = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lParity
            // 
            resources.ApplyResources(this.lParity, "lParity");
            this.lParity.Name = "lParity";
            // 
            // lExtensions
            // 
            resources.ApplyResources(this.lExtensions, "lExtensions");
            this.lExtensions.Name = "lExtensions";
            // 
            // cbParity
            // 
            this.cbParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbParity.FormattingEnabled = true;
            this.cbParity.Items.AddRange(new object[] {
            resources.GetString("cbParity.Items"),
            resources.GetString("cbParity.Items1")});
            resources.ApplyResources(this.cbParity, "cbParity");
            this.cbParity.Name = "cbParity";
            this.cbParity.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
            // 
            // cbBinarySeconds
            // 
            resources.ApplyResources(this.cbBinarySeconds, "cbBinarySeconds");
            this.cbBinarySeconds.Name = "cbBinarySeconds";
            this.cbBinarySeconds.UseVisualStyleBackColor = false;
            this.cbBinarySeconds.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // cbExtensions
            // 
            this.cbExtensions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExtensions.FormattingEnabled = true;
            this.cbExtensions.Items.AddRange(new object[] {
            resources.GetString("cbExtensions.Items"),
            resources.GetString("cbExtensions.Items1"),
            resources.GetString("cbExtensions.Items2")});
            resources.ApplyResources(this.cbExtensions, "cbExtensions");
            this.cbExtensions.Name = "cbExtensions";
            this.cbExtensions.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
            // 
            // cbUseUtcTime
            // 
            resources.ApplyResources(this.cbUseUtcTime, "cbUseUtcTime");
            this.cbUseUtcTime.Name = "cbUseUtcTime";
            this.cbUseUtcTime.UseVisualStyleBackColor = true;
            this.cbUseUtcTime.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.cbBinarySeconds, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbParity, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.lParity, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.cbUseUtcTime, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lExtensions, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.cbExtensions, 1, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // IRIGB_SubTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "IRIGB_SubTab";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
