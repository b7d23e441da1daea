namespace Comms
{
    /// <summary>
    /// Position state of the satellite receiver (gps.status).
    /// </summary>
    public enum Sat_PUtil_SSt_e
    {
        SAT_POS_HOLD = 0,
        SAT_POS_FIX = 1,
        SAT_POS_SEARCH = 2,
        SAT_POS_ERROR = 3
    }
}
