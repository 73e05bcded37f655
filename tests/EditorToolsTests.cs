using System.Linq;
using Engine;
using Xunit;

// The editor tools, opened from a started game: the clan search lists the seeded clans named so,
// and an edit of the battle data display reaches the battle data.
[Collection("Server")]
public class EditorToolsTests : GameTest
{
    [Fact]
    public void TheClanSearchListsTheSeededClansAndAnArmyEditReachesTheBattleData()
    {
        ReachCity();
        _player.Run("scene EditorTools");

        _player.Run("click ClanSearch.Search");
        _player.Run("wait 1");
        ClanSearch_Editor search = Engine.Player.Find("ClanSearch").GetComponent<ClanSearch_Editor>();
        ClanSearchInfo clan = Assert.Single(search.result);
        Assert.Equal("Red Lotus", clan.Name);
        search.searchName = "";
        _player.Run("click ClanSearch.Search");
        _player.Run("wait 1");
        Assert.Equal(new[] { "Iron Wolves", "Night Watch", "Red Lotus" }, search.result.Select(c => c.Name).OrderBy(n => n));

        // The battle data display on DataManagement shows the manager the game uses.
        BattleDataManager battleData = DataManagement.Instance.BattleDataManager;
        Assert.Same(battleData, BattleDataManager.Instance);
        BattleDataManagerDisplay display = Engine.Player.Find("DataManagement").GetComponent<BattleDataManagerDisplay>();
        Assert.Same(battleData, display.BattleDataManager);
        display.Attacker.Cav.Id = "Troop.Cav.Knight";
        display.Attacker.Cav.Lvl = 1;
        display.Attacker.Cav.Qty = 5;
        _player.Run("click DataManagement.OnValidate");
        Assert.Contains(battleData.GetArmyData(Team.Player).charDatas, c => c._charId == "Troop.Skr.Archer" && c._quantity == 10);
        Assert.Contains(battleData.GetArmyData(Team.Player).charDatas, c => c._charId == "Troop.Cav.Knight" && c._quantity == 5);
        Assert.Contains(battleData.GetArmyData(Team.Enemy).charDatas, c => c._charId == "Troop.Inf.Swordsman" && c._quantity == 20);
    }
}
