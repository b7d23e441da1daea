namespace Comms
{
    /// <summary>
    /// Names of a clock's network ports by sub-device index: 0 is Eth1, 1 is Eth2...
    /// </summary>
    static class EthernetPorts
    {
        public static string Name(int port)
        {
            return "Eth" + (port + 1);
        }
    }
}
