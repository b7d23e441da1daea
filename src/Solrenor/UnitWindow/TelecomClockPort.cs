/*
 * Shows two clock-frequency selectors, each backed by a pair of combo boxes: one offers T1/J1
 * frequencies and the other E1 frequencies. Set_T1J1E1 records the line mode and shows the
 * matching box of each pair. SetBoundComboBox pushes a configuration value into both boxes of a
 * pair, and GetBoundComboBox reads back only the box whose name matches the recorded mode. User
 * edits reach the change callback through bcbSelectedIndexChanged, which finds a box's element
 * from the text before the underscore in its name.
 */
namespace Solrenor.UnitWindow
{
    using global::ValvaVia.Controls;
    using ResHelpers;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Gets its line mode from the parent telecom tab through the Set_T1J1E1 override. The base
    /// constructor passes a null config, so the constructor stores the config itself.
    /// </summary>
    internal class TelecomClockPort : Solrenor.UnitWindow.TelecomUserControl
    {
        /// <summary>
        /// Holds T1_Mode, the enum's zero value, until Set_T1J1E1 runs; GetBoundComboBox uses it to
        /// choose which box of each pair to read.
        /// </summary>
        private TelecomPort.T1J1E1 modeT1J1E1;
        private IContainer components;
        private Label lFreq1;
        private Label lFreq2;
        private BoundComboBox cbFreq1_T1J1;
        private BoundComboBox cbFreq2_T1J1;
        private BoundComboBox cbFreq2_E1;
        private BoundComboBox cbFreq1_E1;
        private TableLayoutPanel tableLayoutPanel1;
        private ToolTip ttFreq = new ToolTip();
        /// <summary>
        /// The three item instances are shared: F0 goes only to the T1/J1 boxes, F1 only to the E1
        /// boxes, and F2 to all four.
        /// </summary>
        private ListItem F0 = new ListItem("1.544 MHz", 0);
        private ListItem F1 = new ListItem("2.048 MHz", 1);
        private ListItem F2 = new ListItem("10 MHz", 2);

        public TelecomClockPort(string name, KAV.KavSet config, UserTabControl.HasChanged changed)
        {
            // Runs first because the registrations below capture the controls it creates.
            this.InitializeComponent();
            base.MyName = name;
            this.MyChangeFunct = changed;
            this.toolConfig = config;
            // Each element's control list holds both boxes of a pair plus its label; the get and
            // set methods below skip the label by checking its type.
            base.MyStaticElements.Add("cbFreq1", new UserElement(1, new UserTabControl.NewDispatcher(this.SetBoundComboBox), new UserTabControl.NewFetcher(this.GetBoundComboBox), new string[] { "telecoms.frequency.{0}" }, new Control[] { this.cbFreq1_T1J1, this.cbFreq1_E1, this.lFreq1 }));
            base.MyStaticElements.Add("cbFreq2", new UserElement(2, new UserTabControl.NewDispatcher(this.SetBoundComboBox), new UserTabControl.NewFetcher(this.GetBoundComboBox), new string[] { "telecoms.frequency.{0}" }, new Control[] { this.cbFreq2_T1J1, this.cbFreq2_E1, this.lFreq2 }));
            this.cbFreq1_T1J1.Items.AddRange(new object[] { this.F0, this.F2 });
            this.cbFreq1_E1.Items.AddRange(new object[] { this.F1, this.F2 });
            this.cbFreq2_T1J1.Items.AddRange(new object[] { this.F0, this.F2 });
            this.cbFreq2_E1.Items.AddRange(new object[] { this.F1, this.F2 });
            this.ttFreq.SetToolTip(this.cbFreq1_T1J1, R.S("port_telecom.tooltip.frequency_t1", "T1 mode: Either 1.544 or 10 MHz."));
            this.ttFreq.SetToolTip(this.cbFreq2_T1J1, R.S("port_telecom.tooltip.frequency_t1", "T1 mode: Either 1.544 or 10 MHz."));
        }

