// Stand-in for the UnbiasedTime plug-in (a clock that cheating with the device time can't move), written for
// this project: Now() is the machine's local time.
using System;

public class UnbiasedTime
{
    private static readonly UnbiasedTime instance = new UnbiasedTime();

    public static UnbiasedTime Instance => instance;

    public DateTime Now() => DateTime.Now;
}
