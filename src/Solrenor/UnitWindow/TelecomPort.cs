/*
 * Hosts the telecom settings: a mode selector, a reporting checkbox and a tab control holding a
 * clock-port tab and two data-port tabs. The constructor builds the sub-tabs. CanShow adds a tab
 * page for each sub-tab that can be shown and then selects the first mode. Every mode change is
 * pushed to all sub-tabs through Set_T1J1E1.
 */
namespace Solrenor.UnitWindow
{
    using ExtensionMethods;
    using ResHelpers;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal class TelecomPort : UserTabControl
    {
        private IContainer components;
        private CheckBox cbBinarySeconds;
        private ComboBox cbT1E1J1;
        private CheckBox cbReporting;
        private TabControl tcTabs;
        private ToolTip ttT1J1E1 = new ToolTip();
        /// <summary>
        /// Every entry must be a TelecomUserControl, because mode changes are delivered through a
        /// cast to that type.
        /// </summary>
        private List<UserTabControl> AllTabControls = new List<UserTabControl>();

        internal override void SetCallbackParentWindow(UserTabControl.ParentWindowUpdate callthis)
        {
            base.WindowUpdater = callthis;
        }

        public TelecomPort(string name, KAV.KavSet config, UserTabControl.HasChanged changed) : base(config)
        {
            this.InitializeComponent();
            base.MyChangeFunct = changed;
            base.MyName = name;
            // All three sub-tabs share this control's config and change callback.
            this.AllTabControls.Add(new TelecomClockPort("P13/P14", config, changed));
            this.AllTabControls.Add(new TelecomDataPort("P15", config, changed, 1));
            this.AllTabControls.Add(new TelecomDataPort("P16", config, changed, 2));
            foreach (UserTabControl control in this.AllTabControls)
            {
                base.MySubTabs.Add(control);
                control.AutoSize = true;
                control.Dock = DockStyle.Fill;
            }
            base.MyStaticElements.Add("cbReporting", new UserElement(new UserTabControl.NewDispatcher(base.SetBool), new UserTabControl.NewFetcher(base.GetBool), new string[] { "telecoms.always_use_stratum1_when_in_sync" }, new Control[] { this.cbReporting }));
            base.MyStaticElements.Add("cbT1E1J1", new UserElement(new UserTabControl.NewDispatcher(base.SetComboBox), new UserTabControl.NewFetcher(base.GetComboBox), new string[] { "telecoms.mode" }, new Control[] { this.cbT1E1J1 }));
            this.ttT1J1E1.SetToolTip(this.cbT1E1J1, R.S("port_telecom.tooltip.mode_select", "T1 - used in North America,\nJ1 - used in Japan and South Korea,\nE1 - used in Europe").Replace("\n", Environment.NewLine));
        }

        /// <summary>
        /// Returns false when no sub-tab can be shown. Otherwise, setting the mode index to 0
        /// raises the selection handler, which pushes T1 mode to every sub-tab, so they all leave
        /// this call in a defined mode.
        /// </summary>
        public override bool CanShow()
        {
            this.SuspendLayout();
            this.tcTabs.SuspendLayout();
            foreach (UserTabControl control in this.AllTabControls)
            {
                if (control.CanShow())
                {
                    TabPage page = new TabPage(control.PanelName);
                    page.Controls.Add(control);
                    this.tcTabs.TabPages.Add(page);
                }
            }
            this.tcTabs.ResumeLayout();
            this.ResumeLayout();
            if (this.tcTabs.TabPages.Count == 0)
            {
                return false;
            }
            this.cbT1E1J1.SelectedIndex = 0;
            this.cbReporting.Hide();
            return true;
        }

        /// <summary>
        /// Indexes 0, 1 and 2 map to T1, J1 and E1, which is the order of the items loaded in
        /// InitializeComponent. A deselected combo (-1) disables the tabs and leaves the sub-tabs
        /// in their previous mode.
        /// </summary>
        private void cbT1E1J1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox box = (ComboBox) sender;
            // Reports the change through the base handler before the sub-tabs react.
            base.cbSelectedIndexChanged(sender, e);
            T1J1E1 mode = 0;
            switch (box.SelectedIndex)
            {
                case 0:
                    mode = T1J1E1.T1_Mode;
                    this.tcTabs.Enabled = true;
                    break;

                case 1:
                    mode = T1J1E1.J1_Mode;
                    this.tcTabs.Enabled = true;
                    break;

                case 2:
                    mode = T1J1E1.E1_Mode;
                    this.tcTabs.Enabled = true;
                    break;

                default:
                    this.tcTabs.Enabled = false;
                    return;
            }
            foreach (UserTabControl control in this.AllTabControls)
            {
                ((TelecomUserControl) control).Set_T1J1E1(mode);
            }
        }

