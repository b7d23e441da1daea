namespace Comms
{
    /// <summary>
    /// Point in time - to represent the current sync status between samples.
    /// </summary>
    public class StatusPeriod
    {
        /// <summary>
        /// Constructor for new records.
        /// </summary>
        /// <param name="state">The sync state associated with this event.</param>
        public StatusPeriod(GPSDataLogger.SyncState state)
        {
            // Duration starts at zero and is filled in by the logger while this state lasts.
            this.state = state;           
        }
        /// <summary>
        /// The sync state to assign to this record.
        /// </summary>
        public GPSDataLogger.SyncState state;
        /// <summary>
        /// The duration that this state was associated with, prior to the next state record was made.
        /// </summary>
        public int durationInSeconds;
    }
}
