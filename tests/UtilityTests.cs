using BRIVETO.Utility;
using Xunit;

public class UtilityTests
{
    [Theory]
    [InlineData("Profile.Default")]
    [InlineData("abababababab aaaa")]
    public void EncoderWriteThenReadGivesTheTextBack(string text)
    {
        Assert.Equal(text, Encoder.Read(Encoder.Write(text)).TrimEnd(' '));
    }
}
