/*
 * Holds one time-zone choice for display and editing: its name, base UTC offset and daylight delta
 * in minutes, daylight start and end as TimeOnOff values, and a two-line ON/OFF summary. One
 * constructor takes these values directly. The other derives them from a .NET TimeZoneInfo, using
 * the adjustment rule whose end date falls in year 9999. Both build the summary through an
 * AdjustmentRuleString overload. That overload spells out rules given as the nth or last weekday
 * of a month and returns an empty string otherwise.
 */
using System;
using System.Text;

using Solrenor.Controls;
using ResHelpers;

namespace Solrenor.Windows
{
	class TZ_entry
	{
        private string MyName;
        
        /// <summary>
        /// Indexed by week instance minus one: instances 1 to 4 name the first to fourth
        /// occurrence, and 5 names the last.
        /// </summary>
        private static readonly string[] weeknames = new string[] 
        {
            R.S("day_of_month.first", "1st"), 
            R.S("day_of_month.second", "2nd"), 
            R.S("day_of_month.third", "3rd"), 
            R.S("day_of_month.fourth", "4th"), 
            R.S("day_of_month.last", "last") 
        };

        private TimeOnOff MyStartTime = new TimeOnOff();
        public TimeOnOff StartTime
        {
            get { return this.MyStartTime; }
        }

        private TimeOnOff MyEndTime = new TimeOnOff();
        public TimeOnOff EndTime
        {
            get { return MyEndTime; }
        }

        private string MySummary;
        public string Summary
        {
            get { return this.MySummary; }
        }

        private int MyUtcOsffset;
        public int UtcOsffset
        {
            get { return this.MyUtcOsffset; }
        }

        private int MyDaylightDelta;
        public int DaylightDelta
        {
            get { return this.MyDaylightDelta; }
        }
        private bool MySupportsDaylightSavingTime;
        public bool DstObserved
        {
            get { return this.MySupportsDaylightSavingTime; }
        }


        /// <summary>
        /// Sets neither the name nor the daylight-observed flag, so for entries built this way
        /// ToString returns null and DstObserved is false.
        /// </summary>
        public TZ_entry(TimeOnOff start, TimeOnOff end, int utcOffset, int daylightDelta)
        {
            this.MyStartTime = start;
            this.MyEndTime = end;
            this.MyUtcOsffset = utcOffset;
            this.MyDaylightDelta = daylightDelta;
            this.MySummary = String.Format("{0}: {1}{2}{3}: {4}", R.S("window.timezone.label.on", "ON"), AdjustmentRuleString(start), System.Environment.NewLine, R.S("window.timezone.label.off", "OFF"), AdjustmentRuleString(end));
        }

