// Stand-in for the Unbiased Time asset (not its code): Instance.Now() is simply the machine's clock.
using System;

public class UnbiasedTime
{
    public static readonly UnbiasedTime Instance = new UnbiasedTime();

    public DateTime Now() => DateTime.Now;
}
