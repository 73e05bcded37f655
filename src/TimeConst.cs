/*
 * Lengths of time in milliseconds, the unit of server time.
 */
public static class TimeConst
{
    public const double MILISECONDS_ONE_DAY = 24 * 60 * 60 * 1000;
}
