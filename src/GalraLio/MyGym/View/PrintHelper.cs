using System;

namespace GalraLio.MyGym.View
{
    /// <summary>
    /// Short countdown texts: the two largest units, e.g. "2d 5h", "1h 05m", "4m 09s", "12s".
    /// </summary>
    public static class PrintHelper
    {
        public static string GetTimeString(this TimeSpan time)
        {
            if (time.TotalDays >= 1)
                return $"{(int)time.TotalDays}d {time.Hours}h";
            if (time.TotalHours >= 1)
                return $"{time.Hours}h {time.Minutes:00}m";
            if (time.TotalMinutes >= 1)
                return $"{time.Minutes}m {time.Seconds:00}s";
            return $"{Math.Max(0, time.Seconds)}s";
        }

        /// <summary>
        /// Partial seconds round up, so 0.4 s still reads "1s".
        /// </summary>
        public static string GetTimeString(float seconds)
        {
            return TimeSpan.FromSeconds(Math.Ceiling(seconds)).GetTimeString();
        }
    }
}
