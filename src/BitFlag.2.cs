/// <summary>
/// Static helpers that test, set and clear flag bits in an int mask passed by ref.
/// </summary>
public class BitFlag {
    public static bool Check(int bitmask, int flag) {
        return (bitmask & flag) > 0;
    }

    public static void Add(ref int bitmask, int flag) {
        bitmask = bitmask | flag;
    }

    public static void Remove(ref int bitmask, int flag) {
        bitmask = bitmask & ~flag;
    }
}
