/*
 * The kind of a log entry. Info also means "all types" where it is used as a filter.
 */
namespace BRIVETO.Logging
{
    public enum LogType
    {
        Info = 0,
        Warning,
        Error
    }
}
