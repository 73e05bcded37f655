public enum BuffFilter
{
}
