/*
 * Converts a time by the current time zone's UTC offset and names the zone, using the
 * daylight-saving name when that is in effect now.
 */
using System;

public class LocalTimeZone
{
    public static DateTime ConvertToLocalTime(DateTime targetTime)
    {
        var tzone = TimeZone.CurrentTimeZone;
        // The offset is looked up for targetTime itself, so the daylight-saving state at that
        // moment applies.
        var offset = tzone.GetUtcOffset(targetTime);
        return targetTime + offset;
    }

    public static string GetTimeZoneName()
    {
        var tzone = TimeZone.CurrentTimeZone;
        if (tzone.IsDaylightSavingTime(DateTime.Now)) //サマータイムかどうか
        {
            return tzone.DaylightName;
        }
        else
        {
            return tzone.StandardName;
        }
    }
}
