using System;
using System.IO;
using BRIVETO.PlayFab;
using BRIVETO.Utility;
using Engine;
using Firebase.Database;
using Server;
using TMPro;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 8: the City, reached from the start: its HUD and the back key.
[Collection("Server")]
public class CityTests : IDisposable
{
    readonly string _folder = Path.Combine(Path.GetTempPath(), "city-tests-" + Guid.NewGuid().ToString("N"));
    readonly Engine.Player _player;

    public CityTests()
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

    static string Text(string path)
    {
        return Engine.Player.Find(path).GetComponent<TextMeshProUGUI>().text;
    }

    [Fact]
    public void TheCityShowsThePlayersGoldAndLevelAndEscapeThenYesQuits()
    {
        _player.Start(null);
        _player.Run("wait 3");
        _player.Run("click PopupNode/Popup_EULA*/ToggleAgree");
        _player.Run("click PopupNode/Popup_EULA*/ButtonAgree");
        _player.Run("wait 3");
        Assert.Equal("City", SceneManager.GetActiveScene().name);

        ProfileData profile = Player.Default.Profile;
        Assert.Equal(Formatter.NumberToString(profile.Gold), Text("CityLayer/MainHud/ResourceBar/Gold/Value"));
        Assert.Equal(profile.Level.ToString(), Text("CityLayer/MainHud/LevelBar/LevelHud/Level"));

        _player.Run("key Escape");
        Assert.NotNull(Engine.Player.Find("GameCanvas/PopupNode/Popup_Confirm*"));
        _player.Run("click GameCanvas/PopupNode/Popup_Confirm*/ButtonClose");
        Assert.Null(Engine.Player.Find("GameCanvas/PopupNode/Popup_Confirm*"));
        Assert.False(_player.Quit);

        _player.Run("key Escape");
        _player.Run("click GameCanvas/PopupNode/Popup_Confirm*/ButtonConfirm");
        Assert.True(_player.Quit);
    }
}
