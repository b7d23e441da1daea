namespace Solrenor.UnitWindow {
    partial class NtpPanelServer {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(NtpPanelServer));
            this.layoutNTPPanelServer = new System.Windows.Forms.TableLayoutPanel();
            this.cbNoNullTimestamps = new System.Windows.Forms.CheckBox();
            this.lSendBroadcasts = new System.Windows.Forms.Label();
            this.cbNTPBroadcastVersion = new System.Windows.Forms.ComboBox();
            this.ipMulticast = new IPAddressControlLib.IPAddressControl();
            this.lSendMulticasts = new System.Windows.Forms.Label();
            this.lMulticastIpAddress = new System.Windows.Forms.Label();
            this.lNTPBroadcastVersion = new System.Windows.Forms.Label();
            this.lNoNullTimestamps = new System.Windows.Forms.Label();
            this.lLocaltime = new System.Windows.Forms.Label();
            this.flLocaltime = new System.Windows.Forms.FlowLayoutPanel();
            this.cbLocaltime = new System.Windows.Forms.CheckBox();
            this.lLocalTimeWarning = new System.Windows.Forms.Label();
            this.layoutBroadcastInterval = new System.Windows.Forms.FlowLayoutPanel();
            this.panelBroadcastRaw = new System.Windows.Forms.Panel();
            this.layoutBroadcast = new System.Windows.Forms.TableLayoutPanel();
            this.lbCastSeconds = new System.Windows.Forms.Label();
            this.lbCastMinutes = new System.Windows.Forms.Label();
            this.lbCastHours = new System.Windows.Forms.Label();
            this.nudbCastHours = new System.Windows.Forms.NumericUpDown();
            this.nudbCastMinute = new System.Windows.Forms.NumericUpDown();
            this.nudbCastSecond = new System.Windows.Forms.NumericUpDown();
            this.btnbCastNever = new System.Windows.Forms.Button();
            this.lcbSendBroadcasts = new System.Windows.Forms.ComboBox();
            this.lcbSendBroadcastsLog = new ValvaVia.Controls.LogComboBox();
            this.layoutMulticastInterval = new System.Windows.Forms.FlowLayoutPanel();
            this.lcbSendMulticastsLog = new ValvaVia.Controls.LogComboBox();
            this.panelMulticastRaw = new System.Windows.Forms.Panel();
            this.layoutMulticast = new System.Windows.Forms.TableLayoutPanel();
            this.lmCastSecond = new System.Windows.Forms.Label();
            this.lmCastMinute = new System.Windows.Forms.Label();
            this.lmCastHours = new System.Windows.Forms.Label();
            this.nudmCastHours = new System.Windows.Forms.NumericUpDown();
            this.nudmCastMinute = new System.Windows.Forms.NumericUpDown();
            this.nudmCastSecond = new System.Windows.Forms.NumericUpDown();
            this.btnmCastNever = new System.Windows.Forms.Button();
            this.lcbSendMulticasts = new System.Windows.Forms.ComboBox();
            this.layoutNTPPanelServer.SuspendLayout();
            this.flLocaltime.SuspendLayout();
            this.layoutBroadcastInterval.SuspendLayout();
            this.panelBroadcastRaw.SuspendLayout();
            this.layoutBroadcast.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudbCastHours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudbCastMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudbCastSecond)).BeginInit();
            this.layoutMulticastInterval.SuspendLayout();
            this.panelMulticastRaw.SuspendLayout();
            this.layoutMulticast.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudmCastHours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudmCastMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudmCastSecond)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutNTPPanelServer
            // 
            resources.ApplyResources(this.layoutNTPPanelServer, "layoutNTPPanelServer");
            this.layoutNTPPanelServer.Controls.Add(this.cbNoNullTimestamps, 2, 1);
            this.layoutNTPPanelServer.Controls.Add(this.lSendBroadcasts, 1, 5);
            this.layoutNTPPanelServer.Controls.Add(this.cbNTPBroadcastVersion, 2, 3);
            this.layoutNTPPanelServer.Controls.Add(this.ipMulticast, 2, 9);
            this.layoutNTPPanelServer.Controls.Add(this.lSendMulticasts, 1, 7);
            this.layoutNTPPanelServer.Controls.Add(this.lMulticastIpAddress, 1, 9);
            this.layoutNTPPanelServer.Controls.Add(this.lNTPBroadcastVersion, 1, 3);
            this.layoutNTPPanelServer.Controls.Add(this.lNoNullTimestamps, 1, 1);
            this.layoutNTPPanelServer.Controls.Add(this.lLocaltime, 1, 11);
            this.layoutNTPPanelServer.Controls.Add(this.flLocaltime, 2, 11);
            this.layoutNTPPanelServer.Controls.Add(this.layoutBroadcastInterval, 2, 5);
            this.layoutNTPPanelServer.Controls.Add(this.layoutMulticastInterval, 2, 7);
            this.layoutNTPPanelServer.Name = "layoutNTPPanelServer";
            // 
            // cbNoNullTimestamps
            // 
            resources.ApplyResources(this.cbNoNullTimestamps, "cbNoNullTimestamps");
            this.cbNoNullTimestamps.Name = "cbNoNullTimestamps";
            this.cbNoNullTimestamps.UseVisualStyleBackColor = true;
            this.cbNoNullTimestamps.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // lSendBroadcasts
            // 
            resources.ApplyResources(this.lSendBroadcasts, "lSendBroadcasts");
            this.lSendBroadcasts.Name = "lSendBroadcasts";
            // 
            // cbNTPBroadcastVersion
            // 
            this.cbNTPBroadcastVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbNTPBroadcastVersion, "cbNTPBroadcastVersion");
            this.cbNTPBroadcastVersion.Name = "cbNTPBroadcastVersion";
            this.cbNTPBroadcastVersion.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndexChanged);
            // 
            // ipMulticast
            // 
            this.ipMulticast.AllowInternalTab = false;
            this.ipMulticast.AutoHeight = true;
            this.ipMulticast.BackColor = System.Drawing.SystemColors.Window;
            this.ipMulticast.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipMulticast.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.ipMulticast, "ipMulticast");
            this.ipMulticast.Name = "ipMulticast";
            this.ipMulticast.ReadOnly = false;
            this.ipMulticast.TextChanged += new System.EventHandler(this.acIpAddress_Click);
            // 
            // lSendMulticasts
            // 
            resources.ApplyResources(this.lSendMulticasts, "lSendMulticasts");
            this.lSendMulticasts.Name = "lSendMulticasts";
            // 
            // lMulticastIpAddress
            // 
            resources.ApplyResources(this.lMulticastIpAddress, "lMulticastIpAddress");
            this.lMulticastIpAddress.Name = "lMulticastIpAddress";
            // 
            // lNTPBroadcastVersion
            // 
            resources.ApplyResources(this.lNTPBroadcastVersion, "lNTPBroadcastVersion");
            this.lNTPBroadcastVersion.Name = "lNTPBroadcastVersion";
            // 
            // lNoNullTimestamps
            // 
            resources.ApplyResources(this.lNoNullTimestamps, "lNoNullTimestamps");
            this.lNoNullTimestamps.Name = "lNoNullTimestamps";
            // 
            // lLocaltime
            // 
            resources.ApplyResources(this.lLocaltime, "lLocaltime");
            this.lLocaltime.Name = "lLocaltime";
            // 
            // flLocaltime
            // 
            resources.ApplyResources(this.flLocaltime, "flLocaltime");
            this.layoutNTPPanelServer.SetColumnSpan(this.flLocaltime, 2);
            this.flLocaltime.Controls.Add(this.cbLocaltime);
            this.flLocaltime.Controls.Add(this.lLocalTimeWarning);
            this.flLocaltime.Name = "flLocaltime";
            // 
            // cbLocaltime
            // 
            resources.ApplyResources(this.cbLocaltime, "cbLocaltime");
            this.cbLocaltime.Name = "cbLocaltime";
            this.cbLocaltime.UseVisualStyleBackColor = true;
            this.cbLocaltime.CheckedChanged += new System.EventHandler(this.cbLocaltime_CheckedChanged);
            // 
            // lLocalTimeWarning
            // 
            resources.ApplyResources(this.lLocalTimeWarning, "lLocalTimeWarning");
            this.lLocalTimeWarning.ForeColor = System.Drawing.Color.Red;
            this.lLocalTimeWarning.Name = "lLocalTimeWarning";
            // 
            // layoutBroadcastInterval
            // 
            resources.ApplyResources(this.layoutBroadcastInterval, "layoutBroadcastInterval");
            this.layoutNTPPanelServer.SetColumnSpan(this.layoutBroadcastInterval, 2);
            this.layoutBroadcastInterval.Controls.Add(this.panelBroadcastRaw);
            this.layoutBroadcastInterval.Controls.Add(this.lcbSendBroadcasts);
            this.layoutBroadcastInterval.Controls.Add(this.lcbSendBroadcastsLog);
            this.layoutBroadcastInterval.Name = "layoutBroadcastInterval";
            // 
            // panelBroadcastRaw
            // 
            resources.ApplyResources(this.panelBroadcastRaw, "panelBroadcastRaw");
            this.panelBroadcastRaw.Controls.Add(this.layoutBroadcast);
            this.panelBroadcastRaw.Name = "panelBroadcastRaw";
            // 
            // layoutBroadcast
            // 
            resources.ApplyResources(this.layoutBroadcast, "layoutBroadcast");
            this.layoutBroadcast.Controls.Add(this.lbCastSeconds, 4, 0);
            this.layoutBroadcast.Controls.Add(this.lbCastMinutes, 2, 0);
            this.layoutBroadcast.Controls.Add(this.lbCastHours, 0, 0);
            this.layoutBroadcast.Controls.Add(this.nudbCastHours, 1, 1);
            this.layoutBroadcast.Controls.Add(this.nudbCastMinute, 3, 1);
            this.layoutBroadcast.Controls.Add(this.nudbCastSecond, 5, 1);
            this.layoutBroadcast.Controls.Add(this.btnbCastNever, 7, 1);
            this.layoutBroadcast.Name = "layoutBroadcast";
            // 
            // lbCastSeconds
            // 
            resources.ApplyResources(this.lbCastSeconds, "lbCastSeconds");
            this.layoutBroadcast.SetColumnSpan(this.lbCastSeconds, 2);
            this.lbCastSeconds.Name = "lbCastSeconds";
            // 
            // lbCastMinutes
            // 
            resources.ApplyResources(this.lbCastMinutes, "lbCastMinutes");
            this.layoutBroadcast.SetColumnSpan(this.lbCastMinutes, 2);
            this.lbCastMinutes.Name = "lbCastMinutes";
            // 
            // lbCastHours
            // 
            resources.ApplyResources(this.lbCastHours, "lbCastHours");
            this.layoutBroadcast.SetColumnSpan(this.lbCastHours, 2);
            this.lbCastHours.Name = "lbCastHours";
            // 
            // nudbCastHours
            // 
            resources.ApplyResources(this.nudbCastHours, "nudbCastHours");
            this.nudbCastHours.Name = "nudbCastHours";
            this.nudbCastHours.ValueChanged += new System.EventHandler(this.nudInterval_ValueChanged);
            // 
            // nudbCastMinute
            // 
            resources.ApplyResources(this.nudbCastMinute, "nudbCastMinute");
            this.nudbCastMinute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.nudbCastMinute.Name = "nudbCastMinute";
            this.nudbCastMinute.ValueChanged += new System.EventHandler(this.nudInterval_ValueChanged);
            // 
            // nudbCastSecond
            // 
            resources.ApplyResources(this.nudbCastSecond, "nudbCastSecond");
            this.nudbCastSecond.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.nudbCastSecond.Name = "nudbCastSecond";
            this.nudbCastSecond.ValueChanged += new System.EventHandler(this.nudInterval_ValueChanged);
            // 
            // btnbCastNever
            // 
            resources.ApplyResources(this.btnbCastNever, "btnbCastNever");
            this.btnbCastNever.Name = "btnbCastNever";
            this.btnbCastNever.UseVisualStyleBackColor = true;
            this.btnbCastNever.Click += new System.EventHandler(this.btnbCastNever_Click);
            // 
            // lcbSendBroadcasts
            // 
            this.lcbSendBroadcasts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lcbSendBroadcasts.Items.AddRange(new object[] {
            resources.GetString("lcbSendBroadcasts.Items"),
            resources.GetString("lcbSendBroadcasts.Items1"),
            resources.GetString("lcbSendBroadcasts.Items2"),
            resources.GetString("lcbSendBroadcasts.Items3"),
            resources.GetString("lcbSendBroadcasts.Items4"),
            resources.GetString("lcbSendBroadcasts.Items5"),
            resources.GetString("lcbSendBroadcasts.Items6"),
            resources.GetString("lcbSendBroadcasts.Items7"),
            resources.GetString("lcbSendBroadcasts.Items8"),
            resources.GetString("lcbSendBroadcasts.Items9"),
            resources.GetString("lcbSendBroadcasts.Items10"),
            resources.GetString("lcbSendBroadcasts.Items11"),
            resources.GetString("lcbSendBroadcasts.Items12"),
            resources.GetString("lcbSendBroadcasts.Items13"),
            resources.GetString("lcbSendBroadcasts.Items14"),
            resources.GetString("lcbSendBroadcasts.Items15"),
            resources.GetString("lcbSendBroadcasts.Items16"),
            resources.GetString("lcbSendBroadcasts.Items17"),
            resources.GetString("lcbSendBroadcasts.Items18")});
            resources.ApplyResources(this.lcbSendBroadcasts, "lcbSendBroadcasts");
            this.lcbSendBroadcasts.Name = "lcbSendBroadcasts";
            this.lcbSendBroadcasts.SelectedIndexChanged += new System.EventHandler(this.lcbSendBroadcasts_SelectedIndexChanged);
            // 
            // lcbSendBroadcastsLog
            // 
            this.lcbSendBroadcastsLog.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lcbSendBroadcastsLog.FormattingEnabled = true;
            resources.ApplyResources(this.lcbSendBroadcastsLog, "lcbSendBroadcastsLog");
            this.lcbSendBroadcastsLog.Name = "lcbSendBroadcastsLog";
            this.lcbSendBroadcastsLog.Value = ((short)(127));
            this.lcbSendBroadcastsLog.SelectedIndexChanged += new System.EventHandler(this.lcbSelectedIndexChanged);
            // 
            // layoutMulticastInterval
            // 
            resources.ApplyResources(this.layoutMulticastInterval, "layoutMulticastInterval");
            this.layoutNTPPanelServer.SetColumnSpan(this.layoutMulticastInterval, 2);
            this.layoutMulticastInterval.Controls.Add(this.lcbSendMulticastsLog);
            this.layoutMulticastInterval.Controls.Add(this.panelMulticastRaw);
            this.layoutMulticastInterval.Controls.Add(this.lcbSendMulticasts);
            this.layoutMulticastInterval.Name = "layoutMulticastInterval";
            // 
            // lcbSendMulticastsLog
            // 
            this.lcbSendMulticastsLog.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lcbSendMulticastsLog.FormattingEnabled = true;
            resources.ApplyResources(this.lcbSendMulticastsLog, "lcbSendMulticastsLog");
            this.lcbSendMulticastsLog.Name = "lcbSendMulticastsLog";
            this.lcbSendMulticastsLog.Value = ((short)(127));
            this.lcbSendMulticastsLog.SelectedIndexChanged += new System.EventHandler(this.lcbSendMulticastsLog_SelectedIndexChanged);
            // 
            // panelMulticastRaw
            // 
            resources.ApplyResources(this.panelMulticastRaw, "panelMulticastRaw");
            this.panelMulticastRaw.Controls.Add(this.layoutMulticast);
            this.panelMulticastRaw.Name = "panelMulticastRaw";
            // 
            // layoutMulticast
            // 
            resources.ApplyResources(this.layoutMulticast, "layoutMulticast");
            this.layoutMulticast.Controls.Add(this.lmCastSecond, 4, 0);
            this.layoutMulticast.Controls.Add(this.lmCastMinute, 2, 0);
            this.layoutMulticast.Controls.Add(this.lmCastHours, 0, 0);
            this.layoutMulticast.Controls.Add(this.nudmCastHours, 1, 1);
            this.layoutMulticast.Controls.Add(this.nudmCastMinute, 3, 1);
            this.layoutMulticast.Controls.Add(this.nudmCastSecond, 5, 1);
            this.layoutMulticast.Controls.Add(this.btnmCastNever, 7, 1);
            this.layoutMulticast.Name = "layoutMulticast";
            // 
            // lmCastSecond
            // 
            resources.ApplyResources(this.lmCastSecond, "lmCastSecond");
            this.layoutMulticast.SetColumnSpan(this.lmCastSecond, 2);
            this.lmCastSecond.Name = "lmCastSecond";
            // 
            // lmCastMinute
            // 
            resources.ApplyResources(this.lmCastMinute, "lmCastMinute");
            this.layoutMulticast.SetColumnSpan(this.lmCastMinute, 2);
            this.lmCastMinute.Name = "lmCastMinute";
            // 
            // lmCastHours
            // 
            resources.ApplyResources(this.lmCastHours, "lmCastHours");
            this.layoutMulticast.SetColumnSpan(this.lmCastHours, 2);
            this.lmCastHours.Name = "lmCastHours";
            // 
            // nudmCastHours
            // 
            resources.ApplyResources(this.nudmCastHours, "nudmCastHours");
            this.nudmCastHours.Name = "nudmCastHours";
            this.nudmCastHours.ValueChanged += new System.EventHandler(this.nudInterval_ValueChanged);
            // 
            // nudmCastMinute
            // 
            resources.ApplyResources(this.nudmCastMinute, "nudmCastMinute");
            this.nudmCastMinute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.nudmCastMinute.Name = "nudmCastMinute";
            this.nudmCastMinute.ValueChanged += new System.EventHandler(this.nudInterval_ValueChanged);
            // 
            // nudmCastSecond
            // 
            resources.ApplyResources(this.nudmCastSecond, "nudmCastSecond");
            this.nudmCastSecond.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.nudmCastSecond.Name = "nudmCastSecond";
            this.nudmCastSecond.ValueChanged += new System.EventHandler(this.nudInterval_ValueChanged);
            // 
            // btnmCastNever
            // 
            resources.ApplyResources(this.btnmCastNever, "btnmCastNever");
            this.btnmCastNever.Name = "btnmCastNever";
            this.btnmCastNever.UseVisualStyleBackColor = true;
            this.btnmCastNever.Click += new System.EventHandler(this.btnmCastNever_Click);
            // 
            // lcbSendMulticasts
            // 
            this.lcbSendMulticasts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lcbSendMulticasts.Items.AddRange(new object[] {
            resources.GetString("lcbSendMulticasts.Items"),
            resources.GetString("lcbSendMulticasts.Items1"),
            resources.GetString("lcbSendMulticasts.Items2"),
            resources.GetString("lcbSendMulticasts.Items3"),
            resources.GetString("lcbSendMulticasts.Items4"),
            resources.GetString("lcbSendMulticasts.Items5"),
            resources.GetString("lcbSendMulticasts.Items6"),
            resources.GetString("lcbSendMulticasts.Items7"),
            resources.GetString("lcbSendMulticasts.Items8"),
            resources.GetString("lcbSendMulticasts.Items9"),
            resources.GetString("lcbSendMulticasts.Items10"),
            resources.GetString("lcbSendMulticasts.Items11"),
            resources.GetString("lcbSendMulticasts.Items12"),
            resources.GetString("lcbSendMulticasts.Items13"),
            resources.GetString("lcbSendMulticasts.Items14"),
            resources.GetString("lcbSendMulticasts.Items15"),
            resources.GetString("lcbSendMulticasts.Items16"),
            resources.GetString("lcbSendMulticasts.Items17"),
            resources.GetString("lcbSendMulticasts.Items18")});
            resources.ApplyResources(this.lcbSendMulticasts, "lcbSendMulticasts");
            this.lcbSendMulticasts.Name = "lcbSendMulticasts";
            this.lcbSendMulticasts.SelectedIndexChanged += new System.EventHandler(this.lcbSendMulticasts_SelectedIndexChanged);
            // 
            // NtpPanelServer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.layoutNTPPanelServer);
            this.Name = "NtpPanelServer";
            this.layoutNTPPanelServer.ResumeLayout(false);
            this.layoutNTPPanelServer.PerformLayout();
            this.flLocaltime.ResumeLayout(false);
            this.flLocaltime.PerformLayout();
            this.layoutBroadcastInterval.ResumeLayout(false);
            this.layoutBroadcastInterval.PerformLayout();
            this.panelBroadcastRaw.ResumeLayout(false);
            this.panelBroadcastRaw.PerformLayout();
            this.layoutBroadcast.ResumeLayout(false);
            this.layoutBroadcast.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudbCastHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudbCastMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudbCastSecond)).EndInit();
            this.layoutMulticastInterval.ResumeLayout(false);
            this.layoutMulticastInterval.PerformLayout();
            this.panelMulticastRaw.ResumeLayout(false);
            this.panelMulticastRaw.PerformLayout();
            this.layoutMulticast.ResumeLayout(false);
            this.layoutMulticast.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudmCastHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudmCastMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudmCastSecond)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ComboBox cbNTPBroadcastVersion;
        private System.Windows.Forms.Label lNTPBroadcastVersion;
        private System.Windows.Forms.Label lSendBroadcasts;
        private System.Windows.Forms.Label lSendMulticasts;
        private System.Windows.Forms.CheckBox cbNoNullTimestamps;
        private ValvaVia.Controls.LogComboBox lcbSendBroadcastsLog;
        private ValvaVia.Controls.LogComboBox lcbSendMulticastsLog;
        private IPAddressControlLib.IPAddressControl ipMulticast;
        private System.Windows.Forms.Label lMulticastIpAddress;
        private System.Windows.Forms.ComboBox lcbSendBroadcasts;
        private System.Windows.Forms.ComboBox lcbSendMulticasts;
        private System.Windows.Forms.CheckBox cbLocaltime;
        private System.Windows.Forms.Label lLocalTimeWarning;
        private System.Windows.Forms.TableLayoutPanel layoutNTPPanelServer;
        private System.Windows.Forms.Label lNoNullTimestamps;
        private System.Windows.Forms.Label lLocaltime;
        private System.Windows.Forms.FlowLayoutPanel flLocaltime;
        private System.Windows.Forms.FlowLayoutPanel layoutBroadcastInterval;
        private System.Windows.Forms.Panel panelBroadcastRaw;
        private System.Windows.Forms.TableLayoutPanel layoutBroadcast;
        private System.Windows.Forms.Label lbCastSeconds;
        private System.Windows.Forms.Label lbCastMinutes;
        private System.Windows.Forms.Label lbCastHours;
        private System.Windows.Forms.NumericUpDown nudbCastHours;
        private System.Windows.Forms.NumericUpDown nudbCastMinute;
        private System.Windows.Forms.NumericUpDown nudbCastSecond;
        private System.Windows.Forms.FlowLayoutPanel layoutMulticastInterval;
        private System.Windows.Forms.Panel panelMulticastRaw;
        private System.Windows.Forms.TableLayoutPanel layoutMulticast;
        private System.Windows.Forms.Label lmCastSecond;
        private System.Windows.Forms.Label lmCastMinute;
        private System.Windows.Forms.Label lmCastHours;
        private System.Windows.Forms.NumericUpDown nudmCastHours;
        private System.Windows.Forms.NumericUpDown nudmCastMinute;
        private System.Windows.Forms.NumericUpDown nudmCastSecond;
        private System.Windows.Forms.Button btnbCastNever;
        private System.Windows.Forms.Button btnmCastNever;

    }
}
