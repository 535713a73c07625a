// Stand-in for the UnbiasedTime plugin: the device clock plus an offset the host moves to play time passing.
using System;

public class UnbiasedTime
{
    public static readonly UnbiasedTime Instance = new UnbiasedTime();
    public static TimeSpan Offset;
    public DateTime Now() => DateTime.Now + Offset;
}
