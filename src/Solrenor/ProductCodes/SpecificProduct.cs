/*
 * Holds the base behaviour shared by every product variant, plus a static factory that picks the
 * variant for a connected unit. GetProductInfo reads the product code and the SNMP system
 * description from the configuration set. It parses a model name and an optional "/P" port number
 * out of the description, then chooses a subclass mainly by the first character of the product
 * code, falling back to the parsed model type and finally to TNC100. It then attaches the parsed
 * version breakdown and fills networkPortNames, which GetNetworkPortNames returns and
 * GetNetworkEditDialogs iterates. Subclasses override the port methods, whose base versions return
 * empty lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KAV;
using Solrenor.UnitWindow;
using Comms;
using ResHelpers;

namespace Solrenor.ProductCodes
{
    class SpecificProduct
    {
        /// <summary>
        /// Describes one physical port; ToString produces the label that subclasses pass as the
        /// title of the matching edit tab.
        /// </summary>
        internal class PortInfo
        {
            public PortType type;
            public String designator;
            private String portName;

            public PortInfo(PortType type, String designator, String portName)
            {
                this.type = type;
                this.designator = designator;
                this.portName = portName;
            }

            /// <summary>
            /// Maps the port type to a localized word, starting from OUTPUT so that any type not
            /// listed keeps it; SERIAL also shows as OUTPUT. For RELAY, "P4/A" and "Antenna" with
            /// the default texts, the result is "ALARM - P4/A - Antenna", and a null portName drops
            /// the last part, giving "ALARM - P4/A".
            /// </summary>
            public override string ToString()
            {
                String friendlyType = R.S("porttype.output", "OUTPUT");
                switch (type)
                {
                    case PortType.INPUT:
                        friendlyType = R.S("porttype.input", "INPUT");
                        break;
                    case PortType.OUTPUT:
                        friendlyType = R.S("porttype.output", "OUTPUT");                        
                        break;
                    case PortType.SERIAL:
                        friendlyType = R.S("porttype.output", "OUTPUT");
                        break;
                    case PortType.T1E1:
                        friendlyType = R.S("porttype.t1e1", "Telecom");
                        break;
                    case PortType.RELAY:
                        friendlyType = R.S("porttype.alarm", "ALARM");
                        break;
                }

                if (this.portName == null)
                    return friendlyType + " - " + this.designator;
                else
                    return friendlyType + " - " + this.designator + " - " + this.portName;
            }
        }

        /// <summary>
        /// Matched in TTM02E against the raw number read from "output.plugin.type.1"; a number with
        /// no member here still casts and simply matches no case.
        /// </summary>
        protected enum Plugin
        {
            TTL = 0,
            SERIAL = 0x04,
            HVMOSFET = 0x05,
            AMPASSIVE = 8,
            AMACTIVE = 13,
            NONE = 12
        }

        internal enum PortType
        {
            INPUT,
            OUTPUT,
            RELAY,
            SERIAL,
            T1E1
        }

        public enum Receiver
        {
            FibreSlave,
            GPS,
            GNSS
        }

        /// <summary>
        /// Set, uppercased, by the constructors that take a product code; it stays null for
        /// variants built without one, such as OSA_52.
        /// </summary>
        internal string MyProductCode = null;
        /// <summary>
        /// Not assigned until GetProductInfo has constructed the object, so subclass constructors
        /// cannot read it; TCG01G reads it later when building tabs.
        /// </summary>
        public Comms.ClockConnectionInfo.NewVersionBreakdown versions;

        /// <summary>
        /// Keyed by the port id chosen in EnumNetworkPorts, so a later slot with the same id
        /// replaces an earlier one.
        /// </summary>
        private Dictionary<int, String>  networkPortNames = new Dictionary<int, String>();

        /// <summary>
        /// The enumeration loop uses &lt;=, so slot indices 0 through 5 are probed, six in all.
        /// </summary>
        private static int TOTALRCM = 5; //supports 6 RCM alone = max 7

        public virtual bool IsBPA()
        {
            return false;
        }

        public virtual Dictionary<int, String> GetNetworkPortNames()
        {
            return networkPortNames;
        }


        /// <summary>
        /// Rebuilds networkPortNames from scratch by probing each indexed slot for a modstrap, a
        /// serial number and a MAC address; a value is taken only when its element reports IsValid.
        /// </summary>
        private void EnumNetworkPorts(KavSet config)
        {
            networkPortNames.Clear();
            KavElement elem;

            int sub_device_current = 0;
            if (config.TryGetValue("system.sub_device_index", out elem))
                sub_device_current = elem.Int32;

            for (int rcm = 0; rcm <= TOTALRCM; rcm++)
            {
                String mac_address = "";
                String serial_number = "";
                int out_id = 0;
                int modstrap = 0;

                out_id = rcm;

                if (config.TryGetValue(new ObjectName("system.hardware.modstrap", rcm).Full, out elem) && elem.IsValid)
                    modstrap = elem.Int32;

                if (config.TryGetValue(new ObjectName("system.serial_number", rcm).Full, out elem) && elem.IsValid)
                    serial_number = elem.String;

                if (config.TryGetValue(new ObjectName("system.mac_address", rcm).Full, out elem) && elem.IsValid)
                    mac_address = elem.String;

                // A slot with neither a MAC address nor a serial number is treated as absent.
                if ((mac_address == "" && serial_number == ""))
                    continue;
                
                // We have a port
                if(config.TryGetValue(new ObjectName("system.sub_device_index", rcm).Full, out elem) && elem.IsValid)
                    out_id = elem.Int32;

                // Slots whose modstrap reads 10 are left out even when they have a MAC or a serial
                // number.
                if (modstrap == 10)
                    continue;

                networkPortNames[out_id] = EthernetPorts.Name(out_id);
            }
        }
        

        /// <summary>
        /// Does this product support sub-device (Indicates R1, TTM02, TTM09)
        /// </summary>
        /// <param name="SubDeviceSupport">Is Sub-device flag set for this device</param>
        /// <returns>True/False</returns>
        public virtual bool GetSubDeviceSupport(bool SubDeviceSupport)
        {
            // The base passes the caller's flag straight through; TCG01G overrides this and
            // ignores the argument.
            return SubDeviceSupport;
        }

        public virtual Receiver GetGNSSType()
        {
            return Receiver.GPS;
        }

        // Method to override that returns a list of all the tabtypes for the different ports on this product
        public virtual List<UserTabControl> GetPortsEditDialogs(UserTabControl.HasChanged change, KavSet config)
        {
            return new List<UserTabControl>();
        }

        public virtual List<PortInfo> GetPortsInfo(KavSet config)
        {
            return new List<PortInfo>();
        }

        // This method will build the network editing dialogs
        public virtual List<UserTabGroup> GetNetworkEditDialogs(UserTabControl.HasChanged change, KavSet config, ValvaVia.SubscriptionManager subs)
        {
            List<UserTabGroup> overallDialogs = new List<UserTabGroup>();
            UserTabGroup tabControls;
            KavElement elem;
            int sub_device_current = 0;
            if (config.TryGetValue("system.sub_device_index", out elem))
                sub_device_current = elem.Int32;

            foreach(KeyValuePair<int, String> port in networkPortNames)
            {
                int out_id = port.Key;

                tabControls = new UserTabGroup(EthernetPorts.Name(out_id) + " - " + R.S("network_port.name.postfix", "Ethernet"), out_id); 

                tabControls.Add(new BasicTab(R.S("network_tab.sub_tab.basic.name", "Basic"), config, change));
                // The port whose id equals the unit's own sub_device_index is addressed as index
                // 0, and every other port by its own id; for example, with current index 2 and
                // ports {0, 2}, both ports end up using 0.
                tabControls.Add(new NtpTab(R.S("network_tab.sub_tab.ntp.name", "NTP"), config, change, (sub_device_current == out_id)?0:out_id));
                tabControls.Add(new PtpTab(R.S("network_tab.sub_tab.ptp.name", "PTP"), config, change, (sub_device_current == out_id) ? 0 : out_id));

                // SNMP tabs appear only when protocol_version exceeds 1; a valid snmp.enable key
                // selects SNMPTab, and otherwise SNMPNewTab is used. The elem variable is reused
                // for both lookups.
                if (config.TryGetValue("system.protocol_version", out elem) && elem.Int32 > 1)
                {
                    if (config.TryGetValue("snmp.enable", out elem) && elem.IsValid)
                    {
                        tabControls.Add(new SNMPTab(R.S("network_tab.sub_tab.snmp.name", "SNMP"), config, change));
                    }
                    else
                    { 
                        tabControls.Add(new SNMPNewTab(R.S("network_tab.sub_tab.snmp.name", "SNMP"), config, change));
                    }
                }

                tabControls.Add(new NotificationsTab(R.S("network_tab.sub_tab.notifications.name", "Notifications"), config, change, subs));

                // The same index rule is applied to every tab in the group, including Basic and
                // Notifications, which received no index in their constructors.
                foreach (UserTabControl tab in tabControls.Controls)
                {
                    if (out_id != sub_device_current)
                        tab.SetSubDeviceIndex(config, out_id);
                    else
                        tab.SetSubDeviceIndex(config, 0);
                }

                overallDialogs.Add(tabControls);
            }


            return overallDialogs;
        }



        /// <summary>
        /// Factory producing a specific product with defined common functions
        /// </summary>
        /// <param name="config"></param>
        /// <returns>a Specific product</returns>
        public static SpecificProduct GetProductInfo(KAV.KavSet config)
        {
            String ProductCode = "";
            String SysDescr = "";
            String Version = "";
            KavElement elem;
            SpecificProduct returnProduct = null;

            // A missing key leaves the corresponding string empty rather than null.
            if (config.TryGetValue("system.product_code", out elem))
                ProductCode = elem.String;

            if (config.TryGetValue("snmp.sysDescr", out elem))
                SysDescr = elem.String;

            if (config.TryGetValue("system.version", out elem))
                Version = elem.String;
            

            ClockConnectionInfo.NewVersionBreakdown versions =
                new ClockConnectionInfo.NewVersionBreakdown(SysDescr);
            // The model is the text before the first '[', trimmed and uppercased; for example,
            // "NTS03E/P2 [x]" yields "NTS03E/P2", and the steps below then give port 2 and model
            // "NTS03E".
            String model = SysDescr.Split(new char[] { '[' }).First().Trim().ToUpper();
            int port = 0;
            if (model.Contains("/P"))
            {
                try
                {
                    // A suffix that does not parse leaves port at 0 through the empty catch, but
                    // the model is still cut at "/P".
                    port = Convert.ToInt32(model.Substring(model.IndexOf("/P") + 2).Trim());
                }
                catch { }
                model = model.Substring(0, model.IndexOf("/P"));
            }
            Tuple<ClockConnectionInfo.ModelType, int> modelAndPort = ClockConnectionInfo.ModelFromString(model);
            // An empty product code skips the switch and leaves the choice to the model fallback
            // below.
            if (ProductCode != null && ProductCode.Length > 0)
            {
                Char c = ProductCode[0];

                switch (c)
                {
                    case 'E': //NTS-100
                        if(port>0)
                            returnProduct = new NTS_100_Px(ProductCode);
                        else 
                            returnProduct = new NTS_100(ProductCode);
                        break;
                    case 'F':
                        // A code longer than three characters with 'E' in third place goes to the
                        // TCG classes: a second character of '1' gives TCG01G and anything else
                        // gives TCG02G, so "F1E..." gives TCG01G.
                        if (ProductCode.Length > 3 && ProductCode[2] == 'E') // its an NTP
                        {
                            c = ProductCode[1];
                            if (c == '1')
                                returnProduct = new TCG01G(ProductCode);
                            else
                                returnProduct = new TCG02G(ProductCode);
                        }
                        else //its NTS-200
                        {
                            // A second character of '5' or '6' selects NTS_GX whether or not a
                            // port number was parsed. Other codes pick NTS_200_Px when the
                            // description carried a "/P" number, and NTS_200 otherwise.
                            if (port > 0) 
                            {
                                if ((ProductCode[1] == '5') || (ProductCode[1] == '6')) 
                                {
                                    returnProduct = new NTS_GX(config, ProductCode);
                                }
                                else
                                {
                                    returnProduct = new NTS_200_Px(ProductCode);
                                }
                            }
                            else if ((ProductCode[1] == '5') || (ProductCode[1] == '6'))
                            {
                                returnProduct = new NTS_GX(config, ProductCode);
                            }
                            else
                                returnProduct = new NTS_200(ProductCode);
                        }
                        break;
                    case 'G': // NT
                        returnProduct = new NTS100();
                        break;
                    case 'H':
                    case 'I':
                        returnProduct = new TNC100();
                        break;
                    case 'K':
                        // Uses the same length and third-character test as for 'F'; any other 'K'
                        // code becomes OSA_52, which sets no product code.
                        if (ProductCode.Length > 3 && ProductCode[2] == 'E') // its an NTP
                        {
                            c = ProductCode[1];
                            if (c == '1')
                                returnProduct = new TCG01G(ProductCode);
                            else
                                returnProduct = new TCG02G(ProductCode);
                        }
                        else// its an OSA-52
                        {
                            returnProduct = new OSA_52();
                        }
                        break;
                    case 'Q':       //TCG01
                        returnProduct = new TCG01G(ProductCode);
                        break;
                    case 'R':
                        returnProduct = new TCG02G(ProductCode);
                        break;
                    case 'S':
                        returnProduct = new PTPTranslator(config);
                        break;
                    case 'N':
                        // The prefix test is done on lowercased text, so "NTS" and "nts" both give
                        // NTS100; other 'N' codes are split by the model parsed from the
                        // description.
                        if (ProductCode.ToLower().StartsWith("nts"))
                        {
                            returnProduct = new NTS100();
                        }
                        else
                        {
                            if (modelAndPort.Item1 == ClockConnectionInfo.ModelType.TTM01E)
                                returnProduct = new TTM01E(config);
                            else
                                returnProduct = new TTM02E(config);
                        }
                        break;
                    case 'T':
                        if (ProductCode.ToLower().StartsWith("tsc"))
                        {
                            returnProduct = new TNC100();
                        }
                        else
                        {
                            if (modelAndPort.Item1 == ClockConnectionInfo.ModelType.TTM01E)
                                returnProduct = new TTM01E(config);
                            else
                                returnProduct = new TTM02E(config);
                        }
                        break;
                    case 'U':
                        // A code longer than three characters with a dash in second place, such as
                        // "U-ABC", gives TCG01G; any other 'U' code gives TTM02E.
                        if (ProductCode.Length > 3 && ProductCode[1] == '-') { 
                            returnProduct = new TCG01G(ProductCode); //Return a TCG01G type object         
                        }
                        else
                        {
                            returnProduct = new TTM02E(config);
                        }
                        break;
                }
            }

            // Reached when the code was empty or its first character matched no case.
            if (returnProduct == null)
            {
                // Unknown hardware.
                if (SysDescr.Contains("E.unknown"))
                {
                    // Only the TCG01E and TCG02E models are handled here; any other model leaves
                    // the result null for the TNC100 default.
                    if (modelAndPort.Item1 == ClockConnectionInfo.ModelType.TCG01E)
                        returnProduct = new TCG01E_D();
                    else if (modelAndPort.Item1 == ClockConnectionInfo.ModelType.TCG02E)
                        returnProduct = new TCG02E_D();
                }
                else
                {
                    // Known models get a synthesised product code so that variants which parse
                    // their code, such as TCG01G.GetGNSSType, still see well-formed characters.
                    switch (ClockConnectionInfo.ModelFromString(model).Item1)
                    {
                        case ClockConnectionInfo.ModelType.TCG02E_T1E1:
                        case ClockConnectionInfo.ModelType.TCG02G_T1E1:
                            returnProduct = new TCG02G("R1-LLPP-M3CFCF");
                            break;
                        case ClockConnectionInfo.ModelType.TCG02E_MPH:
                        case ClockConnectionInfo.ModelType.TCG02G_MPH:
                            returnProduct = new TCG02G("R1-LLPP-M2CFCF");
                            break;
                        case ClockConnectionInfo.ModelType.TCG02E:
                        case ClockConnectionInfo.ModelType.TCG02G:
                            returnProduct = new TCG02G("R1-LLPP");
                            break;
                        case ClockConnectionInfo.ModelType.TCG01E:
                        case ClockConnectionInfo.ModelType.TCG01G:
                            returnProduct = new TCG01G("Q1-LLPP");
                            break;
                        case ClockConnectionInfo.ModelType.MULTISYNC:
                            returnProduct = new TNC100();
                            break;
                        case ClockConnectionInfo.ModelType.NTS100:
                            returnProduct = new NTS100();
                            break;
                        case ClockConnectionInfo.ModelType.NTS02E:
                        case ClockConnectionInfo.ModelType.NTS02G:
                            if (port > 0)
                                returnProduct = new NTS_100_Px("E1-T3BGG");
                            else
                                returnProduct = new NTS_100("E1-T3BGG");

                            break;
                        case ClockConnectionInfo.ModelType.NTS03E:
                        case ClockConnectionInfo.ModelType.NTS03G:
                            // A non-null extended version string marks the unit as NTS_GX and is
                            // checked before the port test.
                            if (versions.extVerString != null)
                                returnProduct = new NTS_GX(config, "F5-T3BGGGGG");
                            else if (port > 0)
                                returnProduct = new NTS_200_Px("F3-T3BGGGGG");
                            else
                                returnProduct = new NTS_200("F3-T3BGGGGG");
                            break;
                        case ClockConnectionInfo.ModelType.PTP_TRANSLATOR:
                            returnProduct = new PTPTranslator(config);
                            break;
                        case ClockConnectionInfo.ModelType.TTM01G:
                            returnProduct = new TTM02E(config);
                            break;
                        case ClockConnectionInfo.ModelType.TTM01E:
                            returnProduct = new TTM01E(config);
                            break;
                        default:
                            break;                // Call this NTP, we will have default tabs available

                    }
                }
            }

            // Guarantees a non-null result, so callers never need a null check.
            if (returnProduct == null) returnProduct = new TNC100();


            // Versions are attached only after construction, and ports are enumerated last so that
            // GetNetworkPortNames and GetNetworkEditDialogs see the final list.
            returnProduct.versions = versions;
            returnProduct.EnumNetworkPorts(config);

            return returnProduct;

        }
    }
}
