/*
 * Builds a settings tab for up to five master IPv4 addresses, each paired with a priority. The
 * constructor picks a key prefix from the configuration and counts how many indexed master address
 * keys exist. It then shows, enables and registers only that many address and priority rows,
 * leaving the rest as the layout set them. Address edits and priority changes are forwarded to the
 * base handlers. The panel is created disabled, and SetProfile does nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using KAV;
using Solrenor.Controls;

namespace Solrenor.UnitWindow
{
    // A panel for the tab containing telecom profile parameters
    class PtpPanelTelecom : UserTabControl
    {
        // We need to identify the vendor/model specifics of the panel
        // to know how many IP address fields it supports

        private string prefix;
        /// <summary>
        /// Holds the number of master rows shown and registered; it is set once in the constructor.
        /// </summary>
        private int maxMasters;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbMasters;
        private System.Windows.Forms.Label lHeadingPriority;
        private System.Windows.Forms.Label lHeadingIPv4;
        private CustomNumericUpDown nudPriority5;
        private CustomNumericUpDown nudPriority4;
        private CustomNumericUpDown nudPriority3;
        private CustomNumericUpDown nudPriority2;
        private CustomNumericUpDown nudPriority1;
        private IPAddressControlLib.IPAddressControl ipAddress5;
        private IPAddressControlLib.IPAddressControl ipAddress4;
        private IPAddressControlLib.IPAddressControl ipAddress3;
        private IPAddressControlLib.IPAddressControl ipAddress2;
        private IPAddressControlLib.IPAddressControl ipAddress1;
        private System.Windows.Forms.TableLayoutPanel layoutMasters;

        public void SetProfile(String profile)
        {
        }

        // Simple constructor has a standard set of parameters and makes a TabPage
        // for its hosting TabControl.
        // It defines the generic elements for handling this Tab.
        public PtpPanelTelecom(string name, KavSet config, HasChanged changed)
            : base(config)
        {
            InitializeComponent();

            MyName = name;
            MyChangeFunct = changed;

            // Disabling the user control also disables every child control on it.
            Enabled = false;

            MyTabPage = new TabPage(PanelName);
            SuspendLayout();
            MyTabPage.SuspendLayout();
            MyTabPage.Controls.Add(this);

            // Finished with layout - let it go
            MyTabPage.ResumeLayout();
            ResumeLayout();

            // Custom variables are host-specific
            if (config.Accessable("ptp.g8265.enable")) { prefix = "ptp.g8265."; }
            else { prefix = "ptp.telecom."; }

            // How many possible master address fields:
            maxMasters = 1;
            // Probes the keys .1, .2 and onward until one is not accessible; the post-increment
            // leaves the counter two past the last accessible index. Example: if .1 to .3 are
            // accessible, probes 1, 2 and 3 succeed and 4 fails, the counter ends at 5, and
            // subtracting 2 gives 3. If no keys exist, probe 1 fails and the result is 0, so no
            // rows are shown.
            while ((toolConfig.Accessable(string.Format(prefix+"master.ipv4_address.{0}",maxMasters++))))
                ;
            maxMasters -= 2;

            // Now add the address fields for those allowed, but hidden in the standard layout
            for (int i=1; i<=maxMasters; ++i)
            {
                string eleName = string.Format("ipAddress{0}", i);
                // Find searches only the direct children of layoutMasters, and [0] takes the first
                // match, so a control with exactly this Name must sit there.
                Control newCon = layoutMasters.Controls.Find(eleName, false)[0];
                newCon.Enabled = newCon.Visible = true;
                // The key keeps its {0} placeholder, and the row index i is passed to UserElement
                // alongside it.
                MyStaticElements.Add(eleName,
                    new UserElement(i, SetIPAddress, GetIPAddress,
                new string[] { prefix + "master.ipv4_address.{0}" },
                new Control[] { newCon } ));
                eleName = string.Format("nudPriority{0}", i);
                newCon = layoutMasters.Controls.Find(eleName, false)[0];
                newCon.Enabled = newCon.Visible = true;
                MyStaticElements.Add(eleName,
                    new UserElement(i, SetNumeric, GetNumeric,
                new string[] { prefix + "master.priority.{0}" },
                new Control[] { newCon }));
            }
        }

        /// <summary>
        /// Text edits in any of the five address boxes are routed to the base class address
        /// handler.
        /// </summary>
        private new void ipAddress_TextChanged(System.Object sender, System.EventArgs e)
        {
            base.acIpAddress_Click(sender, e);
        }

        private new void nudPriority_ValueChanged(System.Object sender, EventArgs e)
        {
            base.nudValueChanged(sender, e);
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
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(PtpPanelTelecom));
            this.gbMasters = new System.Windows.Forms.GroupBox();
            this.layoutMasters = new System.Windows.Forms.TableLayoutPanel();
            this.ipAddress5 = new IPAddressControlLib.IPAddressControl();
            this.nudPriority5 = new CustomNumericUpDown();
            this.ipAddress4 = new IPAddressControlLib.IPAddressControl();
            this.lHeadingPriority = new System.Windows.Forms.Label();
            this.ipAddress3 = new IPAddressControlLib.IPAddressControl();
            this.nudPriority4 = new CustomNumericUpDown();
            this.lHeadingIPv4 = new System.Windows.Forms.Label();
            this.nudPriority3 = new CustomNumericUpDown();
            this.nudPriority1 = new CustomNumericUpDown();
            this.nudPriority2 = new CustomNumericUpDown();
            this.ipAddress1 = new IPAddressControlLib.IPAddressControl();
            this.ipAddress2 = new IPAddressControlLib.IPAddressControl();
            this.gbMasters.SuspendLayout();
            this.layoutMasters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriority5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriority4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriority3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriority1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriority2)).BeginInit();
            this.SuspendLayout();
            // 
            // gbMasters
            // 
            this.gbMasters.Controls.Add(this.layoutMasters);
            resources.ApplyResources(this.gbMasters, "gbMasters");
            this.gbMasters.Name = "gbMasters";
            this.gbMasters.TabStop = false;
            // 
            // layoutMasters
            // 
            resources.ApplyResources(this.layoutMasters, "layoutMasters");
            this.layoutMasters.Controls.Add(this.ipAddress5, 1, 6);
            this.layoutMasters.Controls.Add(this.nudPriority5, 2, 6);
            this.layoutMasters.Controls.Add(this.ipAddress4, 1, 5);
            this.layoutMasters.Controls.Add(this.lHeadingPriority, 2, 1);
            this.layoutMasters.Controls.Add(this.ipAddress3, 1, 4);
            this.layoutMasters.Controls.Add(this.nudPriority4, 2, 5);
            this.layoutMasters.Controls.Add(this.lHeadingIPv4, 1, 1);
            this.layoutMasters.Controls.Add(this.nudPriority3, 2, 4);
            this.layoutMasters.Controls.Add(this.nudPriority1, 2, 2);
            this.layoutMasters.Controls.Add(this.nudPriority2, 2, 3);
            this.layoutMasters.Controls.Add(this.ipAddress1, 1, 2);
            this.layoutMasters.Controls.Add(this.ipAddress2, 1, 3);
            this.layoutMasters.Name = "layoutMasters";
            // 
            // ipAddress5
            // 
            this.ipAddress5.AllowInternalTab = false;
            this.ipAddress5.AutoHeight = true;
            this.ipAddress5.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddress5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddress5.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.ipAddress5, "ipAddress5");
            this.ipAddress5.Name = "ipAddress5";
            this.ipAddress5.ReadOnly = false;
            this.ipAddress5.TextChanged += new System.EventHandler(this.ipAddress_TextChanged);
            // 
            // nudPriority5
            // 
            resources.ApplyResources(this.nudPriority5, "nudPriority5");
            this.nudPriority5.Name = "nudPriority5";
            this.nudPriority5.ValueChanged += new System.EventHandler(this.nudPriority_ValueChanged);
            // 
            // ipAddress4
            // 
            this.ipAddress4.AllowInternalTab = false;
            this.ipAddress4.AutoHeight = true;
            this.ipAddress4.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddress4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddress4.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.ipAddress4, "ipAddress4");
            this.ipAddress4.Name = "ipAddress4";
            this.ipAddress4.ReadOnly = false;
            this.ipAddress4.TextChanged += new System.EventHandler(this.ipAddress_TextChanged);
            // 
            // lHeadingPriority
            // 
            resources.ApplyResources(this.lHeadingPriority, "lHeadingPriority");
            this.lHeadingPriority.Name = "lHeadingPriority";
            // 
            // ipAddress3
            // 
            this.ipAddress3.AllowInternalTab = false;
            this.ipAddress3.AutoHeight = true;
            this.ipAddress3.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddress3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddress3.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.ipAddress3, "ipAddress3");
            this.ipAddress3.Name = "ipAddress3";
            this.ipAddress3.ReadOnly = false;
            this.ipAddress3.TextChanged += new System.EventHandler(this.ipAddress_TextChanged);
            // 
            // nudPriority4
            // 
            resources.ApplyResources(this.nudPriority4, "nudPriority4");
            this.nudPriority4.Name = "nudPriority4";
            this.nudPriority4.ValueChanged += new System.EventHandler(this.nudPriority_ValueChanged);
            // 
            // lHeadingIPv4
            // 
            resources.ApplyResources(this.lHeadingIPv4, "lHeadingIPv4");
            this.lHeadingIPv4.Name = "lHeadingIPv4";
            // 
            // nudPriority3
            // 
            resources.ApplyResources(this.nudPriority3, "nudPriority3");
            this.nudPriority3.Name = "nudPriority3";
            this.nudPriority3.ValueChanged += new System.EventHandler(this.nudPriority_ValueChanged);
            // 
            // nudPriority1
            // 
            resources.ApplyResources(this.nudPriority1, "nudPriority1");
            this.nudPriority1.Name = "nudPriority1";
            this.nudPriority1.ValueChanged += new System.EventHandler(this.nudPriority_ValueChanged);
            // 
            // nudPriority2
            // 
            resources.ApplyResources(this.nudPriority2, "nudPriority2");
            this.nudPriority2.Name = "nudPriority2";
            this.nudPriority2.ValueChanged += new System.EventHandler(this.nudPriority_ValueChanged);
            // 
            // ipAddress1
            // 
            this.ipAddress1.AllowInternalTab = false;
            this.ipAddress1.AutoHeight = true;
            this.ipAddress1.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddress1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddress1.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.ipAddress1, "ipAddress1");
            this.ipAddress1.Name = "ipAddress1";
            this.ipAddress1.ReadOnly = false;
            this.ipAddress1.TextChanged += new System.EventHandler(this.ipAddress_TextChanged);
            // 
            // ipAddress2
            // 
            this.ipAddress2.AllowInternalTab = false;
            this.ipAddress2.AutoHeight = true;
            this.ipAddress2.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddress2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddress2.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.ipAddress2, "ipAddress2");
            this.ipAddress2.Name = "ipAddress2";
            this.ipAddress2.ReadOnly = false;
            this.ipAddress2.TextChanged += new System.EventHandler(this.ipAddress_TextChanged);
            // 
            // PtpPanelTelecom
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbMasters);
            this.Name = "PtpPanelTelecom";
            this.gbMasters.ResumeLayout(false);
            this.layoutMasters.ResumeLayout(false);
            this.layoutMasters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriority5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriority4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriority3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriority1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriority2)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
