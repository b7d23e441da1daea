/*
 * Provides a settings sub-tab with a single checkbox for the DCF77 UTC-time option. The checkbox
 * is registered with the base class under a fixed index, together with the SetBool/GetBool pair
 * and its configuration variable name. Checkbox changes go straight to the base class handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Solrenor.UnitWindow
{
    class DCF77_SubTab : UserTabControl
    {
        private int MyIndex;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox cbDCF77UseUtcTime;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        public override string ToString()
        {
            return MyName;
        }

        public DCF77_SubTab(string name, KAV.KavSet config, HasChanged changed)
            : base(config)
        {
            InitializeComponent();
            MyName = name;
            MyChangeFunct = changed;
            // The index is fixed at 1 because this tab takes no channel number, unlike the IRIG-B
            // tab.
            MyIndex = 1;
            MyStaticElements.Add("cbDCF77UseUtcTime",
                new UserElement(MyIndex, SetBool, GetBool,
                    new string[] { "output.dcf77.use_utc_time.{0}" }, new Control[] { cbDCF77UseUtcTime }));
        }

        internal override void cbCheckedChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);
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
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(DCF77_SubTab));
            this.cbDCF77UseUtcTime = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbDCF77UseUtcTime
            // 
            resources.ApplyResources(this.cbDCF77UseUtcTime, "cbDCF77UseUtcTime");
            this.cbDCF77UseUtcTime.Name = "cbDCF77UseUtcTime";
            this.cbDCF77UseUtcTime.UseVisualStyleBackColor = true;
            this.cbDCF77UseUtcTime.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.cbDCF77UseUtcTime, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // DCF77_SubTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DCF77_SubTab";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
