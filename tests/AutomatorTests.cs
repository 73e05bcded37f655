using Engine;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Xunit;

// The Automator test scene runs its chains: a login, a nested sequence of a command and a failing
// command, then an army setup, and ends.
[Collection("Server")]
public class AutomatorTests : GameTest
{
    [Fact]
    public void TheChainsLogInRunACommandStoreTheArmyAndEnd()
    {
        _player.Start("Automator");
        _player.Run("wait 5");

        GameObject automator = Engine.Player.Find("Automator");
        Assert.True(automator.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("End"));
        Assert.Equal(0, automator.transform.childCount);
        Assert.Equal("EndAction", Engine.Player.Find("Canvas/DebugText").GetComponent<UnityEngine.UI.Text>().text);
        Account seed = GameServer.Current.FindById("5EED000000000001");
        JToken army = seed.GetRecord("Army.Attack.2");
        Assert.Equal("Troop.Skr.Archer", (string)army["Skr"]["Id"]);
        Assert.Equal(20, (int)army["Inf"]["Qty"]);
        // The failing command stored nothing.
        Assert.Null(seed.GetRecord("Army.Attack.3"));
    }
}
