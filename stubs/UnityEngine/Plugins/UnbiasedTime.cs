// Stand-in for the "Unbiased Time" plug-in's UnbiasedTime: the device clock, here the machine's clock at the start of the app plus the simulated time since, so that it keeps pace with the frames (off a device there is no boot-time clock to correct it by).
using System;

public class UnbiasedTime
{
    private static UnbiasedTime instance;

    /// <summary>The machine's clock at the start of the app (set again by the host between runs).</summary>
    internal static DateTime start = DateTime.Now;

    private UnbiasedTime() { }

    public static UnbiasedTime Instance { get { return instance ?? (instance = new UnbiasedTime()); } }

    /// <summary>The current local time.</summary>
    public DateTime Now() { return start.AddSeconds(UnityEngine.Time.realtimeSinceStartup); }
}