        public TZ_entry(System.TimeZoneInfo tzi)
		{
            this.MyName = tzi.DisplayName.ToString();
			// Minutes truncated to int; for example, a base offset of +5:30 gives 330.
			this.MyUtcOsffset = (int)tzi.BaseUtcOffset.TotalMinutes;

			if (tzi.SupportsDaylightSavingTime == true)
			{
                foreach (System.TimeZoneInfo.AdjustmentRule r in tzi.GetAdjustmentRules())
				{
					// Only a rule ending in year 9999 is used, and the loop stops at the first
					// one. Each rule before it only rewrites the no-daylight summary. If there are
					// no rules at all, the summary stays null.
					if (r.DateEnd.Year == 9999)
					{
                        this.MySupportsDaylightSavingTime = true;
                        
						this.MySummary = String.Format("{0}: {1}{2}{3}: {4}", R.S("window.timezone.label.on", "ON"), AdjustmentRuleString(r.DaylightTransitionStart), System.Environment.NewLine, R.S("window.timezone.label.off", "OFF"), AdjustmentRuleString(r.DaylightTransitionEnd));
						this.MyDaylightDelta = (int)r.DaylightDelta.TotalMinutes;

						this.MyStartTime.Month = r.DaylightTransitionStart.Month;
						this.MyStartTime.Hour = r.DaylightTransitionStart.TimeOfDay.Hour;
						this.MyStartTime.Minute = r.DaylightTransitionStart.TimeOfDay.Minute;

						this.MyEndTime.Month = r.DaylightTransitionEnd.Month;
						this.MyEndTime.Hour = r.DaylightTransitionEnd.TimeOfDay.Hour;
						this.MyEndTime.Minute = r.DaylightTransitionEnd.TimeOfDay.Minute;

						// For fixed-date rules, Instance holds the day of the month and DayOfWeek
						// is left untouched.
						if (r.DaylightTransitionStart.IsFixedDateRule == true)
						{
							//day_of_month, 1-31 
							this.MyStartTime.Instance = r.DaylightTransitionStart.Day;
							this.MyEndTime.Instance = r.DaylightTransitionEnd.Day;
						}
						else
						{
							// day_of_week, 1=Sunday, 2=Monday, ..., 7=Saturday
							this.MyStartTime.DayOfWeek = (int)r.DaylightTransitionStart.DayOfWeek + 1;
							// instance, 1-4=First-Fourth, 5=Last
							this.MyStartTime.Instance = r.DaylightTransitionStart.Week;

							// day_of_week, 1=Sunday, 2=Monday, ..., 7=Saturday
							this.MyEndTime.DayOfWeek = (int)r.DaylightTransitionEnd.DayOfWeek + 1;
							// instance, 1-4=First-Fourth, 5=Last
							this.MyEndTime.Instance = r.DaylightTransitionEnd.Week;
						}
						break;
					}
					else
					{
                                            this.MySummary = R.S("window.timezone.result.no_daylight_saving", "No Daylight Saving Time");
					}
				}
			}
			else
			{
                this.MySummary = R.S("window.timezone.result.no_daylight_saving", "No Daylight Saving Time");
			}
		}

		public override string ToString()
		{
			return MyName;
		}

        /// <summary>
        /// Formats a floating transition from the current culture's names in this order: week name,
        /// day name, separator, month name, separator, short time. For example, Week 2, Sunday,
        /// Month 3 uses the second-week name, Sunday and March. Fixed-date transitions give an
        /// empty string.
        /// </summary>
        private String AdjustmentRuleString(System.TimeZoneInfo.TransitionTime time)
        {
	        System.Globalization.DateTimeFormatInfo dtfi = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;

	        if (time.IsFixedDateRule == false)
	        {
		        StringBuilder sb = new StringBuilder();
		        sb.AppendFormat("{0} {1} {4} {2} {5} {3:t}", 
				        weeknames[time.Week-1],
				        dtfi.DayNames[(int)time.DayOfWeek],
				        dtfi.MonthNames[time.Month-1],
				        time.TimeOfDay,
                        R.S("window.timezone.seperator.of", "of"),
                        R.S("window.timezone.seperator.of", "at"));
		        return sb.ToString();
            }
	        else
	        {
		        return "";
	        }
        }

        /// <summary>
        /// Uses the same layout for a TimeOnOff. Its DayOfWeek runs from 1 for Sunday to 7, so it
        /// is shifted down by one to index DayNames. A DayOfWeek of 0 gives an empty string.
        /// </summary>
        private String AdjustmentRuleString(TimeOnOff time)
        {
	        System.Globalization.DateTimeFormatInfo dtfi = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;

	        if (time.DayOfWeek != 0)
	        {
		        // Only the hour and minute are shown. A DateTime is built so the {3:t} short-time
		        // format can render them; for example, hour 2 and minute 0 give 2:00 AM in an
		        // en-US culture.
		        DateTime dt = new DateTime(2011, 1, 1, time.Hour, time.Minute, 0);

		        StringBuilder sb = new StringBuilder();
		        sb.AppendFormat("{0} {1} {4} {2} {5} {3:t}", 
				        weeknames[time.Instance-1],
				        dtfi.DayNames[time.DayOfWeek-1],
				        dtfi.MonthNames[time.Month-1],
				        dt,
                        R.S("window.timezone.seperator.of", "of"),
                        R.S("window.timezone.seperator.of", "at"));
		        return sb.ToString();
	        }
	        else
	        {
		        return "";
	        }
        }
    }
}
