using System;
using System.Globalization;

/// <summary>
/// Time helpers. Points in time travel as longs holding the local time written yyyyMMddHHmmss
/// (e.g. 20240131235959); a long that does not parse counts as the earliest time. Durations are
/// whole seconds. The clock is UnbiasedTime.
/// </summary>
public static class MonkeyTimer
{
    const string FORMAT_YMDHMS = "yyyyMMddHHmmss";
    const string FORMAT_YMD = "yyyyMMdd";

    //---------------------------
    public static DateTime GetTime()
    {
        return UnbiasedTime.Instance.Now();
    }
    //---------------------------
    /// <summary>
    /// Now, written yyyyMMddHHmmss.
    /// </summary>
    public static long GetTimeYMDHMSLong()
    {
        return ToYMDHMSLong(GetTime());
    }
    //---------------------------
    /// <summary>
    /// Now for logs, e.g. "2024-01-31 23:59:59".
    /// </summary>
    public static string GetTimeFormatYMDHMS()
    {
        return GetTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }
    //---------------------------
    /// <summary>
    /// _from plus _seconds, e.g. 60 s after 20240131235930 is 20240201000030.
    /// </summary>
    public static long NextTimeYMDHMSLong(int _seconds, long _from)
    {
        return ToYMDHMSLong(ParseYMDHMS(_from).AddSeconds(_seconds));
    }
    //---------------------------
    /// <summary>
    /// Whole days from the day _createDay (yyyyMMdd) to today; a day that does not parse is
    /// long ago.
    /// </summary>
    public static int SubTimeYMD(int _createDay)
    {
        DateTime day;
        if (DateTime.TryParseExact(_createDay.ToString(CultureInfo.InvariantCulture), FORMAT_YMD, CultureInfo.InvariantCulture, DateTimeStyles.None, out day) == false)
        {
            day = DateTime.MinValue;
        }
        return (int)(GetTime().Date - day).TotalDays;
    }
    //---------------------------
    /// <summary>
    /// Seconds from _endTime to now: 0 or more once _endTime has come.
    /// </summary>
    public static long SubTimeYMDHms(long _endTime)
    {
        return GetSubTotoralSec_YYMMDDHHMMSS(GetTimeYMDHMSLong(), _endTime);
    }
    //---------------------------
    /// <summary>
    /// Seconds from now to _endTime: the time left.
    /// </summary>
    public static long SubTimeYMDHmsInvert(long _endTime)
    {
        return GetSubTotoralSec_YYMMDDHHMMSS(_endTime, GetTimeYMDHMSLong());
    }
    //---------------------------
    /// <summary>
    /// Seconds from _otherTime to _endTime.
    /// </summary>
    public static long GetSubTotoralSec_YYMMDDHHMMSS(long _endTime, long _otherTime)
    {
        return (long)(ParseYMDHMS(_endTime) - ParseYMDHMS(_otherTime)).TotalSeconds;
    }
    //---------------------------
    /// <summary>
    /// A duration as "HH:mm:ss", with days in front when there are any ("1d 02:03:04"); a
    /// negative duration shows as zero. The flag has no effect.
    /// </summary>
    public static string TimeFormatYYMMDDHHMMSS_Exact(long _seconds, bool _flag)
    {
        if (_seconds < 0) _seconds = 0;

        TimeSpan span = TimeSpan.FromSeconds(_seconds);
        string time = string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);

        if (span.Days > 0)
        {
            return string.Format("{0}d {1}", span.Days, time);
        }
        return time;
    }
    //---------------------------
    /// <summary>
    /// Time left from _nowTime to _endTime, formatted as TimeFormatYYMMDDHHMMSS_Exact. The flag
    /// has no effect.
    /// </summary>
    public static string TimeFormatYYMMDDHHMMSS_TryParseExact(long _endTime, long _nowTime, bool _flag)
    {
        return TimeFormatYYMMDDHHMMSS_Exact(GetSubTotoralSec_YYMMDDHHMMSS(_endTime, _nowTime), _flag);
    }
    //---------------------------
    /// <summary>
    /// Time left from now to _endTime. The flag has no effect.
    /// </summary>
    public static string TimeFormatYYMMDDHHMMSS_TryParseExact(long _endTime, bool _flag)
    {
        return TimeFormatYYMMDDHHMMSS_TryParseExact(_endTime, GetTimeYMDHMSLong(), _flag);
    }
    //---------------------------
    static long ToYMDHMSLong(DateTime _time)
    {
        return long.Parse(_time.ToString(FORMAT_YMDHMS, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
    }
    //---------------------------
    static DateTime ParseYMDHMS(long _time)
    {
        DateTime time;
        if (DateTime.TryParseExact(_time.ToString(CultureInfo.InvariantCulture), FORMAT_YMDHMS, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
        {
            return time;
        }
        return DateTime.MinValue;
    }
}
