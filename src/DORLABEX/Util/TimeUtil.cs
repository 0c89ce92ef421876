using System;

namespace DORLABEX.Util
{
    public static class TimeUtil
    {
        /// <summary>
        /// 1970-01-01 00:00:00 UTC, the start of Unix timestamps.
        /// </summary>
        public static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The local wall-clock time.
        /// </summary>
        public static DateTime Now()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// A Unix timestamp in seconds as a UTC DateTime.
        /// </summary>
        public static DateTime UnixTimestampToDateTime(long timestamp)
        {
            return Epoch.AddSeconds(timestamp);
        }
    }
}
