/*
 * Starts the clock configuration tool: it parses command-line switches, loads metadata, tooltip
 * help and offline configurations from embedded resources, and then either runs a console
 * bulk-configuration pass or opens the Discovery window. In console mode it collects clock targets
 * from network discovery, a list file and /t addresses, drops duplicates using CompareTo, and
 * imports config files into a BulkConfig. It then asks for credentials where needed and sends the
 * config. Main repeats its setup-and-run body while keepGoing is true after the window closes, and
 * each pass applies the language before resources are reloaded. Offline configs load on a
 * background task, so MyOfflineConfigs is null until that task finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Solrenor.Config;
using System.Text;
using System.Threading;
using System.IO;
using KAV;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Globalization;
using System.Threading.Tasks;
using Comms;

namespace ValvaVia
{
    static class Program
    {
        /// <summary>
        /// Cleared at the start of every pass of Main's loop; if it is true when Application.Run
        /// returns, Main runs setup and the window again.
        /// </summary>
        public static bool keepGoing = false;
        /// <summary>
        /// Built at most once by loadHelp; stays null if parsing the tooltip help resource throws,
        /// and the next pass of Main tries again.
        /// </summary>
        public static HelpDictionary MyHelpDict = null;
        /// <summary>
        /// Rebuilt from the objects_list resource on every pass of Main; LoadOfflineConfig and
        /// BulkConfig look up objects in it.
        /// </summary>
        public static ObjectMetadata MyMetadata;
        /// <summary>
        /// Assigned by the continuation in loadOfflineConfigs and then sorted by path; null until
        /// that background load completes.
        /// </summary>
        internal static List<OfflineConfig> MyOfflineConfigs;
        /// <summary>
        /// Summary of one embedded offline configuration: the manifest resource name plus header
        /// values taken from its system.* entries. Any field whose key is absent stays null.
        /// </summary>
        internal class OfflineConfig
        {
            public string resource;
            public string model;
            public string productCode;
            public string version;
            public string description;
            public string path;
        }

        /// <summary>
        /// Set from a bare argument or from the argument after /l; in console mode it is opened as
        /// a text file of clock addresses.
        /// </summary>
        public static string LoadClockList = null;
        /// <summary>
        /// In the Win32 API, -1 tells AttachConsole to use the console of the parent process; Main
        /// passes the same value as a literal.
        /// </summary>
        private const int ATTACH_PARENT_PROCESS = -1;

        private class NativeMethods
        {
            /// <summary>
            /// P/Invoke into kernel32 so that Console output from this windowed executable appears
            /// in the console it was started from.
            /// </summary>
            [DllImport("kernel32.dll")]
            internal static extern bool AttachConsole(int dwProcessId);
        }

        /// <summary>
        /// Culture name taken from saved settings or from /i; SetupLanguage applies it and saves it
        /// whenever it is non-null.
        /// </summary>
        public static string language = null;
        public static bool activateBulkConfig;
        public static bool activateWebSharing;

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The saved language is only a starting value; a later /i argument replaces it during
            // parsing.
            var lang = ValvaVia.Properties.Settings.Default.Language;
            if (!string.IsNullOrEmpty(lang))
            {
                language = lang;
            }
            // Records which switch is waiting for its value. It is reset to 0 after every
            // non-switch argument, so each value switch takes exactly one argument. For example,
            // "/b a.csv b.csv" adds a.csv to paths, but b.csv arrives with state 0 and becomes
            // LoadClockList.
            int state = 0;
            string configKey = null;
            // When /c is given, neither the console pass nor the GUI branch runs, so setup
            // completes and Main exits.
            bool oldConsole = false;
            bool activateBulkConfig = false;
            // /d also turns on console mode and seeds the target list from network discovery.
            bool activateDiscovery = false;
            List<string> paths = null;
            List<string> bulkTargets = null;

            foreach (string arg in args)
            {
                // An argument starting with / or - is a group of single-letter switches applied
                // left to right, and unknown letters are ignored. In "/bt" the later letter wins,
                // so the next argument becomes a /t target.
                if (arg.StartsWith(@"/") || arg.StartsWith(@"-"))
                {
                    for (int i = 1; i < arg.Length; ++i)
                    {
                        switch (arg[i])
                        {
                            case 'l':
                                state = 1;
                                break;
                            case 'd':
                                activateBulkConfig = true;
                                activateDiscovery = true;
                                break;
                            case 't':
                                state = 3;  //target
                                break;
                            case 'b':
                                state = 2;  //bulkconfig
                                break;
                            case 'c':
                                oldConsole = true;
                                break;
                            case 'p':
                                state = 4;  //password for config
                                break;
                            case 'i':
                                state = 6;  //initial language
                                break;
                            default:
                                break;
                        }
                    }
                    continue;
                }

                // A non-switch argument is stored according to the switch still pending from the
                // previous argument.
                switch (state)
                {
                    // A bare argument with no pending switch is treated the same as one after /l.
                    case 0: // no arg waiting
                        LoadClockList = arg;
                        break;
                    case 1: // clock load; arg == name of clock node to load
                        LoadClockList = arg;
                        break;
                    // Either /b or /t on its own is enough to enter console mode.
                    case 2: // targets follows /b
                        activateBulkConfig = true;
                        if (paths == null)
                        {
                            paths = new List<string>();
                        }
                        paths.Add(arg);
                        break;
                    case 3: // targets follows /t
                        activateBulkConfig = true;
                        if (bulkTargets == null)
                        {
                            bulkTargets = new List<string>();
                        }
                        bulkTargets.Add(arg);
                        break;
                    // Handed to BulkConfig.configKey later; per the skip warning below, this is
                    // the password that encrypted configs need.
                    case 4:
                        configKey = arg;
                        break;
                    case 5:
                        oldConsole = true;
                        break;
                    case 6: // language follows /i
                        language = arg;
                        break;
                }

                // Only one value is consumed per switch, so the next bare argument falls back to
                // case 0.
                state = 0;
            }

            // SetupLanguage runs first on each pass so the thread culture is set before the
            // resource helper and the resource strings are loaded.
            do
            {
                SetupLanguage();
                keepGoing = false;
                ResHelpers.R.r = new ResHelpers.ResHelper("[find]ValvaVia.Properties.Resources");
                MyMetadata = new ObjectMetadata();
                // The metadata is an embedded string resource; it is re-encoded as UTF-8 so
                // ParseInfo can read it as a stream.
                MyMetadata.ParseInfo(new MemoryStream(Encoding.UTF8.GetBytes(ResHelpers.R.S("objects_list"))));
                loadHelp();

                // Starts a background task and returns at once; the offline list is filled in
                // later.
                loadOfflineConfigs();

                if (!oldConsole && activateBulkConfig)
                {
                    //Console
                    NativeMethods.AttachConsole(-1);
                    // Output goes to the parent console attached just above.
                    Console.WriteLine("Solrenor Clock Configurator Command Line Operations.");

                    // The same ClockDiscovery instance is used for network discovery and for
                    // direct queries of single addresses.
                    ClockDiscovery discover = new ClockDiscovery();

                    List<ClockConnectionInfo> targets;
                    if (activateDiscovery)
                    {
                        Console.WriteLine("Discovering clocks...");
                        // Result blocks the main thread until discovery completes.
                        targets = discover.FindClocks().Result;
                    }
                    else
                    {
                        targets = new List<ClockConnectionInfo>();
                    }
                    if (LoadClockList != null)
                    {
                        using (System.IO.StreamReader file = new System.IO.StreamReader(LoadClockList))
                        {
                            string line;
                            while ((line = file.ReadLine()) != null)
                            {
                                if (!line.Contains(@"#"))
                                {
                                    string[] sline = line.Split(' ');
                                    Console.WriteLine("Attempting to contact clock at {0}", sline[0]);
                                    // Each query blocks until it completes, and a null result adds
                                    // nothing.
                                    ClockConnectionInfo info = discover.QueryClock(511, sline[0]).Result;
                                    if (info != null)
                                    {
                                        // Linear scan of the targets found so far; CompareTo
                                        // returning 0 means the same clock, so a clock found by
                                        // discovery and also listed in the file is added once.
                                        bool found = false;
                                        foreach (ClockConnectionInfo target in targets)
                                        {
                                            if (target.CompareTo(info) == 0)
                                            {
                                                found = true;
                                                break;
                                            }
                                        }
                                        if (!found)
                                        {
                                            targets.Add(info);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Addresses given after /t go through the same query and duplicate check as
                    // the list file.
                    if (bulkTargets != null)
                    {
                        foreach (var bulkT in bulkTargets)
                        {
                            Console.WriteLine("Attempting to contact clock at {0}", bulkT);
                            ClockConnectionInfo info = discover.QueryClock(511, bulkT).Result;
                            if (info != null)
                            {
                                bool found = false;
                                foreach (ClockConnectionInfo target in targets)
                                {
                                    if (target.CompareTo(info) == 0)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    targets.Add(info);
                                }
                            }
                        }
                    }

                    // Without any /b config files, console mode only prints the collected targets.
                    if (paths != null)
                    {
                        var builkConfig = new BulkConfig(MyMetadata);
                        // The key is only set when /p was given; otherwise BulkConfig keeps its
                        // own value.
                        if (configKey != null)
                        {
                            builkConfig.configKey = configKey;
                        }
                        foreach (ClockConnectionInfo target in targets)
                        {
                            builkConfig.AddTarget(target);
                        }

                        // Prompts run only if the import succeeds; the handlers below are attached
                        // and SendConfig runs either way.
                        if (builkConfig.ImportConfigFiles(paths.ToArray()))
                        {
                            Console.WriteLine("\nConfig has been loaded\n");
                            var hasSkips = false;
                            foreach (var target in builkConfig.targets)
                            {
                                if (target.configSkipped)
                                {
                                    hasSkips = true;
                                }
                            }
                            // If any target's config was skipped, a blank answer or one starting
                            // with n or N (case-insensitive) returns from Main before anything is
                            // sent.
                            if (hasSkips)
                            {
                                Console.WriteLine("Warning: Encrypted config was skipped (supply a password with /p)");
                                Console.Write("continue (y/n): ");
                                var cont = Console.ReadLine();
                                if (String.IsNullOrEmpty(cont) || cont.StartsWith("n", true, null))
                                {
                                    return;
                                }
                            }

                            foreach (var target in builkConfig.targets)
                            {
                                Console.WriteLine("Target      model: {0}\n          address: {1}\n           serial: {2}\n             name: {3}\n   config skipped: {4}\n"
                                    , target.info.Model
                                    , target.info.RemoteAddress
                                    , target.info.ClockSerial
                                    , target.info.Name
                                    , target.configSkipped);

                                // Only targets with pending changes are handled here, and
                                // credentials are requested only when the clock is not marked
                                // Insecure and none were supplied yet.
                                if (target.configChanges != null)
                                {
                                    if (!target.info.Insecure && !target.credentialsSupplied)
                                    {
                                        Console.WriteLine("Need Credentials:-");
                                        Console.Write("Username <leave blank to skip>: ");
                                        target.username = Console.ReadLine();
                                        // A blank username marks the target to be skipped and
                                        // moves to the next target without printing the ready
                                        // line.
                                        if (String.IsNullOrEmpty(target.username))
                                        {
                                            target.skip = true;
                                            continue;
                                        }
                                        // With a single password, the same value is used for both
                                        // authentication and privacy.
                                        if (target.info.PassCount == 1)
                                        {
                                            Console.Write("Password: ");
                                            target.authPassword = ConsolePassword();
                                            target.privPassword = target.authPassword;
                                        }
                                        else
                                        {
                                            Console.Write("Authentication Password: ");
                                            target.authPassword = ConsolePassword();
                                            Console.Write("Privacy Password: ");
                                            target.privPassword = ConsolePassword();
                                        }
                                    }
                                    Console.WriteLine("config ready for clock at: {0}", target.info.RemoteAddress);
                                }
                            }
                        }
                        // Both handlers are attached before SendConfig so that bad-credential
                        // warnings and progress messages print while sending.
                        builkConfig.NeedCreds += (sender, eArgs) =>
                            {
                                Console.WriteLine("WARNING: unable to connect to clock {0} bad credentials.", eArgs.Info.RemoteAddress);
                            };
                        builkConfig.Progress += (sender, eArgs) =>
                            {
                                Console.WriteLine("{0}: {1}", eArgs.Target.info.RemoteAddress, eArgs.Message);
                            };
                        {
                            // The token is never cancelled here, so sending runs to completion.
                            var cancel = new CancellationTokenSource();
                            Console.WriteLine("Begin sending config...");
                            // Blocks until sending finishes, then prints Done.
                            var res = builkConfig.SendConfig(cancel.Token).Result;
                            Console.WriteLine("Done.");
                        }
                    }
                    else
                    {
                        foreach (ClockConnectionInfo target in targets)
                        {
                            Console.WriteLine("Target clock: {0}\n     address: {1}\n      serial: {2}\n        name: {3}"
                                            , target.Model
                                            , target.RemoteAddress
                                            , target.ClockSerial
                                            , target.Name);
                        }
                    }

                    // No window runs in console mode and keepGoing stays false, so the loop ends
                    // after this pass.
                    Application.Exit();
                }
                else if (!oldConsole)
                {
                    // The log file is only opened for the windowed mode.
                    ObmeLix.Logger.debug = new ObmeLix.Logger("ConfigToolII.log");
                    Application.Run(new Discovery());
                }
            }
            while (keepGoing);
            // Ends the process with exit code 0, even if background work such as the offline
            // config load is still running.
            Environment.Exit(0);
        }

        /// <summary>
        /// Does nothing while language is null, so the system culture remains. Otherwise it saves
        /// the name to user settings and sets both the UI and formatting cultures;
        /// CreateSpecificCulture turns a neutral name such as "fr" into a specific culture.
        /// </summary>
        public static void SetupLanguage()
        {
            if (language != null)
            {
                ValvaVia.Properties.Settings.Default.Language = language;
                ValvaVia.Properties.Settings.Default.Save();
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(language);
                Thread.CurrentThread.CurrentCulture = CultureInfo.CurrentUICulture;
            }
        }
        /// <summary>
        /// Reads keys without echoing them and prints an asterisk for each accepted character.
        /// Backspace removes the last character, and "\b \b" erases its asterisk on screen. Enter
        /// ends input, and keys whose character code is 31 or below are ignored. An immediate Enter
        /// returns an empty string.
        /// </summary>
        static string ConsolePassword()
        {
            string password = "";
            while (true)
            {
                var key = Console.ReadKey(true);
                if (key.Key == ConsoleKey.Backspace)
                {
                    if (password.Length > 0)
                    {
                        Console.Write("\b \b");
                        password = password.Remove(password.Length - 1);
                    }
                }
                else if (key.Key == ConsoleKey.Enter)
                {
                    Console.WriteLine();
                    break;
                }
                else if (key.KeyChar > 31)
                {
                    Console.Write("*");
                    password += key.KeyChar;
                }
            }
            return password;
        }
        /// <summary>
        /// Returns a new stream over the object_friendly_sorted resource on each call; disposing it
        /// is up to the caller.
        /// </summary>
        public static Stream ObjectFormatters()
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(ResHelpers.R.S("object_friendly_sorted")));
        }
        /// <summary>
        /// Tries CSV first. If that fails, it clears anything partly loaded into query, rewinds the
        /// stream and tries AdvancedConfig.Read, so the stream must be seekable. A caller-supplied
        /// query makes the CSV read run with partialLoad set. On success, each entry found in the
        /// metadata gets its constraints, and bit-mask constraints also update their sub-values.
        /// Returns null when both readers fail.
        /// </summary>
        public static KavSet LoadOfflineConfig(Stream str, KavSet query = null)
        {
            AdvancedConfig offline_config = new AdvancedConfig();
            bool partialLoad = false;
            if (query == null)
            {
                query = new KavSet();
            }
            else
            {
                partialLoad = true;
            }
            bool loadOk;
            if (!(loadOk = AdvancedConfig.ReadCSV(Program.MyMetadata, null, 0, query, str, partialLoad)))
            {
                query.Clear();
                str.Seek(0, SeekOrigin.Begin);
                loadOk = (offline_config.Read(Program.MyMetadata, query, str) == AdvancedConfig.ReadResult.OK);
            }
            if (loadOk)
            {
                // ToList takes a snapshot of the entries before update_sub_values is given the
                // live query.
                foreach (var kvp in query.ToList())
                {
                    ObjectInfo info;
                    if (Program.MyMetadata.TryGetValue(new ObjectName(kvp.Key).WithIndex, out info))
                    {
                        kvp.Value.Constraints = info.constraints;
                        var bitMask = info.constraints as KavBitMaskConstraints;
                        if (bitMask != null)
                        {
                            bitMask.update_sub_values(query, kvp.Key, kvp.Value);
                        }
                    }
                }
                return query;
            }
            return null;
        }
        /// <summary>
        /// A background task lists manifest resources with more than two dots whose second
        /// dot-separated part is OfflineData. For example, "App.OfflineData.unit.csv" qualifies,
        /// while "App.OfflineData.csv" (two dots) does not. It reads each resource's header, and a
        /// continuation publishes the list sorted by path.
        /// </summary>
        static void loadOfflineConfigs()
        {
            Task.Factory.StartNew(() =>
            {
                var list = ResHelpers.R.r.a.GetManifestResourceNames()
                    .Where(x => x.Count(y => y == '.') > 2 && x.Split('.')[1] == "OfflineData").ToArray();;
                List<OfflineConfig> newConfigs = new List<OfflineConfig>();
                KavSet offlineLoad = null;
                foreach (var configRes in list)
                {
                    Stream strOffline = ResHelpers.R.ManifestStream(configRes);
                    // Pre-filling the query with these five keys gives LoadOfflineConfig a caller
                    // query, so it loads with partialLoad set.
                    KavSet header = new KavSet(new [] { "system.model",
                        "system.product_code",
                        "system.version",
                        "system.description",
                        "system.path" });
                    // Non-seekable resources are passed over because the fallback reader in
                    // LoadOfflineConfig has to rewind.
                    if (strOffline.CanSeek)
                    {
                        if ((offlineLoad = LoadOfflineConfig(strOffline, header)) != null)
                        {
                            var info = new OfflineConfig
                                {
                                    resource = configRes
                                };
                            if (offlineLoad.ContainsKey("system.model"))
                            {
                                info.model = offlineLoad["system.model"].String;
                            }
                            if (offlineLoad.ContainsKey("system.product_code"))
                            {
                                info.productCode = offlineLoad["system.product_code"].String;
                            }
                            if (offlineLoad.ContainsKey("host.version"))
                            {
                                info.version = offlineLoad["system.version"].String;
                            }
                            else if (offlineLoad.ContainsKey("system.version"))
                            {
                                info.version = offlineLoad["system.version"].String;
                            }
                            if (offlineLoad.ContainsKey("system.description"))
                            {
                                info.description = offlineLoad["system.description"].String;
                            }
                            if (offlineLoad.ContainsKey("system.path"))
                            {
                                info.path = offlineLoad["system.path"].String;
                            }
                            // Configs whose path begins with one of these two fixed first segments
                            // are left out of the list.
                            if (info.path.Split('/').First() != @"GE" && info.path.Split('/').First() != @"saTech")
                            {
                                newConfigs.Add(info);
                            }
                        }
                    }
                }

                return newConfigs;
            })
            .ContinueWith(x => 
                {
                    // The result is assigned first and then sorted in place by path, using
                    // culture-sensitive string comparison.
                    MyOfflineConfigs = x.Result;
                    MyOfflineConfigs.Sort((a, b) => a.path.CompareTo(b.path));
                });
        }

        /// <summary>
        /// The null check makes this load happen only once across passes of Main; an exception
        /// while parsing is swallowed and leaves MyHelpDict null.
        /// </summary>
        static void loadHelp()
        {
            if (MyHelpDict == null)
            {
                try
                {
                    MyHelpDict = HelpDictionary.FromStream(new MemoryStream(Encoding.UTF8.GetBytes(ResHelpers.R.S("ToolTipHelp"))));
                }
                catch
                {

                }
            }
        }
    }
}