        public override void Set_T1J1E1(TelecomPort.T1J1E1 mode)
        {
            this.modeT1J1E1 = mode;
            switch (mode)
            {
                case TelecomPort.T1J1E1.T1_Mode:
                case TelecomPort.T1J1E1.J1_Mode:
                    // Controls whose access is None stay hidden; the mode change only swaps
                    // visibility for boxes that may be shown.
                    if (base.MyStaticElements["cbFreq1"].AccessRights[0] != KAV.KavElement.AccessType.None)
                    {
                        this.cbFreq1_T1J1.Visible = true;
                        this.cbFreq1_E1.Visible = false;
                    }
                    if (base.MyStaticElements["cbFreq2"].AccessRights[0] != KAV.KavElement.AccessType.None)
                    {
                        this.cbFreq2_T1J1.Visible = true;
                        this.cbFreq2_E1.Visible = false;
                    }
                    // RemoveAll drops the tooltips from boxes that are now hidden, so only the
                    // pair being shown carries one.
                    this.ttFreq.RemoveAll();
                    this.ttFreq.SetToolTip(this.cbFreq1_T1J1, R.S("port_telecom.tooltip.frequency_t1", "T1 mode: Either 1.544 or 10 MHz."));
                    this.ttFreq.SetToolTip(this.cbFreq2_T1J1, R.S("port_telecom.tooltip.frequency_t1", "T1 mode: Either 1.544 or 10 MHz."));
                    break;

                case TelecomPort.T1J1E1.E1_Mode:
                    if (base.MyStaticElements["cbFreq1"].AccessRights[0] != KAV.KavElement.AccessType.None)
                    {
                        this.cbFreq1_E1.Visible = true;
                        this.cbFreq1_T1J1.Visible = false;
                    }
                    if (base.MyStaticElements["cbFreq2"].AccessRights[0] != KAV.KavElement.AccessType.None)
                    {
                        this.cbFreq2_E1.Visible = true;
                        this.cbFreq2_T1J1.Visible = false;
                    }
                    this.ttFreq.RemoveAll();
                    this.ttFreq.SetToolTip(this.cbFreq1_E1, R.S("port_telecom.tooltip.frequency_e1", "E1 mode: Either 2.048 or 10 MHz."));
                    this.ttFreq.SetToolTip(this.cbFreq2_E1, R.S("port_telecom.tooltip.frequency_e1", "E1 mode: Either 2.048 or 10 MHz."));
                    break;
            }
        }

