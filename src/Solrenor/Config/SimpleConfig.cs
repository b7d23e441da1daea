/*
 * Reads a colon-separated "key: value" text file into a string dictionary, then translates each
 * recognised key into one or more KavSet entries with different names, turning the text into ints,
 * bools, bytes, IP addresses, enum indices and hundredths-of-a-second times. Load opens the file
 * and passes the reader to simple_to_config. That method fills the whole dictionary before
 * translating anything, because the firmware version it reads first changes how NTP intervals are
 * stored later. The small static helpers map one token to an index or flag and fall back to a
 * fixed default. The demap overloads look up a key and convert its value. Network addresses are
 * copied only after the user confirms a message box, while subscription slots 1 to 7 and NTP key
 * slots 1 to 8 are written on every run.
 */
namespace Solrenor.Config
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using KAV;
    using System.Windows.Forms;
    using Comms;

    /// <summary>
    /// Holds no fields, so each call works only on its arguments and the KavSet it builds.
    /// </summary>
    internal class SimpleConfig
    {
        /// <summary>
        /// Load the simple config
        /// </summary>
        /// <param name="fname">File name to load</param>
        /// <returns>The loaded config</returns>
        public KavSet Load(string fname)
        {
            KavSet kv = null;
            // The using block disposes the reader even when simple_to_config throws. An exception
            // from opening the file, such as a missing file, reaches the caller unchanged.
            using (StreamReader sr = new StreamReader(fname))
            {
                kv = this.simple_to_config(sr);
            }

            return kv;
        }

        /// <summary>
        /// Low level int returning function
        /// If the string doesn't resolve to a number, return 0
        /// </summary>
        /// <param name="input">The input to resolve to a number</param>
        /// <returns>The resulting value of the input, or 0</returns>
        private static int intor0(string input)
        {
            int n;
            // int.TryParse with default styles accepts surrounding whitespace and a sign, so " -3
            // " gives -3, while "12abc" or "" fails and falls through to 0.
            if (int.TryParse(input, out n))
            {
                return n;
            }

            return 0;
        }

        /// <summary>
        /// Convert a human month into a number
        /// </summary>
        /// <param name="input">The month.</param>
        /// <returns>The month number</returns>
        private static int month_to_num(string input)
        {
            // The position in the array is the month number minus one, which is why "mar" and
            // "may" need three letters to tell them apart.
            string[] months = { "j", "f", "mar", "ap", "may", "jun", "jul", "au", "s", "o", "n", "d" };

            for (int i = months.Length - 1; i >= 0; i--)
            {
                // Prefix match from the end of the list, case-insensitive: "jun" and "jul" are tried
                // before "j", "mar" and "may" stay apart, and a single "j" means January. No match
                // returns 1.
                if (input.Length >= months[i].Length && input.Substring(0, months[i].Length).ToLower() == months[i])
                {
                    // Example: "September" first matches "s" at index 8 and returns 9, and "June"
                    // matches "jun" at index 5 before "j" is ever tried, returning 6.
                    return i + 1;
                }
            }

            return 1;
        }

        /// <summary>
        /// Convert a human number to a number
        /// </summary>
        /// <param name="input">The number.</param>
        /// <returns>The number</returns>
        private static int week_num(string input)
        {
            // The comparison ignores case, so "Last" or "LAST" also selects the fifth instance.
            if (input.ToLower() == "last")
            {
                return 5;
            }

            // Everything up to and including the last digit is parsed. "2nd" gives 2 and "10th"
            // gives 10, which is then clamped to 5. "first" has no digit and keeps the default 1.
            // "week 2" fails to parse as a whole, becomes 0, and is clamped to 1. "-2" parses as
            // -2 and is also clamped to 1.
            int at = input.LastIndexOfAny(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });

            int num = 1;
            if (at > -1)
            {
                num = SimpleConfig.intor0(input.Substring(0, at + 1));
            }

            if (num < 1)
            {
                return 1;
            }

            if (num > 5)
            {
                return 5;
            }

            return num;
        }

        /// <summary>
        /// Convert a human day of the week into a number
        /// </summary>
        /// <param name="input">The day</param>
        /// <returns>The day number</returns>
        private static int week_day_num(string input)
        {
            // The index plus one is the day number, with Sunday as 1. "tu" and "th" split Tuesday
            // (3) from Thursday (4), and "su" and "sa" split Sunday (1) from Saturday (7). The
            // input must be longer than the prefix, so "tue" matches but the prefix alone does
            // not.
            string[] week_days = { "su", "m", "tu", "w", "th", "f", "sa" };

            for (int i = 0; i < week_days.Length; i++)
            {
                if (input.Length > week_days[i].Length && input.Substring(0, week_days[i].Length).ToLower() == week_days[i])
                {
                    return i + 1;
                }
            }

            return 1;
        }

        /// <summary>
        /// Convert the serial string choice into a number
        /// </summary>
        /// <param name="input">The serial string</param>
        /// <returns>The serial string number</returns>
        private static int serial_string_num(string input)
        {
            // The return value is the zero-based index, matched as a case-insensitive prefix.
            // "nmea rmc" returns 10 and "String-C" returns 5. Input that matches nothing returns
            // 1, the same number as the second entry.
            string[] strings = { "GPS Raw", "NGTS", "IRIG J-17", "String-A", "String-B", "String-C", "String-D", "String-E", "String-F", "NMEA ZDA", "NMEA RMC", "String-G", "Clock Monitor", "String-13", "String-14", "No string" };

            for (int i = 0; i < strings.Length; i++)
            {
                if (input.Length >= strings[i].Length && input.Substring(0, strings[i].Length).ToLower() == strings[i].ToLower())
                {
                    return i;
                }
            }

            return 1;
        }

        /// <summary>
        /// Convert a human true/false into a bool
        /// </summary>
        /// <param name="input">The value</param>
        /// <returns>true if the value reads as true, otherwise false</returns>
        private static bool bool_or_false(string input)
        {
            // Only the first character counts, in either case. "Yes", "true", "T" and "1" give
            // true, and "no", "0", "false" and "" give false. "10" also gives true because it
            // starts with "1".
            string[] trues = { "t", "y", "1" };

            for (int i = 0; i < trues.Length; i++)
            {
                if (input.Length >= trues[i].Length && input.Substring(0, trues[i].Length).ToLower() == trues[i])
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Convert the serial baud rate into a number
        /// </summary>
        /// <param name="input">The serial baud rate</param>
        /// <returns>The serial baud rate number</returns>
        private static int serial_baud_num(string input)
        {
            // Unlike the prefix matchers, this needs the whole value to equal an entry. "19200"
            // returns 4, and "115200" or "9600 " with a trailing space falls back to 3, the index
            // of "9600".
            string[] bauds = { "1200", "2400", "4800", "9600", "19200", "38400" };

            for (int i = 0; i < bauds.Length; i++)
            {
                if (input.Length == bauds[i].Length && input.Substring(0, bauds[i].Length).ToLower() == bauds[i].ToLower())
                {
                    return i;
                }
            }

            return 3;
        }

        /// <summary>
        /// Convert the serial parity into a number
        /// </summary>
        /// <param name="input">The serial parity</param>
        /// <returns>The serial parity number</returns>
        private static int serial_parity_num(string input)
        {
            // Exact, case-insensitive match, so "Odd" returns 1 and "Even" returns 2. Anything
            // else, including values with trailing spaces, returns 0, the same as "none".
            string[] paritys = { "none", "odd", "even" };

            for (int i = 0; i < paritys.Length; i++)
            {
                if (input.Length == paritys[i].Length && input.Substring(0, paritys[i].Length).ToLower() == paritys[i].ToLower())
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// Convert the output type into the plugin type
        /// </summary>
        /// <param name="input">The output to set</param>
        /// <returns>The plugin type number</returns>
        private static int output_plugin(string input)
        {
            // Exact, case-insensitive match against the whole value. "TTM" returns 1 and "am
            // irig-b12" returns 3. Unknown values return 0.
            string[] outputs = { "none", "ttm", "serial", "AM IRIG-B12" };

            for (int i = 0; i < outputs.Length; i++)
            {
                if (input.Length == outputs[i].Length && input.Substring(0, outputs[i].Length).ToLower() == outputs[i].ToLower())
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// Tell if irig is odd parity
        /// </summary>
        /// <param name="input">The irig parity</param>
        /// <returns>Irig parity for odd</returns>
        private static bool irig_odd_parity(string input)
        {
            // Only the first non-blank character is checked. A value that is empty or all
            // whitespace has no character at index 0 and throws IndexOutOfRangeException, which
            // simple_to_config does not catch.
            return input.ToLower().Trim()[0] == 'o';
        }

        /// <summary>
        /// Not actually true/false so much as find the option in the simple map
        /// </summary>
        /// <param name="map">The map to search</param>
        /// <param name="key">The key to search for</param>
        /// <param name="res">The result</param>
        /// <returns>true if found, otherwise false</returns>
        private static bool demap(Dictionary<string, string> map, string key, out string res)
        {
            // Returns true for a present key even when its value is empty, so callers that index
            // the first character must deal with an empty result.
            if (map.ContainsKey(key))
            {
                res = map[key];
                return true;
            }

            res = string.Empty;
            return false;
        }

        /// <summary>
        /// Not actually true/false so much as find the option in the simple map, then process the time
        /// </summary>
        /// <param name="map">The map to search</param>
        /// <param name="key">The key to search for</param>
        /// <param name="maxT">The maximum time in the string</param>
        /// <param name="res">The result</param>
        /// <returns>true if found, otherwise false</returns>
        private static bool demap_time(Dictionary<string, string> map, string key, int maxT, out uint res)
        {
            // Unlike the other demap overloads, a key that is present but holds bad text returns
            // false. Any FormatException or OverflowException from Convert.ToUInt32, including for
            // an empty or negative field, lands in the catch and gives 0.
            if (map.ContainsKey(key))
            {
                try
                {
                    uint answer = 0;

                    string[] parts = map[key].Split(':');
                    // The fraction after a dot in the last field becomes a field of its own. For
                    // "1:02:03.45" the array is resized to four slots and the tail is overwritten
                    // with "03" and "45", giving ["1","02","03","45"].
                    string[] second_decimal = parts.Last().Split('.');
                    if (second_decimal.Length > 1)
                    {
                        Array.Resize(ref parts, parts.Length + (second_decimal.Length - 1));
                        Array.Copy(second_decimal, 0, parts, parts.Length - second_decimal.Length, second_decimal.Length);
                    }

                    // The result is in hundredths of a second. The last field is hundredths, and
                    // the fields before it are seconds (x100), minutes (x6000) and hours
                    // (x360000). Without a dot, "2:30" is therefore read as 2 seconds and 30
                    // hundredths, or 230.
                    answer = Convert.ToUInt32(parts.Last());

                    // maxT limits how many fields from the right are counted. With "1:02:03.45",
                    // maxT 4 gives 45 + 300 + 12000 + 360000 = 372345, maxT 2 gives 345, and maxT
                    // 1 gives only 45.
                    if (maxT > 1 && parts.Length > 1)
                    {
                        answer += Convert.ToUInt32(parts[parts.Length - 2]) * 100;
                    }

                    if (maxT > 2 && parts.Length > 2)
                    {
                        answer += Convert.ToUInt32(parts[parts.Length - 3]) * 6000;
                    }

                    if (maxT > 3 && parts.Length > 3)
                    {
                        answer += Convert.ToUInt32(parts[parts.Length - 4]) * 360000;
                    }

                    res = answer;
                }
                catch
                {
                    res = 0;
                    return false;
                }

                return true;
            }

            res = 0;
            return false;
        }

        /// <summary>
        /// Not actually true/false so much as find the option in the simple map
        /// </summary>
        /// <param name="map">The map to search</param>
        /// <param name="key">The key to search for</param>
        /// <param name="res">The result</param>
        /// <returns>true if found, otherwise false</returns>
        private static bool demap(Dictionary<string, string> map, string key, out bool res)
        {
            // Returns true whenever the key exists, even if the text does not read as true, so the
            // caller always writes a value.
            if (map.ContainsKey(key))
            {
                res = bool_or_false(map[key]);
                return true;
            }

            res = false;
            return false;
        }

        /// <summary>
        /// Not actually int so much as find the option in the simple map
        /// </summary>
        /// <param name="map">The map to search</param>
        /// <param name="key">The key to search for</param>
        /// <param name="res">The result</param>
        /// <returns>true if found, otherwise false</returns>
        private static bool demap(Dictionary<string, string> map, string key, out int res)
        {
            // Returns true for a present key even when the text is not an integer, and the caller
            // then stores 0.
            if (map.ContainsKey(key))
            {
                res = intor0(map[key]);
                return true;
            }

            res = 0;
            return false;
        }

        /// <summary>
        /// Not actually double so much as find the option in the simple map
        /// </summary>
        /// <param name="map">The map to search</param>
        /// <param name="key">The key to search for</param>
        /// <param name="res">The result</param>
        /// <returns>true if found, otherwise false</returns>
        private static bool demap(Dictionary<string, string> map, string key, out double res)
        {
            // Here a present key whose text fails double.TryParse (which uses the current culture)
            // returns false with 0.
            if (map.ContainsKey(key) && double.TryParse(map[key], out res))
            {
                return true;
            }

            res = 0;
            return false;
        }

        /// <summary>
        /// Make the hostname legal and avoid injection issues
        /// </summary>
        /// <param name="input">The hostname to sanitise</param>
        /// <returns>A safe hostname</returns>
        private string sanitise_hostname(string input)
        {
            // Keeps only ASCII letters, digits and dots, then lowercases. "Clock #1 (Lab)" becomes
            // "clock1lab", and a name with none of these characters gives an empty string.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in input)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || (c == '.'))
                {
                    sb.Append(c);
                }
            }

            return sb.ToString().ToLower();
        }

        /// <summary>
        /// Translate a simple key value config into a full config
        /// </summary>
        /// <param name="sr">The stream reader</param>
        /// <returns>The loaded config</returns>
        public KavSet simple_to_config(StreamReader sr)
        {
            // Raw key-to-text pairs from the file. All lookups below read from here, so the order
            // of lines in the file does not matter.
            Dictionary<string, string> simple_map = new Dictionary<string, string>();
            KavSet kv = new KavSet();

            while (!sr.EndOfStream)
            {
                // The split is on every colon. The key is the first piece, and the value is the
                // rest joined back with ':' after each piece is TrimStart-ed. "start.time: 02:00"
                // therefore keeps the value "02:00". Trailing spaces stay, which matters for the
                // exact-match helpers.
                string[] data = sr.ReadLine().Split(new char[] { ':' });
                int data_length = data.Length;

                // Lines without a colon, and lines whose key starts with '#' or ';', are skipped.
                // If the text before the first colon is blank, the [0] index throws
                // IndexOutOfRangeException.
                if (data_length >= 2 && data[0].Trim()[0] != '#' && data[0].Trim()[0] != ';')
                {
                    string key = data[0].Trim();
                    string value = data[1].TrimStart();
                    if (data_length > 2)
                    {
                        for (int i = 2; i < data_length; i++)
                        {
                            value += ":" + data[i].TrimStart();
                        }
                    }

                    // Dictionary.Add throws ArgumentException on a repeated key, so a key that
                    // appears twice stops the load. Keys are compared with case.
                    simple_map.Add(key, value);
                }
            }

            // Check the firmware version for interval compatibility
            int number;
            // modernft is the one out variable shared by every boolean lookup below, just as
            // number and type serve the int and string lookups.
            bool modernft;
            bool modern_firmware;
            // Only the part before the first dot is parsed. "3.1" gives 3 and sets the flag, while
            // "2.9", a missing key or non-numeric text clears it. The flag decides how the NTP
            // intervals are stored further down.
            if (demap(simple_map, "clock.version", out string version) && int.TryParse(version.Split('.')[0], out number) && number >= 3)
            {
                modern_firmware = true;
            }
            else
            {
                modern_firmware = false;
            }

            // Local time
            if (demap(simple_map, "time.localtime.lst_offset", out number))
            {
                kv.Set("localtime.lst_offset", number);
            }

            if (demap(simple_map, "time.localtime.ldt_offset", out number))
            {
                kv.Set("localtime.ldt_offset", number);
            }

            // The presence of start.type is the trigger, and then start.time and start.month must
            // also exist or the indexer throws KeyNotFoundException. The time must contain a
            // colon, or dst_time[1] throws. For example, "02:00" and "Mar" give hour 2, minute 0
            // and month 3.
            if (simple_map.ContainsKey("time.localtime.dst.start.type"))
            {
                string[] dst_time = simple_map["time.localtime.dst.start.time"].Split(':');
                kv.Set("localtime.ldt_on.month", month_to_num(simple_map["time.localtime.dst.start.month"]));
                kv.Set("localtime.ldt_on.time.hour", intor0(dst_time[0]));
                kv.Set("localtime.ldt_on.time.minute", intor0(dst_time[1]));
                // The match is exact and case-sensitive. "absolute" stores the day number as the
                // instance with day_of_week 0. "relative" uses week_num and week_day_num, so
                // "last" and "Sunday" give instance 5 and day 1. Any other type sets only the
                // month and time.
                switch (simple_map["time.localtime.dst.start.type"])
                {
                    case "absolute":
                        kv.Set("localtime.ldt_on.day_of_week", (byte)0);
                        kv.Set("localtime.ldt_on.instance", (byte)intor0(simple_map["time.localtime.dst.start.day"]));
                        break;
                    case "relative":
                        kv.Set("localtime.ldt_on.instance", (byte)week_num(simple_map["time.localtime.dst.start.week"]));
                        kv.Set("localtime.ldt_on.day_of_week", (byte)week_day_num(simple_map["time.localtime.dst.start.dow"]));
                        break;
                }
            }

            // Mirrors the start block, writing the ldt_off keys instead, with the same required
            // keys and exceptions.
            if (simple_map.ContainsKey("time.localtime.dst.end.type"))
            {
                string[] dst_time = simple_map["time.localtime.dst.end.time"].Split(':');
                kv.Set("localtime.ldt_off.month", month_to_num(simple_map["time.localtime.dst.end.month"]));
                kv.Set("localtime.ldt_off.time.hour", intor0(dst_time[0]));
                kv.Set("localtime.ldt_off.time.minute", intor0(dst_time[1]));
                switch (simple_map["time.localtime.dst.end.type"])
                {
                    case "absolute":
                        kv.Set("localtime.ldt_off.day_of_week", (byte)0);
                        kv.Set("localtime.ldt_off.instance", (byte)intor0(simple_map["time.localtime.dst.end.day"]));
                        break;
                    case "relative":
                        kv.Set("localtime.ldt_off.instance", (byte)week_num(simple_map["time.localtime.dst.end.week"]));
                        kv.Set("localtime.ldt_off.day_of_week", (byte)week_day_num(simple_map["time.localtime.dst.end.dow"]));
                        break;
                }
            }

            if (demap(simple_map, "gps.antenna_cable_delay", out number))
            {
                kv.Set("gps.cable_delay", number);
            }

            if (demap(simple_map, "gps.antenna_mask_angle", out number))
            {
                kv.Set("gps.maskangle", number);
            }

            // The name is stored unchanged as the unit name and, after sanitise_hostname, as the
            // network host name.
            if (simple_map.ContainsKey("clock.name"))
            {
                kv.Set("system.unitname", simple_map["clock.name"]);
                kv.Set("net.hostname", this.sanitise_hostname(simple_map["clock.name"]));
            }

            if (demap(simple_map, "sync.holdover_seconds", out number))
            {
                kv.Set("clock.sync_alarm_holdoff", number);
            }

            if (demap(simple_map, "sync.relay_forced_on", out modernft))
            {
                kv.Set("clock.force_in_sync", modernft);
            }

            if (demap(simple_map, "sync.suppress_outputs_when_out_of_sync", out modernft))
            {
                kv.Set("clock.suppress_outputs_when_out_of_sync", modernft);
            }

            if (demap(simple_map, "sync.report_true_state", out modernft))
            {
                // The stored value is inverted: reporting the true state means the out-of-sync
                // indicators are not suppressed.
                kv.Set("clock.suppress_out_of_sync_indicators", !modernft);
            }

            string type;
            // The simple file numbers the three TTL outputs from 0, and the full config numbers
            // them from 1, hence i + 1 in every key.
            for (int i = 0; i < 3; i++)
            {
                if (demap(simple_map, string.Format("outputs.ttl[{0}]type", i), out type))
                {
                    string ctype = type.ToLower().Trim();
                    // The type is matched on a trimmed, lowercased prefix: dcf gives 3, irig-b00
                    // gives 1, irig-b22 gives 2 and user gives 0. Any other type leaves
                    // output.type unset.
                    if (ctype.StartsWith("dcf", StringComparison.Ordinal))
                    {
                        kv.Set(string.Format("output.type.{0}", i + 1), 3);
                    }
                    else if (ctype.StartsWith("irig-b00", StringComparison.Ordinal))
                    {
                        kv.Set(string.Format("output.type.{0}", i + 1), 1);
                    }
                    else if (ctype.StartsWith("irig-b22", StringComparison.Ordinal))
                    {
                        kv.Set(string.Format("output.type.{0}", i + 1), 2);
                    }
                    else if (ctype.StartsWith("user", StringComparison.Ordinal))
                    {
                        kv.Set(string.Format("output.type.{0}", i + 1), 0);
                    }
                }

                if (demap(simple_map, string.Format("outputs.ttl[{0}]inverted", i), out modernft))
                {
                    kv.Set(string.Format("output.invert.{0}", i + 1), modernft);
                }

                if (demap(simple_map, string.Format("outputs.ttl[{0}]pulse.count", i), out number))
                {
                    kv.Set(string.Format("output.pulse.frequency.{0}", i + 1), number);
                }

                // The frequency unit must be read before duration and offset in the same loop
                // pass, because it sets how many time fields demap_time counts. For example,
                // "hour" gives 3, so a duration of "1:30.00" becomes 0 + 3000 + 6000 = 9000. An
                // empty frequency value makes [0] throw.
                int d_hierarchy = 1;
                if (demap(simple_map, string.Format("outputs.ttl[{0}]pulse.frequency", i), out type))
                {
                    // Only the first letter is used: s, m, h and d give frequency_base 3, 2, 1 and
                    // 0. Any other letter keeps d_hierarchy at 1 and writes no base.
                    switch (type.ToLower()[0])
                    {
                        case 's':
                            d_hierarchy = 1;
                            kv.Set(string.Format("output.pulse.frequency_base.{0}", i + 1), 3);
                            break;
                        case 'm':
                            d_hierarchy = 2;
                            kv.Set(string.Format("output.pulse.frequency_base.{0}", i + 1), 2);
                            break;
                        case 'h':
                            d_hierarchy = 3;
                            kv.Set(string.Format("output.pulse.frequency_base.{0}", i + 1), 1);
                            break;
                        case 'd':
                            d_hierarchy = 4;
                            kv.Set(string.Format("output.pulse.frequency_base.{0}", i + 1), 0);
                            break;
                    }
                }

                if (demap_time(simple_map, string.Format("outputs.ttl[{0}]pulse.duration", i), d_hierarchy, out uint tductime))
                {
                    kv.Set(string.Format("output.pulse.duration.{0}", i + 1), tductime);
                }

                if (demap_time(simple_map, string.Format("outputs.ttl[{0}]pulse.offset", i), d_hierarchy, out uint tductimeo))
                {
                    kv.Set(string.Format("output.pulse.offset.{0}", i + 1), tductimeo);
                }
            }

            if (demap(simple_map, "outputs.ttm_type", out type))
            {
                kv.Set("output.plug_in_type.1", output_plugin(type));
            }

            if (demap(simple_map, "outputs.serial.string", out type))
            {
                kv.Set("serial.string.1", serial_string_num(type));
            }

            if (demap(simple_map, "outputs.serial.baud", out type))
            {
                kv.Set("serial.baud_rate.1", serial_baud_num(type));
            }

            if (demap(simple_map, "outputs.serial.parity", out type))
            {
                kv.Set("serial.parity.1", serial_parity_num(type));
            }

            if (demap(simple_map, "outputs.dcf77.utc", out modernft))
            {
                kv.Set("output.dcf77.use_utc_time.1", modernft);
            }

            if (demap(simple_map, "outputs.strings.utc", out modernft))
            {
                kv.Set("serial.string.use_utc_time.1", modernft);
            }

            if (demap(simple_map, "outputs.irig-b.utc", out modernft))
            {
                kv.Set("output.irig.use_utc_time.1", modernft);
            }

            if (demap(simple_map, "outputs.irig-b.binsecs", out modernft))
            {
                kv.Set("output.irig.binary_seconds.1", modernft);
            }

            // The first letter picks the extension: 'i' turns on IEEE 1344, 'a' turns on AFNOR,
            // and anything else writes both as false. An empty value throws on [0].
            if (demap(simple_map, "outputs.irig-b.extensions", out type))
            {
                type = type.ToLower().Trim();
                kv.Set("output.irig.ieee1344_extensions.1", type[0] == 'i');
                kv.Set("output.irig.afnor_nf_s87_500.1", type[0] == 'a');
            }

            if (demap(simple_map, "outputs.irig-b.extensions.ieee1344.parity", out type))
            {
                kv.Set("output.irig.odd_parity.1", irig_odd_parity(type));
            }

            var inp0 = " ";
            var inp1 = " ";
            // A missing input type defaults to "i". Trimmed empty text is replaced with a space at
            // 650 and 655, so the [0] reads below cannot fail.
            if (!demap(simple_map, "inputs.input[0].type", out inp0))
            {
                inp0 = "i";
            }

            if (!demap(simple_map, "inputs.input[1].type", out inp1))
            {
                inp1 = "i";
            }

            inp0 = inp0.Trim().ToLower();
            inp1 = inp1.Trim().ToLower();
            if (inp0.Length == 0)
            {
                inp0 = " ";
            }

            if (inp1.Length == 0)
            {
                inp1 = " ";
            }

            // Both keys are written on every load. Monitoring is on if either input starts with
            // 'm', while event recording looks only at input 0.
            kv.Set("input.irig.monitor", inp1[0] == 'm' || inp0[0] == 'm');
            kv.Set("input.event_recording.enable", inp0[0] == 'e');

            // If any of the four keys exists, a Yes/No message box blocks the load until the user
            // answers. IPAddress.Parse throws FormatException on bad text, and nothing here
            // catches it.
            if (simple_map.ContainsKey("net.ipv4.usedhcp") || simple_map.ContainsKey("net.ipv4.address") || simple_map.ContainsKey("net.ipv4.netmask") || simple_map.ContainsKey("net.ipv4.gateway"))
            {
                DialogResult loadnetwork = MessageBox.Show("Load basic network settings?", "Load with network?", MessageBoxButtons.YesNo);
                if (loadnetwork == DialogResult.Yes)
                {
                    if (demap(simple_map, "net.ipv4.usedhcp", out modernft))
                    {
                        kv.Set("ipv4.dhcp.enable", modernft);
                    }

                    if (demap(simple_map, "net.ipv4.address", out type))
                    {
                        kv.Set("ipv4.address", IPAddress.Parse(type));
                    }

                    if (demap(simple_map, "net.ipv4.netmask", out type))
                    {
                        kv.Set("ipv4.mask", IPAddress.Parse(type));
                    }

                    if (demap(simple_map, "net.ipv4.gateway", out type))
                    {
                        kv.Set("ipv4.router", IPAddress.Parse(type));
                    }
                }
            }

            if (demap(simple_map, "net.report_low_satellites", out number))
            {
                kv.Set("notifications.sat_count.warning", number);
            }

            if (demap(simple_map, "net.snmp.community_name", out type))
            {
                kv.Set("snmp.community.public", type);
            }

            // Each Tuple is (subscription type, address). Syslog targets (135) are added before
            // SNMP trap targets (128), so they take the lower slot numbers. There are at most 2 +
            // 5 = 7 entries.
            List<Tuple<int, IPAddress>> devices = new List<Tuple<int, IPAddress>>();
            for (int i = 0; i < 2; i++)
            {
                if (demap(simple_map, string.Format("net.syslog.destination[{0}]", i), out type))
                {
                    devices.Add(new Tuple<int, IPAddress>(135, IPAddress.Parse(type)));
                }
            }

            for (int i = 0; i < 5; i++)
            {
                if (demap(simple_map, string.Format("net.snmp.trap_destination[{0}]", i), out type))
                {
                    devices.Add(new Tuple<int, IPAddress>(128, IPAddress.Parse(type)));
                }
            }

            if (demap(simple_map, "net.syslog.localfile", out number))
            {
                kv.Set("syslog.facility", number);
            }

            // Now that we've finished parsing the file, set up the subscription tables if needed
            var count = 1;
            if (devices.Count > 0)
            {
                foreach (var s in devices)
                {
                    if (BitConverter.ToUInt32(s.Item2.GetAddressBytes(), 0) != 0)
                    {
                        kv.Set(string.Format("subscription.type.{0}", count), s.Item1);
                        kv.Set(string.Format("subscription.ipv4_address.{0}", count), s.Item2);
                        kv.Set(string.Format("subscription.security_name.{0}", count), string.Empty);
                        kv.Set(string.Format("subscription.mask.{0}", count), uint.MaxValue);
                        count++;
                    }
                }
            }

            // Pads slots up to 7 with a type-128 entry at IPAddress.Any. If all seven devices were
            // written, count is already 8 and nothing is padded.
            while (count <= 7)
            {
                kv.Set(string.Format("subscription.type.{0}", count), 128);
                kv.Set(string.Format("subscription.ipv4_address.{0}", count), IPAddress.Any);
                kv.Set(string.Format("subscription.security_name.{0}", count), string.Empty);
                kv.Set(string.Format("subscription.mask.{0}", count), uint.MaxValue);
                count++;
            }

            if (demap(simple_map, "net.ptp.enabled", out modernft))
            {
                kv.Set("ptp.enable", modernft);
            }

            if (demap(simple_map, "net.ptp.default_port", out number))
            {
                kv.Set("ptp.default.port", number);
            }

            if (demap(simple_map, "net.ptp.domain", out number))
            {
                kv.Set("ptp.default.domain", number);
            }

            if (demap(simple_map, "net.ptp.transport", out type))
            {
                // Trimmed first letter 'e' gives transport 1, and any other letter gives 2. An
                // empty value throws on [0].
                kv.Set("ptp.port.transport.1", type.ToLower().Trim()[0] == 'e' ? 1 : 2);
            }

            if (demap(simple_map, "net.ptp.twostep", out modernft))
            {
                kv.Set("ptp.default.two_step", modernft);
            }

            if (demap(simple_map, "net.ptp.delay_mechanism", out type))
            {
                // A first letter 'p' gives delay mechanism 2, and anything else gives 1.
                kv.Set("ptp.port.delay_mechanism.1", type.ToLower().Trim()[0] == 'p' ? 2 : 1);
            }

            if (demap(simple_map, "net.ptp.gm_priority_1", out number))
            {
                kv.Set("ptp.default.priority_1", number);
            }

            if (demap(simple_map, "net.ptp.gm_priority_2", out number))
            {
                kv.Set("ptp.default.priority_2", number);
            }

            if (demap(simple_map, "net.ptp.slaveonly", out modernft))
            {
                kv.Set("ptp.default.slave_only", modernft);
            }

            if (demap(simple_map, "net.ptp.require_tlv_alt_offset", out modernft))
            {
                kv.Set("ptp.tlv.localtime.require", modernft);
            }

            if (demap(simple_map, "net.ptp.require_tlv_c37238", out modernft))
            {
                kv.Set("ptp.tlv.c37_238.require", modernft);
            }

            if (demap(simple_map, "net.ptp.delay_request_interval", out number))
            {
                kv.Set("ptp.port.log_pdelay_req_interval.1", number);
            }

            if (demap(simple_map, "net.ptp.announce_interval", out number))
            {
                kv.Set("ptp.port.log_announce_interval.1", number);
            }

            if (demap(simple_map, "net.ptp.sync_interval", out number))
            {
                kv.Set("ptp.port.log_sync_interval.1", number);
            }

            if (demap(simple_map, "net.vlan.priority", out number))
            {
                kv.Set("eth.vlan.priority", (uint)number);
            }

            if (demap(simple_map, "net.vlan.vid", out number))
            {
                kv.Set("eth.vlan.id", (uint)number);
            }

            // This must follow the priority and VID lookups above, because enable set to false
            // overwrites both with 0u whatever the file said. The u suffix keeps the stored type
            // uint, as in those lines.
            if (demap(simple_map, "net.vlan.enable", out modernft) && !modernft)
            {
                kv.Set("eth.vlan.id", 0u);
                kv.Set("eth.vlan.priority", 0u);
            }

            if (demap(simple_map, "net.ntp.enabled", out modernft))
            {
                kv.Set("ntp.enable", modernft);
            }

            if (demap(simple_map, "net.ntp.suppress_null_timestamps", out modernft))
            {
                kv.Set("ntp.ignore_when_unsynced", modernft);
            }

            if (demap(simple_map, "net.ntp.broadcast_interval", out number))
            {
                // With version 3 or later the number is stored as given. For older versions it is
                // converted by RCMTranslator.interval_to_log before storing. The same rule applies
                // to the multicast interval.
                kv.Set("ntp.broadcast.log_interval", modern_firmware ? number : RCMTranslator.interval_to_log(number));
            }

            if (demap(simple_map, "net.ntp.multicast_interval", out number))
            {
                kv.Set("ntp.multicast.log_interval", modern_firmware ? number : RCMTranslator.interval_to_log(number));
            }

            if (demap(simple_map, "net.ntp.multicast_address", out type))
            {
                kv.Set("ntp.multicast.ipv4.address", IPAddress.Parse(type));
            }

            if (demap(simple_map, "net.ntp.use_md5", out modernft))
            {
                kv.Set("ntp.md5_auth", modernft);
            }

            // Simple keys 0 to 4 fill NTP key slots 1 to 5. A missing or empty key stores null,
            // and every slot has broadcast set to true.
            for (int i = 0; i < 5; i++)
            {
                if (demap(simple_map, string.Format("net.ntp.md5_key[{0}]", i), out type) && type.Length > 0)
                {
                    List<byte> bks = new List<byte>();
                    string[] c = type.Split(' ');
                    // Text of seven or more space-separated tokens, each starting with "0x", is
                    // read as hex bytes. The (byte) cast keeps the low 8 bits, so "0x1FF" becomes
                    // 0xFF. A token such as "0xZZ" makes Convert.ToUInt32 throw FormatException,
                    // which is not caught here.
                    if (c.Length >= 7)
                    {
                        foreach (string ccc in c)
                        {
                            if (ccc.Length < 2 || ccc.Substring(0, 2) != "0x")
                            {
                                bks.Clear();
                                break;
                            }

                            bks.Add((byte)Convert.ToUInt32(ccc.Substring(2), 16));
                        }
                    }

                    // If the hex form was not used, because there were too few tokens or one
                    // lacked "0x", each character becomes one byte of its UTF-16 code, truncated
                    // to 8 bits. For example, "abc" gives 0x61, 0x62, 0x63.
                    if (bks.Count == 0)
                    {
                        foreach (char c4 in type)
                        {
                            bks.Add((byte)c4);
                        }
                    }

                    kv.Set(string.Format("ntp.key.value.{0}", i + 1), bks.ToArray());
                    kv.Set(string.Format("ntp.key.broadcast.{0}", i + 1), true);
                }
                else
                {
                    kv.Set(string.Format("ntp.key.value.{0}", i + 1), null);
                    kv.Set(string.Format("ntp.key.broadcast.{0}", i + 1), true);
                }
            }

            // Clear the remaining keys
            for (int i = 5; i < 8; i++)
            {
                // Slots 6 to 8 have no simple-file counterpart, so each one is nulled to leave
                // exactly five usable keys.
                kv.Set(string.Format("ntp.key.value.{0}", i + 1), null);
                kv.Set(string.Format("ntp.key.broadcast.{0}", i + 1), true);
            }

            if (demap(simple_map, "bpa.station", out number))
            {
                kv.Set("serial.bpa.station_id.1", number);
            }

            // The BPA baud and parity write the same serial.*.1 keys as outputs.serial. Because
            // they run later, they replace those values when both are present.
            if (demap(simple_map, "bpa.serial.baud", out type))
            {
                kv.Set("serial.baud_rate.1", serial_baud_num(type));
            }

            if (demap(simple_map, "bpa.serial.parity", out type))
            {
                kv.Set("serial.parity.1", serial_parity_num(type));
            }

            if (demap(simple_map, "bpa.inhibit_automatic_dst", out modernft))
            {
                kv.Set("time.local.suppress_automatic_dst", modernft);
            }

            if (demap(simple_map, "gps.mobile_gps", out modernft))
            {
                kv.Set("gps.mobile_gps", modernft);
            }

            // T1E1Regs reads its own keys from the same dictionary. Its to_kav result is passed to
            // kv.Set with false, as the last step before the finished set is returned.
            T1E1Regs t1conv = new T1E1Regs();
            t1conv.from_simple(simple_map);
            kv.Set(t1conv.to_kav(), false);

            return kv;
        }

        /// <summary>
        /// Save the config as a simple config.
        /// </summary>
        /// <param name="fname">File name to save to</param>
        /// <param name="data">Data to save</param>
        /// <returns>Was the file saved</returns>
        public bool Save(string fname, KavSet data)
        {
            return false;
        }
    }
}
