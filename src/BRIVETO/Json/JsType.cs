/*
 * How a JsonHeader member's value is read and written. AutoDetect follows the member's own type.
 * DateTime keeps a time as milliseconds since the Unix epoch in the member and as an ISO date
 * string in JSON. ListString reads a list of strings from either an array or one comma-separated
 * string.
 */
namespace BRIVETO.Json
{
    public enum JsType
    {
        AutoDetect,
        DateTime,
        ListString
    }
}