        /// <summary>
        /// Reads the element's first variable name from NewData as an integer and writes it to
        /// every BoundComboBox in the element, so both boxes of a pair hold the same value; the
        /// change callback runs once per box. Only a full load, with UpdateOnly false, resets the
        /// OldValue baseline. A missing key does nothing, and any exception while reading or
        /// applying the value is swallowed.
        /// </summary>
        private void SetBoundComboBox(UserElement me, KAV.KavSet NewData, bool UpdateOnly)
        {
            KAV.KavElement element1;
            if (NewData.TryGetValue((from p in me.VariableNames select p).First<string>(), out element1))
            {
                try
                {
                    int b = element1.Int32;
                    foreach (Control control in me.Controls)
                    {
                        if (control is BoundComboBox)
                        {
                            BoundComboBox box = (BoundComboBox) control;
                            if (!UpdateOnly)
                            {
                                me.OldValue = b.ToString();
                            }
                            box.MySelectedIndex = b;
                            base.MyChangeFunct(me.GetVariableNames, me.OldValue, b.ToString());
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Writes back the selected index of the box that matches the current mode. The match is a
        /// substring test on the name: T1 and J1 both match the _T1J1 names and E1 matches only
        /// _E1, so each pair yields at most one write. Without FetchAll a value is written only
        /// when a baseline exists and differs from it. For example, OldValue "0" with index 1 is
        /// written, while a null OldValue is skipped.
        /// </summary>
        private void GetBoundComboBox(UserElement me, KAV.KavSet data, bool FetchAll)
        {
            string str = "T1";
            switch (this.modeT1J1E1)
            {
                case TelecomPort.T1J1E1.T1_Mode:
                    str = "T1";
                    break;

                case TelecomPort.T1J1E1.E1_Mode:
                    str = "E1";
                    break;

                case TelecomPort.T1J1E1.J1_Mode:
                    str = "J1";
                    break;
            }
            foreach (Control control in me.Controls)
            {
                if (control is BoundComboBox)
                {
                    BoundComboBox box = (BoundComboBox) control;
                    if (box.Name.Contains(str))
                    {
                        if (box.MySelectedIndex == -1)
                        {
                            if (FetchAll)
                            {
                                data.Set(box.Name, 0);
                            }
                        }
                        else
                        {
                            if (!(FetchAll || ((me.OldValue != null) && (me.OldValue != box.MySelectedIndex.ToString()))))
                            {
                                continue;
                            }
                            data.Set((from p in me.VariableNames select p).First<string>(), box.MySelectedIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles all four boxes. "cbFreq1_E1" splits to "cbFreq1", the registration key, so
        /// either box of a pair reports under one element.
        /// </summary>
        internal void bcbSelectedIndexChanged(object sender, EventArgs e)
        {
            BoundComboBox box = (BoundComboBox) sender;
            // Events raised before the constructor registers the elements are ignored by this
            // check.
            if (base.MyStaticElements.Count != 0)
            {
                UserElement element = base.MyStaticElements[box.Name.Split(new char[] { '_' })[0]];
                // With no baseline yet, the current index becomes the baseline, so this first
                // report has equal old and new values.
                if (element.OldValue == null)
                {
                    element.OldValue = box.MySelectedIndex.ToString();
                }
                base.MyChangeFunct(element.GetVariableNames, element.OldValue, box.MySelectedIndex.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out labels in column 0, E1 boxes in column 1 and T1/J1 boxes in column 2, with row
        /// 1 for the first frequency and row 2 for the second. The box names set here are what both
        /// handlers parse.
        /// </summary>
        private void InitializeComponent()
        {
            SingleAssemblyComponentResourceManager manager = new SingleAssemblyComponentResourceManager(typeof(TelecomClockPort));
            this.lFreq1 = new Label();
            this.lFreq2 = new Label();
            this.cbFreq1_T1J1 = new BoundComboBox();
            this.cbFreq2_T1J1 = new BoundComboBox();
            this.cbFreq2_E1 = new BoundComboBox();
            this.cbFreq1_E1 = new BoundComboBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this.lFreq1, "lFreq1");
            this.lFreq1.Name = "lFreq1";
            manager.ApplyResources(this.lFreq2, "lFreq2");
            this.lFreq2.Name = "lFreq2";
            this.cbFreq1_T1J1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFreq1_T1J1.FormattingEnabled = true;
            manager.ApplyResources(this.cbFreq1_T1J1, "cbFreq1_T1J1");
            this.cbFreq1_T1J1.MySelectedIndex = -1;
            this.cbFreq1_T1J1.Name = "cbFreq1_T1J1";
            this.cbFreq1_T1J1.SelectedIndexChanged += new EventHandler(this.bcbSelectedIndexChanged);
            this.cbFreq2_T1J1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFreq2_T1J1.FormattingEnabled = true;
            manager.ApplyResources(this.cbFreq2_T1J1, "cbFreq2_T1J1");
            this.cbFreq2_T1J1.MySelectedIndex = -1;
            this.cbFreq2_T1J1.Name = "cbFreq2_T1J1";
            this.cbFreq2_T1J1.SelectedIndexChanged += new EventHandler(this.bcbSelectedIndexChanged);
            this.cbFreq2_E1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFreq2_E1.FormattingEnabled = true;
            manager.ApplyResources(this.cbFreq2_E1, "cbFreq2_E1");
            this.cbFreq2_E1.MySelectedIndex = -1;
            this.cbFreq2_E1.Name = "cbFreq2_E1";
            this.cbFreq2_E1.SelectedIndexChanged += new EventHandler(this.bcbSelectedIndexChanged);
            this.cbFreq1_E1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFreq1_E1.FormattingEnabled = true;
            manager.ApplyResources(this.cbFreq1_E1, "cbFreq1_E1");
            this.cbFreq1_E1.MySelectedIndex = -1;
            this.cbFreq1_E1.Name = "cbFreq1_E1";
            this.cbFreq1_E1.SelectedIndexChanged += new EventHandler(this.bcbSelectedIndexChanged);
            manager.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lFreq1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbFreq2_E1, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lFreq2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.cbFreq1_E1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbFreq1_T1J1, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbFreq2_T1J1, 2, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            manager.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.Controls.Add(this.tableLayoutPanel1);
            base.Name = "TelecomClockPort";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
