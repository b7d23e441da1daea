namespace Comms
{
    /// <summary>
    /// Values the clock's NTP daemon reports.
    /// </summary>
    public static class NTPd
    {
        /// <summary>
        /// State of an NTP peer (ntp.peer.state).
        /// </summary>
        public enum peer_state
        {
            Offline = 0,
            Unsynced = 1,
            Available = 2,
            Synced = 3
        }
    }
}
