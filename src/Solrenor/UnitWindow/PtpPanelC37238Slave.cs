/*
 * Builds a settings tab with two check boxes bound to the configuration keys
 * ptp.tlv.localtime.require and ptp.tlv.c37_238.require. The constructor first creates the
 * controls, then hosts the panel in a new TabPage, and then registers each box with the base class
 * through SetBool and GetBool. Ticking a box runs the base class change handler. SetProfile can
 * force both boxes to a preset state for a named profile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using KAV;

namespace Solrenor.UnitWindow
{
    // The C37.238 TLV slave panel
    class PtpPanelC37238Slave : UserTabControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox cbLocaltimeRequired;
        private System.Windows.Forms.CheckBox cbC37_238Required;
        private System.Windows.Forms.GroupBox gbAlternateTime;
        private System.Windows.Forms.GroupBox gbC37238;
        private System.Windows.Forms.TableLayoutPanel layoutAlternateTime;
        private System.Windows.Forms.TableLayoutPanel layoutC37238;
        private System.Windows.Forms.TableLayoutPanel layoutPtpC37238Slave;

        /// <summary>
        /// Maps a profile name to preset box states: default_p2p and default_e2e clear both boxes,
        /// power sets both, and any other name leaves them as they are. A changed Checked value
        /// raises CheckedChanged, so the base change handler runs just as it does for a user click.
        /// </summary>
        public void SetProfile(String profile)
        {
            switch (profile)
            {
                case "default_p2p":
                case "default_e2e":
                    cbLocaltimeRequired.Checked = false;
                    cbC37_238Required.Checked = false;
                    break;
                case "power":
                    cbLocaltimeRequired.Checked = true;
                    cbC37_238Required.Checked = true;
                    break;
            }
        }

        // Simple constructor has a standard set of parameters and makes a TabPage
        // for its hosting TabControl.
        // It defines the generic elements for handling this Tab.
        public PtpPanelC37238Slave(string name, KavSet config, HasChanged changed)
            : base(config)
        {
            // Must run first, because the element registrations below refer to the controls it
            // creates.
            InitializeComponent();

            MyName = name;
            MyChangeFunct = changed;

            MyTabPage = new TabPage(PanelName);
            SuspendLayout();
            MyTabPage.SuspendLayout();
            MyTabPage.Controls.Add(this);

            // Finished with layout - let them go
            MyTabPage.ResumeLayout();
            ResumeLayout();

            MyStaticElements.Add("cbLocaltimeRequired", new UserElement(SetBool, GetBool,
                new string[] { "ptp.tlv.localtime.require" },
                new Control[] { cbLocaltimeRequired }
                ));

            MyStaticElements.Add("cbC37_238Required", new UserElement(SetBool, GetBool,
                new string[] { "ptp.tlv.c37_238.require" },
                new Control[] { cbC37_238Required }
                ));
        }

        /// <summary>
        /// Hides the base handler so the designer wiring binds here, and then only forwards to it.
        /// </summary>
        private new void cbCheckedChanged(System.Object sender, System.EventArgs e)
        {
            base.cbCheckedChanged(sender, e);
        }

        private new void ctrlTextChanged(System.Object sender, EventArgs e)
        {
            base.ctrlTextChanged(sender, e);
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
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(PtpPanelC37238Slave));
            this.cbC37_238Required = new System.Windows.Forms.CheckBox();
            this.cbLocaltimeRequired = new System.Windows.Forms.CheckBox();
            this.gbAlternateTime = new System.Windows.Forms.GroupBox();
            this.layoutAlternateTime = new System.Windows.Forms.TableLayoutPanel();
            this.gbC37238 = new System.Windows.Forms.GroupBox();
            this.layoutC37238 = new System.Windows.Forms.TableLayoutPanel();
            this.layoutPtpC37238Slave = new System.Windows.Forms.TableLayoutPanel();
            this.gbAlternateTime.SuspendLayout();
            this.layoutAlternateTime.SuspendLayout();
            this.gbC37238.SuspendLayout();
            this.layoutC37238.SuspendLayout();
            this.layoutPtpC37238Slave.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbC37_238Required
            // 
            resources.ApplyResources(this.cbC37_238Required, "cbC37_238Required");
            this.cbC37_238Required.Name = "cbC37_238Required";
            this.cbC37_238Required.UseVisualStyleBackColor = true;
            this.cbC37_238Required.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // cbLocaltimeRequired
            // 
            resources.ApplyResources(this.cbLocaltimeRequired, "cbLocaltimeRequired");
            this.cbLocaltimeRequired.Name = "cbLocaltimeRequired";
            this.cbLocaltimeRequired.UseVisualStyleBackColor = true;
            this.cbLocaltimeRequired.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // gbAlternateTime
            // 
            resources.ApplyResources(this.gbAlternateTime, "gbAlternateTime");
            this.gbAlternateTime.Controls.Add(this.layoutAlternateTime);
            this.gbAlternateTime.Name = "gbAlternateTime";
            this.gbAlternateTime.TabStop = false;
            // 
            // layoutAlternateTime
            // 
            resources.ApplyResources(this.layoutAlternateTime, "layoutAlternateTime");
            this.layoutAlternateTime.Controls.Add(this.cbLocaltimeRequired, 1, 1);
            this.layoutAlternateTime.Name = "layoutAlternateTime";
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
            this.layoutC37238.Controls.Add(this.cbC37_238Required, 1, 1);
            this.layoutC37238.Name = "layoutC37238";
            // 
            // layoutPtpC37238Slave
            // 
            resources.ApplyResources(this.layoutPtpC37238Slave, "layoutPtpC37238Slave");
            this.layoutPtpC37238Slave.Controls.Add(this.gbAlternateTime, 0, 1);
            this.layoutPtpC37238Slave.Controls.Add(this.gbC37238, 0, 3);
            this.layoutPtpC37238Slave.Name = "layoutPtpC37238Slave";
            // 
            // PtpPanelC37238Slave
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.layoutPtpC37238Slave);
            this.Name = "PtpPanelC37238Slave";
            this.gbAlternateTime.ResumeLayout(false);
            this.gbAlternateTime.PerformLayout();
            this.layoutAlternateTime.ResumeLayout(false);
            this.layoutAlternateTime.PerformLayout();
            this.gbC37238.ResumeLayout(false);
            this.gbC37238.PerformLayout();
            this.layoutC37238.ResumeLayout(false);
            this.layoutC37238.PerformLayout();
            this.layoutPtpC37238Slave.ResumeLayout(false);
            this.layoutPtpC37238Slave.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
