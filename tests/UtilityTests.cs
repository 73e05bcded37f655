/*
 * Checks an encoder round trip, and that a new ConstList starts locked and ignores Add, Remove and
 * Clear until unlocked.
 */
using BRIVETO.Utility;
using Xunit;

public class UtilityTests
{
    [Theory]
    [InlineData("Profile.Default")]
    [InlineData("abababababab aaaa")]
    public void EncoderWriteThenReadGivesTheTextBack(string text)
    {
        // Trailing spaces are trimmed, so padding from the round trip is tolerated.
        Assert.Equal(text, Encoder.Read(Encoder.Write(text)).TrimEnd(' '));
    }

    [Fact]
    public void AConstListChangesOnlyWhileUnlocked()
    {
        var list = new ConstList<int>();
        list.Add(1);
        Assert.Empty(list);

        list.Unlock();
        list.Add(1);
        list.Lock();
        Assert.False(list.Remove(1));
        list.Clear();
        Assert.Equal(new[] { 1 }, list);
    }
}
