/*
 * Runs end-to-end tests against StandInClock processes, each started by StandIn on a free loopback
 * port and killed when it is disposed. Command-line tests start bin/ValvaVia.exe under mono,
 * passing clock addresses through its arguments, a list file and the VALVAVIA_CLOCKS variable, and
 * then count lines in what it printed. Bulk-configuration tests drive BulkConfig directly: Target
 * attaches one clock, one config file and credentials, SendConfig pushes the file, and ReadBack
 * logs in on its own connection to read every setting back from the clock. MaintenanceTests also
 * uses Metadata and ReadBack.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Comms;
using KAV;
using Solrenor.Config;
using Xunit;

namespace ValvaVia.Tests
{
    /// <summary>Starts the stand-in clock on a free loopback port and stops it again.</summary>
    sealed class StandIn : IDisposable
    {
        /// <summary>
        /// Computed once per test run. It holds the project folder, from which objects_list.txt,
        /// the built program and the StandInClock executable are found.
        /// </summary>
        public static readonly string Root = FindRoot();
        readonly Process process;
        public readonly string Address;

        static string FindRoot()
        {
            // Climbs one folder per pass from the test binaries' folder until a folder holds
            // ValvaVia.csproj. If no folder up to the file-system root holds it, GetDirectoryName
            // returns null and Path.Combine throws.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "ValvaVia.csproj")))
            {
                // The trailing separator is trimmed first because GetDirectoryName of a path that
                // ends in a separator returns that same folder, and the loop would not climb.
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }

        public static int FreePort()
        {
            // Port 0 lets the operating system choose an unused port. The listener is stopped at
            // once so that the clock process can bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public StandIn(string model = "NTS200")
        {
            Address = "127.0.0.1:" + FreePort();
            process = Process.Start(new ProcessStartInfo("mono",
                "\"" + Path.Combine(Root, "stubs", "StandInClock", "bin", "StandInClock.exe") + "\" " + Address.Split(':')[1] + " " + model)
            { UseShellExecute = false, RedirectStandardOutput = true });
            // Polls the new clock with QueryClock until it answers, at most 40 times with 250 ms
            // between tries, about 10 seconds. If it never answers, the constructor still returns
            // and the test fails at its first query.
            for (int i = 0; i < 40 && new ClockDiscovery().QueryClock(511, Address).Result == null; i++)
            {
                Thread.Sleep(250);
            }
        }

        public void Dispose()
        {
            // WaitForExit after Kill makes sure the process is gone before the next test starts
            // its own clock.
            process.Kill();
            process.WaitForExit();
        }
    }

    public class CommsTests
    {
        internal static ObjectMetadata Metadata()
        {
            var metadata = new ObjectMetadata();
            // Parses the object list from the source tree into the name-to-id table that
            // BulkConfig, AdvancedConfig and SPIDecoderTests use to resolve setting keys.
            metadata.ParseInfo(File.OpenRead(Path.Combine(StandIn.Root, "src", "ValvaVia", "Properties", "objects_list.txt")));
            return metadata;
        }

        /// <summary>Runs the program's command line in the given folder and returns what it printed.</summary>
        static string Run(string dir, string discoveryTargets, string args)
        {
            // args goes to the program as one string, so each test writes its switches as it would
            // on a command line.
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(StandIn.Root, "bin", "ValvaVia.exe") + "\" " + args)
            { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir };
            // Extra discovery addresses come through the environment; the tests put a single
            // address, a duplicated pair or a host-name address here.
            psi.EnvironmentVariables["VALVAVIA_CLOCKS"] = discoveryTargets;
            using (var p = Process.Start(psi))
            {
                // All output is read before WaitForExit, so the child never blocks on a full
                // output pipe. The result is everything printed until the process exits.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        static int Count(string text, string part)
        {
            // Escape makes the dots and colon of an address match literally. Matches are counted
            // without overlap.
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        static string TempDir()
        {
            // The folder gets a GUID name, so repeated tests never share list or config files. It
            // is not removed afterwards.
            string dir = Path.Combine(Path.GetTempPath(), "vvtest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal static KavSet ReadBack(string address)
        {
            // Opens a separate connection, so the values read are what the clock stored, whatever
            // the BulkConfig or window under test holds.
            var conn = ClockDiscovery.GetClockConnection(new ClockDiscovery().QueryClock(511, address).Result);
            // Logs in as admin with the given password passed twice. Any result other than OK
            // fails the test here.
            Assert.Equal(Result.OK, conn.Login("admin", "Password", "Password", CancellationToken.None).Result);
            var set = new KavSet();
            Assert.Equal(Result.OK, conn.GetAll(set, CancellationToken.None).Result);
            // Waits for the close so the connection is shut before the caller queries or changes
            // the clock again.
            conn.Close().Wait();
            return set;
        }

        static BulkConfig.TargetInfo Target(BulkConfig bulk, string address, string password, string file)
        {
            // The clock is added before the config file is imported. An encrypted file's password
            // is asked for during the import, so NeedConfigPassword handlers must be attached
            // before Target runs.
            bulk.AddTarget(new ClockDiscovery().QueryClock(511, address).Result);
            bulk.ImportConfigFiles(new[] { file });
            // Single fails unless exactly one target exists, so each BulkConfig used here holds
            // one clock.
            var target = bulk.targets.Single();
            target.username = "admin";
            // Authentication and privacy get the same password.
            target.authPassword = target.privPassword = password;
            return target;
        }

        [Fact]
        public void TheCommandLineListsTheClocksThatAnswer()
        {
            using (var a = new StandIn())
            using (var b = new StandIn())
            {
                string dir = TempDir();
                // Clock b appears only on a line that starts with "#", so it can be found only
                // through /t.
                File.WriteAllText(Path.Combine(dir, "clocks.txt"), a.Address + " first\n# " + b.Address + " commented out\n");
                // A fresh free port with nothing listening, so this address never answers.
                string dead = "127.0.0.1:" + StandIn.FreePort();

                // Clock a is named both by the environment and by the list file, clock b and the
                // dead address by /t.
                string output = Run(dir, a.Address, "/l clocks.txt /t " + b.Address + " /t " + dead);

                // Each clock that answers is printed once, even when it is named twice, and the
                // dead address not at all.
                Assert.Equal(1, Count(output, "address: " + a.Address));
                Assert.Equal(1, Count(output, "address: " + b.Address));
                Assert.Equal(1, Count(output, "Attempting to contact clock at " + b.Address));
                Assert.Equal(0, Count(output, "address: " + dead));
                // StandInClock's serial ends in its port, which ties this line to clock a.
                Assert.Contains("serial: F300123-" + a.Address.Split(':')[1], output);
            }
        }

        [Fact]
        public void AClockFoundTwiceIsListedOnce()
        {
            using (var a = new StandIn())
            {
                // The same address twice in the environment plus once through /t must still give
                // one entry.
                string output = Run(TempDir(), a.Address + "," + a.Address, "/d /t " + a.Address);

                Assert.Equal(1, Count(output, "address: " + a.Address));

                // A clock named by host name and port is found too.
                output = Run(TempDir(), "localhost:" + a.Address.Split(':')[1], "/d");
                // A clock reached through localhost is listed under its numeric address, once.
                Assert.Equal(1, Count(output, "address: " + a.Address));
            }
        }

        [Fact]
        public void ABulkSendStoresTheNewValuesOnTheClock()
        {
            using (var a = new StandIn())
            {
                string file = Path.Combine(TempDir(), "config.txt");
                // Each line holds a setting key and its new value, separated by a comma.
                File.WriteAllText(file, "system.unitname,Renamed\nsnmp.sysContact,ops@example.org\n");
                var bulk = new BulkConfig(Metadata());
                Target(bulk, a.Address, "Password", file);

                // The task yields true when the send succeeded; ReadBack then checks that the
                // clock kept both values.
                Assert.True(bulk.SendConfig(CancellationToken.None).Result);

                KavSet clock = ReadBack(a.Address);
                Assert.Equal("Renamed", clock["system.unitname"].String);
                Assert.Equal("ops@example.org", clock["snmp.sysContact"].String);
            }
        }

        [Fact]
        public void AWrongPasswordAsksForCredentialsAndChangesNothing()
        {
            using (var a = new StandIn())
            {
                string file = Path.Combine(TempDir(), "config.txt");
                File.WriteAllText(file, "system.unitname,Renamed\n");
                var bulk = new BulkConfig(Metadata());
                // The target is kept so its taskResult can be checked after the send.
                var target = Target(bulk, a.Address, "wrong", file);
                int asked = 0;
                // The handler only counts requests and supplies nothing, so the send never logs
                // in.
                bulk.NeedCreds += (s, e) => asked++;

                bulk.SendConfig(CancellationToken.None).Wait();

                // One request is made, then the target ends CANCELLED, and the clock keeps its
                // default unit name, which equals the model name.
                Assert.Equal(1, asked);
                Assert.Equal(BulkConfig.TaskResult.CANCELLED, target.taskResult);
                Assert.Equal("NTS200", ReadBack(a.Address)["system.unitname"].String);
            }
        }

        [Fact]
        public void AWrongPasswordForAnEncryptedTextConfigIsAskedForAgain()
        {
            using (var a = new StandIn())
            {
                string file = Path.Combine(TempDir(), "config.txt");
                using (var f = File.Create(file))
                {
                    // Writes the text format with snmp.sysContact encrypted under the password
                    // "key".
                    AdvancedConfig.WriteAVP(Metadata(), new List<KeyValuePair<string, KavElement>> { new KeyValuePair<string, KavElement>("snmp.sysContact", new KavElement(null, "hidden@example.org")) },
                        new List<string> { "snmp.sysContact" }, "key", f);
                }
                var bulk = new BulkConfig(Metadata());
                // The first answer is wrong, so the import has to ask again. Each request takes
                // the next answer and clears Cancel.
                var answers = new Queue<string>(new[] { "wrong", "key" });
                bulk.NeedConfigPassword += (s, e) => { e.Password = answers.Dequeue(); e.Cancel = false; };
                Target(bulk, a.Address, "Password", file);

                // Both answers were used inside Target's import, which shows the wrong password
                // was refused and asked for again before any send.
                Assert.Empty(answers);
                Assert.True(bulk.SendConfig(CancellationToken.None).Result);
                Assert.Equal("hidden@example.org", ReadBack(a.Address)["snmp.sysContact"].String);
            }
        }

        [Fact]
        public void TheCommandLineBulkSendAsksForAHiddenPrivacyPassword()
        {
            using (var a = new StandIn())
            {
                string dir = TempDir();
                // A first bulk send sets the clock's password count to 2 before the command-line
                // run.
                File.WriteAllText(Path.Combine(dir, "two.txt"), "system.security_policy.password.count,2\n");
                var twoPasswords = new BulkConfig(Metadata());
                Target(twoPasswords, a.Address, "Password", Path.Combine(dir, "two.txt"));
                twoPasswords.SendConfig(CancellationToken.None).Wait();
                File.WriteAllText(Path.Combine(dir, "bulk.txt"), "system.unitname,Bulked\n");
                // script gives the program a terminal, as its password prompts read keys.
                var psi = new ProcessStartInfo("script", "-qec \"mono '" + Path.Combine(StandIn.Root, "bin", "ValvaVia.exe") + "' /b bulk.txt /t " + a.Address + "\" /dev/null")
                { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = dir };
                // Discovery inside the program also gets the clock's address.
                psi.EnvironmentVariables["VALVAVIA_CLOCKS"] = a.Address;
                string output;
                using (var p = Process.Start(psi))
                {
                    // Answers the prompts in order: user name, then two passwords. Each ends in a
                    // carriage return, the key that Enter sends on a terminal.
                    p.StandardInput.Write("admin\rPassword\rPassword\r");
                    p.StandardInput.Flush();
                    output = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                }

                // The privacy prompt echoes each typed key as an asterisk: the eight characters
                // typed give eight.
                Assert.Contains("Privacy Password: ********", output);
                // The bulk value reached the clock after the prompts were answered.
                Assert.Equal("Bulked", ReadBack(a.Address)["system.unitname"].String);
            }
        }

        [Fact]
        public void AnEncryptedSectionIsSkippedWithoutAKey()
        {
            using (var a = new StandIn())
            {
                // Two settings; only the second is encrypted below.
                var items = new List<KeyValuePair<string, KavElement>>
                {
                    new KeyValuePair<string, KavElement>("system.unitname", new KavElement(null, "Plain")),
                    new KeyValuePair<string, KavElement>("snmp.sysContact", new KavElement(null, "hidden@example.org")),
                };
                string file = Path.Combine(TempDir(), "config.xml");
                using (var f = File.Create(file))
                {
                    // Writes the XML format with snmp.sysContact in a section encrypted under
                    // EncryptionPassword. No NeedConfigPassword handler is attached, so the import
                    // gets no key.
                    new AdvancedConfig { encryptedSettings = new List<string> { "snmp.sysContact" }, EncryptionPassword = "key" }
                        .Write(Metadata(), null, items, f);
                }
                var bulk = new BulkConfig(Metadata());
                var target = Target(bulk, a.Address, "Password", file);

                // The import marks the encrypted part as skipped, yet the send still applies the
                // plain setting.
                Assert.True(target.configSkipped);
                bulk.SendConfig(CancellationToken.None).Wait();

                KavSet clock = ReadBack(a.Address);
                Assert.Equal("Plain", clock["system.unitname"].String);
                // The contact is only checked to differ, because this test does not fix the
                // clock's own value for it.
                Assert.NotEqual("hidden@example.org", clock["snmp.sysContact"].String);
            }
        }
    }
}
