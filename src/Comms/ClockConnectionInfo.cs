using System;
using System.Text.RegularExpressions;

namespace Comms
{
    /// <summary>
    /// What discovery learns about a clock: identity, address and the login facts needed before
    /// any connection (Insecure, PassCount, SupervisorMode). Protocol 99 marks a listed clock that
    /// did not answer; a clock that answers reports its protocol version (2).
    /// </summary>
    public class ClockConnectionInfo : IComparable<ClockConnectionInfo>
    {
        public enum ModelType
        {
            UNKNOWN,
            MULTISYNC,
            NTS100,
            NTS02E,
            NTS02G,
            NTS03E,
            NTS03G,
            TCG01E,
            TCG01G,
            TCG02E,
            TCG02G,
            TCG02E_T1E1,
            TCG02G_T1E1,
            TCG02E_MPH,
            TCG02G_MPH,
            TTM01E,
            TTM01G,
            PTP_TRANSLATOR,
            PRPTP,
        }

        /// <summary>
        /// Reads snmp.sysDescr, which has the form "MODEL[/P n] [netVersion hostVersion ext]",
        /// e.g. "NTS03G [3.11r1 2.27r2]". Missing parts stay 0 (versions) or null (ext).
        /// </summary>
        public class NewVersionBreakdown
        {
            public ModelType device;
            public uint netVersion;
            public uint hostVersion;
            public string extVerString;

            public NewVersionBreakdown(string sysDescr)
            {
                if (sysDescr == null)
                {
                    sysDescr = "";
                }
                int open = sysDescr.IndexOf('[');
                string model = (open < 0 ? sysDescr : sysDescr.Substring(0, open)).Trim().ToUpper();
                if (model.Contains("/P"))
                {
                    model = model.Substring(0, model.IndexOf("/P"));
                }
                device = ModelFromString(model).Item1;
                if (open >= 0)
                {
                    int close = sysDescr.IndexOf(']', open);
                    string inner = close < 0 ? sysDescr.Substring(open + 1) : sysDescr.Substring(open + 1, close - open - 1);
                    string[] parts = inner.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length > 0)
                    {
                        netVersion = version_to_uint32(parts[0]);
                    }
                    if (parts.Length > 1)
                    {
                        hostVersion = version_to_uint32(parts[1]);
                    }
                    if (parts.Length > 2)
                    {
                        extVerString = String.Join(" ", parts, 2, parts.Length - 2);
                    }
                }
            }

            /// <summary>
            /// "3.11r1" gives 0x030B7201 (major, minor, letter, build); "2.26.2.98" gives one byte
            /// per number. Anything else gives 0.
            /// </summary>
            public static uint version_to_uint32(string v)
            {
                if (v == null)
                {
                    return 0;
                }
                Match m = Regex.Match(v.Trim(), @"^(\d+)\.(\d+)(?:([a-zA-Z])(\d+)|\.(\d+)\.(\d+))?");
                if (!m.Success)
                {
                    return 0;
                }
                uint maj = uint.Parse(m.Groups[1].Value) & 0xFF;
                uint min = uint.Parse(m.Groups[2].Value) & 0xFF;
                uint c = 0, d = 0;
                if (m.Groups[3].Success)
                {
                    c = (uint)m.Groups[3].Value[0];
                    d = uint.Parse(m.Groups[4].Value) & 0xFF;
                }
                else if (m.Groups[5].Success)
                {
                    c = uint.Parse(m.Groups[5].Value) & 0xFF;
                    d = uint.Parse(m.Groups[6].Value) & 0xFF;
                }
                return (maj << 24) | (min << 16) | (c << 8) | d;
            }

            public static string uint32_to_version(uint v)
            {
                uint c = (v >> 8) & 0xFF;
                if (Char.IsLetter((char)c))
                {
                    return String.Format("{0}.{1}{2}{3}", v >> 24, (v >> 16) & 0xFF, (char)c, v & 0xFF);
                }
                return String.Format("{0}.{1}.{2}.{3}", v >> 24, (v >> 16) & 0xFF, c, v & 0xFF);
            }
        }

        /// <summary>
        /// Maps a model name ("TCG02E-T1E1", "NTS02E/P 2", "PTP Translator") to its type and the
        /// port number after "/P" (0 when none). Unknown names give UNKNOWN.
        /// </summary>
        public static Tuple<ModelType, int> ModelFromString(string model)
        {
            int port = 0;
            string m = (model ?? "").Trim().ToUpper();
            int p = m.IndexOf("/P");
            if (p >= 0)
            {
                int.TryParse(m.Substring(p + 2).Trim(), out port);
                m = m.Substring(0, p).Trim();
            }
            m = m.Replace('-', '_').Replace(' ', '_');
            ModelType type;
            if (m.Length == 0 || Char.IsDigit(m[0]) || !Enum.TryParse(m, out type))
            {
                type = ModelType.UNKNOWN;
            }
            return new Tuple<ModelType, int>(type, port);
        }

        public string Name { get; set; }
        public string Model { get; set; }
        public string ClockSerial { get; set; }
        public string ProductCode { get; set; }
        public string Version { get; set; }
        /// <summary>MAC address as hex digits, "" when unknown.</summary>
        public string MAC { get; set; }
        /// <summary>"ip", or "ip:port" when the clock is not on ClockDiscovery.DefaultPort.</summary>
        public string RemoteAddress { get; set; }
        public int Protocol { get; set; }
        /// <summary>1: one password serves both authentication and privacy.</summary>
        public uint PassCount { get; set; }
        public bool Insecure { get; set; }
        public bool SupervisorMode { get; set; }

        public ClockConnectionInfo()
        {
            Protocol = 99;
            PassCount = 1;
            MAC = "";
        }

        public ClockConnectionInfo(string remoteAddress) : this()
        {
            RemoteAddress = remoteAddress;
        }

        /// <summary>
        /// 0 means the same clock: same MAC when both have one, else same serial when both have
        /// one, else same address.
        /// </summary>
        public int CompareTo(ClockConnectionInfo other)
        {
            if (other == null)
            {
                return 1;
            }
            if (!String.IsNullOrEmpty(MAC) && !String.IsNullOrEmpty(other.MAC))
            {
                return String.Compare(MAC, other.MAC, StringComparison.OrdinalIgnoreCase);
            }
            if (!String.IsNullOrEmpty(ClockSerial) && !String.IsNullOrEmpty(other.ClockSerial))
            {
                return String.Compare(ClockSerial, other.ClockSerial, StringComparison.Ordinal);
            }
            return String.Compare(RemoteAddress, other.RemoteAddress, StringComparison.OrdinalIgnoreCase);
        }

        public void update(ClockConnectionInfo other)
        {
            Name = other.Name;
            Model = other.Model;
            ClockSerial = other.ClockSerial;
            ProductCode = other.ProductCode;
            Version = other.Version;
            MAC = other.MAC;
            RemoteAddress = other.RemoteAddress;
            Protocol = other.Protocol;
            update_login_info(other);
        }

        public void update_login_info(ClockConnectionInfo other)
        {
            PassCount = other.PassCount;
            Insecure = other.Insecure;
            SupervisorMode = other.SupervisorMode;
        }
    }
}
