/*
 * Sends an INFO request with a protocol mask over UDP and turns each OK reply into a
 * ClockConnectionInfo. FindClocks and Query build the list of target endpoints, then run Ask on a
 * worker task. Ask sends from one socket to every endpoint, collects replies until the timeout or,
 * for a single clock, until the first reply, and passes each reply body to ReadInfo. The targets
 * from the environment are read once, into a static field, when the type is initialized.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Comms.PacketHandlers;

namespace Comms
{
    /// <summary>
    /// Finds clocks with an INFO datagram. Without a setting it goes to the broadcast address;
    /// the environment variable VALVAVIA_CLOCKS ("ip[:port],ip[:port]...") names the addresses
    /// to ask instead. A clock answers when the bit of its protocol is set in the mask.
    /// </summary>
    class ClockDiscovery
    {
        public const int DefaultPort = 7211;

        /// <summary>
        /// Public and writable, so code can replace it. A value that is null, empty or only
        /// whitespace falls back to the default target.
        /// </summary>
        public static string DiscoveryTargets = Environment.GetEnvironmentVariable("VALVAVIA_CLOCKS");

        /// <summary>
        /// The default mask 511 is 0x1FF, which sets the nine low bits.
        /// </summary>
        public Task<List<ClockConnectionInfo>> FindClocks(uint mask = 511)
        {
            return Task.Run(() =>
            {
                List<IPEndPoint> eps = new List<IPEndPoint>();
                if (String.IsNullOrWhiteSpace(DiscoveryTargets))
                {
                    eps.Add(Helpers.StringToEP(null, DefaultPort));
                }
                else
                {
                    foreach (string t in DiscoveryTargets.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        IPEndPoint ep = Helpers.StringToEP(t.Trim(), DefaultPort);
                        if (ep != null)
                        {
                            eps.Add(ep);
                        }
                    }
                }
                // firstOnly is false, so Ask waits the full 1500 ms and gathers every distinct
                // clock that answers, even when all of them reply at once.
                return Ask(eps, mask, 1500, false);
            });
        }

        /// <summary>Asks one address; null when nothing answers.</summary>
        public Task<ClockConnectionInfo> QueryClock(uint mask, string address)
        {
            return Query(mask, address, 1500);
        }

        public Task<ClockConnectionInfo> Ping(ClockConnectionInfo info, int timeout)
        {
            return Query(511, info.RemoteAddress, timeout);
        }

        Task<ClockConnectionInfo> Query(uint mask, string address, int timeout)
        {
            // Any exception on the worker, including a null address reaching Trim, ends the task
            // with null instead of faulting it, so callers see a failure the same way as silence.
            return Task.Run(() =>
            {
                try
                {
                    IPEndPoint ep = Helpers.StringToEP(address.Trim(), DefaultPort);
                    if (ep == null)
                    {
                        return null;
                    }
                    // FirstOrDefault gives null when no valid reply arrives before the timeout.
                    return Ask(new List<IPEndPoint> { ep }, mask, timeout, true).FirstOrDefault();
                }
                catch (Exception)
                {
                    return null;
                }
            });
        }

        /// <summary>Every clock is reached through the one connection type; 99 is never opened.</summary>
        public static ClockConnection GetClockConnection(ClockConnectionInfo info)
        {
            if (info == null || info.Protocol == 99)
            {
                return null;
            }
            return new ClockConnectionTNC(info);
        }

        static List<ClockConnectionInfo> Ask(List<IPEndPoint> eps, uint mask, int timeout, bool firstOnly)
        {
            List<ClockConnectionInfo> found = new List<ClockConnectionInfo>();
            // Port 0 lets the system pick a free local port, and replies come back to it.
            // Disposing the client at the end of the block closes that port.
            using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
            {
                udp.EnableBroadcast = true;
                Packet req = new Packet((ushort)MessageType.INFO, 1);
                req.W.write_uint32(mask);
                byte[] data = req.ToArray();
                foreach (IPEndPoint ep in eps)
                {
                    try
                    {
                        udp.Send(data, data.Length, ep);
                    }
                    catch (SocketException)
                    {
                        // No route to this address (e.g. no network for the broadcast): ask the others.
                    }
                }
                Stopwatch sw = Stopwatch.StartNew();
                while (sw.ElapsedMilliseconds < timeout)
                {
                    // Each wait is capped at the time left, with a floor of 1 ms because a
                    // ReceiveTimeout of 0 means wait forever. For example, with a 1500 ms timeout
                    // and 1460 ms elapsed, the next receive waits at most 40 ms.
                    udp.Client.ReceiveTimeout = Math.Max(1, timeout - (int)sw.ElapsedMilliseconds);
                    IPEndPoint from = null;
                    byte[] rx;
                    try
                    {
                        rx = udp.Receive(ref from);
                    }
                    catch (SocketException e)
                    {
                        // Only a timeout ends the loop; any other socket error drops that receive
                        // and tries again while time remains.
                        if (e.SocketErrorCode == SocketError.TimedOut)
                        {
                            break;
                        }
                        continue;
                    }
                    Packet rep = Packet.Parse(rx);
                    // Replies of another type, or with a result other than OK, are ignored.
                    // Reading the result here moves the reader past it, so ReadInfo starts at the
                    // body.
                    if (rep.Type != (ushort)(MessageType.INFO | MessageType.Reply) || (Result)rep.R.read_uint16() != Result.OK)
                    {
                        continue;
                    }
                    ClockConnectionInfo info = ReadInfo(rep, from.Port == DefaultPort ? from.Address.ToString() : from.ToString());
                    // A clock that answers twice (say, listed and broadcast) is kept once.
                    if (!found.Any(x => x.CompareTo(info) == 0))
                    {
                        found.Add(info);
                    }
                    if (firstOnly)
                    {
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>Reads the body of an INFO reply (after the result).</summary>
        internal static ClockConnectionInfo ReadInfo(Packet rep, string address)
        {
            // Fields are read in wire order: protocol, pass count, a flag byte, then six strings.
            // A change in this order misreads every later field.
            ClockConnectionInfo info = new ClockConnectionInfo(address);
            info.Protocol = rep.R.read_byte();
            info.PassCount = rep.R.read_byte();
            byte flags = rep.R.read_byte();
            info.Insecure = (flags & InfoFlags.Insecure) != 0;
            info.SupervisorMode = (flags & InfoFlags.Supervisor) != 0;
            info.MAC = rep.read_str();
            info.Model = rep.read_str();
            info.ProductCode = rep.read_str();
            info.ClockSerial = rep.read_str();
            info.Name = rep.read_str();
            info.Version = rep.read_str();
            return info;
        }
    }
}