        /// <summary>
        /// Right-aligns the mode selector on the top edge and lets the tab control fill the rest,
        /// starting a quarter of the selector's height down. For example, a 24-pixel selector puts
        /// the tabs at 6 and makes them Height minus 6 tall.
        /// </summary>
        private void DoResize()
        {
            this.cbT1E1J1.Width = this.cbT1E1J1.ComboWidth();
            this.cbT1E1J1.Top = 0;
            this.cbT1E1J1.Left = base.Width - (base.Margin.Right + this.cbT1E1J1.Width);
            this.tcTabs.Top = this.cbT1E1J1.Top + (this.cbT1E1J1.Height / 4);
            this.tcTabs.Left = base.Margin.Left;
            this.tcTabs.Width = base.Width - base.Margin.Horizontal;
            this.tcTabs.Height = base.Height - this.tcTabs.Top;
        }

        private void TelecomPort_Resize(object sender, EventArgs e)
        {
            this.DoResize();
        }

        internal override void cbCheckedChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);
        }

        /// <summary>
        /// Shows the reporting checkbox only when a page other than the first is selected. Pages
        /// exist only for sub-tabs that could be shown, so the first page is not always the clock
        /// port.
        /// </summary>
        private void tcTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabControl control = (TabControl) sender;
            if (control.SelectedIndex > 0)
            {
                this.cbReporting.Show();
            }
            else
            {
                this.cbReporting.Hide();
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

        private void InitializeComponent()
        {
            SingleAssemblyComponentResourceManager manager = new SingleAssemblyComponentResourceManager(typeof(TelecomPort));
            this.cbBinarySeconds = new CheckBox();
            this.cbT1E1J1 = new ComboBox();
            this.cbReporting = new CheckBox();
            this.tcTabs = new TabControl();
            base.SuspendLayout();
            manager.ApplyResources(this.cbBinarySeconds, "cbBinarySeconds");
            this.cbBinarySeconds.Name = "cbBinarySeconds";
            this.cbBinarySeconds.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.cbT1E1J1, "cbT1E1J1");
            this.cbT1E1J1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbT1E1J1.FormattingEnabled = true;
            this.cbT1E1J1.Items.AddRange(new object[] { manager.GetString("cbT1E1J1.Items"), manager.GetString("cbT1E1J1.Items1"), manager.GetString("cbT1E1J1.Items2") });
            this.cbT1E1J1.Name = "cbT1E1J1";
            this.cbT1E1J1.SelectedIndexChanged += new EventHandler(this.cbT1E1J1_SelectedIndexChanged);
            manager.ApplyResources(this.cbReporting, "cbReporting");
            this.cbReporting.Name = "cbReporting";
            this.cbReporting.Visible = false;
            this.cbReporting.UseVisualStyleBackColor = true;
            this.cbReporting.CheckedChanged += new EventHandler(this.cbCheckedChanged);
            manager.ApplyResources(this.tcTabs, "tcTabs");
            this.tcTabs.Name = "tcTabs";
            this.tcTabs.SelectedIndex = 0;
            this.tcTabs.SelectedIndexChanged += new EventHandler(this.tcTabs_SelectedIndexChanged);
            manager.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.Controls.Add(this.cbReporting);
            base.Controls.Add(this.cbT1E1J1);
            base.Controls.Add(this.tcTabs);
            base.Name = "TelecomPort";
            base.Resize += new EventHandler(this.TelecomPort_Resize);
            base.ResumeLayout(false);
            base.PerformLayout();
            this.cbReporting.Hide();
        }

        /// <summary>
        /// Member order matches the mode selector's item indexes, and T1_Mode is the zero value
        /// used as the default.
        /// </summary>
        public enum T1J1E1
        {
            T1_Mode,
            J1_Mode,
            E1_Mode
        }
    }
}
