/*
 * Formats a number of seconds as text. GetString shows the total hours, minutes and seconds.
 * GetShortString shows up to maxDimension localized units, starting at the largest non-zero unit
 * and stopping at the first zero unit after it.
 */
using UnityEngine;
using System;
using System.Text;

public static class SecondsToString  {
	public static string GetString(double seconds)
    {
        TimeSpan t = TimeSpan.FromSeconds(seconds);
        // Floored TotalHours folds days into hours. Example: 90061 seconds gives "25h:1m:1s".
        return Math.Floor(t.TotalHours) + "h:" + Math.Floor((double)t.Minutes) + "m:" + Math.Floor((double)t.Seconds) + "s";
    }


    public static string GetShortString(double seconds, short maxDimension = 2)
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(seconds);
        var timeUnits = new TimeUnit[] {
            new TimeUnit(Math.Floor((double)timeSpan.Days), Localization.GetString("TimeUnits.Days")),
            new TimeUnit(Math.Floor((double)timeSpan.Hours), Localization.GetString("TimeUnits.Hours")),
            new TimeUnit(Math.Floor((double)timeSpan.Minutes), Localization.GetString("TimeUnits.Minutes")),
            new TimeUnit(Math.Floor((double)timeSpan.Seconds), Localization.GetString("TimeUnits.Seconds"))
        };
        var sb = new StringBuilder();

        // i counts how many more units may still be appended.
        short i = maxDimension;
        var isTimeUnitStart = false;
        for (int j = 0; j < timeUnits.Length; j++)
        {
            if (!isTimeUnitStart && timeUnits[j].value > 0)
            {
                isTimeUnitStart = true;
            }
            if (isTimeUnitStart)
            {
                //if value = 0 then stop appending
                //it's needed to skip 0 days, hours, minutes etc. if they are not the highest rank
                if (timeUnits[j].value == 0)
                {
                    break;
                }
                // Example: 3725 seconds with the default of 2 skips the zero days, then appends 1
                // hour and 2 minutes and stops. For 3605 seconds the zero minutes end the loop
                // after the hours part. For 0 seconds the result is empty.
                sb.Append(timeUnits[j].value).Append(timeUnits[j].localizedName);
                i--;
                if (i > 0)
                {
                    sb.Append(" ");
                }
                else
                {
                    break;
                }

            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Pairs a unit value truncated to short with its localized label.
    /// </summary>
    class TimeUnit
    {
        public string localizedName;
		public short value;

		public TimeUnit(double value, string localizedName)
		{
            this.value = (short)value;
			this.localizedName = localizedName;
		}
	}
}
