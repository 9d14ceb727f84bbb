// Stand-in for the "Unbiased Time" plug-in's UnbiasedTime: the device clock (off a device there is no boot-time clock to correct it by).
using System;

public class UnbiasedTime
{
    private static UnbiasedTime instance;

    private UnbiasedTime() { }

    public static UnbiasedTime Instance { get { return instance ?? (instance = new UnbiasedTime()); } }

    /// <summary>The current local time.</summary>
    public DateTime Now() { return DateTime.Now; }
}
