// Stand-in for the UnbiasedTime plug-in: the device's local clock, with no correction for changed device time.
using System;

/// <summary>
/// Singleton clock. Now() answers the device's local time.
/// </summary>
public class UnbiasedTime
{
    static UnbiasedTime instance = null;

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
        return DateTime.Now;
    }
}
