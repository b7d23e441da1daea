/*
 * Static utilities for the comms code. ParseHexString turns separated hex text into bytes.
 * StringToIP and StringToEP turn "host" or "host:port" text into addresses, trying a literal parse
 * before a DNS lookup. LeapSeconds gives the TAI-UTC offset from a built-in table of change dates,
 * and Seconds gives the current local time as fractional seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Comms
{
    class Helpers
    {
        public static byte[] ParseHexString(string str)
        {
            // Holds up to two hex digits, and parseddigits counts how many are in it.
            byte parsebuffer = 0;
            byte parseddigits = 0;
            List<byte> data = new List<byte>();
            foreach (char ch in str)
            {
                bool separator = ":- ,\n\r".IndexOf(ch) >= 0;
                // Every non-separator character shifts the buffer, so a character that is not a
                // hex digit still counts as a digit with value 0; "xF" gives 0x0F.
                if (!separator) parsebuffer <<= 4;
                if (ch >= '0' && ch <= '9')
                {
                    parsebuffer |= (byte)(ch - '0');
                }
                else if (ch >= 'a' && ch <= 'f')
                {
                    parsebuffer |= (byte)((ch - 'a') + 10);
                }
                else if (ch >= 'A' && ch <= 'F')
                {
                    parsebuffer |= (byte)((ch - 'A') + 10);
                }
                if (!separator)
                {
                    // A byte is emitted once two digits have been read. A separator emits a
                    // pending single digit as its own byte. For example, "1:2a3" gives 0x01, 0x2A,
                    // 0x03.
                    if (++parseddigits != 2)
                    {
                        continue;
                    }
                }
                // Repeated separators hold no digits and therefore add nothing.
                if (parseddigits > 0)
                {
                    data.Add(parsebuffer);
                }
                parsebuffer = 0;
                parseddigits = 0;
            }
            // A lone trailing digit still becomes a byte.
            if (parseddigits > 0)
            {
                data.Add(parsebuffer);
            }
            return data.ToArray();
        }

        public static IPAddress StringToIP(string address, bool lookup)
        {
            // With one or more colons, the last segment is treated as a port and dropped, and only
            // the text before the last colon is parsed.
            string[] ipParts = address.Split(':');
            IPAddress src = null;
            if (ipParts.Length >= 2)
            {
                if (!IPAddress.TryParse(String.Join(":", ipParts, 0, ipParts.Length - 1), out src))
                {
                    src = null;
                }
            }
            else
            {
                if (!IPAddress.TryParse(address, out src))
                {
                    src = null;
                }
            }
            // DNS is used only when the literal parse fails and lookup is set. Only the first
            // returned address is kept, and null is returned when lookup is off or no address is
            // found.
            if (lookup && src == null)
            {
                IPAddress[] hosts = Dns.GetHostAddresses(ipParts.Length >= 2 ? String.Join(":", ipParts, 0, ipParts.Length - 1) : address);
                if (hosts.Length > 0)
                {
                    src = hosts[0];
                }
            }
            return src;
        }

        public static IPEndPoint StringToEP(string address, int defaultPort)
        {
            // With no address given, the endpoint is the broadcast address on the default port.
            if (address == null)
            {
                return new IPEndPoint(IPAddress.Broadcast, defaultPort);
            }
            string[] ipParts = address.Split(':');
            IPAddress IP = null;
            int Port = 0;
            if (ipParts.Length >= 2)
            {
                if (!IPAddress.TryParse(String.Join(":", ipParts, 0, ipParts.Length - 1), out IP))
                {
                    IP = null;
                }
                if (!int.TryParse(ipParts[ipParts.Length - 1], out Port))
                {
                    Port = defaultPort;
                }
            }
            else
            {
                if (!IPAddress.TryParse(address, out IP))
                {
                    IP = null;
                }
                Port = defaultPort;
            }
            if (IP == null)
            {
                // Only the host part, without the port, is passed to DNS.
                IPAddress[] hosts = Dns.GetHostAddresses(ipParts.Length >= 2 ? String.Join(":", ipParts, 0, ipParts.Length - 1) : address);
                if (hosts.Length > 0)
                {
                    IP = hosts[0];
                }
                else
                {
                    // An unresolvable name yields null rather than an endpoint.
                    return null;
                }
            }
            return new IPEndPoint(IP, Port);
        }

        /// <summary>
        /// Returns TAI-UTC in seconds: 10 before the first entry, plus one per change date on or
        /// before the given time, e.g. 37 from 2017 on. change receives the most recent date,
        /// or MinValue if none.
        /// </summary>
        public static int LeapSeconds(DateTime at, out DateTime change)
        {
            int leap = 10;
            DateTime[] changes = {
                          new DateTime(1972,  6, 30)
                        , new DateTime(1972, 12, 31)
                        , new DateTime(1973, 12, 31)
                        , new DateTime(1974, 12, 31)
                        , new DateTime(1975, 12, 31)
                        , new DateTime(1976, 12, 31)
                        , new DateTime(1977, 12, 31)
                        , new DateTime(1978, 12, 31)
                        , new DateTime(1979, 12, 31)
                        , new DateTime(1981,  6, 30)
                        , new DateTime(1982,  6, 30)
                        , new DateTime(1983,  6, 30)
                        , new DateTime(1985,  6, 30)
                        , new DateTime(1987, 12, 31)

                        , new DateTime(1989, 12, 31)
                        , new DateTime(1990, 12, 31)
                        , new DateTime(1992,  6, 30)
                        , new DateTime(1993,  6, 30)
                        , new DateTime(1994,  6, 30)
                        , new DateTime(1995, 12, 31)
                        , new DateTime(1997,  6, 30)
                        , new DateTime(1998, 12, 31)

                        , new DateTime(2005, 12, 31)
                        , new DateTime(2008, 12, 31)
                        , new DateTime(2012,  6, 30)
                        , new DateTime(2015,  6, 30)
                        , new DateTime(2016, 12, 31)
                    };

            // A DateTime of kind Unspecified is treated as local time by ToUniversalTime before it
            // is compared.
            DateTime worktime = at.ToUniversalTime();
            change = DateTime.MinValue;
            foreach (DateTime c in changes)
            {
                // The change dates are midnight at the start of the named day, so the whole of
                // that day already counts. For example, 2016-12-31 12:00 UTC gives 37, with 27
                // dates in the table.
                if (c <= worktime)
                {
                    change = c;
                    leap++;
                }
            }
            return leap;
        }

        public static double Seconds
        {
            get
            {
                // Ticks are 100 ns units, so dividing by 1e7 gives seconds since 1 January 0001 in
                // local time. The value follows any change to the local clock.
                return DateTime.Now.Ticks / 1e7;
            }
        }
    }
}
