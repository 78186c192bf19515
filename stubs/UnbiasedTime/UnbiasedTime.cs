// Stand-in for the UnbiasedTime plug-in: the device clock of the headless host, which runs with the player loop.
using System;
using UnityEngine;

/// <summary>
/// Singleton clock. The headless player doesn't sleep, so the device clock is the local time when the
/// player (or a test) started, plus the player loop's time, plus the time the host moved it on (time spent away).
/// </summary>
public class UnbiasedTime
{
    static UnbiasedTime instance = null;

    /// <summary>The device's local time when the player loop's clock was at zero.</summary>
    public static DateTime StartTime = DateTime.Now;
    /// <summary>Time the device clock moved on beside the player loop, as while the app was away.</summary>
    public static TimeSpan Away = TimeSpan.Zero;

    static UnbiasedTime()
    {
        PlayerLoop.AddSystem(null, () => { StartTime = DateTime.Now; Away = TimeSpan.Zero; });
    }

    public static UnbiasedTime Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UnbiasedTime();
            }
            return instance;
        }
    }

    public DateTime Now()
    {
        return StartTime + Away + TimeSpan.FromSeconds(Time.unscaledTime);
    }
}
