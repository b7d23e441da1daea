/*
 * Provides a Windows Forms tab with a unit's basic network settings: IPv4 address method and
 * static address, hostname, DHCP retries, VLAN tagging, Ethernet link mode, redundancy mode, PRP
 * link and SFP module details. The constructor builds the controls, puts the tab inside its own
 * TabPage and registers UserElements. Each UserElement ties controls to KAV variable names, with a
 * dispatcher that writes device data into the controls and, for static elements, a fetcher that
 * writes edits back into a KavSet. Dispatchers record OldValue when UpdateOnly is false, and
 * fetchers compare against it to decide what to send. Control event handlers report each edit
 * through MyChangeFunct as old and new display strings. AdvancedOptions, IPAddressEnable and
 * VlanEnable set which controls are shown or enabled, based on protocol version, advanced mode and
 * the selected address method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;

using Solrenor;
using Solrenor.Controls;
using Solrenor.SocSys;
using KAV;

using ResHelpers;
using Comms;

using ExtensionMethods;

namespace Solrenor.UnitWindow
{
    /// <summary>
    /// Derives from UserTabControl, which supplies MyStaticElements, MyDynamicElements,
    /// MyChangeFunct and the shared handlers that the overrides below forward to.
    /// </summary>
    class BasicTab : UserTabControl
    {
        /// <summary>
        /// True when system.protocol_version is above 1; it gates the link-local option, DHCP
        /// retries, VLAN tag masks and the block-VLAN-zero box.
        /// </summary>
        bool v3Networking;
        /// <summary>
        /// Last advanced-mode request, kept so CheckFieldAvailability and GetStaticValues can
        /// reapply it after overriding visibility.
        /// </summary>
        bool advancedEnabled;

        IContainer components;


        #region '  Designer   '



        GroupBox gbIPv4;
        IPAddressControlLib.IPAddressControl acGateway;
        IPAddressControlLib.IPAddressControl acNetmask;
        IPAddressControlLib.IPAddressControl acIpAddress;

        Label lGateway;
        Label lNetMask;
        Label lIpAddress;
        GroupBox gbVlan;
        CheckBox cbOtherVLAN;
        CheckBox cbNTP_VLAN;
        CheckBox cbPTP_VLAN;
        CheckBox cbBlockVlanZero;
        CustomNumericUpDown nudVlanPriority;
        CustomNumericUpDown nudVlanID;
        CheckBox cbVlanEnable;
        Label lVlanPriority;
        Label lVlanId;
        Label lDhcpRetries;
        CustomNumericUpDown nudDhcpRetries;
        TextBox tbIPAddress;
        Label lHostname;
        TextBox tbHostname;
        RadioButton rbLinkLocal;
        RadioButton rbDHCP;
        RadioButton rbStatic;
        Label lMethod;
        Label lTags;

        GroupBox gbEthernet;
        ComboBox cbLinkSettings;        
        Label lLinkSettings;
        GroupBox gbRedundancy;
        Label lRedundancyProtocol;        
        ComboBox cbRedundancy;        
        GroupBox gbSFP;        
        TableLayoutPanel layoutSFP;        
        Label lRedundanctyEth1;        
        Label lRedundancyEth2;        
        Label lSFPEth1;        
        Label lSFPEth2;        
        CheckBox cbPRP;
        private TableLayoutPanel layoutIPv4;
        private TableLayoutPanel layoutIPv4Address;
        private TableLayoutPanel layoutAddressOptions;
        private TableLayoutPanel layoutVLAN;
        private TableLayoutPanel layoutRedundancy;
        private TableLayoutPanel layoutEthernet;
        private TableLayoutPanel layoutNetBasic;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stacks five group boxes in layoutNetBasic rows 0 to 4: IPv4, VLAN, redundancy, SFP and
        /// Ethernet. Texts and sizes come from resources. cbLinkSettings gets five items, whose
        /// indexes are the link modes decoded in SetLinkSettings and GetLinkSettings. cbRedundancy
        /// gets three items, whose index is the eth.redundancy_mode value. VLAN ID is limited to
        /// 0–4095, priority to 0–7, and DHCP retries start at 3 with a minimum of 1.
        /// </summary>
        void InitializeComponent()
        {
            SingleAssemblyComponentResourceManager resources = new SingleAssemblyComponentResourceManager(typeof(BasicTab));
            this.layoutNetBasic = new System.Windows.Forms.TableLayoutPanel();
            this.gbEthernet = new System.Windows.Forms.GroupBox();
            this.layoutEthernet = new System.Windows.Forms.TableLayoutPanel();
            this.cbLinkSettings = new System.Windows.Forms.ComboBox();
            this.lLinkSettings = new System.Windows.Forms.Label();
            this.cbPRP = new System.Windows.Forms.CheckBox();
            this.gbSFP = new System.Windows.Forms.GroupBox();
            this.layoutSFP = new System.Windows.Forms.TableLayoutPanel();
            this.lRedundanctyEth1 = new System.Windows.Forms.Label();
            this.lRedundancyEth2 = new System.Windows.Forms.Label();
            this.lSFPEth1 = new System.Windows.Forms.Label();
            this.lSFPEth2 = new System.Windows.Forms.Label();
            this.gbRedundancy = new System.Windows.Forms.GroupBox();
            this.layoutRedundancy = new System.Windows.Forms.TableLayoutPanel();
            this.lRedundancyProtocol = new System.Windows.Forms.Label();
            this.cbRedundancy = new System.Windows.Forms.ComboBox();
            this.gbVlan = new System.Windows.Forms.GroupBox();
            this.layoutVLAN = new System.Windows.Forms.TableLayoutPanel();
            this.cbVlanEnable = new System.Windows.Forms.CheckBox();
            this.cbOtherVLAN = new System.Windows.Forms.CheckBox();
            this.lTags = new System.Windows.Forms.Label();
            this.cbNTP_VLAN = new System.Windows.Forms.CheckBox();
            this.lVlanId = new System.Windows.Forms.Label();
            this.cbPTP_VLAN = new System.Windows.Forms.CheckBox();
            this.lVlanPriority = new System.Windows.Forms.Label();
            this.nudVlanID = new Solrenor.Controls.CustomNumericUpDown();
            this.nudVlanPriority = new Solrenor.Controls.CustomNumericUpDown();
            this.cbBlockVlanZero = new System.Windows.Forms.CheckBox();
            this.gbIPv4 = new System.Windows.Forms.GroupBox();
            this.layoutIPv4 = new System.Windows.Forms.TableLayoutPanel();
            this.acNetmask = new IPAddressControlLib.IPAddressControl();
            this.acGateway = new IPAddressControlLib.IPAddressControl();
            this.tbHostname = new System.Windows.Forms.TextBox();
            this.lHostname = new System.Windows.Forms.Label();
            this.lMethod = new System.Windows.Forms.Label();
            this.lDhcpRetries = new System.Windows.Forms.Label();
            this.lGateway = new System.Windows.Forms.Label();
            this.lNetMask = new System.Windows.Forms.Label();
            this.nudDhcpRetries = new Solrenor.Controls.CustomNumericUpDown();
            this.lIpAddress = new System.Windows.Forms.Label();
            this.layoutIPv4Address = new System.Windows.Forms.TableLayoutPanel();
            this.acIpAddress = new IPAddressControlLib.IPAddressControl();
            this.tbIPAddress = new System.Windows.Forms.TextBox();
            this.layoutAddressOptions = new System.Windows.Forms.TableLayoutPanel();
            this.rbLinkLocal = new System.Windows.Forms.RadioButton();
            this.rbDHCP = new System.Windows.Forms.RadioButton();
            this.rbStatic = new System.Windows.Forms.RadioButton();
            this.layoutNetBasic.SuspendLayout();
            this.gbEthernet.SuspendLayout();
            this.layoutEthernet.SuspendLayout();
            this.gbSFP.SuspendLayout();
            this.layoutSFP.SuspendLayout();
            this.gbRedundancy.SuspendLayout();
            this.layoutRedundancy.SuspendLayout();
            this.gbVlan.SuspendLayout();
            this.layoutVLAN.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVlanID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVlanPriority)).BeginInit();
            this.gbIPv4.SuspendLayout();
            this.layoutIPv4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDhcpRetries)).BeginInit();
            this.layoutIPv4Address.SuspendLayout();
            this.layoutAddressOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutNetBasic
            // 
            resources.ApplyResources(this.layoutNetBasic, "layoutNetBasic");
            this.layoutNetBasic.Controls.Add(this.gbEthernet, 0, 4);
            this.layoutNetBasic.Controls.Add(this.gbSFP, 0, 3);
            this.layoutNetBasic.Controls.Add(this.gbRedundancy, 0, 2);
            this.layoutNetBasic.Controls.Add(this.gbVlan, 0, 1);
            this.layoutNetBasic.Controls.Add(this.gbIPv4, 0, 0);
            this.layoutNetBasic.Name = "layoutNetBasic";
            // 
            // gbEthernet
            // 
            resources.ApplyResources(this.gbEthernet, "gbEthernet");
            this.gbEthernet.Controls.Add(this.layoutEthernet);
            this.gbEthernet.Name = "gbEthernet";
            this.gbEthernet.TabStop = false;
            // 
            // layoutEthernet
            // 
            resources.ApplyResources(this.layoutEthernet, "layoutEthernet");
            this.layoutEthernet.Controls.Add(this.lLinkSettings, 0, 0);
            this.layoutEthernet.Controls.Add(this.cbPRP, 2, 0);
            this.layoutEthernet.Controls.Add(this.cbLinkSettings, 1, 0);
            this.layoutEthernet.Name = "layoutEthernet";
            // 
            // cbLinkSettings
            // 
            resources.ApplyResources(this.cbLinkSettings, "cbLinkSettings");
            this.cbLinkSettings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLinkSettings.FormattingEnabled = true;
            this.cbLinkSettings.Items.AddRange(new object[] {
            resources.GetString("cbLinkSettings.Items"),
            resources.GetString("cbLinkSettings.Items1"),
            resources.GetString("cbLinkSettings.Items2"),
            resources.GetString("cbLinkSettings.Items3"),
            resources.GetString("cbLinkSettings.Items4")});
            this.cbLinkSettings.Name = "cbLinkSettings";
            this.cbLinkSettings.SelectedIndexChanged += new System.EventHandler(this.cbLinkSettings_SelectedIndexChanged);
            // 
            // lLinkSettings
            // 
            resources.ApplyResources(this.lLinkSettings, "lLinkSettings");
            this.lLinkSettings.Name = "lLinkSettings";
            // 
            // cbPRP
            // 
            resources.ApplyResources(this.cbPRP, "cbPRP");
            this.cbPRP.Name = "cbPRP";
            this.cbPRP.UseVisualStyleBackColor = true;
            this.cbPRP.CheckedChanged += new System.EventHandler(this.cbPRPCheckChanged);
            // 
            // gbSFP
            // 
            resources.ApplyResources(this.gbSFP, "gbSFP");
            this.gbSFP.Controls.Add(this.layoutSFP);
            this.gbSFP.Name = "gbSFP";
            this.gbSFP.TabStop = false;
            // 
            // layoutSFP
            // 
            resources.ApplyResources(this.layoutSFP, "layoutSFP");
            this.layoutSFP.Controls.Add(this.lRedundanctyEth1, 0, 0);
            this.layoutSFP.Controls.Add(this.lRedundancyEth2, 0, 1);
            this.layoutSFP.Controls.Add(this.lSFPEth1, 1, 0);
            this.layoutSFP.Controls.Add(this.lSFPEth2, 1, 1);
            this.layoutSFP.Name = "layoutSFP";
            // 
            // lRedundanctyEth1
            // 
            resources.ApplyResources(this.lRedundanctyEth1, "lRedundanctyEth1");
            this.lRedundanctyEth1.Name = "lRedundanctyEth1";
            // 
            // lRedundancyEth2
            // 
            resources.ApplyResources(this.lRedundancyEth2, "lRedundancyEth2");
            this.lRedundancyEth2.Name = "lRedundancyEth2";
            // 
            // lSFPEth1
            // 
            resources.ApplyResources(this.lSFPEth1, "lSFPEth1");
            this.lSFPEth1.Name = "lSFPEth1";
            // 
            // lSFPEth2
            // 
            resources.ApplyResources(this.lSFPEth2, "lSFPEth2");
            this.lSFPEth2.Name = "lSFPEth2";
            // 
            // gbRedundancy
            // 
            resources.ApplyResources(this.gbRedundancy, "gbRedundancy");
            this.gbRedundancy.Controls.Add(this.layoutRedundancy);
            this.gbRedundancy.Name = "gbRedundancy";
            this.gbRedundancy.TabStop = false;
            // 
            // layoutRedundancy
            // 
            resources.ApplyResources(this.layoutRedundancy, "layoutRedundancy");
            this.layoutRedundancy.Controls.Add(this.lRedundancyProtocol, 0, 0);
            this.layoutRedundancy.Controls.Add(this.cbRedundancy, 1, 0);
            this.layoutRedundancy.Name = "layoutRedundancy";
            // 
            // lRedundancyProtocol
            // 
            resources.ApplyResources(this.lRedundancyProtocol, "lRedundancyProtocol");
            this.lRedundancyProtocol.Name = "lRedundancyProtocol";
            // 
            // cbRedundancy
            // 
            resources.ApplyResources(this.cbRedundancy, "cbRedundancy");
            this.cbRedundancy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRedundancy.FormattingEnabled = true;
            this.cbRedundancy.Items.AddRange(new object[] {
            resources.GetString("cbRedundancy.Items"),
            resources.GetString("cbRedundancy.Items1"),
            resources.GetString("cbRedundancy.Items2")});
            this.cbRedundancy.Name = "cbRedundancy";
            this.cbRedundancy.SelectedIndexChanged += new System.EventHandler(this.cbRedundancy_SelectedIndexChanged);
            // 
            // gbVlan
            // 
            resources.ApplyResources(this.gbVlan, "gbVlan");
            this.gbVlan.Controls.Add(this.layoutVLAN);
            this.gbVlan.Name = "gbVlan";
            this.gbVlan.TabStop = false;
            // 
            // layoutVLAN
            // 
            resources.ApplyResources(this.layoutVLAN, "layoutVLAN");
            this.layoutVLAN.Controls.Add(this.cbVlanEnable, 5, 0);
            this.layoutVLAN.Controls.Add(this.cbOtherVLAN, 3, 2);
            this.layoutVLAN.Controls.Add(this.lTags, 2, 0);
            this.layoutVLAN.Controls.Add(this.cbNTP_VLAN, 3, 1);
            this.layoutVLAN.Controls.Add(this.lVlanId, 0, 0);
            this.layoutVLAN.Controls.Add(this.cbPTP_VLAN, 3, 0);
            this.layoutVLAN.Controls.Add(this.lVlanPriority, 0, 1);
            this.layoutVLAN.Controls.Add(this.nudVlanID, 1, 0);
            this.layoutVLAN.Controls.Add(this.nudVlanPriority, 1, 1);
            this.layoutVLAN.Controls.Add(this.cbBlockVlanZero, 1, 2);
            this.layoutVLAN.Name = "layoutVLAN";
            // 
            // cbVlanEnable
            // 
            resources.ApplyResources(this.cbVlanEnable, "cbVlanEnable");
            this.cbVlanEnable.Checked = true;
            this.cbVlanEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbVlanEnable.Name = "cbVlanEnable";
            this.cbVlanEnable.UseVisualStyleBackColor = true;
            this.cbVlanEnable.CheckedChanged += new System.EventHandler(this.cbVlanEnable_CheckedChanged);
            // 
            // cbOtherVLAN
            // 
            resources.ApplyResources(this.cbOtherVLAN, "cbOtherVLAN");
            this.cbOtherVLAN.Name = "cbOtherVLAN";
            this.cbOtherVLAN.UseVisualStyleBackColor = true;
            this.cbOtherVLAN.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // lTags
            // 
            resources.ApplyResources(this.lTags, "lTags");
            this.lTags.Name = "lTags";
            // 
            // cbNTP_VLAN
            // 
            resources.ApplyResources(this.cbNTP_VLAN, "cbNTP_VLAN");
            this.cbNTP_VLAN.Name = "cbNTP_VLAN";
            this.cbNTP_VLAN.UseVisualStyleBackColor = true;
            this.cbNTP_VLAN.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // lVlanId
            // 
            resources.ApplyResources(this.lVlanId, "lVlanId");
            this.lVlanId.Name = "lVlanId";
            // 
            // cbPTP_VLAN
            // 
            resources.ApplyResources(this.cbPTP_VLAN, "cbPTP_VLAN");
            this.cbPTP_VLAN.Name = "cbPTP_VLAN";
            this.cbPTP_VLAN.UseVisualStyleBackColor = true;
            this.cbPTP_VLAN.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // lVlanPriority
            // 
            resources.ApplyResources(this.lVlanPriority, "lVlanPriority");
            this.lVlanPriority.Name = "lVlanPriority";
            // 
            // nudVlanID
            // 
            resources.ApplyResources(this.nudVlanID, "nudVlanID");
            this.nudVlanID.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.nudVlanID.Name = "nudVlanID";
            this.nudVlanID.ValueChanged += new System.EventHandler(this.nudValueChanged);
            // 
            // nudVlanPriority
            // 
            resources.ApplyResources(this.nudVlanPriority, "nudVlanPriority");
            this.nudVlanPriority.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.nudVlanPriority.Name = "nudVlanPriority";
            this.nudVlanPriority.ValueChanged += new System.EventHandler(this.nudValueChanged);
            // 
            // cbBlockVlanZero
            // 
            resources.ApplyResources(this.cbBlockVlanZero, "cbBlockVlanZero");
            this.cbBlockVlanZero.Name = "cbBlockVlanZero";
            this.cbBlockVlanZero.UseVisualStyleBackColor = true;
            this.cbBlockVlanZero.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // gbIPv4
            // 
            resources.ApplyResources(this.gbIPv4, "gbIPv4");
            this.gbIPv4.Controls.Add(this.layoutIPv4);
            this.gbIPv4.Name = "gbIPv4";
            this.gbIPv4.TabStop = false;
            // 
            // layoutIPv4
            // 
            resources.ApplyResources(this.layoutIPv4, "layoutIPv4");
            this.layoutIPv4.Controls.Add(this.acNetmask, 3, 1);
            this.layoutIPv4.Controls.Add(this.acGateway, 3, 2);
            this.layoutIPv4.Controls.Add(this.tbHostname, 3, 3);
            this.layoutIPv4.Controls.Add(this.lHostname, 2, 3);
            this.layoutIPv4.Controls.Add(this.lMethod, 0, 0);
            this.layoutIPv4.Controls.Add(this.lDhcpRetries, 0, 3);
            this.layoutIPv4.Controls.Add(this.lGateway, 2, 2);
            this.layoutIPv4.Controls.Add(this.lNetMask, 2, 1);
            this.layoutIPv4.Controls.Add(this.nudDhcpRetries, 1, 3);
            this.layoutIPv4.Controls.Add(this.lIpAddress, 2, 0);
            this.layoutIPv4.Controls.Add(this.layoutIPv4Address, 3, 0);
            this.layoutIPv4.Controls.Add(this.layoutAddressOptions, 1, 0);
            this.layoutIPv4.Name = "layoutIPv4";
            // 
            // acNetmask
            // 
            this.acNetmask.AllowInternalTab = false;
            this.acNetmask.AutoHeight = true;
            this.acNetmask.BackColor = System.Drawing.SystemColors.Window;
            this.acNetmask.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.acNetmask.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.acNetmask, "acNetmask");
            this.acNetmask.Name = "acNetmask";
            this.acNetmask.ReadOnly = false;
            this.acNetmask.TextChanged += new System.EventHandler(this.acIpAddress_TextChanged);
            // 
            // acGateway
            // 
            this.acGateway.AllowInternalTab = false;
            this.acGateway.AutoHeight = true;
            this.acGateway.BackColor = System.Drawing.SystemColors.Window;
            this.acGateway.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.acGateway.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.acGateway, "acGateway");
            this.acGateway.Name = "acGateway";
            this.acGateway.ReadOnly = false;
            this.acGateway.TextChanged += new System.EventHandler(this.acIpAddress_TextChanged);
            this.acGateway.Click += new System.EventHandler(this.acIpAddress_Click);
            // 
            // tbHostname
            // 
            this.tbHostname.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.tbHostname, "tbHostname");
            this.tbHostname.Name = "tbHostname";
            this.tbHostname.TextChanged += new System.EventHandler(this.tbHostname_TextChanged);
            this.tbHostname.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbHostname_KeyPress);
            // 
            // lHostname
            // 
            resources.ApplyResources(this.lHostname, "lHostname");
            this.lHostname.Name = "lHostname";
            // 
            // lMethod
            // 
            resources.ApplyResources(this.lMethod, "lMethod");
            this.lMethod.Name = "lMethod";
            // 
            // lDhcpRetries
            // 
            resources.ApplyResources(this.lDhcpRetries, "lDhcpRetries");
            this.lDhcpRetries.Name = "lDhcpRetries";
            // 
            // lGateway
            // 
            resources.ApplyResources(this.lGateway, "lGateway");
            this.lGateway.Name = "lGateway";
            // 
            // lNetMask
            // 
            resources.ApplyResources(this.lNetMask, "lNetMask");
            this.lNetMask.Name = "lNetMask";
            // 
            // nudDhcpRetries
            // 
            resources.ApplyResources(this.nudDhcpRetries, "nudDhcpRetries");
            this.nudDhcpRetries.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDhcpRetries.Name = "nudDhcpRetries";
            this.nudDhcpRetries.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudDhcpRetries.ValueChanged += new System.EventHandler(this.nudValueChanged);
            // 
            // lIpAddress
            // 
            resources.ApplyResources(this.lIpAddress, "lIpAddress");
            this.lIpAddress.Name = "lIpAddress";
            // 
            // layoutIPv4Address
            // 
            resources.ApplyResources(this.layoutIPv4Address, "layoutIPv4Address");
            this.layoutIPv4Address.Controls.Add(this.acIpAddress, 0, 1);
            this.layoutIPv4Address.Controls.Add(this.tbIPAddress, 0, 0);
            this.layoutIPv4Address.Name = "layoutIPv4Address";
            // 
            // acIpAddress
            // 
            this.acIpAddress.AllowInternalTab = false;
            this.acIpAddress.AutoHeight = true;
            this.acIpAddress.BackColor = System.Drawing.SystemColors.Window;
            this.acIpAddress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.acIpAddress.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.acIpAddress, "acIpAddress");
            this.acIpAddress.Name = "acIpAddress";
            this.acIpAddress.ReadOnly = false;
            this.acIpAddress.TextChanged += new System.EventHandler(this.acIpAddress_TextChanged);
            this.acIpAddress.Click += new System.EventHandler(this.acIpAddress_Click);
            // 
            // tbIPAddress
            // 
            this.tbIPAddress.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.tbIPAddress, "tbIPAddress");
            this.tbIPAddress.Name = "tbIPAddress";
            this.tbIPAddress.ReadOnly = true;
            // 
            // layoutAddressOptions
            // 
            resources.ApplyResources(this.layoutAddressOptions, "layoutAddressOptions");
            this.layoutAddressOptions.Controls.Add(this.rbLinkLocal, 0, 2);
            this.layoutAddressOptions.Controls.Add(this.rbDHCP, 0, 1);
            this.layoutAddressOptions.Controls.Add(this.rbStatic, 0, 0);
            this.layoutAddressOptions.Name = "layoutAddressOptions";
            this.layoutIPv4.SetRowSpan(this.layoutAddressOptions, 3);
            // 
            // rbLinkLocal
            // 
            resources.ApplyResources(this.rbLinkLocal, "rbLinkLocal");
            this.rbLinkLocal.Name = "rbLinkLocal";
            this.rbLinkLocal.TabStop = true;
            this.rbLinkLocal.UseVisualStyleBackColor = true;
            this.rbLinkLocal.CheckedChanged += new System.EventHandler(this.rb_DhcpChanged);
            // 
            // rbDHCP
            // 
            resources.ApplyResources(this.rbDHCP, "rbDHCP");
            this.rbDHCP.Name = "rbDHCP";
            this.rbDHCP.TabStop = true;
            this.rbDHCP.UseVisualStyleBackColor = true;
            this.rbDHCP.CheckedChanged += new System.EventHandler(this.rb_DhcpChanged);
            // 
            // rbStatic
            // 
            resources.ApplyResources(this.rbStatic, "rbStatic");
            this.rbStatic.Name = "rbStatic";
            this.rbStatic.TabStop = true;
            this.rbStatic.UseVisualStyleBackColor = true;
            this.rbStatic.CheckedChanged += new System.EventHandler(this.rb_DhcpChanged);
            // 
            // BasicTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.layoutNetBasic);
            this.Name = "BasicTab";
            this.layoutNetBasic.ResumeLayout(false);
            this.layoutNetBasic.PerformLayout();
            this.gbEthernet.ResumeLayout(false);
            this.gbEthernet.PerformLayout();
            this.layoutEthernet.ResumeLayout(false);
            this.layoutEthernet.PerformLayout();
            this.gbSFP.ResumeLayout(false);
            this.gbSFP.PerformLayout();
            this.layoutSFP.ResumeLayout(false);
            this.layoutSFP.PerformLayout();
            this.gbRedundancy.ResumeLayout(false);
            this.gbRedundancy.PerformLayout();
            this.layoutRedundancy.ResumeLayout(false);
            this.layoutRedundancy.PerformLayout();
            this.gbVlan.ResumeLayout(false);
            this.gbVlan.PerformLayout();
            this.layoutVLAN.ResumeLayout(false);
            this.layoutVLAN.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVlanID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVlanPriority)).EndInit();
            this.gbIPv4.ResumeLayout(false);
            this.gbIPv4.PerformLayout();
            this.layoutIPv4.ResumeLayout(false);
            this.layoutIPv4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDhcpRetries)).EndInit();
            this.layoutIPv4Address.ResumeLayout(false);
            this.layoutIPv4Address.PerformLayout();
            this.layoutAddressOptions.ResumeLayout(false);
            this.layoutAddressOptions.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion


      

       
        /// <summary>
        /// InitializeComponent must run first, because every element registration below refers to
        /// the controls it creates. The tab then docks itself to fill a new TabPage titled by
        /// PanelName.
        /// </summary>
        public BasicTab(string name, KAV.KavSet config, UserTabControl.HasChanged changed) : base(config)
        {
            InitializeComponent();

            MyName = name;
            MyChangeFunct = changed;

            this.Enabled = true;
            MyTabPage = new TabPage(PanelName);

            this.SuspendLayout();
            MyTabPage.SuspendLayout();
            MyTabPage.BackColor = Color.White;
            MyTabPage.Controls.Add(this);
            this.Dock = DockStyle.Fill;
            MyTabPage.ResumeLayout();
            this.ResumeLayout();

            // For example, protocol version 2 gives true and version 1 gives false.
            v3Networking = config["system.protocol_version"].Int32 > 1;

            // The read-only current address is polled slowly through SetAddress; it has no
            // fetcher, so it is never written back.
            MyDynamicElements.Add("tbIPAddress", new UserElement(new UserTabControl.NewDispatcher(this.SetAddress), UserElement.pollSpeed.Slow, new string[] { "ipv4.current.address" }, new Control[] { tbIPAddress }));

            // The SFP group is shown only if the configuration has the first port's vendor name.
            // When it does, all eight SFP variables for ports 1 and 2 are polled through
            // SetSFPInfo.
            if (config.ContainsKey("eth.sfp.vendor_name.1"))
            {
                gbSFP.Visible = true;
                MyDynamicElements.Add("tbSFP", new UserElement(new UserTabControl.NewDispatcher(this.SetSFPInfo), UserElement.pollSpeed.Slow, new string[] { "eth.sfp.vendor_name.1", "eth.sfp.vendor_part.1", "eth.sfp.vendor_serial.1", "eth.sfp.connector.1", "eth.sfp.vendor_name.2", "eth.sfp.vendor_part.2", "eth.sfp.vendor_serial.2", "eth.sfp.connector.2" }, new Control[] { gbSFP }));
            }
            else
            {
                gbSFP.Visible = false;
            }


            // Each static element key matches its control's Name, because acIpAddress_TextChanged,
            // cbLinkSettings_SelectedIndexChanged and cbRedundancy_SelectedIndexChanged look
            // elements up by sender.Name.
            MyStaticElements.Add("acIpAddress", new UserElement(new UserTabControl.NewDispatcher(this.SetIPAddress), new UserTabControl.NewFetcher(this.GetIPAddress), new string[] { "ipv4.address" }, new Control[] { acIpAddress, lIpAddress }));
            MyStaticElements.Add("acNetmask", new UserElement(new UserTabControl.NewDispatcher(this.SetIPAddress), new UserTabControl.NewFetcher(this.GetIPAddress), new string[] { "ipv4.mask" }, new Control[] { acNetmask, lIpAddress }));
            MyStaticElements.Add("acGateway", new UserElement(new UserTabControl.NewDispatcher(this.SetIPAddress), new UserTabControl.NewFetcher(this.GetIPAddress), new string[] { "ipv4.router" }, new Control[] { acGateway, lGateway }));

            MyStaticElements.Add("tbHostname", new UserElement(new UserTabControl.NewDispatcher(this.SetText), new UserTabControl.NewFetcher(this.GetText), new string[] { "net.hostname" }, new Control[] { tbHostname, lHostname }));
            // Control order matters here: GetDhcpEnable reads Controls[0] as the DHCP radio and
            // Controls[1] as the link-local radio, matching the two variable names.
            MyStaticElements.Add("rbDHCP", new UserElement(new UserTabControl.NewDispatcher(this.SetDhcpEnable), new UserTabControl.NewFetcher(this.GetDhcpEnable), new string[] { "ipv4.dhcp.enable", "ipv4.link_local_only" }, new Control[] { rbDHCP, rbLinkLocal, rbStatic, lMethod, gbIPv4 }));

            MyStaticElements.Add("nudDhcpRetries", new UserElement(new UserTabControl.NewDispatcher(this.SetNumeric), new UserTabControl.NewFetcher(this.GetNumeric), new string[] { "ipv4.dhcp.max_retries" }, new Control[] { nudDhcpRetries, lDhcpRetries }));
            MyStaticElements.Add("cbPRP", new UserElement(new UserTabControl.NewDispatcher(this.SetBool), new UserTabControl.NewFetcher(this.GetBool), new string[] { "eth.soft_prp.master" }, new Control[] { cbPRP }));


            // The variable order auto_neg, fast, full_duplex is relied on by GetLinkSettings,
            // which writes them by index 0, 1 and 2.
            MyStaticElements.Add("cbLinkSettings", new UserElement(new UserTabControl.NewDispatcher(this.SetLinkSettings), new UserTabControl.NewFetcher(this.GetLinkSettings), new string[] { "eth.auto_neg", "eth.fast", "eth.full_duplex" }, new Control[] { cbLinkSettings, lLinkSettings, gbEthernet }));
            MyStaticElements.Add("cbRedundancy", new UserElement(new UserTabControl.NewDispatcher(this.SetRedundancy), new UserTabControl.NewFetcher(this.GetReduncancy), new string[] { "eth.redundancy_mode" }, new Control[] { cbRedundancy, gbRedundancy }));

            // The VLAN enable box has no fetcher and no variable of its own. Its state is derived
            // from the ID and priority in SetVlanEnable.
            MyStaticElements.Add("cbVlanEnable", new UserElement(new UserTabControl.NewDispatcher(this.SetVlanEnable), null, new string[] { "eth.vlan.id", "eth.vlan.priority" }, new Control[] { cbVlanEnable, gbVlan }));
            // The OldValue of the VLAN ID and priority elements is what
            // cbVlanEnable_CheckedChanged restores when VLAN is re-enabled.
            MyStaticElements.Add("nudVlanID", new UserElement(new UserTabControl.NewDispatcher(this.SetNumeric), new UserTabControl.NewFetcher(this.GetNumeric), new string[] { "eth.vlan.id" }, new Control[] { nudVlanID, lVlanId }));
            MyStaticElements.Add("nudVlanPriority", new UserElement(new UserTabControl.NewDispatcher(this.SetNumeric), new UserTabControl.NewFetcher(this.GetNumeric), new string[] { "eth.vlan.priority" }, new Control[] { nudVlanPriority, lVlanPriority }));
            MyStaticElements.Add("cbBlockVlanZero", new UserElement(new UserTabControl.NewDispatcher(this.SetBool), new UserTabControl.NewFetcher(this.GetBool), new string[] { "eth.block_vlan_zero" }, new Control[] { cbBlockVlanZero }));
            MyStaticElements.Add("cbOtherVLAN", new UserElement(new UserTabControl.NewDispatcher(this.SetBool), new UserTabControl.NewFetcher(this.GetBool), new string[] { "eth.vlan.out.mask.other" }, new Control[] { cbOtherVLAN }));
            MyStaticElements.Add("cbNTP_VLAN", new UserElement(new UserTabControl.NewDispatcher(this.SetBool), new UserTabControl.NewFetcher(this.GetBool), new string[] { "eth.vlan.out.mask.ntp" }, new Control[] { cbNTP_VLAN }));
            MyStaticElements.Add("cbPTP_VLAN", new UserElement(new UserTabControl.NewDispatcher(this.SetBool), new UserTabControl.NewFetcher(this.GetBool), new string[] { "eth.vlan.out.mask.ptp" }, new Control[] { cbPTP_VLAN }));
        }

        /// <summary>
        /// Set the sub device index
        /// </summary>
        /// <param name="index">The sub device index</param>
        public override void SetSubDeviceIndex(KavSet config, int index)
        {
            // Only sub-device indexes 1 and 4 relabel the PRP box; AdvancedOptions likewise shows
            // it only for those two indexes.
            if (index == 1)
                cbPRP.Text = R.S("net_basic.label.prp_link.eth3", "PRP Link (Eth3)");
            else if (index == 4)
                cbPRP.Text = R.S("net_basic.label.prp_link.eth6", "PRP Link (Eth6)");
            
            base.SetSubDeviceIndex(config, index);
        }

        /// <summary>
        /// Test if this tab can be shown
        /// </summary>
        /// <returns>True if there are to controls to show</returns>
        public override bool CanShow()
        {
            // The current-address element is skipped, so the read-only address alone never makes
            // this tab showable.
            foreach (KeyValuePair<string, UserElement> e in MyDynamicElements)
                if (e.Key != "tbIPAddress")
                    if (e.Value.AnyVisable)
                        return true;
            foreach (KeyValuePair<string, UserElement> e in MyStaticElements)
                if (e.Value.AnyVisable)
                    return true;

            return false;
        }

 
        /// <summary>
        /// For each of the two ports, reads the four SFP fields using suffix "1" or "2". A port
        /// label changes only when a connector value arrived. A connector starting with "Not" is
        /// shown alone. Otherwise the label reads "name,part [serial,connector]", with missing
        /// fields shown as Unknown; for example, name "A", no part, serial "S1" and connector "LC"
        /// give "A,Unknown [S1,LC]".
        /// </summary>
        public void SetSFPInfo(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            for (int i = 0; i < 2; i++)
            {
                KavElement adata;
                string name = null;
                string part = null;
                string serial = null;
                string connector = null;

                string ddname = (i + 1).ToString();

                if (NewData.TryGetValue("eth.sfp.vendor_name." + ddname, out adata))
                    name = adata.String;

                if (NewData.TryGetValue("eth.sfp.vendor_part." + ddname, out adata))
                    part = adata.String;

                if (NewData.TryGetValue("eth.sfp.vendor_serial." + ddname, out adata))
                    serial = adata.String;

                if (NewData.TryGetValue("eth.sfp.connector." + ddname, out adata))
                    connector = adata.String;

                if (connector != null)
                {
                    string o;
                    if (connector.StartsWith("Not"))
                        o = connector == null ? R.S("net_basic.value.unknown", "Unknown") : connector;
                    else
                        o = string.Format("{0},{1} [{2},{3}]",
                           name == null ? R.S("net_basic.label.unknown", "Unknown") : name,
                           part == null ? R.S("net_basic.label.unknown", "Unknown") : part,
                           serial == null ? R.S("net_basic.label.unknown", "Unknown") : serial,
                           connector);

                    if (i == 0)
                        lSFPEth1.Text = o;
                    else
                        lSFPEth2.Text = o;
                }
            }
        }

        #region '  Auto Generated Code  '
        public void SetAddress(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement dd;
            if (rbStatic.Checked == false && NewData.TryGetValue(me.VariableNames.First<String>(), out dd))
                try
                {
                    Byte[] ip = dd.ByteArray;
                    if (me.Controls.First<Control>().Visible == false)
                        me.Controls.First<Control>().Visible = true;
                    string temp = ip[0].ToString() + "." + ip[1].ToString() + "." + ip[2].ToString() + "." + ip[3].ToString();

                    if (((TextBox)me.Controls.First<Control>()).Text != temp)
                        ((TextBox)me.Controls.First<Control>()).Text = temp;

                }
                catch { }
        }

        /// <summary>
        /// The localized name of the selected method falls back to Static when neither DHCP nor
        /// link-local is checked. It serves as both OldValue and the new value for the rbDHCP
        /// element, so change detection compares these strings.
        /// </summary>
        string IPv4MethodString()
        {
            if (rbDHCP.Checked)
                return R.S("net_basic.value.ipv4_method.dhcp", "DHCP");
            else if (rbLinkLocal.Checked)
                return R.S("net_basic.value.ipv4_method.linklocal", "LinkLocal");
            else
                return R.S("net_basic.value.ipv4_method.static", "Static");
        }

        /// <summary>
        /// Radios are set only when both flags are present and valid, and DHCP wins over
        /// link-local. For example, dhcp.enable true with link_local_only true checks DHCP, and
        /// both false checks Static. Setting the radios raises rb_DhcpChanged. After that, the
        /// method string is recorded as OldValue unless UpdateOnly, the change is reported, and the
        /// address fields are updated.
        /// </summary>
        void SetDhcpEnable(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement data0,data1;

            NewData.TryGetValue(me.VariableNames[0], out data0);
            NewData.TryGetValue(me.VariableNames[1], out data1);

            if (data0 != null && data1 != null && data0.IsValid && data1.IsValid)
            {
                rbDHCP.Checked = data0.Bool;
                rbLinkLocal.Checked = data1.Bool && !rbDHCP.Checked;
                rbStatic.Checked = !rbLinkLocal.Checked && !rbDHCP.Checked;
            }


            if (!UpdateOnly)
                me.OldValue = IPv4MethodString();
            MyChangeFunct(me.GetVariableNames, me.OldValue, IPv4MethodString());
            IPAddressEnable(rbDHCP.Checked, rbLinkLocal.Checked);

            // Keeps the link-local radio visible on v3 devices already in that mode, even outside
            // advanced mode, matching the rule in AdvancedOptions.
            if (v3Networking && rbLinkLocal.Checked)
                rbLinkLocal.Visible = true;
        }
        /// <summary>
        /// Both flags are written when fetching everything or when the method string differs from
        /// OldValue. Static is sent as both false, and DHCP plus link-local can never both be true.
        /// </summary>
        void GetDhcpEnable(UserElement me, KavSet data, bool FetchAll)
        {
            if (FetchAll || ((me.OldValue != null) && (IPv4MethodString() != me.OldValue)))
            {
                data.Set(me.VariableNames[0], ((RadioButton)me.Controls[0]).Checked);
                data.Set(me.VariableNames[1], ((RadioButton)me.Controls[1]).Checked);
            }
        }
        /// <summary>
        /// A missing variable selects index 0. Otherwise the mode number is used directly as the
        /// combo index, and its item text becomes the tracked value.
        /// </summary>
        void SetRedundancy(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement data;

            int index = 0;
            if (NewData.TryGetValue(me.VariableNames.First<String>(), out data))
                index = data.Int32;

            cbRedundancy.SelectedIndex = index;
            if (!UpdateOnly)
                me.OldValue = cbRedundancy.SelectedItem.ToString();
            MyChangeFunct(me.GetVariableNames, me.OldValue, cbRedundancy.SelectedItem.ToString());
        }
        /// <summary>
        /// Sends the selected index as the redundancy mode when fetching everything or when the
        /// item text differs from OldValue.
        /// </summary>
        void GetReduncancy(UserElement me, KavSet data, bool FetchAll)
        {
            if (FetchAll || ((me.OldValue != null) && (me.OldValue != cbRedundancy.SelectedItem.ToString())))
                data.Set(me.VariableNames[0], cbRedundancy.SelectedIndex);
        }
        /// <summary>
        /// VLAN counts as enabled when either the ID or the priority is above zero; for example, ID
        /// 0 with priority 3 checks the box. Invalid values, and values whose Int32 conversion
        /// throws, are ignored.
        /// </summary>
        void SetVlanEnable(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            CheckBox cb = (CheckBox)me.Controls.First<Control>();

            bool IDovereride = false;
            KavElement data;
            foreach (string o in me.VariableNames)
                if (NewData.TryGetValue(o, out data) && data.IsValid)
                    try
                    {
                        if (data.Int32 > 0)
                            IDovereride = true;
                    }
                    catch { }

            cb.Checked = IDovereride;
            VlanEnable(IDovereride);
        }

        #endregion

        /// <summary>
        /// Link settings appear only in advanced mode. PRP also needs sub-device 1 or 4 and an
        /// enabled PRP box. Link-local needs v3 and either advanced mode or being the selected
        /// method. DHCP retries need v3 and advanced mode.
        /// </summary>
        public override void AdvancedOptions(bool enable)
        {
            advancedEnabled = enable;

            lLinkSettings.ControlVisible(enable);
            cbLinkSettings.ControlVisible(enable);
            cbLinkSettings.ControlTag(enable);

            cbPRP.ControlVisible(enable && (SubDeviceIndex == 1 || SubDeviceIndex == 4) && cbPRP.Enabled);

            rbLinkLocal.ControlVisible(v3Networking && (enable || rbLinkLocal.Checked));

            lDhcpRetries.ControlVisible(v3Networking && enable);
            nudDhcpRetries.ControlVisible(v3Networking && enable);
        }

        /// <summary>
        /// After the base pass, applies the non-advanced visibility. AdvancedOptions(false)
        /// overwrites advancedEnabled, so the requested value is saved and put back.
        /// </summary>
        public override void CheckFieldAvailability(bool ShowStatic)
        {
            base.CheckFieldAvailability(ShowStatic);

            bool requested = advancedEnabled;
            AdvancedOptions(false);
            advancedEnabled = requested;
        }

        /// <summary>
        /// Static mode is the case where neither DHCP nor link-local is set. In that mode, the
        /// address editor is shown and the address, mask and gateway fields are enabled. Otherwise
        /// the read-only current address is shown instead. Each result also requires the matching
        /// radio to be enabled. For example, dhcp false and linklocal true disable the editors,
        /// show the read-only address if the DHCP radio is enabled, and disable DHCP retries.
        /// </summary>
        void IPAddressEnable(bool dhcp, bool linklocal)
        {
            bool dhcpStatic = !dhcp && !linklocal;

            this.SuspendLayout();

            lIpAddress.ControlEnabled(dhcpStatic && rbStatic.Enabled);
            lNetMask.ControlEnabled(dhcpStatic && rbStatic.Enabled);
            lGateway.ControlEnabled(dhcpStatic && rbStatic.Enabled);
            acIpAddress.ControlVisible(dhcpStatic && rbStatic.Enabled);

            acIpAddress.ControlEnabled(dhcpStatic && rbStatic.Enabled);
            acNetmask.ControlEnabled(dhcpStatic && rbStatic.Enabled);
            acGateway.ControlEnabled(dhcpStatic && rbStatic.Enabled);

            tbIPAddress.ControlVisible(!dhcpStatic && rbDHCP.Enabled);

            lDhcpRetries.ControlEnabled(dhcp && rbDHCP.Enabled);
            nudDhcpRetries.ControlEnabled(dhcp && rbDHCP.Enabled);
            this.ResumeLayout();
        }

        /// <summary>
        /// Passes the PRP-master state for this sub-device to the first NetworkTab found and
        /// rebuilds its summary, then reports the change like any other checkbox.
        /// </summary>
        void cbPRPCheckChanged(object sender, EventArgs e)
        {
            var nets = FindTabs<NetworkTab>();
            if (nets != null && nets.Count > 0)
            {
                NetworkTab net = nets.First<NetworkTab>();
                net.SetPRPMaster(SubDeviceIndex, cbPRP.Checked);
                net.RebuildSummary();
            }

            cbCheckedChanged(sender, e);
        }
        /// <summary>
        /// Each radio raises this handler both when it becomes checked and when it becomes
        /// unchecked. An unchecked sender leaves both flags false, which is the Static case. The
        /// reported new value reads all radios through IPv4MethodString, so it does not depend on
        /// which sender fired.
        /// </summary>
        void rb_DhcpChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;

            UserElement me = MyStaticElements["rbDHCP"];

            bool dhcp = false;
            bool linklocal = false;

            if (rb.Checked)
            {
                switch (rb.Name)
                {
                    case "rbDHCP":
                        dhcp = true;
                        break;
                    case "rbLinkLocal":
                        linklocal = true;
                        break;
                    default: break;
                }
            }

            MyChangeFunct(me.GetVariableNames, me.OldValue, IPv4MethodString());

            IPAddressEnable(dhcp, linklocal);
        }
        /// <summary>
        /// VLAN ID and priority are shown whenever VLAN is enabled. The tag masks, their label and
        /// the block-VLAN-zero box also require v3.
        /// </summary>
        void VlanEnable(bool enable)
        {
            cbBlockVlanZero.ControlVisible(v3Networking && enable);
            lVlanId.ControlVisible(enable);
            lVlanPriority.ControlVisible(enable);
            nudVlanID.ControlVisible(enable);
            nudVlanPriority.ControlVisible(enable);
            cbPTP_VLAN.ControlVisible(v3Networking && enable);
            cbNTP_VLAN.ControlVisible(v3Networking && enable);
            cbOtherVLAN.ControlVisible(v3Networking && enable);
            lTags.ControlVisible(v3Networking && enable);
        }
        /// <summary>
        /// Unchecking sets the ID and priority text to "0", which SetVlanEnable reads back as
        /// disabled. Checking restores the values recorded in those elements' OldValue.
        /// </summary>
        void cbVlanEnable_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;

                UserElement eleID = MyStaticElements["nudVlanID"];
                UserElement elePriority = MyStaticElements["nudVlanPriority"];

            if (cb.Checked == true)
            {
                eleID.Controls.First<Control>().Text = eleID.OldValue;
                elePriority.Controls.First<Control>().Text = elePriority.OldValue;
            }
            else
            {
                eleID.Controls.First<Control>().Text = "0";
                elePriority.Controls.First<Control>().Text = "0";
            }
            VlanEnable(cb.Checked);
        }

        /// <summary>
        /// These overrides only forward to the base-class handlers; the event wiring in
        /// InitializeComponent points at them.
        /// </summary>
        internal override void cbCheckedChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);
        }
        internal override void nudValueChanged(object sender, EventArgs e)
        {
            base.nudValueChanged(sender, e);
        }

        internal override void acIpAddress_Click(object sender, EventArgs e)
        {
            base.acIpAddress_Click(sender, e);
        }
        /// <summary>
        /// Hostname edits go through the base text-change handling.
        /// </summary>
        private void tbHostname_TextChanged(object sender, EventArgs e)
        {
            base.ctrlTextChanged(sender, e);
        }

        /// <summary>
        /// Letters, digits (as char.IsLetterOrDigit defines them), backspace (8) and '-' pass. A
        /// '.' passes the first test but is rejected by the second, so dots are refused too. Each
        /// rejected key is swallowed and shows a message box.
        /// </summary>
        private void tbHostname_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsLetterOrDigit(e.KeyChar) && (e.KeyChar != 8) && (e.KeyChar != '-') && (e.KeyChar != '.'))
            {
                e.Handled = true;
                MessageBox.Show(R.S("net_basic.message.invalid_hostname", "The Hostname can contain only letters, numbers and '-' ."), R.S("net_basic.heading.invalid_hostname", "Ivalid Character"));
            }

            if (e.KeyChar == '.')
            {
                e.Handled = true;
                MessageBox.Show(R.S("net_basic.message.invalid_hostname", "The Hostname can contain only letters, numbers and '-' ."), R.S("net_basic.heading.invalid_hostname", "Ivalid Character"));
            }
        }

        /// <summary>
        /// Looks up the element by the sender's Name, so the three address editors need matching
        /// keys. If no dispatcher has recorded an OldValue yet, the first change records the
        /// current text as the baseline.
        /// </summary>
        private void acIpAddress_TextChanged(object sender, EventArgs e)
        {
            IPAddressControlLib.IPAddressControl thisControl = (IPAddressControlLib.IPAddressControl)sender;
            UserElement me = MyStaticElements[thisControl.Name];

            if (me.OldValue == null)
                me.OldValue = thisControl.ToString();

            MyChangeFunct(me.GetVariableNames, me.OldValue, thisControl.ToString());
        }


        #region auto generated       
        /// <summary>
        /// Matches each valid variable on the name ObjectName extracts, and changes the combo only
        /// if at least one was found; missing flags count as false. Auto-negotiation selects index
        /// 0. Otherwise the base index is 1 for not fast or 3 for fast, plus 1 for full duplex. For
        /// example, auto false, fast true and full duplex true give index 4, and eth.fast true
        /// alone gives index 3.
        /// </summary>
        void SetLinkSettings(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            bool auto_neg = false;
            bool fast = false;
            bool full_dup = false;
            bool found = false;
            KavElement data;
            foreach (string o in me.VariableNames)
                if (NewData.TryGetValue(o, out data) && data.IsValid)
                    switch (new ObjectName(o).NameOnly)
                    {
                        case "eth.auto_neg":
                            auto_neg = data.Bool;
                            found = true;
                            break;
                        case "eth.fast":
                            fast = data.Bool;
                            found = true;
                            break;
                        case "eth.full_duplex":
                            full_dup = data.Bool;
                            found = true;
                            break;
                        default: break;
                    }

            if (found)
            {
                int index = 0;
                ComboBox cb = (ComboBox)me.Controls.First<Control>();
                if (auto_neg == false)
                {
                    if (fast == true)
                    {
                        index = 3;
                    }
                    else
                    {
                        index = 1;
                    }
                    if (full_dup == true)
                        index++;
                }

                cb.SelectedIndex = index;
                if (!UpdateOnly)
                    me.OldValue = cb.SelectedItem.ToString();
                MyChangeFunct(me.GetVariableNames, me.OldValue, cb.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Reverses the SetLinkSettings mapping when fetching everything or when the combo text
        /// differs from OldValue. Index -1 writes nothing. Index 0 sends fast and full duplex as
        /// true along with auto-negotiation, so any auto-negotiated device reads back that way.
        /// </summary>
        void GetLinkSettings(UserElement me, KavSet data, bool FetchAll)
        {
            ComboBox cb = (ComboBox)me.Controls.First<Control>();
            if (FetchAll || ((me.OldValue != null) && (me.OldValue != cb.Text)))
            {
                bool auto_neg = false;
                bool fast = false;
                bool full_dup = false;

                switch (cb.SelectedIndex)
                {
                    case -1:
                        return; // do not update all devices of we don't have a new value
                    case 0:
                        auto_neg = true;
                        fast = true;
                        full_dup = true;
                        break;
                    case 1:
                        auto_neg = false;
                        fast = false;
                        full_dup = false;
                        break;
                    case 2:
                        auto_neg = false;
                        fast = false;
                        full_dup = true;
                        break;
                    case 3:
                        auto_neg = false;
                        fast = true;
                        full_dup = false;
                        break;
                    case 4:
                        auto_neg = false;
                        fast = true;
                        full_dup = true;
                        break;
                }
                data.Set(me.VariableNames[0], auto_neg);
                data.Set(me.VariableNames[1], fast);
                data.Set(me.VariableNames[2], full_dup);
            }
        }

        #endregion
        /// <summary>
        /// The first change records the current selection as OldValue if no dispatcher has recorded
        /// one, then reports the new selection text.
        /// </summary>
        void cbLinkSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            UserElement me = MyStaticElements[cb.Name];

            if (me.OldValue == null)
                me.OldValue = cb.SelectedItem.ToString();


            MyChangeFunct(me.GetVariableNames, me.OldValue, cb.SelectedItem.ToString());
        }
        /// <summary>
        /// Uses the same baseline rule as the link-settings handler, but for the redundancy mode
        /// combo.
        /// </summary>
        void cbRedundancy_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            UserElement me = MyStaticElements[cb.Name];

            if (me.OldValue == null)
                me.OldValue = cb.SelectedItem.ToString();


            MyChangeFunct(me.GetVariableNames, me.OldValue, cb.SelectedItem.ToString());
        }

        /// <summary>
        /// Reapplies the stored advanced-mode visibility, then lets the base class run the fetchers
        /// to collect values.
        /// </summary>
        public override void GetStaticValues(KavSet data, bool FetchAll)
        {
            AdvancedOptions(advancedEnabled);
            base.GetStaticValues(data, FetchAll);
        }



    }
}
