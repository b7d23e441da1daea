/*
 * Builds a settings tab for a default local priority, plus a local priority and a not-slave box
 * for each of two ports. Each control is registered with the base class under one configuration
 * key. Number boxes go through SetNumeric and GetNumeric, and check boxes go through SetBool and
 * GetBool. Every change is forwarded to the base change handlers. The constructor disables the
 * whole panel, which also disables its child controls, so the values are registered but cannot be
 * edited here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using KAV;
using Solrenor.Controls;

namespace Solrenor.UnitWindow
{
    // A panel for the tab containing G.8275 parameters
    class PtpPanelG8275 : UserTabControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lDefaultLocalPriority;
        private CustomNumericUpDown nudLocalPriorityDefault;
        private CustomNumericUpDown nudP1LocalPriority;
        private CustomNumericUpDown nudP2LocalPriority;
        private System.Windows.Forms.Label lP1LocalPriority;
        private System.Windows.Forms.Label lP2LocalPriority;
        private System.Windows.Forms.CheckBox cbP1NotSlave;
        private System.Windows.Forms.CheckBox cbP2NotSlave;
        private System.Windows.Forms.TableLayoutPanel layoutPTPG8275;

        /// <summary>
        /// Clears both not-slave boxes for every profile except g8275.1, which keeps whatever state
        /// they had. The profile must not be null, because Equals is called on it.
        /// </summary>
        public void SetProfile(String profile)
        {
            if (!profile.Equals("g8275.1"))
            {
                cbP1NotSlave.CheckState = CheckState.Unchecked;
                cbP2NotSlave.CheckState = CheckState.Unchecked;
            }
        }

        // Simple constructor has a standard set of parameters and makes a TabPage
        // for its hosting TabControl.
        // It defines the generic elements for handling this Tab.
        public PtpPanelG8275(string name, KavSet config, HasChanged changed)
            : base(config)
        {
           // Creates the controls before the registrations below refer to them.
           InitializeComponent();
           MyName = name;
           MyChangeFunct = changed;

            // This panel is so far greyed out: pending feature enlightenment
           Enabled = false;

           MyTabPage = new TabPage(PanelName);
           SuspendLayout();
           MyTabPage.SuspendLayout();
           MyTabPage.Controls.Add(this);

           // Finished with layout - let it go
           MyTabPage.ResumeLayout();
           ResumeLayout();

            // Each priority label is listed with its number box in the same element's control
            // array.
            MyStaticElements.Add("nudLocalPriorityDefault", new UserElement(SetNumeric, GetNumeric,
                new string[] { "ptp.default.g8275.local_priority" },
                new Control[] { nudLocalPriorityDefault, lDefaultLocalPriority }
                ));
            MyStaticElements.Add("nudP1LocalPriority", new UserElement(SetNumeric, GetNumeric,
                new string[] { "ptp.port.g8275.local_priority.1" },
                new Control[] { nudP1LocalPriority, lP1LocalPriority }
                ));
            MyStaticElements.Add("nudP2LocalPriority", new UserElement(SetNumeric, GetNumeric,
                new string[] { "ptp.port.g8275.local_priority.2" },
                new Control[] { nudP2LocalPriority, lP2LocalPriority }
                ));
            MyStaticElements.Add("cbP1NotSlave", new UserElement(SetBool, GetBool,
                new string[] { "ptp.port.g8275.not_slave.1" },
                new Control[] { cbP1NotSlave }
                ));
            MyStaticElements.Add("cbP2NotSlave", new UserElement(SetBool, GetBool,
                new string[] { "ptp.port.g8275.not_slave.2" },
                new Control[] { cbP2NotSlave }
                ));
        }

        /// <summary>
        /// All five handlers forward unchanged to the base handlers, so their individual names
        /// matter only for the designer wiring.
        /// </summary>
        private new void nudLocalPriorityDefault_ValueChanged(System.Object sender, System.EventArgs e)
        {
            base.nudValueChanged(sender, e);
        }

        private new void nudP1LocalPriority_ValueChanged(System.Object sender, System.EventArgs e)
        {
            base.nudValueChanged(sender, e);
        }
        private new void cbP1NotSlave_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            base.cbCheckedChanged(sender, e);
        }

        private new void nudP2LocalPriority_ValueChanged(System.Object sender, System.EventArgs e)
        {
            base.nudValueChanged(sender, e);
        }

        private new void cbP2NotSlave_CheckedChanged(System.Object sender, System.EventArgs e)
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

        /// <summary>
        /// Each number box gets a Maximum of 255 and a Value of 128 between BeginInit and EndInit.
        /// Its ValueChanged handler is attached only after that, so the starting value of 128 does
        /// not run the change handler. In the layout, labels sit in column 1 and inputs sit in
        /// column 2, in rows 1 to 5.
        /// </summary>
        private void InitializeComponent()
        {
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(PtpPanelG8275));
            this.lDefaultLocalPriority = new System.Windows.Forms.Label();
            this.nudLocalPriorityDefault = new CustomNumericUpDown();
            this.nudP1LocalPriority = new CustomNumericUpDown();
            this.nudP2LocalPriority = new CustomNumericUpDown();
            this.lP1LocalPriority = new System.Windows.Forms.Label();
            this.lP2LocalPriority = new System.Windows.Forms.Label();
            this.cbP1NotSlave = new System.Windows.Forms.CheckBox();
            this.cbP2NotSlave = new System.Windows.Forms.CheckBox();
            this.layoutPTPG8275 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.nudLocalPriorityDefault)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudP1LocalPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudP2LocalPriority)).BeginInit();
            this.layoutPTPG8275.SuspendLayout();
            this.SuspendLayout();
            // 
            // lDefaultLocalPriority
            // 
            resources.ApplyResources(this.lDefaultLocalPriority, "lDefaultLocalPriority");
            this.lDefaultLocalPriority.Name = "lDefaultLocalPriority";
            // 
            // nudLocalPriorityDefault
            // 
            resources.ApplyResources(this.nudLocalPriorityDefault, "nudLocalPriorityDefault");
            this.nudLocalPriorityDefault.Maximum = new decimal(255);
            this.nudLocalPriorityDefault.Name = "nudLocalPriorityDefault";
            this.nudLocalPriorityDefault.Value = new decimal(128);
            this.nudLocalPriorityDefault.ValueChanged += new System.EventHandler(this.nudLocalPriorityDefault_ValueChanged);
            // 
            // nudP1LocalPriority
            // 
            resources.ApplyResources(this.nudP1LocalPriority, "nudP1LocalPriority");
            this.nudP1LocalPriority.Maximum = new decimal(255);
            this.nudP1LocalPriority.Name = "nudP1LocalPriority";
            this.nudP1LocalPriority.Value = new decimal(128);
            this.nudP1LocalPriority.ValueChanged += new System.EventHandler(this.nudP1LocalPriority_ValueChanged);
            // 
            // nudP2LocalPriority
            // 
            resources.ApplyResources(this.nudP2LocalPriority, "nudP2LocalPriority");
            this.nudP2LocalPriority.Maximum = new decimal(255);
            this.nudP2LocalPriority.Name = "nudP2LocalPriority";
            this.nudP2LocalPriority.Value = new decimal(128);
            this.nudP2LocalPriority.ValueChanged += new System.EventHandler(this.nudP2LocalPriority_ValueChanged);
            // 
            // lP1LocalPriority
            // 
            resources.ApplyResources(this.lP1LocalPriority, "lP1LocalPriority");
            this.lP1LocalPriority.Name = "lP1LocalPriority";
            // 
            // lP2LocalPriority
            // 
            resources.ApplyResources(this.lP2LocalPriority, "lP2LocalPriority");
            this.lP2LocalPriority.Name = "lP2LocalPriority";
            // 
            // cbP1NotSlave
            // 
            resources.ApplyResources(this.cbP1NotSlave, "cbP1NotSlave");
            this.cbP1NotSlave.Name = "cbP1NotSlave";
            this.cbP1NotSlave.UseVisualStyleBackColor = true;
            this.cbP1NotSlave.CheckedChanged += new System.EventHandler(this.cbP1NotSlave_CheckedChanged);
            // 
            // cbP2NotSlave
            // 
            resources.ApplyResources(this.cbP2NotSlave, "cbP2NotSlave");
            this.cbP2NotSlave.Name = "cbP2NotSlave";
            this.cbP2NotSlave.UseVisualStyleBackColor = true;
            this.cbP2NotSlave.CheckedChanged += new System.EventHandler(this.cbP2NotSlave_CheckedChanged);
            // 
            // layoutPTPG8275
            // 
            resources.ApplyResources(this.layoutPTPG8275, "layoutPTPG8275");
            this.layoutPTPG8275.Controls.Add(this.nudP1LocalPriority, 2, 2);
            this.layoutPTPG8275.Controls.Add(this.lDefaultLocalPriority, 1, 1);
            this.layoutPTPG8275.Controls.Add(this.nudLocalPriorityDefault, 2, 1);
            this.layoutPTPG8275.Controls.Add(this.lP1LocalPriority, 1, 2);
            this.layoutPTPG8275.Controls.Add(this.lP2LocalPriority, 1, 4);
            this.layoutPTPG8275.Controls.Add(this.cbP2NotSlave, 2, 5);
            this.layoutPTPG8275.Controls.Add(this.nudP2LocalPriority, 2, 4);
            this.layoutPTPG8275.Controls.Add(this.cbP1NotSlave, 2, 3);
            this.layoutPTPG8275.Name = "layoutPTPG8275";
            // 
            // PtpPanelG8275
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.layoutPTPG8275);
            this.Name = "PtpPanelG8275";
            ((System.ComponentModel.ISupportInitialize)(this.nudLocalPriorityDefault)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudP1LocalPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudP2LocalPriority)).EndInit();
            this.layoutPTPG8275.ResumeLayout(false);
            this.layoutPTPG8275.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
