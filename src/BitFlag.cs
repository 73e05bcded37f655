/// <summary>
/// Treats an int as a set of flags: Check is true when the mask and the flag share a set bit, Add
/// sets the flag's bits and Remove clears them.
/// </summary>
public class BitFlag
{
    public static bool Check(int bitmask, int flag)
    {
        int bit = bitmask & flag;
        return bit > 0;
    }

    public static void Add(ref int bitmask, int flag)
    {
        bitmask = bitmask | flag;
    }

    public static void Remove(ref int bitmask, int flag)
    {
        bitmask = bitmask & ~flag;
    }
}
