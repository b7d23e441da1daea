using System.Collections.Generic;
using System.Globalization;
using KAV;

namespace Solrenor.Config
{
    /// <summary>
    /// The T1/E1 telecom settings of a simple config file. Simple keys are
    /// "outputs.t1e1.&lt;setting&gt;" for the unit-wide settings and
    /// "outputs.t1e1[n].&lt;setting&gt;" (n from 0) for each port; they become
    /// "telecoms.&lt;setting&gt;" and "telecoms.&lt;setting&gt;.(n+1)".
    /// </summary>
    class T1E1Regs
    {
        private const string Prefix = "outputs.t1e1";

        static readonly string[] unitSettings = { "mode", "always_use_stratum1_when_in_sync" };
        static readonly string[] boolSettings = { "always_use_stratum1_when_in_sync", "high_impedance_output", "long_haul", "synchronous_actions_status_messaging" };
        static readonly string[] portSettings = { "frequency", "framing", "encoding", "waveform_shaper", "transmitter_impedance_matching",
                                                  "fill_pattern", "high_impedance_output", "long_haul", "synchronous_actions_status_messaging" };

        private readonly SortedDictionary<string, string> regs = new SortedDictionary<string, string>();

        public void from_simple(Dictionary<string, string> simpleMap)
        {
            foreach (string s in unitSettings)
            {
                string v;
                if (simpleMap.TryGetValue(Prefix + "." + s, out v))
                {
                    regs["telecoms." + s] = v.Trim();
                }
            }
            for (int n = 0; ; n++)
            {
                bool found = false;
                foreach (string s in portSettings)
                {
                    string v;
                    if (simpleMap.TryGetValue(string.Format("{0}[{1}].{2}", Prefix, n, s), out v))
                    {
                        regs[string.Format("telecoms.{0}.{1}", s, n + 1)] = v.Trim();
                        found = true;
                    }
                }
                if (!found) break;
            }
        }

        /// <summary>
        /// The settings read: yes/no settings as Boolean (true for text starting t, y or 1), the
        /// others as Unsigned. A number that does not parse is left out.
        /// </summary>
        public KavSet to_kav()
        {
            KavSet kv = new KavSet();
            foreach (var r in regs)
            {
                string setting = r.Key.Split('.')[1];
                if (System.Array.IndexOf(boolSettings, setting) >= 0)
                {
                    string t = r.Value.ToLowerInvariant();
                    kv.Set(r.Key, t.StartsWith("t") || t.StartsWith("y") || t.StartsWith("1"));
                }
                else
                {
                    uint u;
                    if (uint.TryParse(r.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out u))
                    {
                        kv.Set(r.Key, u);
                    }
                }
            }
            return kv;
        }
    }
}
