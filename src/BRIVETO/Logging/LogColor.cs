/*
 * The color a log entry is shown in; Default leaves it uncolored.
 */
namespace BRIVETO.Logging
{
    public enum LogColor
    {
        Default = 0,
        Red,
        DarkRed,
        DarkOrange,
        DarkCyan,
        DarkGreen,
        DarkYellow,
        DarkBlue,
        DarkMagenta
    }
}
