using System;
using System.IO;
using System.Linq;
using BRIVETO.PlayFab;
using Engine;
using Firebase.Database;
using Server;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 33: the editor tools, opened from a started game: the clan search lists the seeded clans
// named so, and an edit of the battle data display reaches the battle data.
[Collection("Server")]
public class EditorToolsTests : IDisposable
{
    readonly string _folder = Path.Combine(Path.GetTempPath(), "editortools-tests-" + Guid.NewGuid().ToString("N"));
    readonly Engine.Player _player;

    public EditorToolsTests()
    {
        Runtime.DataDir = _folder;
        Runtime.Reset();
        GameServer.Open(Path.Combine(_folder, "server"));
        PlayFabClient.ClearCommand();
        Player.ClearDefaultData();
        _player = new Engine.Player(new StringWriter());
    }

    public void Dispose()
    {
        // The ping listener of the reached City would outlive this test.
        if (LoadingEffect.Default != null && Player.Default.PlayerId != null)
        {
            var handler = (EventHandler<ValueChangedEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<ValueChangedEventArgs>), LoadingEffect.Default, "OnDeviceChanged");
            FirebaseDatabase.DefaultInstance.RootReference.Child("Ping").Child(Player.Default.PlayerId).Child("DeviceId").ValueChanged -= handler;
        }
        PlayFabClient.ClearCommand();
        Player.ClearDefaultData();
        Runtime.Reset();
        Runtime.DataDir = null;
        Directory.Delete(_folder, true);
    }

    [Fact]
    public void TheClanSearchListsTheSeededClansAndAnArmyEditReachesTheBattleData()
    {
        _player.Start(null);
        _player.Run("wait 3");
        _player.Run("click PopupNode/Popup_EULA*/ToggleAgree");
        _player.Run("click PopupNode/Popup_EULA*/ButtonAgree");
        _player.Run("wait 3");
        Assert.Equal("City", SceneManager.GetActiveScene().name);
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
