// A stand-in for the clock device, for trying the tool out and for its tests: not the device's
// software, only a plain console program that answers the tool's protocol (src/Comms) on
// 127.0.0.1. It holds the objects of one built-in model config (OfflineData/<model>.csv, typed
// through objects_list.txt), has users with passwords (factory admin / Password), applies Sets,
// serves the "user" and "log" files, restarts and resets when told, moves its GNSS satellites,
// NTP/PTP counters, holdover alarms and fibre input quality over time, and always refuses a
// licence install.
//
//   mono StandInClock.exe <port> [model]      (model: a file name in OfflineData without .csv)
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Comms;
using Comms.PacketHandlers;
using KAV;
using KComms;

namespace StandInClock
{
    class User
    {
        public string Name;
        public int Group;
        public AuthenticationMethod Method = AuthenticationMethod.AUTH_SHA;
        public byte[] AuthKey;
        public byte[] PrivKey;
        public bool MustChange;
    }

    class Session
    {
        public User User;
        public int Slot;
        public bool LoggedIn;
        public bool Restricted;
        public User Pending;
        public byte[] Nonce;
    }

    class Clock
    {
        const string ShaOid = "1.3.6.1.6.3.10.1.1.3";
        const string MdOid = "1.3.6.1.6.3.10.1.1.2";
        const int LogBlock = 32768;
        const int LogBlocks = 4;

        readonly int port;
        readonly string dataDir;
        readonly string model;
        readonly ObjectMetadata meta = new ObjectMetadata();
        readonly Dictionary<string, string> metaLines = new Dictionary<string, string>();
        readonly byte[] engineId;
        readonly Stopwatch uptime = Stopwatch.StartNew();
        readonly object sync = new object();
        readonly List<TcpClient> clients = new List<TcpClient>();

        KavSet objects;
        Dictionary<int, User> users;
        byte[] userFile;
        byte[] log;
        int logBlock;
        int logPos;
        int boots;
        bool insecure;
        long downUntil;
        long gnssResetAt = -100000;

        public Clock(int port, string model, string dataDir)
        {
            this.port = port;
            this.model = model;
            this.dataDir = dataDir;
            byte[] objectsList = File.ReadAllBytes(Path.Combine(dataDir, "objects_list.txt"));
            meta.ParseInfo(new MemoryStream(objectsList));
            foreach (string line in Encoding.UTF8.GetString(objectsList).Split('\n'))
            {
                if (line.Trim().Length > 0 && !line.StartsWith("#"))
                {
                    metaLines[line.Split('\t')[0].Trim()] = line.TrimEnd('\r');
                }
            }
            engineId = new byte[] { 0x80, 0x00, 0x1F, 0x88, 0x04, 0x02, 0x00, (byte)(port >> 8), (byte)port };
            log = Enumerable.Repeat((byte)0xFF, LogBlock * LogBlocks).ToArray();
            log[0] = 0;
            logPos = 1;
            FactoryDefaults();
            Boot();
        }

        // ---- state ----------------------------------------------------------------------

        void FactoryDefaults()
        {
            objects = new KavSet();
            foreach (string line in File.ReadAllLines(Path.Combine(dataDir, "OfflineData", model + ".csv")))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#") || line.IndexOf(',') < 0)
                {
                    continue;
                }
                string key = line.Substring(0, line.IndexOf(',')).Trim();
                string text = line.Substring(line.IndexOf(',') + 1);
                if (text.StartsWith("\"") && text.EndsWith("\"") && text.Length > 1)
                {
                    text = text.Substring(1, text.Length - 2).Replace("\"\"", "\"");
                }
                Put(key, text);
            }
            // Each stand-in is its own clock: its MAC and serial follow its port.
            Put("system.mac_address", String.Format("02:00:00:00:{0:X2}:{1:X2}", (port >> 8) & 0xFF, port & 0xFF));
            Put("system.serial_number", (Str("system.serial_number") ?? "SI") + "-" + port);
            Put("system.engine_id.auth", BitConverter.ToString(engineId).Replace("-", ""));
            Put("snmp.engineBoots", boots.ToString());
            Put("system.licenses.install", "");
            users = new Dictionary<int, User>();
            users[1] = NewUser("admin", AuthenticationMethod.AUTH_SHA, "Password", "Password");
            userFile = new byte[0];
            insecure = Bool("system.security_policy.insecure");
        }

