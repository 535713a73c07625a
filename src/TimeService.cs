/*
 * Gives the current time from the UnbiasedTime instance captured on first use, with Today as its
 * date part only.
 */
using System;

public static class TimeService
{
    static UnbiasedTime module;

    static TimeService()
    {
        module = UnbiasedTime.Instance;
    }

    public static DateTime Now => module.Now();
    public static DateTime Today => Now.Date;
}
