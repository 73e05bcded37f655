using System;
using System.IO;
using BRIVETO.PlayFab;
using Engine;
using Firebase.Database;
using Server;
using TMPro;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 27: the battle event's stages, from the City's button to a won stage's best score.
[Collection("Server")]
public class BattleEventTests : IDisposable
{
    readonly string _folder = Path.Combine(Path.GetTempPath(), "battleevent-tests-" + Guid.NewGuid().ToString("N"));
    readonly Engine.Player _player;

    public BattleEventTests()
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

    const string STAGES = "GameCanvas/PopupNode/Popup_BattleEvent*/Stages/";

    static string Text(string path)
    {
        return Engine.Player.Find(path).GetComponent<TextMeshProUGUI>().text;
    }

    [Fact]
    public void AWonStageKeepsItsScoreAndTheResultShowsItsParts()
    {
        _player.Start(null);
        _player.Run("wait 3");
        _player.Run("click PopupNode/Popup_EULA*/ToggleAgree");
        _player.Run("click PopupNode/Popup_EULA*/ButtonAgree");
        _player.Run("wait 3");
        Assert.Equal("City", SceneManager.GetActiveScene().name);

        // Stage 1 is open; stage 2 is locked until its date.
        _player.Run("click CityLayer/ButtonBattleEvent");
        Assert.True(Engine.Player.Find(STAGES + "BattleEvent.Stage.1").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Null(Engine.Player.Find(STAGES + "BattleEvent.Stage.1/Date"));
        Assert.False(Engine.Player.Find(STAGES + "BattleEvent.Stage.2").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Equal("2099-01-01", Text(STAGES + "BattleEvent.Stage.2/Date"));

        _player.Run("click " + STAGES + "BattleEvent.Stage.1");
        _player.Run("wait 3");
        Assert.Equal("StageInfo", SceneManager.GetActiveScene().name);
        Assert.Equal(BattleType.Event, DataManagement.Instance.BattleDataManager.BattleType);
        _player.Run("click StageInfoCanvas/StageInfoLayer_Offensive/ButtonFight");
        _player.Run("wait 2");
        Assert.Equal("BattleArena", SceneManager.GetActiveScene().name);
        _player.Run("wait 120");

        int score = Player.GetData<TrainingProgressData>("BattleEvent.Stage.1").Score;
        Assert.True(score > 0);
        int parts = int.Parse(Text("BattleEventResultLayer*/Score/Win").Substring(5))
            + int.Parse(Text("BattleEventResultLayer*/Score/Time").Substring(6))
            + int.Parse(Text("BattleEventResultLayer*/Score/Casualties").Substring(12));
        Assert.Equal("Score: " + score, Text("BattleEventResultLayer*/Score/Total"));
        Assert.Equal(score, parts);

        _player.Run("click BattleEventResultLayer*/ButtonReturn");
        _player.Run("wait 3");
        _player.Run("click CityLayer/ButtonBattleEvent");
        Assert.Equal(string.Empty + score, Text(STAGES + "BattleEvent.Stage.1/Score"));
    }
}