        /// <summary>Sets an object the metadata knows from its text form.</summary>
        void Put(string key, string text)
        {
            ObjectInfo info;
            if (!meta.TryGetValue(new ObjectName(key), out info))
            {
                return;
            }
            KavElement e = new KavElement(null, (object)null);
            try
            {
                e.set_payload(info.BaseType, text);
            }
            catch (Exception)
            {
                return;
            }
            objects.Set(key, e);
            objects.SetAccess(key, info.ReadOnly ? KavElement.AccessType.ReadOnly : KavElement.AccessType.ReadWrite, info.Id);
        }

        void PutIfHas(string key, object value)
        {
            if (objects.ContainsKey(key))
            {
                objects.Set(key, value);
            }
        }

        string Str(string key)
        {
            KavElement e;
            return objects.TryGetValue(key, out e) && e.IsSet() ? e.String : null;
        }

        bool Bool(string key)
        {
            KavElement e;
            return objects.TryGetValue(key, out e) && e.Bool;
        }

        User NewUser(string name, AuthenticationMethod method, string auth, string priv)
        {
            return new User
            {
                Name = name,
                Method = method,
                AuthKey = ClockConnectionTNC.LocalisePassword(method, auth, engineId),
                PrivKey = ClockConnectionTNC.Cut(ClockConnectionTNC.LocalisePassword(method, priv, engineId)),
            };
        }

        uint Uptime { get { return (uint)uptime.Elapsed.TotalSeconds; } }

        /// <summary>A (re)start: count the boot and log it with the wall-clock time.</summary>
        void Boot()
        {
            boots++;
            Put("snmp.engineBoots", boots.ToString());
            uptime.Restart();
            // A boot record carries the firmware version where other records carry the uptime.
            Log(Tag("snmp.engineBoots", 0x0020), 1, BitConverter.GetBytes(boots), ClockConnectionInfo.NewVersionBreakdown.version_to_uint32(Str("system.version")));
            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            Log(0x8002, 0, BitConverter.GetBytes(now).Take(6).ToArray());
            Log(Tag("system.security_policy.flag", 0x0040), 0, BitConverter.GetBytes(insecure ? 1u : 0u));
            foreach (var u in users)
            {
                Log(Tag("user.name." + u.Key, 0), 0, Encoding.UTF8.GetBytes(u.Value.Name));
            }
            Put("system.security_policy.flag", insecure ? "1" : "0");
        }

        uint Tag(string key, uint fallback)
        {
            ObjectInfo info;
            return meta.TryGetValue(new ObjectName(key), out info) ? info.Id : fallback;
        }

        /// <summary>Appends a little-endian record (oid, uptime or the given time, length | slot << 12, data) to the log ring.</summary>
        void Log(uint oid, int slot, byte[] data, uint? time = null)
        {
            if (data.Length > 256)
            {
                return;
            }
            if (logPos + 8 + data.Length > LogBlock)
            {
                byte id = log[logBlock * LogBlock];
                logBlock = (logBlock + 1) % LogBlocks;
                for (int i = 0; i < LogBlock; i++)
                {
                    log[logBlock * LogBlock + i] = 0xFF;
                }
                log[logBlock * LogBlock] = (byte)((id + 1) % (LogBlocks * 2));
                logPos = 1;
            }
            int at = logBlock * LogBlock + logPos;
            BitConverter.GetBytes((ushort)oid).CopyTo(log, at);
            BitConverter.GetBytes(time ?? Uptime).CopyTo(log, at + 2);
            BitConverter.GetBytes((ushort)(data.Length | (slot & 0xF) << 12)).CopyTo(log, at + 6);
            data.CopyTo(log, at + 8);
            logPos += 8 + data.Length;
        }

