using System;
using System.IO;
using BRIVETO.PlayFab;
using Engine;
using Firebase.Database;
using Server;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 6: the start, from the Loading scene through the licence to the City.
[Collection("Server")]
public class StartTests : IDisposable
{
    readonly string _folder = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
    readonly Engine.Player _player;

    public StartTests()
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
        // The ping listener of a reached City would outlive this test (database listeners are not
        // the engine's to reset), so it is taken off here.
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

    static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    void ReachCity()
    {
        _player.Start(null);
        _player.Run("wait 3");
        Assert.Equal("Loading", Scene);
        Assert.NotNull(Engine.Player.Find("PopupNode/Popup_EULA*"));

        _player.Run("click PopupNode/Popup_EULA*/ToggleAgree");
        _player.Run("click PopupNode/Popup_EULA*/ButtonAgree");
        _player.Run("wait 3");
        Assert.Equal("City", Scene);
    }

    [Fact]
    public void ANewPlayerAcceptsTheLicenceAndReachesTheCityWithItsProfileLoaded()
    {
        ReachCity();

        Account account = GameServer.Current.FindByUsername(Player.Default.LoginId);
        Assert.NotNull(account);
        Assert.Equal(account.PlayFabId, Player.Default.PlayerId);
        ProfileData profile = Player.Default.Profile;
        Assert.NotNull(profile);
        Assert.Same(profile, Player.GetData<ProfileData>("Profile.Default"));
        Assert.Equal(account.PlayFabId, profile.PlayfabId);
        Assert.Equal(1, profile.Level);
        Assert.Equal(1000, profile.Gold);

        // The master data the server lists was saved on the device.
        Assert.True(MasterdataLoader.LoadVersionData().ContainsKey("BattleData"));
        Assert.Contains("\"Version\":1", MasterdataLoader.LoadDataFile("BattleData"));
    }

    [Fact]
    public void ALostConnectionSendsTheGameToLoadingKickedAndRetryStartsAgain()
    {
        _player.Start(null);
        UnityEngine.Application.internetReachability = UnityEngine.NetworkReachability.NotReachable;
        _player.Run("wait 3");
        Assert.Equal("LoadingKicked", Scene);

        UnityEngine.Application.internetReachability = UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork;
        _player.Run("click LoadingKickedController/ButtonRetry");
        Assert.Equal("Loading", Scene);
    }

    [Fact]
    public void AnotherDeviceOnThePingNodeSendsTheGameToLoadingKicked()
    {
        ReachCity();

        FirebaseDatabase.DefaultInstance.RootReference.Child("Ping").Child(Player.Default.PlayerId).Child("DeviceId").SetValueAsync("device-0002");
        _player.Run("wait 1");
        Assert.Equal("LoadingKicked", Scene);
        Assert.NotNull(Engine.Player.Find("LoadingKickedController/ButtonRetry"));
    }
}
