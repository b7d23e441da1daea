using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using KAV;

namespace Comms
{
    /// <summary>
    /// A session with one clock. The transport opens on the first request, so making one costs
    /// nothing; an unreachable clock gives Result.TIMEOUT. Every call runs off the caller's
    /// thread, so blocking on .Result from the UI thread is safe.
    /// </summary>
    abstract class ClockConnection
    {
        public ClockConnectionInfo connectionInfo;

        /// <summary>The device's objects in objects_list form, fetched by RefreshMetadata.</summary>
        public byte[] MetadataText;

        protected ClockConnection(ClockConnectionInfo info)
        {
            connectionInfo = info;
        }

        public abstract Task<Result> RefreshMetadata(CancellationToken ct = default(CancellationToken));
        public abstract Task<Result> Login(string username, string authPassword, string privPassword, CancellationToken ct);
        /// <summary>Reads the keys already in the set; a null set only checks that the clock answers.</summary>
        public abstract Task<Result> Get(KavSet set, CancellationToken ct);
        public abstract Task<Result> GetAll(KavSet set, CancellationToken ct);
        public abstract Task<Result> Set(List<KeyValuePair<string, KavElement>> values, CancellationToken ct);
        public abstract Task<Tuple<Result, byte[]>> GetFile(string name, Action<int> progress, CancellationToken ct);
        public abstract Task<Result> PutFile(string name, byte[] data, Action<int> progress, CancellationToken ct);
        public abstract Task<Result> Reboot(RebootLevel level, CancellationToken ct);
        public abstract Task Close();
    }
}