        static byte[] LogValue(KavElement e)
        {
            switch (e.BaseType)
            {
                case KavElement.Base.Boolean:
                    return new byte[] { (byte)(e.Bool ? 1 : 0) };
                case KavElement.Base.Integer:
                case KavElement.Base.Unsigned:
                    return BitConverter.GetBytes(e.Int32);
                case KavElement.Base.Integer64:
                case KavElement.Base.Unsigned64:
                    return BitConverter.GetBytes(e.Int64);
                case KavElement.Base.IPAddress:
                    return e.IPv4.GetAddressBytes();
                case KavElement.Base.Binary:
                    return e.ByteArray;
                default:
                    return Encoding.UTF8.GetBytes(e.String ?? "");
            }
        }

        /// <summary>Values that change by themselves: satellites in view, position, NTP and PTP state.</summary>
        void UpdateLive()
        {
            // Every value below is worked out only from the time since the last boot and the reset
            // mark, using fixed numbers and sine-wave drift, so each boot plays the same course
            // again. A real clock instead reports what its GNSS receiver and its NTP and PTP peers
            // actually measure.
            double t = uptime.Elapsed.TotalSeconds;
            // The receiver searches for 30 s after a reset: longer than the 20 s the tool ignores after one.
            bool searching = uptime.ElapsedMilliseconds - gnssResetAt < 30000;
            KavElement e;
            int sats = objects.TryGetValue("MaxSats", out e) ? Math.Min(e.Int32, 12) : 0;
            for (int i = 1; i <= sats; i++)
            {
                double phase = t / 120.0 + i * 0.7;
                bool up = !searching && i <= 8;
                PutIfHas("satellite.sv." + i, up ? 2 + i * 3 : 0);
                PutIfHas("satellite.position.azimuth." + i, (int)((i * 40 + t / 4) % 360));
                PutIfHas("satellite.position.elevation." + i, (int)(10 + 70 * Math.Abs(Math.Sin(phase))));
                PutIfHas("satellite.signal_to_noise." + i, up ? (int)(32 + 12 * Math.Abs(Math.Sin(phase)) + i % 3) : 0);
                PutIfHas("satellite.active." + i, up && i <= 6);
                PutIfHas("satellite.ephemeris." + i, up);
                PutIfHas("satellite.status_flags." + i, up ? (i <= 6 ? 0x1Bu : 0x1Au) : 0u);
            }
            PutIfHas("gps.survey_progress", Math.Min(100, (int)t));
            // gps.status (Sat_PUtil_SSt_e): searching after a reset, fixes while surveying, then position hold.
            PutIfHas("gps.status", searching ? 2 : t < 100 ? 1 : 0);
            PutIfHas("alarms.active.satellites_low", searching);
            PutIfHas("gps.position.latitude", 185400000 + (int)(200 * Math.Sin(t / 30)));
            PutIfHas("gps.position.longitude", -450000 + (int)(200 * Math.Cos(t / 30)));
            PutIfHas("gps.position.height", 4500 + (int)(50 * Math.Sin(t / 45)));
            PutIfHas("ntp.peer.state", ((int)t / 20) % 4);
            PutIfHas("ntp.peer.requests_sent", (uint)(t / 16));
            PutIfHas("ntp.peer.responses_received", (uint)(t / 16));
            PutIfHas("ptp.port.state.1", t < 15 ? 5u : 9u);
            PutIfHas("input.irig.ieee1344.quality.fibre", ((int)t / 15) % 3);
            PutIfHas("ptp.current.offset_from_master", BitConverter.GetBytes((long)(40 * Math.Sin(t / 5) * 65536)).Reverse().ToArray());
            PutIfHas("ptp.current.mean_path_delay", BitConverter.GetBytes((long)((1200 + 30 * Math.Sin(t / 7)) * 65536)).Reverse().ToArray());
            PutIfHas("ptp.port.mean_path_delay.1", BitConverter.GetBytes((long)((1200 + 30 * Math.Sin(t / 7)) * 65536)).Reverse().ToArray());
            PutIfHas("alarms.active.holdover", ((int)t / 10) % 2 == 1);
            PutIfHas("alarms.active.non_holdover", ((int)t / 10) % 4 == 3);
            PutIfHas("file.size.log", (uint)log.Length);
            PutIfHas("file.size.user", (uint)userFile.Length);
        }

