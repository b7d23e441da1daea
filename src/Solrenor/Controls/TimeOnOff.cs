namespace Solrenor.Controls
{
    /// <summary>
    /// A daylight-saving transition: month, time of day, and either a week instance (1-4, 5 =
    /// last) with a day of week (1 = Sunday ... 7 = Saturday), or, with DayOfWeek 0, a fixed day
    /// of the month in Instance.
    /// </summary>
    public class TimeOnOff
    {
        public int Month { get; set; }
        public int Hour { get; set; }
        public int Minute { get; set; }
        public int Instance { get; set; }
        public int DayOfWeek { get; set; }
    }
}
