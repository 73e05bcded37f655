/*
 * The log console's type filter casts its dropdown index to this, so the options follow this
 * order. Info also stands for every type in a filter.
 */
namespace BRIVETO.Logging
{
    public enum LogType
    {
        Info,
        Warning,
        Error
    }
}