        // ---- network --------------------------------------------------------------------

        public void Run()
        {
            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            TcpListener tcp = new TcpListener(IPAddress.Loopback, port);
            tcp.Start();
            new Thread(() =>
            {
                while (true)
                {
                    IPEndPoint from = null;
                    byte[] rx = udp.Receive(ref from);
                    if (uptime.ElapsedMilliseconds < downUntil)
                    {
                        continue;
                    }
                    try
                    {
                        Packet req = Packet.Parse(rx);
                        if (req.Type == (ushort)MessageType.INFO && ((req.R.read_uint32() >> 2) & 1) != 0)
                        {
                            byte[] tx;
                            lock (sync)
                            {
                                tx = Info(req).ToArray();
                            }
                            udp.Send(tx, tx.Length, from);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
            Console.WriteLine("Stand-in clock ({0}) on 127.0.0.1:{1}", model, port);
            while (true)
            {
                TcpClient c = tcp.AcceptTcpClient();
                new Thread(() => Serve(c)) { IsBackground = true }.Start();
            }
        }

        void Serve(TcpClient c)
        {
            Session s = new Session();
            lock (sync)
            {
                if (uptime.ElapsedMilliseconds < downUntil)
                {
                    c.Close();
                    return;
                }
                clients.Add(c);
            }
            try
            {
                Stream stream = c.GetStream();
                Packet req;
                while ((req = Packet.Receive(stream)) != null)
                {
                    Packet rep;
                    bool restart;
                    lock (sync)
                    {
                        rep = Handle(req, s, out restart);
                    }
                    rep.Send(stream);
                    if (req.Type == (ushort)MessageType.BYE)
                    {
                        break;
                    }
                    if (restart)
                    {
                        Restart();
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (sync)
            {
                clients.Remove(c);
            }
            c.Close();
        }

        /// <summary>Drops every session, applies what waits for a restart and is away for 2 s.</summary>
        void Restart()
        {
            lock (sync)
            {
                foreach (TcpClient c in clients.ToList())
                {
                    c.Close();
                }
                insecure = Bool("system.security_policy.insecure");
                Boot();
                downUntil = 2000;
            }
            Console.WriteLine("restarted (boot {0})", boots);
        }

        Packet Info(Packet req)
        {
            Packet rep = req.Reply(Result.OK);
            KavElement e;
            int passes = objects.TryGetValue("system.security_policy.password.count", out e) && e.IsSet() ? e.Int32 : 1;
            rep.W.write_byte(2);
            rep.W.write_byte((byte)passes);
            rep.W.write_byte((byte)((insecure ? InfoFlags.Insecure : 0) | (Bool("config.supervisor_mode") ? InfoFlags.Supervisor : 0)));
            rep.write_str(Str("system.mac_address"));
            rep.write_str(Str("system.model"));
            rep.write_str(Str("system.product_code"));
            rep.write_str(Str("system.serial_number"));
            rep.write_str(Str("system.unitname"));
            rep.write_str(Str("system.version"));
            return rep;
        }

        Packet Handle(Packet req, Session s, out bool restart)
        {
            restart = false;
            switch ((MessageType)req.Type)
            {
                case MessageType.INFO:
                    return Info(req);
                case MessageType.METADATA:
                    {
                        Packet rep = req.Reply(Result.OK);
                        HashSet<string> names = new HashSet<string>(objects.Keys.Select(k => new ObjectName(k).NameOnly));
                        rep.write_lbin(Encoding.UTF8.GetBytes(String.Join("\n", metaLines.Where(x => names.Contains(x.Key)).Select(x => x.Value))));
                        return rep;
                    }
                case MessageType.LOGIN:
                    return Login(req, s);
                case MessageType.PROOF:
                    return Proof(req, s);
                case MessageType.GET:
                    {
                        int n = req.R.read_uint16();
                        if (n > 0 && (!s.LoggedIn || s.Restricted))
                        {
                            return req.Reply(Result.AUTH_FAILURE);
                        }
                        UpdateLive();
                        KavSet all = Visible(s);
                        List<string> names = new List<string>();
                        for (int i = 0; i < n; i++)
                        {
                            names.Add(req.read_str());
                        }
                        return Elements(req, all, names.Where(all.ContainsKey));
                    }
                case MessageType.GETALL:
                    {
                        if (!s.LoggedIn || s.Restricted)
                        {
                            return req.Reply(Result.AUTH_FAILURE);
                        }
                        UpdateLive();
                        KavSet all = Visible(s);
                        return Elements(req, all, all.Keys);
                    }
                case MessageType.SET:
                    return Set(req, s, out restart);
                case MessageType.READFILE:
                    {
                        string name = req.read_str();
                        uint offset = req.R.read_uint32();
                        int max = req.R.read_uint16();
                        if (!s.LoggedIn || s.Restricted)
                        {
                            return req.Reply(Result.AUTH_FAILURE);
                        }
                        byte[] file = name == "user" ? userFile : name == "log" ? log : null;
                        if (file == null)
                        {
                            return req.Reply(Result.BAD_OBJECT);
                        }
                        Packet rep = req.Reply(Result.OK);
                        rep.W.write_uint32((uint)file.Length);
                        rep.write_bin(file.Skip((int)offset).Take(max).ToArray());
                        return rep;
                    }
                case MessageType.WRITEFILE:
                    {
                        string name = req.read_str();
                        uint offset = req.R.read_uint32();
                        uint total = req.R.read_uint32();
                        byte[] chunk = req.read_bin();
                        if (!s.LoggedIn || s.Restricted)
                        {
                            return req.Reply(Result.AUTH_FAILURE);
                        }
                        if (name != "user")
                        {
                            return req.Reply(name == "log" ? Result.NO_ACCESS : Result.BAD_OBJECT);
                        }
                        if (total > 32768)
                        {
                            return req.Reply(Result.TOO_BIG);
                        }
                        userFile = (offset == 0 ? new byte[0] : userFile.Take((int)offset).ToArray()).Concat(chunk).ToArray();
                        Log(Tag("system.login_banner", 0), s.Slot, Encoding.UTF8.GetBytes("user file"));
                        return req.Reply(Result.OK);
                    }
                case MessageType.BYE:
                    return req.Reply(Result.OK);
            }
            return req.Reply(Result.UNIMPLEMENTED);
        }

        Packet Login(Packet req, Session s)
        {
            string name = req.read_str();
            s.LoggedIn = false;
            Packet rep;
            if (insecure)
            {
                // Anyone may in; the session acts as an administrator named "insecure".
                s.Pending = new User { Name = "insecure", Method = AuthenticationMethod.AUTH_NONE, AuthKey = new byte[0], PrivKey = new byte[0] };
                s.Slot = 1;
                rep = req.Reply(Result.OK);
                rep.W.write_byte((byte)AuthenticationMethod.AUTH_NONE);
                rep.write_bin(engineId);
                rep.write_bin(new byte[0]);
                return rep;
            }
            var match = users.FirstOrDefault(x => x.Value.Name == name);
            if (match.Value == null)
            {
                return req.Reply(Result.AUTH_FAILURE);
            }
            s.Pending = match.Value;
            s.Slot = match.Key;
            s.Nonce = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(s.Nonce);
            }
            rep = req.Reply(Result.OK);
            rep.W.write_byte((byte)s.Pending.Method);
            rep.write_bin(engineId);
            rep.write_bin(s.Nonce);
            return rep;
        }

        Packet Proof(Packet req, Session s)
        {
            byte[] authProof = req.read_bin();
            byte[] privProof = req.read_bin();
            User u = s.Pending;
            if (u == null)
            {
                return req.Reply(Result.AUTH_FAILURE);
            }
            if (!insecure && u.Method != AuthenticationMethod.AUTH_NONE
                && (!authProof.SequenceEqual(ClockConnectionTNC.Proof(u.Method, u.AuthKey, s.Nonce)) || !privProof.SequenceEqual(ClockConnectionTNC.Proof(u.Method, u.PrivKey, s.Nonce))))
            {
                Console.WriteLine("login refused: {0}", u.Name);
                return req.Reply(Result.AUTH_FAILURE);
            }
            s.User = u;
            s.LoggedIn = true;
            s.Restricted = u.MustChange && !insecure;
            Console.WriteLine("login: {0}{1}", u.Name, s.Restricted ? " (must change password)" : "");
            return req.Reply(s.Restricted ? Result.PASSWORD_CHANGE : Result.OK);
        }

        /// <summary>RFC 3414 KeyChange, the device side: newKey = H(oldKey|r) XOR delta.</summary>
        static byte[] KeyChange(AuthenticationMethod m, byte[] oldKey, byte[] blob)
        {
            int n = blob.Length / 2;
            byte[] digest;
            using (HashAlgorithm h = ClockConnectionTNC.Hash(m))
            {
                digest = h.ComputeHash(oldKey.Concat(blob.Take(n)).ToArray());
            }
            byte[] key = new byte[n];
            for (int i = 0; i < n; i++)
            {
                key[i] = (byte)(digest[i] ^ blob[n + i]);
            }
            return key;
        }

        /// <summary>Everything the session may see: the objects, the users and its own login facts.</summary>
        KavSet Visible(Session s)
        {
            KavSet all = new KavSet();
            all.Set(objects, false);
            foreach (var u in users)
            {
                Session(all, "user.name." + u.Key, u.Value.Name, KavElement.AccessType.ReadWrite);
                Session(all, "user.auth_protocol." + u.Key, null, KavElement.AccessType.ReadWrite);
                all["user.auth_protocol." + u.Key].set_payload(KavElement.Base.OID, u.Value.Method == AuthenticationMethod.AUTH_MD5 ? MdOid : ShaOid);
                Session(all, "user.priv_protocol." + u.Key, null, KavElement.AccessType.ReadWrite);
                all["user.priv_protocol." + u.Key].set_payload(KavElement.Base.OID, "1.3.6.1.6.3.10.1.2.4");
                Session(all, "user.must_change_password." + u.Key, u.Value.MustChange, KavElement.AccessType.ReadWrite);
                Session(all, "user.admin.auth_key_change." + u.Key, new byte[0], KavElement.AccessType.ReadWrite);
                Session(all, "user.admin.priv_key_change." + u.Key, new byte[0], KavElement.AccessType.ReadWrite);
            }
            if (s.User != null)
            {
                Session(all, "user.own.name", s.User.Name, KavElement.AccessType.ReadOnly);
                Session(all, "user.own.group", s.User.Group, KavElement.AccessType.ReadOnly);
                Session(all, "user.own.session_timeout", 600, KavElement.AccessType.ReadOnly);
                Session(all, "user.own.supervisor", false, KavElement.AccessType.ReadOnly);
                Session(all, "user.own.auth_method", (int)s.User.Method, KavElement.AccessType.ReadOnly);
                Session(all, "user.own.auth_secret", s.User.AuthKey, KavElement.AccessType.ReadOnly);
                Session(all, "user.own.priv_secret", s.User.PrivKey, KavElement.AccessType.ReadOnly);
            }
            return all;
        }

        void Session(KavSet all, string key, object value, KavElement.AccessType access)
        {
            all.Set(key, value);
            all.SetAccess(key, access, Tag(key, 0));
        }

        static Packet Elements(Packet req, KavSet all, IEnumerable<string> names)
        {
            List<string> list = names.Where(n => all[n].Access != KavElement.AccessType.None).ToList();
            Packet rep = req.Reply(Result.OK);
            rep.W.write_uint16((ushort)list.Count);
            foreach (string n in list)
            {
                KavCodec.write_element(rep, n, all[n]);
            }
            return rep;
        }

        /// <summary>Checks the whole batch first, then applies it in order and logs each change.</summary>
        Packet Set(Packet req, Session s, out bool restart)
        {
            restart = false;
            int n = req.R.read_uint16();
            List<KeyValuePair<string, KavElement>> values = new List<KeyValuePair<string, KavElement>>();
            for (int i = 0; i < n; i++)
            {
                string name = req.read_str();
                values.Add(new KeyValuePair<string, KavElement>(name, KavCodec.read_value(req)));
            }
            if (!s.LoggedIn)
            {
                return req.Reply(Result.AUTH_FAILURE);
            }
            KavSet all = Visible(s);
            for (int i = 0; i < values.Count; i++)
            {
                // A field of a bit-mask object is checked as its parent.
                string key = Field(values[i].Key) != null ? Field(values[i].Key).Item1 : values[i].Key;
                bool own = key == "user.own.auth_key_change" || key == "user.own.priv_key_change";
                Result bad = Result.OK;
                if (s.Restricted && !own)
                {
                    bad = Result.NO_ACCESS;
                }
                else if (!own && !all.ContainsKey(key) && !key.StartsWith("user."))
                {
                    bad = Result.BAD_OBJECT;
                }
                else if (!own && all.ContainsKey(key) && all[key].Access != KavElement.AccessType.ReadWrite)
                {
                    bad = Result.NO_ACCESS;
                }
                if (bad != Result.OK)
                {
                    Packet rep = req.Reply(bad);
                    rep.W.write_uint16((ushort)i);
                    Console.WriteLine("set refused: {0} ({1})", key, bad);
                    return rep;
                }
            }
            // Key changes last, so a user created in the same batch gets its key.
            foreach (var v in values.OrderBy(v => v.Key.Contains("key_change")))
            {
                Apply(s, v.Key, v.Value, ref restart);
            }
            return req.Reply(Result.OK);
        }

        /// <summary>
        /// A field of a bit-mask object (name.bit_x.N or name.msk_x.N): its parent's key, lowest
        /// bit and width from the object's "bits:" constraint; null for any other key.
        /// </summary>
        Tuple<string, int, int> Field(string key)
        {
            Match m = Regex.Match(key, @"^(.+)\.((?:bit|msk)_[^.]+)(\.\d+)?$");
            string line;
            if (!m.Success || !metaLines.TryGetValue(m.Groups[1].Value, out line))
            {
                return null;
            }
            Match f = Regex.Match(line, @"[:,]" + m.Groups[2].Value + @"=(\d+)(?:-(\d+))?");
            if (!f.Success)
            {
                return null;
            }
            int low = int.Parse(f.Groups[1].Value);
            int high = f.Groups[2].Success ? int.Parse(f.Groups[2].Value) : low;
            return Tuple.Create(m.Groups[1].Value + m.Groups[3].Value, low, high - low + 1);
        }

        void Apply(Session s, string key, KavElement value, ref bool restart)
        {
            Tuple<string, int, int> field = Field(key);
            if (field != null)
            {
                // Sets the field's bits in the parent object.
                uint mask = (uint)(((1UL << field.Item3) - 1) << field.Item2);
                uint bits = value.BaseType == KavElement.Base.Boolean ? (value.Bool ? 1u : 0u) : value.UInt32;
                key = field.Item1;
                value = new KavElement(null, (objects[key].UInt32 & ~mask) | ((bits << field.Item2) & mask));
            }
            ObjectName on = new ObjectName(key);
            int idx = on.ArrayIndex;
            Console.WriteLine("set {0} = {1}", key, value.BaseType == KavElement.Base.Binary ? "(binary)" : value.String);
            switch (on.NameOnly)
            {
                case "user.own.auth_key_change":
                    s.User.AuthKey = KeyChange(s.User.Method, s.User.AuthKey, value.ByteArray);
                    s.User.MustChange = false;
                    s.Restricted = false;
                    return;
                case "user.own.priv_key_change":
                    s.User.PrivKey = KeyChange(s.User.Method, s.User.PrivKey, value.ByteArray);
                    return;
                case "user.name":
                    if (!users.ContainsKey(idx))
                    {
                        users[idx] = new User { AuthKey = new byte[0], PrivKey = new byte[0] };
                    }
                    users[idx].Name = value.String;
                    break;
                case "user.auth_protocol":
                    if (users.ContainsKey(idx))
                    {
                        users[idx].Method = ObjectMetadata.OIDToAuthMethod(value.OID);
                    }
                    break;
                case "user.must_change_password":
                    if (users.ContainsKey(idx))
                    {
                        users[idx].MustChange = value.Bool;
                    }
                    break;
                case "user.group":
                    if (users.ContainsKey(idx))
                    {
                        users[idx].Group = value.Int32;
                    }
                    objects.Set(key, value);
                    break;
                case "user.admin.auth_key_change":
                    // Keyed from the requester's own key, with the hash of the user changed.
                    if (users.ContainsKey(idx))
                    {
                        users[idx].AuthKey = KeyChange(users[idx].Method, s.User.AuthKey, value.ByteArray);
                        // With one password the privacy key is cut from the same key.
                        if (!objects.TryGetValue("system.security_policy.password.count", out KavElement count) || count.Int32 < 2)
                        {
                            users[idx].PrivKey = ClockConnectionTNC.Cut(users[idx].AuthKey);
                        }
                    }
                    return;
                case "user.admin.priv_key_change":
                    if (users.ContainsKey(idx))
                    {
                        users[idx].PrivKey = KeyChange(users[idx].Method, s.User.PrivKey, value.ByteArray);
                    }
                    return;
                case "system.licenses.install":
                    // Never installs a licence.
                    objects.Set(key, "failure");
                    return;
                case "system.restart":
                    if (value.Int32 == 0x99)
                    {
                        FactoryDefaults();
                        restart = true;
                    }
                    else if (value.Int32 == 85)
                    {
                        gnssResetAt = uptime.ElapsedMilliseconds;
                    }
                    else if (value.Int32 == 255)
                    {
                        restart = true;
                    }
                    Log(Tag(key, 0), s.Slot, BitConverter.GetBytes(value.Int32));
                    return;
                case "ipv4.address":
                    // The new address is in use at once (the stand-in keeps listening on 127.0.0.1).
                    objects.Set(key, value);
                    PutIfHas("ipv4.current.address", value.IPv4);
                    break;
                default:
                    objects.Set(key, value);
                    break;
            }
            uint tag = Tag(key, 0);
            if (tag != 0)
            {
                Log(tag, s.Slot, LogValue(value));
            }
        }
    }

    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: StandInClock.exe <port> [model]");
                return;
            }
            string dataDir = AppDomain.CurrentDomain.BaseDirectory;
            string model = args.Length > 1 ? args[1]
                : Path.GetFileNameWithoutExtension(Directory.GetFiles(Path.Combine(dataDir, "OfflineData"), "*.csv").OrderBy(x => x).First());
            new Clock(int.Parse(args[0]), model, dataDir).Run();
        }
    }
}
