/*
 * The colours a log entry can take; Default is the zero value.
 */
namespace BRIVETO.Logging
{
    public enum LogColor
    {
        Default,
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
