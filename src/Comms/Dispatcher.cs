/*
 * Wraps one ClockConnection as a session that several windows share, and adds idle handling,
 * polling and loss detection. Calls that should end the session on TIMEOUT go through Call, which
 * records the time of the request and hands a timeout to Lost; Lost raises ConnectionLost once per
 * online spell. A 500 ms timer runs Tick, which does nothing until a Login succeeds. Each Tick
 * checks the idle timeout, polls due subscriptions and sends a keep-alive probe. The users and
 * subscriptions lists are shared with that timer thread and are guarded by lock(users); Cancel
 * swaps cts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using KAV;

namespace Comms
{
    /// <summary>
    /// Raised by Set when storing the set changed ConnectionInfo.RemoteAddress; it carries the
    /// address before and after the store.
    /// </summary>
    class AddressChangedEventArgs : EventArgs
    {
        public string oldAddress;
        public string newAddress;

        public AddressChangedEventArgs(string oldAddress, string newAddress)
        {
            this.oldAddress = oldAddress;
            this.newAddress = newAddress;
        }
    }

    class ConnectionLostEventArgs : EventArgs
    {
        /// <summary>A clock that went away after a restart or reset asked for is lost with TIMEOUT and requested set.</summary>
        public enum Reason
        {
            TIMEOUT,
            PASS_CHANGE,
        }

        public Reason reason;
        /// <summary>
        /// Copied from restartRequested when Lost runs. A successful Login clears it, so it is true
        /// only for a loss after a stored system.restart and before the next login.
        /// </summary>
        public bool requested;

        public ConnectionLostEventArgs(Reason reason, bool requested)
        {
            this.reason = reason;
            this.requested = requested;
        }
    }

    class NotificationEventArgs : EventArgs
    {
        /// <summary>
        /// Holds one subscription's polled names plus the flag sub-keys that ExpandFlags added.
        /// </summary>
        public KavSet values;

        public NotificationEventArgs(KavSet values)
        {
            this.values = values;
        }
    }

    /// <summary>
    /// One logged-in session shared by the windows that use it (its users). It keeps the session
    /// alive, polls the values its users subscribed to (Notification, raised on a pool thread),
    /// watches the idle time (ConnectionTimeout, then ConnectionLost 15 s later unless
    /// RegisterActivity is called) and reports a lost clock (ConnectionLost).
    /// </summary>
    class Dispatcher : IDisposable
    {
        /// <summary>
        /// All four are milliseconds, compared against the Stopwatch below. KeepAlive is how long
        /// without a request before Tick probes; TimeoutGrace is how long after ConnectionTimeout
        /// before the session is lost.
        /// </summary>
        const int KeepAlive = 5000;
        const int FastPoll = 1000;
        const int SlowPoll = 5000;
        const int TimeoutGrace = 15000;

        class Subscription
        {
            public object user;
            public List<string> names;
            public int period;
            /// <summary>
            /// Stopwatch time of the next poll. It starts at 0, so a new subscription is read on
            /// the first Tick after Subscribe.
            /// </summary>
            public long due;
        }

        readonly ClockConnection conn;
        readonly ObjectMetadata metadata;
        /// <summary>
        /// The lock on this list also guards subscriptions.
        /// </summary>
        readonly List<object> users = new List<object>();
        readonly List<Subscription> subscriptions = new List<Subscription>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        readonly Timer timer;
        /// <summary>
        /// Not readonly because Cancel replaces it; each call uses the token that is current when
        /// it starts.
        /// </summary>
        CancellationTokenSource cts = new CancellationTokenSource();
        long lastActivity;
        long lastRequest;
        /// <summary>
        /// -1 means ConnectionTimeout has not been raised in the current idle spell.
        /// </summary>
        long timeoutRaisedAt = -1;
        uint idleTimeout;
        bool restartRequested;
        /// <summary>
        /// Set to 1 while Tick runs. A Tick that blocks on the network for longer than 500 ms makes
        /// the next timer callback return at once.
        /// </summary>
        int ticking;

        public event EventHandler<AddressChangedEventArgs> AddressChanged;
        public event EventHandler<ConnectionLostEventArgs> ConnectionLost;
        public event EventHandler ConnectionTimeout;
        public event EventHandler NoMoreUsers;
        public event EventHandler<NotificationEventArgs> Notification;

        public string Username { get; private set; }
        public ClockConnectionInfo ConnectionInfo { get { return conn.connectionInfo; } }
        public bool Online { get; private set; }

        public Dispatcher(ClockConnection conn, ObjectMetadata metadata, string username)
        {
            this.conn = conn;
            this.metadata = metadata;
            Username = username;
            timer = new Timer(Tick, null, 500, 500);
        }

        /// <summary>Logs in as Username; also used to log in again after a lost connection.</summary>
        public async Task<Result> Login(string authPassword, string privPassword)
        {
            // Uses the token directly rather than Call, so a TIMEOUT here does not run Lost. The
            // session is not yet Online anyway.
            Result res = await conn.Login(Username, authPassword, privPassword, cts.Token).ConfigureAwait(false);
            if (res == Result.OK)
            {
                // Clears restartRequested and restarts the idle clock, so the new session starts
                // with no pending timeout.
                restartRequested = false;
                Online = true;
                RegisterActivity(null);
            }
            return res;
        }

        /// <summary>
        /// Gives the logged-in user a new password (the clock answered the login with
        /// PASSWORD_CHANGE); a null privacy password takes the authentication one.
        /// </summary>
        public async Task<Result> ChangePassword(string authPassword, string privPassword)
        {
            // Only a TNC connection can change the password; any other connection gets
            // UNIMPLEMENTED.
            ClockConnectionTNC tnc = conn as ClockConnectionTNC;
            return tnc == null ? Result.UNIMPLEMENTED : await tnc.ChangePassword(authPassword, privPassword, cts.Token).ConfigureAwait(false);
        }

        async Task<Result> Call(Func<CancellationToken, Task<Result>> op)
        {
            // Stamped before the call, so a slow request still defers the keep-alive probe.
            // Failures other than TIMEOUT leave the session online.
            lastRequest = clock.ElapsedMilliseconds;
            Result res = await op(cts.Token).ConfigureAwait(false);
            if (res == Result.TIMEOUT)
            {
                Lost(ConnectionLostEventArgs.Reason.TIMEOUT);
            }
            return res;
        }

        void Lost(ConnectionLostEventArgs.Reason reason)
        {
            // Makes the loss happen once: a second TIMEOUT from a concurrent call, or a loss after
            // Dispose, raises nothing.
            if (!Online)
            {
                return;
            }
            Online = false;
            conn.Close();
            if (ConnectionLost != null)
            {
                ConnectionLost(this, new ConnectionLostEventArgs(reason, restartRequested));
            }
        }

        /// <summary>
        /// Reads the keys already in the set (a banner comes from the "user" file). A null set
        /// asks whether the clock answers at all, reopening the transport; a failed try takes
        /// some seconds.
        /// </summary>
        public async Task<Result> Get(KavSet set)
        {
            CancellationToken ct = cts.Token;
            if (set == null)
            {
                // The probe bypasses Call, so a failed probe neither ends the session nor updates
                // lastRequest.
                Result probe = await conn.Get(null, ct).ConfigureAwait(false);
                if (probe != Result.OK && probe != Result.CANCELLED)
                {
                    try
                    {
                        // A failed probe returns only after this further 2 s wait. Cancel cuts the
                        // wait short with CANCELLED instead of the probe's result.
                        await Task.Delay(2000, ct).ConfigureAwait(false);
                    }
                    catch (TaskCanceledException)
                    {
                        return Result.CANCELLED;
                    }
                }
                return probe;
            }
            Result res = await Call(c => conn.Get(set, c)).ConfigureAwait(false);
            // The banner is read only after the keys were read successfully, and only from a TNC
            // clock.
            if (res == Result.OK && set.ContainsKey("system.login_banner") && conn is ClockConnectionTNC)
            {
                var file = await conn.GetFile("user", null, ct).ConfigureAwait(false);
                if (file.Item1 == Result.OK)
                {
                    ClockConnectionTNC.ProcessUserFile(file.Item2, set, metadata);
                }
            }
            ExpandFlags(set);
            return res;
        }

        public async Task<Result> GetAll(KavSet set)
        {
            Result res = await Call(c => conn.GetAll(set, c)).ConfigureAwait(false);
            ExpandFlags(set);
            return res;
        }

        /// <summary>
        /// Stores the set as ConfigHelpers.store_config does (a TNC clock's banner goes into its
        /// "user" file, which the login reads). After system.restart the coming loss of the clock
        /// counts as requested; after a change of one's own keys the session ends with PASS_CHANGE.
        /// </summary>
        public async Task<Result> Set(KavSet set)
        {
            // Taken before the store, so that comparing it with ConnectionInfo afterwards shows
            // whether the store moved the clock.
            string oldAddress = ConnectionInfo.RemoteAddress;
            // store_config runs on a pool thread under Call, so a TIMEOUT from the store ends the
            // session.
            Result res = await Call(c => Task.Run(() => Solrenor.Config.ConfigHelpers.store_config(conn, metadata, set, null, c))).ConfigureAwait(false);
            if (res == Result.OK)
            {
                if (set.ContainsKey("system.restart"))
                {
                    restartRequested = true;
                }
                if (oldAddress != ConnectionInfo.RemoteAddress && AddressChanged != null)
                {
                    AddressChanged(this, new AddressChangedEventArgs(oldAddress, ConnectionInfo.RemoteAddress));
                }
                // Any key with the prefix user.own. and the suffix _key_change ends the session
                // through Lost(PASS_CHANGE). ConnectionLost is raised only if the session was
                // still Online.
                if (set.Keys.Any(k => k.StartsWith("user.own.") && k.EndsWith("_key_change")))
                {
                    Lost(ConnectionLostEventArgs.Reason.PASS_CHANGE);
                }
            }
            return res;
        }

        public Task<Tuple<Result, byte[]>> GetFile(string name)
        {
            // Bypasses Call: a file read that times out leaves the session online.
            lastRequest = clock.ElapsedMilliseconds;
            return conn.GetFile(name, null, cts.Token);
        }

        /// <summary>Ends the pending call with CANCELLED.</summary>
        public void Cancel()
        {
            // The new source is installed before the old one is cancelled. Calls that start
            // afterwards get a live token, and only calls holding the old token end.
            CancellationTokenSource old = cts;
            cts = new CancellationTokenSource();
            old.Cancel();
        }

        public void Associate(object user)
        {
            lock (users)
            {
                if (!users.Contains(user))
                {
                    users.Add(user);
                }
            }
        }

        public void Disassociate(object user)
        {
            bool none;
            lock (users)
            {
                users.Remove(user);
                subscriptions.RemoveAll(s => s.user == user);
                none = users.Count == 0;
            }
            // Raised outside the lock, whenever a removal leaves the list empty.
            if (none && NoMoreUsers != null)
            {
                NoMoreUsers(this, EventArgs.Empty);
            }
        }

        public object LastUser()
        {
            lock (users)
            {
                // The most recently associated user still present, or null when there are none.
                return users.LastOrDefault();
            }
        }

        /// <summary>Idle time in milliseconds before ConnectionTimeout; 0 means none.</summary>
        public void SetTimeout(object user, uint timeout)
        {
            // One timeout serves the whole session, so the last caller's value wins. The idle
            // clock also restarts.
            idleTimeout = timeout;
            RegisterActivity(user);
        }

        public void RegisterActivity(object user)
        {
            lastActivity = clock.ElapsedMilliseconds;
            timeoutRaisedAt = -1;
        }

        /// <summary>
        /// Polls the named values every second (fast) or every five seconds and raises
        /// Notification with them. Flag sub-keys (name.bit_x.N, name.msk_x.N) are read through
        /// their parent object.
        /// </summary>
        public void Subscribe(object user, IEnumerable<string> names, bool fast)
        {
            List<string> list = new List<string>();
            foreach (string name in names)
            {
                // Strips the flag part but keeps a trailing index. For example, "alarm.bit_x.3"
                // becomes "alarm.3" and "alarm.msk_y" becomes "alarm"; two flags of one object are
                // polled as a single name.
                string parent = Regex.Replace(name, @"\.(bit|msk)_[^.]+(\.\d+)?$", "$2");
                if (!list.Contains(parent))
                {
                    list.Add(parent);
                }
            }
            lock (users)
            {
                subscriptions.Add(new Subscription { user = user, names = list, period = fast ? FastPoll : SlowPoll });
            }
        }

        /// <summary>Adds the flag sub-keys of bit-mask objects, as read config files get them.</summary>
        void ExpandFlags(KavSet set)
        {
            if (metadata == null)
            {
                return;
            }
            // Iterates a snapshot, because update_sub_values adds keys to the same set.
            foreach (var kvp in set.ToList())
            {
                ObjectInfo info;
                if (metadata.TryGetValue(new ObjectName(kvp.Key).WithIndex, out info))
                {
                    KavBitMaskConstraints bitMask = info.constraints as KavBitMaskConstraints;
                    if (bitMask != null)
                    {
                        bitMask.update_sub_values(set, kvp.Key, kvp.Value);
                    }
                }
            }
        }

        void Tick(object state)
        {
            // If the previous Tick is still running, this one does nothing.
            if (Interlocked.Exchange(ref ticking, 1) == 1)
            {
                return;
            }
            try
            {
                if (!Online)
                {
                    return;
                }
                long now = clock.ElapsedMilliseconds;
                if (idleTimeout > 0)
                {
                    // Worked case: with idleTimeout 60000 and lastActivity 0, a tick at 60500
                    // raises ConnectionTimeout and stores 60500. Without RegisterActivity, the
                    // first tick after 75500 clears the mark and loses the session with TIMEOUT.
                    if (timeoutRaisedAt < 0 && now - lastActivity > idleTimeout)
                    {
                        timeoutRaisedAt = now;
                        if (ConnectionTimeout != null)
                        {
                            ConnectionTimeout(this, EventArgs.Empty);
                        }
                    }
                    else if (timeoutRaisedAt >= 0 && now - timeoutRaisedAt > TimeoutGrace)
                    {
                        timeoutRaisedAt = -1;
                        Lost(ConnectionLostEventArgs.Reason.TIMEOUT);
                        return;
                    }
                }
                List<Subscription> due;
                lock (users)
                {
                    // A snapshot is taken under the lock and polled outside it, so Subscribe and
                    // Disassociate never wait on the network. A subscription removed meanwhile may
                    // still be read once.
                    due = subscriptions.Where(s => s.due <= now).ToList();
                }
                foreach (Subscription s in due)
                {
                    // The next due time is counted from this tick, not from the end of the read. A
                    // failed read is simply retried one period later.
                    s.due = now + s.period;
                    KavSet values = new KavSet(s.names);
                    // Blocks the timer thread until the read ends. A TIMEOUT goes through Call and
                    // loses the session.
                    if (Call(c => conn.Get(values, c)).Result == Result.OK)
                    {
                        ExpandFlags(values);
                        if (Notification != null)
                        {
                            Notification(this, new NotificationEventArgs(values));
                        }
                    }
                }
                // Online is checked again because a poll may have just lost the session. Polls
                // update lastRequest, so with any fast subscription the probe is seldom sent.
                if (Online && now - lastRequest > KeepAlive)
                {
                    Call(c => conn.Get(null, c)).Wait();
                }
            }
            finally
            {
                ticking = 0;
            }
        }

        public void Dispose()
        {
            timer.Dispose();
            // Online is cleared first, so a later Lost returns early and ConnectionLost is not
            // raised for the close.
            Online = false;
            conn.Close();
        }
    }
}
