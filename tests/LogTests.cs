/*
 * Checks the City's log console: entries written through Log appear in its text, the error counter
 * counts errors, and the type and tag dropdowns filter what the text shows.
 */
using BRIVETO.Logging;
using Engine;
using UnityEngine.UI;
using Xunit;

// The log console of the City.
[Collection("Server")]
public class LogTests : GameTest
{
    public LogTests()
    {
        // Clears the shared LogManager before each test, so entries from earlier tests can't show
        // and the error counter can be expected to read exactly 1.
        LogManager.Instance.Clear();
    }

    static string LogText
    {
        get { return Engine.Player.Find("LogLayer/LogUI/TxtLog").GetComponent<Text>().text; }
    }

    static void Choose(string dropdown, int index)
    {
        Engine.Player.Find("LogLayer/LogUI/" + dropdown).GetComponent<Dropdown>().value = index;
    }

    [Fact]
    public void EntriesAreListedAndFilteredByTypeAndByTag()
    {
        ReachCity();
        Assert.Equal("60", Engine.Player.Find("LogLayer/TxtFPS").GetComponent<Text>().text);

        Log.LogI("Battle", "turn begins");
        Log.LogW("Battle", "slow turn");
        Log.LogE("Network", "timed out");
        _player.Run("click LogLayer/ButtonLog");
        Assert.Contains("turn begins", LogText);
        Assert.Contains("timed out", LogText);
        Assert.Equal("1", Engine.Player.Find("LogLayer/TxtError").GetComponent<Text>().text);

        // With the Error type chosen the error stays and the warning is hidden.
        Choose("DropdownType", (int)BRIVETO.Logging.LogType.Error);
        Assert.Contains("timed out", LogText);
        Assert.DoesNotContain("slow turn", LogText);

        Choose("DropdownType", (int)BRIVETO.Logging.LogType.Info);
        // The tag dropdown's indices are the Tags list shifted by one; under Info with the Battle
        // tag both Battle entries show, the warning included, and the Network error does not.
        Choose("DropdownTag", LogManager.Instance.Tags.IndexOf("Battle") + 1);
        Assert.Contains("slow turn", LogText);
        Assert.Contains("turn begins", LogText);
        Assert.DoesNotContain("timed out", LogText);
    }
}
