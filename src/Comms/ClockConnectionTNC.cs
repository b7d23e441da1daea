/*
 * Carries out each clock operation as one or more numbered request/reply exchanges over a single
 * TCP connection. Request opens that connection on demand, and Drop discards it after any failure.
 * Login stores the auth method, engine id and localised keys that ChangePassword later needs, so
 * ChangePassword must follow a Login on the same object. File transfers are split into 16 KiB
 * chunks, one request each. The static helpers derive keys, proofs, key-change values and proxy
 * hashes, and parse the user file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Comms.PacketHandlers;
using KAV;
using KComms;

namespace Comms
{
    /// <summary>
    /// The session protocol over TCP (same port as discovery): one request at a time, each
    /// answered within 5 s. Login is a challenge: the clock sends its engine id and a nonce, the
    /// tool answers with HMACs of the nonce under the localised auth and privacy keys. Privacy
    /// keys are 16 bytes throughout.
    /// </summary>
    class ClockConnectionTNC : ClockConnection
    {
        /// <summary>
        /// Largest chunk asked for or sent in one READFILE or WRITEFILE request: 16384 bytes.
        /// </summary>
        const int ChunkSize = 16384;

        /// <summary>
        /// Held for the whole exchange in Request, so requests from several threads go out one at a
        /// time and each reply can be matched to the seq of its own request.
        /// </summary>
        readonly object sync = new object();
        TcpClient client;
        Stream stream;
        /// <summary>
        /// Grows by one for each request; a reply with a different seq counts as a failed exchange.
        /// </summary>
        uint seq;

        /// <summary>
        /// Set by Login from the clock's challenge and read by ChangePassword; authKey and privKey
        /// then change only when the clock accepts a password change.
        /// </summary>
        AuthenticationMethod authMethod;
        byte[] engineId;
        byte[] authKey;
        byte[] privKey;

        public ClockConnectionTNC(ClockConnectionInfo info) : base(info)
        {
        }

        /// <summary>
        /// Sends one request and waits for its reply. A refused connection, a drop or no answer
        /// gives TIMEOUT (the transport is then reopened by the next request); a cancelled token
        /// gives CANCELLED.
        /// </summary>
        Task<Tuple<Result, Packet>> Request(MessageType type, Action<Packet> fill, CancellationToken ct)
        {
            // The blocking socket work runs on a pool thread, which keeps the awaiting caller's
            // thread free.
            return Task.Run(() =>
            {
                lock (sync)
                {
                    // A request cancelled while it waited for the lock returns without touching
                    // the connection.
                    if (ct.IsCancellationRequested)
                    {
                        return Tuple.Create(Result.CANCELLED, (Packet)null);
                    }
                    try
                    {
                        // No client means first use, or a Drop after a failure. A new connection
                        // gets up to 3 s to connect, then up to 5 s for each read.
                        if (client == null)
                        {
                            IPEndPoint ep = Helpers.StringToEP(connectionInfo.RemoteAddress, ClockDiscovery.DefaultPort);
                            client = new TcpClient(ep.AddressFamily);
                            if (!client.ConnectAsync(ep.Address, ep.Port).Wait(3000))
                            {
                                throw new TimeoutException();
                            }
                            stream = client.GetStream();
                            stream.ReadTimeout = 5000;
                        }
                        Packet req = new Packet((ushort)type, ++seq);
                        if (fill != null)
                        {
                            fill(req);
                        }
                        // Cancelling the token while the request waits closes the client, which
                        // ends the blocked read with an exception; the catch turns that into
                        // CANCELLED.
                        using (ct.Register(Drop))
                        {
                            req.Send(stream);
                            Packet rep = Packet.Receive(stream);
                            if (rep == null || rep.Seq != seq)
                            {
                                throw new IOException();
                            }
                            // The first field of every reply is the result code; the rest of the
                            // packet is left for the caller to read.
                            return Tuple.Create((Result)rep.R.read_uint16(), rep);
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure, including a wrong seq, discards the connection, so a
                        // half-read reply cannot be taken for the next request's.
                        Drop();
                        return Tuple.Create(ct.IsCancellationRequested ? Result.CANCELLED : Result.TIMEOUT, (Packet)null);
                    }
                }
            });
        }

        /// <summary>
        /// Clears client before closing it, so the next Request reconnects; the token registration
        /// in Request also calls this.
        /// </summary>
        void Drop()
        {
            TcpClient c = client;
            client = null;
            if (c != null)
            {
                c.Close();
            }
        }

        public override async Task<Result> RefreshMetadata(CancellationToken ct = default(CancellationToken))
        {
            // The INFO reply refreshes only the login facts (PassCount, Insecure, SupervisorMode)
            // in connectionInfo; then METADATA fills MetadataText. The second request is not sent
            // if the first fails.
            var r = await Request(MessageType.INFO, p => p.W.write_uint32(511), ct).ConfigureAwait(false);
            if (r.Item1 != Result.OK)
            {
                return r.Item1;
            }
            connectionInfo.update_login_info(ClockDiscovery.ReadInfo(r.Item2, connectionInfo.RemoteAddress));
            r = await Request(MessageType.METADATA, null, ct).ConfigureAwait(false);
            if (r.Item1 == Result.OK)
            {
                MetadataText = r.Item2.read_lbin();
            }
            return r.Item1;
        }

        public override async Task<Result> Login(string username, string authPassword, string privPassword, CancellationToken ct)
        {
            var r = await Request(MessageType.LOGIN, p => p.write_str(username), ct).ConfigureAwait(false);
            if (r.Item1 != Result.OK)
            {
                return r.Item1;
            }
            // The LOGIN reply is read in order: method byte, engine id, nonce. With no privacy
            // password, the auth password serves for both keys.
            authMethod = (AuthenticationMethod)r.Item2.R.read_byte();
            engineId = r.Item2.read_bin();
            byte[] nonce = r.Item2.read_bin();
            authKey = LocalisePassword(authMethod, authPassword, engineId);
            // An MD5 key is 16 bytes already; a 20-byte SHA1 key is cut to its first 16 bytes for
            // privacy.
            privKey = Cut(LocalisePassword(authMethod, privPassword ?? authPassword, engineId));
            // PROOF carries HMACs of the nonce under each key, so neither password nor key goes
            // over the connection.
            r = await Request(MessageType.PROOF, p =>
            {
                p.write_bin(Proof(authMethod, authKey, nonce));
                p.write_bin(Proof(authMethod, privKey, nonce));
            }, ct).ConfigureAwait(false);
            return r.Item1;
        }

        /// <summary>Sets the logged-in user's own keys; used after Login returned PASSWORD_CHANGE.</summary>
        public async Task<Result> ChangePassword(string authPassword, string privPassword, CancellationToken ct)
        {
            // Derived with the method and engine id of the last Login. The old keys are kept until
            // the clock accepts the change, so a refused change leaves the session keys as they
            // were.
            byte[] newAuth = LocalisePassword(authMethod, authPassword, engineId);
            byte[] newPriv = Cut(LocalisePassword(authMethod, privPassword ?? authPassword, engineId));
            KavSet set = new KavSet();
            set.Set("user.own.auth_key_change", GeneratePasswordChange(false, authMethod, authKey, newAuth));
            set.Set("user.own.priv_key_change", GeneratePasswordChange(true, authMethod, privKey, newPriv));
            Result res = await Set(set.ToList(), ct).ConfigureAwait(false);
            if (res == Result.OK)
            {
                authKey = newAuth;
                privKey = newPriv;
            }
            return res;
        }

        public override async Task<Result> Get(KavSet set, CancellationToken ct)
        {
            // A null set sends a GET with zero names, which only tests that the clock answers.
            List<string> names = set == null ? new List<string>() : set.Keys.ToList();
            var r = await Request(MessageType.GET, p =>
            {
                p.W.write_uint16((ushort)names.Count);
                foreach (string n in names)
                {
                    p.write_str(n);
                }
            }, ct).ConfigureAwait(false);
            if (r.Item1 == Result.OK && set != null)
            {
                ReadElements(r.Item2, set);
            }
            return r.Item1;
        }

        public override async Task<Result> GetAll(KavSet set, CancellationToken ct)
        {
            var r = await Request(MessageType.GETALL, null, ct).ConfigureAwait(false);
            if (r.Item1 == Result.OK)
            {
                ReadElements(r.Item2, set);
            }
            return r.Item1;
        }

        /// <summary>
        /// A reply holds a 16-bit count followed by that many encoded elements, and each one is
        /// added to set.
        /// </summary>
        static void ReadElements(Packet p, KavSet set)
        {
            int n = p.R.read_uint16();
            for (int i = 0; i < n; i++)
            {
                KavCodec.read_element(p, set);
            }
        }

        public override async Task<Result> Set(List<KeyValuePair<string, KavElement>> values, CancellationToken ct)
        {
            var r = await Request(MessageType.SET, p =>
            {
                p.W.write_uint16((ushort)values.Count);
                foreach (var v in values)
                {
                    p.write_str(v.Key);
                    KavCodec.write_value(p, v.Value);
                }
            }, ct).ConfigureAwait(false);
            return r.Item1;
        }

        public override async Task<Tuple<Result, byte[]>> GetFile(string name, Action<int> progress, CancellationToken ct)
        {
            MemoryStream data = new MemoryStream();
            // Starts at 1 only so the loop runs; each reply gives the real total and the next
            // chunk from the offset already held. For a 40000-byte file, three requests get 16384,
            // 16384 and 7232 bytes and report 40, 81 and 100 percent.
            uint total = 1;
            while (data.Length < total)
            {
                var r = await Request(MessageType.READFILE, p =>
                {
                    p.write_str(name);
                    p.W.write_uint32((uint)data.Length);
                    p.W.write_uint16(ChunkSize);
                }, ct).ConfigureAwait(false);
                if (r.Item1 != Result.OK)
                {
                    return Tuple.Create(r.Item1, (byte[])null);
                }
                total = r.Item2.R.read_uint32();
                byte[] chunk = r.Item2.read_bin();
                // An empty chunk ends the loop even if fewer than total bytes have arrived.
                if (chunk.Length == 0)
                {
                    break;
                }
                data.Write(chunk, 0, chunk.Length);
                if (progress != null)
                {
                    progress((int)(data.Length * 100 / total));
                }
            }
            return Tuple.Create(Result.OK, data.ToArray());
        }

        public override async Task<Result> PutFile(string name, byte[] data, Action<int> progress, CancellationToken ct)
        {
            int offset = 0;
            // A do loop, so empty data still sends one WRITEFILE with no bytes and reports 100
            // percent. For 40000 bytes the offsets are 0, 16384 and 32768, and each request also
            // carries the full length.
            do
            {
                int n = Math.Min(ChunkSize, data.Length - offset);
                var r = await Request(MessageType.WRITEFILE, p =>
                {
                    p.write_str(name);
                    p.W.write_uint32((uint)offset);
                    p.W.write_uint32((uint)data.Length);
                    p.write_bin(data.Skip(offset).Take(n).ToArray());
                }, ct).ConfigureAwait(false);
                if (r.Item1 != Result.OK)
                {
                    return r.Item1;
                }
                offset += n;
                if (progress != null)
                {
                    progress(data.Length == 0 ? 100 : offset * 100 / data.Length);
                }
            }
            while (offset < data.Length);
            return Result.OK;
        }

        /// <summary>Asks for a restart; the clock then drops the session.</summary>
        public override Task<Result> Reboot(RebootLevel level, CancellationToken ct)
        {
            // Goes through Set, with system.restart set to 255.
            KavSet set = new KavSet();
            set.Set("system.restart", 255);
            return Set(set.ToList(), ct);
        }

        public override async Task Close()
        {
            // BYE is sent only while a connection is open; Drop then discards the connection
            // whether or not BYE succeeded.
            if (client != null)
            {
                await Request(MessageType.BYE, null, CancellationToken.None).ConfigureAwait(false);
            }
            Drop();
        }

        internal static byte[] Cut(byte[] key)
        {
            // Keeps the first 16 bytes; shorter keys pass through unchanged.
            return key.Length > 16 ? key.Take(16).ToArray() : key;
        }

        internal static HashAlgorithm Hash(AuthenticationMethod method)
        {
            return method == AuthenticationMethod.AUTH_MD5 ? (HashAlgorithm)MD5.Create() : SHA1.Create();
        }

        internal static byte[] Proof(AuthenticationMethod method, byte[] key, byte[] nonce)
        {
            // With no authentication method the proof is empty.
            if (method == AuthenticationMethod.AUTH_NONE)
            {
                return new byte[0];
            }
            using (HMAC h = method == AuthenticationMethod.AUTH_MD5 ? (HMAC)new HMACMD5(key) : new HMACSHA1(key))
            {
                return h.ComputeHash(nonce);
            }
        }

        /// <summary>
        /// RFC 3414 A.2: hash the password repeated to 1 MiB into Ku, then Kul = H(Ku|engineId|Ku).
        /// No method (or no password) gives an empty key.
        /// </summary>
        public static byte[] LocalisePassword(AuthenticationMethod method, string password, byte[] engineId)
        {
            if (method == AuthenticationMethod.AUTH_NONE || String.IsNullOrEmpty(password))
            {
                return new byte[0];
            }
            // For the password abc, the buffer is filled as abcabc and so on, to exactly 1048576
            // bytes, before hashing.
            byte[] pw = Encoding.UTF8.GetBytes(password);
            byte[] buf = new byte[1048576];
            for (int i = 0; i < buf.Length; i++)
            {
                buf[i] = pw[i % pw.Length];
            }
            using (HashAlgorithm h = Hash(method))
            {
                byte[] ku = h.ComputeHash(buf);
                // A missing engine id is hashed as empty, giving H(Ku|Ku).
                return h.ComputeHash(ku.Concat(engineId ?? new byte[0]).Concat(ku).ToArray());
            }
        }

        /// <summary>
        /// RFC 3414 KeyChange: random r, delta = H(oldKey|r) XOR newKey, result r|delta. Privacy
        /// keys are cut to 16 bytes.
        /// </summary>
        public static byte[] GeneratePasswordChange(bool priv, AuthenticationMethod method, byte[] oldKey, byte[] newKey)
        {
            if (priv)
            {
                oldKey = Cut(oldKey);
                newKey = Cut(newKey);
            }
            // r is as long as the new key, and the output is twice that: 40 bytes for a SHA1 auth
            // key, 32 for a 16-byte privacy key. Only the first newKey.Length bytes of the digest
            // are used.
            byte[] r = new byte[newKey.Length];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(r);
            }
            byte[] digest;
            using (HashAlgorithm h = Hash(method))
            {
                digest = h.ComputeHash(oldKey.Concat(r).ToArray());
            }
            byte[] delta = new byte[newKey.Length];
            for (int i = 0; i < delta.Length; i++)
            {
                delta[i] = (byte)(digest[i] ^ newKey[i]);
            }
            return r.Concat(delta).ToArray();
        }

        /// <summary>
        /// The proxy hash of settings to send on behalf of user name: an HMAC (MD5 or SHA per
        /// method, keyed with the user's auth secret) of the name and the "key=value" lines of
        /// the settings in key order, added to ret with the number of settings it covers. No
        /// method gives no hash.
        /// </summary>
        public static void ProxyCalc(string name, List<KeyValuePair<string, KavElement>> toSend, List<Tuple<int, byte[]>> ret, AuthenticationMethod m, byte[] key)
        {
            // For name op with settings b=2 and a=1, the hashed text is op, a=1 and b=2, each
            // followed by a newline. Ordinal ordering makes the text the same whatever the order
            // of the list.
            string text = name + "\n" + string.Concat(toSend.OrderBy(x => x.Key, StringComparer.Ordinal).Select(x => x.Key + "=" + x.Value.String + "\n"));
            byte[] hash = Proof(m, key ?? new byte[0], Encoding.UTF8.GetBytes(text));
            // Proof gives an empty hash only for AUTH_NONE, so nothing is added in that case.
            if (hash.Length > 0)
            {
                ret.Add(Tuple.Create(toSend.Count, hash));
            }
        }

        /// <summary>
        /// The "user" file holds "{characters},{login banner}"; the banner goes into the set as
        /// system.login_banner under the banner's own tag.
        /// </summary>
        public static void ProcessUserFile(byte[] file, KavSet set, ObjectMetadata metadata)
        {
            string text = Encoding.UTF8.GetString(file ?? new byte[0]);
            string banner = "";
            // For 5,Hello world the banner is Hello. A count that is negative, or at or past the
            // banner's length, keeps all of it. No comma, a comma first, or a non-number before it
            // leaves the banner empty.
            int comma = text.IndexOf(',');
            int n;
            if (comma > 0 && int.TryParse(text.Substring(0, comma), out n))
            {
                banner = text.Substring(comma + 1);
                if (n >= 0 && n < banner.Length)
                {
                    banner = banner.Substring(0, n);
                }
            }
            // The banner is always written, even when it is empty.
            set.Set("system.login_banner", banner);
            set.SetAccess("system.login_banner", KavElement.AccessType.ReadWrite, 0x40000001u);
        }
    }
}
