/*
 * Converts either the current moment or a given time to a fixed UTC+8 clock with no
 * daylight-saving rules. Local inputs are first converted to UTC, and all other inputs are treated
 * as already UTC.
 */
using System;


namespace IxreVik.Common
{
    public class BeiJingTime
    {
        public static DateTime Now => TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, beijingZone);
        public static DateTime ToBeiJingTime(DateTime time) => TimeZoneInfo.ConvertTimeFromUtc(time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : time, beijingZone);
        private static TimeZoneInfo beijingZone = TimeZoneInfo.CreateCustomTimeZone("beijing", TimeSpan.FromHours(8), "beijing", "beijing");
    }
}
