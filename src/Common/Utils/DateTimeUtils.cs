using System;

namespace Common.Utils
{
    public static class DateTimeUtils
    {
        /// <summary>
        /// Milliseconds since the Unix epoch, in UTC.
        /// </summary>
        public static long GetCurrentMilliseconds()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
