namespace Solrenor.Config
{
    /// <summary>
    /// Value conversions between older simple config files and the clock's objects.
    /// </summary>
    static class RCMTranslator
    {
        /// <summary>
        /// An interval in seconds as the power of two nearest to it (log2, e.g. 64 gives 6 and
        /// 100 gives 7). Intervals below 1 second give 0.
        /// </summary>
        public static int interval_to_log(int interval)
        {
            int log = 0;
            while (log < 30 && (1 << (log + 1)) - interval <= interval - (1 << log))
            {
                log++;
            }
            return log;
        }
    }
}
